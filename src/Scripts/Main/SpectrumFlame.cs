/*
 * Flies a flame from startPos to endPos along a curved arc in 0.4 s. It then marks the balloon at
 * grid cell (_y, _x) for destruction, turning it into a line or classic bomb when _bonus asks for
 * one. On arrival it spawns a copy of the scene's shock particle effect at endPos and destroys
 * itself. The caller sets the positions, the cell, _bonus and enable; Start reads the board and
 * the particle source.
 */
using UnityEngine;
using System.Collections;

public class SpectrumFlame : MonoBehaviour {
	public Vector3 startPos;
	public Vector3 endPos;
	private float startTime;
	private float journeyLength;
	public bool enable;
	
	private float journeyTime = 0.4f;
	private BoardScript _boardScript;
    private ArrayList _bombToDestroy = new ArrayList();
	
	GameObject[,] _balloons;

    public bool startExplosion;
    public ParticleSystem bomb2;
    public ParticleSystem bomb;

    public int sound;

	// Use this for initialization
	void Start () {
		
		_boardScript = GameObject.Find("_GameController#").gameObject.transform.GetComponent<BoardScript>();
		
		_lineRenderer = GetComponent<LineRenderer>();
		_lineRenderer.enabled = false;
		
		_trailRenderer = GetComponent<TrailRenderer>();
		
		// The grid is indexed [row, column], matching the [_y, _x] reads below.
		_balloons = _boardScript.getAllBalloon();

		
		journeyLength = Vector3.Distance(startPos, endPos);
		
		startTime = Time.time;
        

        // Falls back to "ShockFlame1" when "ShockFlame" is absent; if neither exists, the next
        // line throws.
        GameObject g = GameObject.Find("ShockFlame");
        if (g == null)
        {
            g = GameObject.Find("ShockFlame1");
        }
        bomb = g.GetComponent<ParticleSystem>();


        
		    _trailRenderer.material.color = Color.blue; 
		
		
        // The arc side is chosen once here, so the curve stays on one side for the whole flight.
        _bWasRandom = (UnityEngine.Random.Range(0, 100) % 2 == 0);
        
	}
	
	public float speed = 900f;
	
    public int _bonus;
    public int _y;
    public int _x;
    private bool _setBomb;
	
	private LineRenderer _lineRenderer;
	private TrailRenderer _trailRenderer;
	
	bool _playMusic = true;
    public bool _bWasRandom;
	// Update is called once per frame
	void Update () {
		if (enable){
			
            // A zero or negative x scale is reset to 1 so the flame is visible while flying.
            if (transform.localScale.x <=0)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }

            // Slerping between startPos - shift and endPos - shift and then adding shift back
            // gives startPos at t = 0 and endPos at t = 1, with the middle bent into an arc. The
            // ±0.001 nudge picks which side.
            Vector3 shift = startPos + endPos;
            
            if (_bWasRandom)
            {
                shift += new Vector3(0.001f, 0.001f, 0);
            }
            else
            {
                shift -= new Vector3(0.001f, 0.001f, 0);
            }
            
            Vector3 startRelCenter = startPos - shift;
            Vector3 endRelCenter = endPos - shift;
            
			float fracComplete = (Time.time - startTime) / journeyTime;
			transform.position = Vector3.Slerp(startRelCenter, endRelCenter, fracComplete);
            transform.position += shift;

            // Slerp clamps at 1, so the flame rests on endPos for the last 0.04 s (0.1 × 0.4)
            // before this branch runs.
            if (fracComplete >= 1.1f)
            {
                if (!_setBomb)
                {
					// Random.Range(0, 9) returns 0 to 8, so the first bool is true for 5 of the 9
					// results. A balloon that already carries _BOMB_V is neither changed nor
					// queued by any of the three bomb branches. Any other _bonus value queues the
					// balloon unchanged.
					if(_bonus == AnimationController._BOMB_V){
						if(_boardScript.getBalloonComponent(_y,_x)._bonus != AnimationController._BOMB_V){
							_boardScript.setColRowBomb(_y,_x, UnityEngine.Random.Range(0, 9)<5? true:false, 
								true, false);
							
							_boardScript.AlFruitsToDestroy.Add(_balloons[_y,_x]);
						}
					}
					else if(_bonus == AnimationController._BOMB_H){
						if(_boardScript.getBalloonComponent(_y,_x)._bonus != AnimationController._BOMB_V){
							_boardScript.setColRowBomb(_y,_x, UnityEngine.Random.Range(0, 9)<5? true:false, 
								true, false);
							
							_boardScript.AlFruitsToDestroy.Add(_balloons[_y,_x]);
						}
					}
					else if(_bonus == AnimationController._BOMB){
						if(_boardScript.getBalloonComponent(_y,_x)._bonus != AnimationController._BOMB_V){
							_boardScript.setClassicBomb(_y,_x, 
								true, false, false);
							_boardScript.AlFruitsToDestroy.Add(_balloons[_y,_x]);
						}
					}
					else{
						_boardScript.AlFruitsToDestroy.Add(_balloons[_y,_x]);
					}
                    // _setBomb keeps the cell from being marked twice.
                    _setBomb = true;
                }

                // The particle copy is removed after 1 s. Clearing enable stops further updates
                // before the near-immediate Destroy takes effect.
                bomb2 = Instantiate(bomb, endPos, transform.rotation) as ParticleSystem;
                Destroy(bomb2.transform.gameObject, 1f);
                Destroy(this.transform.gameObject, 0.00001f);
				
                enable = false;
                
            }
        }
	}



    /// <summary>
    /// Draws four values in [-1, 1) until their squared sum is below 1, then maps them to a
    /// direction. Dividing by m makes the result unit length, because the squared numerators sum to
    /// m², so e² + f² + g² = m² / m² = 1.
    /// </summary>
    public static Vector3 RandomVector3()
    {
        
        double a, b, c, d;
        a = -1 + (double)Random.value * 2;
        b = -1 + (double)Random.value * 2;
        c = -1 + (double)Random.value * 2;
        d = -1 + (double)Random.value * 2;

        while (((a * a + b * b) + (c * c) + (d * d)) >= 1)
        {
            a = -1 + (double)Random.value * 2;
            b = -1 + (double)Random.value * 2;
            c = -1 + (double)Random.value * 2;
            d = -1 + (double)Random.value * 2;
        }

        double m = ((a * a + b * b) + (c * c) + (d * d));

        double e, f, g;
        e = (2f * (b * d + a * c) / m);
        f = (2f * (c * d - a * b) / m);
        g = ((a*a + d * d) - (b *b )- (c*c))/ m;
        
        return new Vector3((float)e, (float)f, (float)g);
    }
}
