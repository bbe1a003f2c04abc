/*
 * Flies a time-bonus number sprite from a point on screen to the scoreboard timer, then credits
 * the timer. init must run first: it spawns the number from _timePrefab under _parent, finds
 * "ScoreBoardTimer", caches its TimedObjective and fixes the end point. startScript places the
 * number, picks its frame by balloon type, plays the show animation and enables the script. Update
 * then calls move each frame until move reports arrival, and reset hides everything and passes
 * 3.0f to the timer's intElapsedTime.
 */
using UnityEngine;

public class ExtraTimeScript : MonoBehaviour
{

    private bool _enable;

    public GameObject _timePrefab;
    public GameObject _parent;

    private GameObject _time;
    private GameObject _timeBar;

    private tk2dSprite _timeSprite;

    private Vector3 _startPos;
    private Vector3 _endPos;

    /// <summary>
    /// Set by startScript, and move measures progress from this moment, so time spent while the
    /// show animation still plays counts toward _journeyTime.
    /// </summary>
    private float _startTime;
    private float _journeyLength;
    /// <summary>
    /// Seconds for the whole arc: fracComplete = elapsed / 1.2, so 0.6 s after startScript the
    /// number is halfway.
    /// </summary>
    private float _journeyTime = 1.2f;
    private float _speed = 450f;

    private int _spriteType;

    private TimedObjective _timedObjective;

    private TrailRenderer _trailRenderer;

    // Use this for initialization
    void Start()
    {

    }

    public void init()
    {
        _time = (GameObject)Instantiate(
                        _timePrefab,
                        new Vector3(0.0f, 0.0f, 0.0f),
                        transform.rotation);

        _timeBar = GameObject.Find("ScoreBoardTimer");
        _time.transform.parent = _parent.transform;

        //Timer component
        _timedObjective = _timeBar.GetComponent<TimedObjective>();

        //Sprite component
        _timeSprite = _time.GetComponent<tk2dSprite>();

        _trailRenderer = _time.GetComponent<TrailRenderer>();
        // A trail time of 0 and a disabled trail keep the idle number from drawing a streak until
        // startScript turns the trail on with a time of 0.9 s.
        _trailRenderer.time = 0.0f;
        _trailRenderer.enabled = false;

        _endPos = _timeBar.transform.position;
        _enable = false;
    }

    public void startScript(Vector3 _startPos, int _type)
    {
        this._startPos = new Vector3(_startPos.x, _startPos.y, 10.0f);
        _time.transform.position = _startPos;

        _trailRenderer.time = 0.9f;
        _trailRenderer.enabled = true;

        _journeyLength = Vector3.Distance(_startPos, _timeBar.transform.position);
        _startTime = Time.time;

        _spriteType = _type;
        setTimeSprite(_spriteType);
        setTimeTrailRendererColor(_spriteType);

        _time.animation.Play("showTimeNumber");

        _enable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (_enable)
        {
            if (!move())
            {
                reset();
            }
        }
    }

    private bool move()
    {
        // The flight waits until the show animation ends, and the start time is not reset here.
        if (_time.animation.isPlaying)
        {
            return true;
        }

        //New center position
        Vector3 _centerPos = (_startPos + _endPos) * 0.5f;

        //Create offset
        if (Random.Range(0, 100) % 2 == 0)
        {
            // _startPos and _endPos sit exactly opposite the midpoint, which leaves Slerp without
            // a defined plane for the arc. Nudging the centre by 0.001 picks a side, chosen at
            // random each frame.
            _centerPos += new Vector3(0.001f, 0.001f, 0.0f);
        }
        else
        {
            _centerPos -= new Vector3(0.001f, 0.001f, 0.0f);
        }

        //Relative down
        Vector3 _relCenter = _startPos - _centerPos;
        Vector3 _relCenter2 = _endPos - _centerPos;

        //Update object to new position
        float fracComplete = (Time.time - _startTime) / _journeyTime;
        // Slerp rotates between the two offsets from the centre and clamps fracComplete to 1, so
        // adding the centre back gives a curved path that ends on the timer bar.
        _time.transform.position = Vector3.Slerp(_relCenter, _relCenter2, fracComplete);
        _time.transform.position += _centerPos;

        //Arrive to target
        if (fracComplete >= 1.0f)
        {
            return false;
        }

        return true;
    }

    private void reset()
    {
        _enable = false;
        _time.animation.Play("hideTimeNumber");

        _trailRenderer.time = 0.0f;
        _trailRenderer.enabled = false;

        _timeBar.animation.Play();
        _timedObjective.intElapsedTime(3.0f);
    }

    private void setTimeSprite(int _type)
    {
        // Frame names follow the same type-to-frame mapping as CreateLantern's escaper sprites
        // (blue 2, red 0, purple 1, green 4, pink 3, yellow 5). Any other type leaves the sprite
        // unchanged.
        if (_type == CreateLantern._TYPE_BALLOON_BLUE)
        {
            _timeSprite.SetSprite("SptTextTimeNumbers/2");
        }
        else if (_type == CreateLantern._TYPE_BALLOON_RED)
        {
            _timeSprite.SetSprite("SptTextTimeNumbers/0");
        }
        else if (_type == CreateLantern._TYPE_BALLOON_PURPLE)
        {
            _timeSprite.SetSprite("SptTextTimeNumbers/1");
        }
        else if (_type == CreateLantern._TYPE_BALLOON_GREEN)
        {
            _timeSprite.SetSprite("SptTextTimeNumbers/4");
        }
        else if (_type == CreateLantern._TYPE_BALLOON_PINK)
        {
            _timeSprite.SetSprite("SptTextTimeNumbers/3");
        }
        else if (_type == CreateLantern._TYPE_BALLOON_YELLOW)
        {
            _timeSprite.SetSprite("SptTextTimeNumbers/5");
        }
    }

    private void setTimeTrailRendererColor(int _type)
    {
    }

    public bool _Enable
    {
        get { return _enable; }
        set { _enable = value; }
    }
}
