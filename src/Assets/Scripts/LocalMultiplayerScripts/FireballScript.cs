/*
 * Moves a fireball in a straight line from _startPosition to _endPosition at _speed and reacts
 * when it arrives. Start caches the shock-wave particles, the fireball renderer and the board
 * found at "_GameController#". _initSpectrum or _startSpectrum then sets up a spectrum flight.
 * Update runs the flight only while _enable is true; on arrival it stops the spectrum flight and
 * plays the shock wave.
 */
using UnityEngine;

public class FireballScript : MonoBehaviour
{	
	public bool _enable;
	/// <summary>
	/// _reserved is read and written through _Reserved and is cleared by reset.
	/// </summary>
	public bool _reserved;

	public bool _spectrumFireball;
	private bool _happyMomonetFireball;

    public int _xBalloonPosiotion;
    public int _yBalloonPosiotion;
    public int _balloonBonus;

	public float _startTime;
	public float _distCovered;
	public float _fracJourney;
	public float _journeyLength;
	public Vector3 _startPosition;
	public Vector3 _endPosition;

	private GameObject[,] _balloons;

    public MeshRenderer _rendererFireball;
	private ParticleSystem _shockWave;
	private BoardScript _boardScript;

    public float _nextTime;
	public float _speed = 900f;
	
	// Use this for initialization
	void Start ()
	{
		_shockWave = transform.FindChild("_shockWave").GetComponent<ParticleSystem>();
		_rendererFireball = transform.FindChild("_sprFireball").GetComponent<MeshRenderer>();
		_boardScript = GameObject.Find("_GameController#").gameObject.transform.GetComponent<BoardScript>();

		_startTime = Time.time;
		_journeyLength = Vector3.Distance(_startPosition, _endPosition);
	}
	
	// Update is called once per frame
	void Update ()
	{		
		if(	_enable )
		{
			_distCovered = (Time.time - _startTime) * _speed;
			// Fraction = elapsed × speed / length, so at 900 units per second a 450-unit flight
			// arrives after 0.5 s. Lerp clamps past 1, so the fireball stays on _endPosition.
			_fracJourney = _distCovered / _journeyLength;
			transform.position = Vector3.Lerp(_startPosition , _endPosition, _fracJourney);

			if(_fracJourney >= 1.0f)
			{
				if(_spectrumFireball)
				{
					// For a spectrum flight this clears _enable, so the shock wave plays in the
					// arrival frame and Update stops moving the fireball afterwards.
					_spectrumAction();
				}

                if (_happyMomonetFireball)
                {
                    _happpyMomentAction();
                }

				if(_shockWave != null)
				{
					_shockWave.Play();
				}
			}
		}
	}
	
	public void _startSpectrum()
	{
		_startTime = Time.time;
		transform.position = _startPosition;

		_speed = 700f;

		_spectrumFireball = true;

		_balloons = _boardScript.getAllBalloon();

		_journeyLength = Vector3.Distance(_startPosition, _endPosition);

        _rendererFireball.enabled = true;

        _nextTime = Time.time;
        // _nextTime equals _startTime here, so the first fraction is 0.
        _distCovered = (_nextTime - _startTime) * _speed;
		_fracJourney = _distCovered / _journeyLength;
	}

    public void _initSpectrum(Vector3  _startPostion, 
                              Vector3  _endPostion,
                              int      _balloonXposition,
                              int      _balloonYposition,
                              int      _bonus,
                              float    _newTime,
                              float    _newSpeed = 900f)
    {
        // This does not set _enable; the caller turns the flight on through _Enable.
        _startTime = Time.time;
        _balloons = _boardScript.getAllBalloon();

        _startPosition      = _startPostion;
        transform.position  = _startPosition;
        _endPosition        = _endPostion;

        _xBalloonPosiotion = _balloonXposition;
        _yBalloonPosiotion = _balloonYposition;

        _balloonBonus = _bonus;

        // _newSpeed defaults to 900, the field's starting speed, while _startSpectrum uses 700.
        _speed = _newSpeed;

        _spectrumFireball = true;

        _journeyLength = Vector3.Distance(_startPosition, _endPosition);

        _rendererFireball.enabled = true; 
    }

    public void _initHappyMoment()
    {

    }

    private void _spectrumAction()
    {
        _enable = false;
    }

    private void _happpyMomentAction()
    {
        reset();
    }

    private void reset()
    {
        // reset also restarts _startTime and hides the renderer, so the object can be set up again
        // by an init call.
        _Enable             = false;
        _Reserved           = false;
	    _spectrumFireball   = false;
	    _happyMomonetFireball = false;

        _rendererFireball.enabled = false;

        _startTime = Time.time;
    }

    public bool _Enable
    {
        get { return _enable; }
        set { _enable = value; }
    }

    public bool _Reserved
    {
        get { return _reserved; }
        set { _reserved = value; }
    }
}
