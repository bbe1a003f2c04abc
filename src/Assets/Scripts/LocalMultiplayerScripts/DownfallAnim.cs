/*
 * Flies a piece from its current position past an arrow marker to one of two fall icons, then
 * bursts it. The caller sets croissant and _ArrowIndex, calls initData to wire the board and scene
 * controller (which raises the board's downfall count), calls init to read scene positions and
 * start the trail and particles, and sets enable. Update walks three states: a straight run to
 * arrowPos, a short step to arrowPos2, then a timed arc to endPos. On arrival it spawns a shock
 * copy, lowers the count, shrinks and destroys the piece, and refreshes the target text.
 */
using UnityEngine;

public class DownfallAnim : MonoBehaviour {

    public Vector3 startPos;
    public Vector3 arrowPos;
    public Vector3 arrowPos2;
    public Vector3 endPos;
  
    public int arrowNumber;

    private float startTime;
    private float journeyLength;
    private float journeyTime = 0.5f;
    public bool enable;

    public int _ArrowIndex;

    /// <summary>
    /// Starts at 0, which is STATE_ARROW_POS, so an enabled piece begins with the straight run.
    /// </summary>
    private int actualState;

    public float speed = 500.0f;

    private int STATE_ARROW_POS = 0;
    private int STATE_MIDDLE_POS = 1;
    private int STATE_HOME_POS = 2;

    private Color newColor;

    private GameObject wave;

    private BoardScript _boardScrtip;

    public bool croissant;
    private TrailRenderer _trailRenderer;

    private ParticleSystem _pSystem;

    private SceneControllerGame _controllerGame;

    private int _bonus;
    private int _croissant;
    private int _sandwich;
    private int _mode;

	// Use this for initialization
	void Start ()
    {
        _trailRenderer = transform.GetComponent<TrailRenderer>();
        _pSystem = transform.GetComponent<ParticleSystem>();
    }

    public void init()
    {
        startPos = transform.position;

        if (croissant)
        {
            endPos = GameObject.Find("FallIcon1CAnim#").transform.position;
        }
        else
        {
            endPos = GameObject.Find("FallIcon2SAnim#").transform.position;
        }

        arrowPos = arrowPos2 = GameObject.Find("arrow" + _ArrowIndex).transform.position;

        // Both waypoints scale the arrow's position away from the world origin. For an arrow at
        // (100, 200), arrowPos becomes (125, 250) and arrowPos2 becomes (120, 190).
        arrowPos.x = arrowPos.x + arrowPos.x * 0.25f;
        arrowPos.y = arrowPos.y + arrowPos.y * 0.25f;

        arrowPos2.x = arrowPos2.x + arrowPos2.x * 0.20f;
        arrowPos2.y = arrowPos2.y - arrowPos2.y * 0.05f;

        journeyLength = Vector3.Distance(startPos, arrowPos);
        startTime = Time.time;
        wave = GameObject.Find("ShockFlame");
        _pSystem = transform.GetComponent<ParticleSystem>();
        _trailRenderer = transform.GetComponent<TrailRenderer>();
        _trailRenderer.enabled = true;
        _pSystem.Play();
    }

	// Update is called once per frame
    void Update()
    {
        if (enable)
        {
            if (actualState == STATE_ARROW_POS)
            {
                // Progress is the distance travelled at speed divided by the leg length, so a
                // 250-unit leg at 500 units per second takes 0.5 s. Lerp clamps the fraction, so
                // the piece stops on arrowPos.
                float distCovered = (Time.time - startTime) * speed;
                float fracJourney = distCovered / journeyLength;
                transform.position = Vector3.Lerp(startPos, arrowPos, fracJourney);

                if (fracJourney >= 1.0f)
                {
                    journeyLength = Vector3.Distance(arrowPos, arrowPos2);
                    // Each leg restarts the clock and recomputes its own length so that its
                    // fraction starts again from zero.
                    startTime = Time.time;
                    actualState = STATE_MIDDLE_POS;
                    speed = 500;
                }
            }
            else if (actualState == STATE_MIDDLE_POS)
            {
                float distCovered = (Time.time - startTime) * speed;
                float fracJourney = distCovered / journeyLength;
                transform.position = Vector3.Lerp(arrowPos, arrowPos2, fracJourney);

                if (fracJourney >= 1.0f)
                {
                    journeyLength = Vector3.Distance(arrowPos2, endPos);
                    startTime = Time.time;
                    actualState = STATE_HOME_POS;
                    speed = 1000;
                }
            }
            else if (actualState == STATE_HOME_POS)
            {
                //New center position
                Vector3 _centerPos = arrowPos2 + endPos;

                //Create offset
                if (UnityEngine.Random.Range(0, 100) % 2 == 0)
                {
                    _centerPos += new Vector3(0.001f, 0.001f, 0.0f);
                }
                else
                {
                    _centerPos -= new Vector3(0.001f, 0.001f, 0.0f);
                }

                //Relative down
                Vector3 _relCenter = arrowPos2 - _centerPos;
                Vector3 _relCenter2 = endPos - _centerPos;

                //Update object to new position
                float fracComplete = (Time.time - startTime) / journeyTime;
                transform.position = Vector3.Slerp(_relCenter, _relCenter2, fracComplete);
                transform.position += _centerPos;

                //Arrive to target
                if (fracComplete >= 1.0f)
                {
                    // The shock copy outlives the piece: the copy is destroyed after 2 s, the
                    // piece after 1 s.
                    GameObject _shock = (GameObject)Instantiate(wave, transform.position, transform.rotation);
                    Destroy(_shock, 2.0f);
                    _boardScrtip.incDownfallAnim(-1);

                    if (transform.GetComponent<FruitAttribs>() != null)
                    {
                        transform.GetComponent<FruitAttribs>().reset(true, true);
                    }

                    _trailRenderer.enabled = false;
                    transform.gameObject.transform.animation.Stop();
                    // Zero scale hides the piece at once while Destroy waits a second.
                    transform.gameObject.transform.localScale = new Vector3(0f, 0f, 1.0f);
                    Destroy(transform.gameObject, 1.0f);

                    // Clearing enable stops Update from repeating the burst in the frames before
                    // destruction.
                    enable = false;

                    updateTargert();
                }

            }
        }
    }

    public void updateTargert()
    {
        _controllerGame.updateTargetText(_mode, _croissant, _sandwich);
    }

    /// <summary>
    /// Stores the mode and the counts later passed to updateTargetText. It also raises the board's
    /// downfall count, which the arrival step lowers again; the final state needs _boardScrtip and
    /// _controllerGame set here.
    /// </summary>
    public void initData(SceneControllerGame _controllerGame, int _mode, int _bonus, int _croissant, int _sandwich, BoardScript _script) 
    {
        this._controllerGame = _controllerGame;
        this._mode = _mode;
        this._croissant = _croissant;
        this._sandwich = _sandwich;
        _boardScrtip = _script;
        _boardScrtip.incDownfallAnim(1);
    }
}
