using UnityEngine;

//script is used when level has bomb randomly add script to random Balloon
//sctipt makes travel effect with random move forom random tile to other random tile on board
//play sound of that tarvel effect
public class CreateAutoPlayBomb : MonoBehaviour {

	public Vector3 startPos;
	public Vector3 endPos;


	public float speed = 1500.0f;  //speed of travel effect
	float startTime;
	float journeyLength;
	public bool enable;
	public ParticleSystem bomb; //original particle object
	public ParticleSystem bomb2; //instantiated bomb object
	public GameObject hvBomb;
	public GameObject balloon;
	
	public BoardScript _boardScript;
	private AudioEffects _audioEffectManager;
	private LineRenderer _lineRenderer;
	
	//balloon coordinates on board
	public int y;
	public int x;
	
	public bool _onlyOne;
	
	//can play only first music in travel, playing sofrom all balloons is to loud
	public bool _playMusic; 
	
	
	void Start () {
		hvBomb = GameObject.Find("_GameController#");
		_boardScript = hvBomb.GetComponent<BoardScript>();
		_audioEffectManager = _boardScript._AudioEffectsManager;
		// Read once here, so startPos and endPos must be assigned before Start runs.
		journeyLength = Vector3.Distance(startPos, endPos);
		startTime = Time.time;
		
		// Falls back to the instantiated copy's name when the original flame object is not in the
		// scene.
		GameObject bombTemp = GameObject.Find("ShockFlame");
		if(bombTemp == null) {
			bombTemp = GameObject.Find("ShockFlame(Clone)");
		}
		bomb = bombTemp.GetComponent<ParticleSystem>();
		_lineRenderer = transform.GetComponent<LineRenderer>();
		Vector3 dif = endPos - startPos;
		float angle = Vector3.Angle(dif, startPos);
		transform.eulerAngles = new Vector3(0.0f, 0.0f, angle/180);
		
		// Matched by the decrement on arrival, so the board counts bombs still travelling.
		_boardScript.incRandomBomb(1);
	}
	
	void Update () {
		if(enable)
		{
			if(_playMusic)
			{
		        _audioEffectManager._playSpectrumFlameSound(_boardScript._SpectrumFlameSound);
		        _boardScript._SpectrumFlameSound++;
		        // Cycles the flame sound index through 0 to 3.
		        if(_boardScript._SpectrumFlameSound > 3)
		        {
		          _boardScript._SpectrumFlameSound = 0;
		        }
				_playMusic = false;
			}
			
			if(transform.localScale.x <= 0.0f) {
				transform.localScale = new Vector3(1, 1, 1);
			}
			
			// Example: speed 1500 over a journeyLength of 3000 gives a ratio of 1 after 2 seconds.
			float time = (Time.time - startTime) * speed;
			float ratio = time / journeyLength;
			transform.position = Vector3.Lerp(startPos, endPos, ratio);
			
			_lineRenderer.SetPosition(0, startPos);
			_lineRenderer.SetPosition(1, transform.position);
			
			if(ratio >= 1.0f) {
				_boardScript.incRandomBomb(-1);
				_boardScript.addRandomBomb();
				
				bomb2 = Instantiate(bomb, endPos, transform.rotation) as ParticleSystem;
				_boardScript.getExplosionScripts()[y,x].playExplosion(-1, _boardScript.getBalloonAtrribs()[y,x]._type, _boardScript._iDefaultHappyMomemtScore, false, x, true);
				_boardScript.setRandomBomb(y, x);
				// Cleared so arrival is handled once while the delayed destroys are pending.
				enable = false;
				Destroy(bomb2.transform.gameObject, 1.0f);
				Destroy(transform.gameObject, 0.2f);
			}
		}
	}
}
