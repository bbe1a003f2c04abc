/*
 * Flies the end-of-level stars one at a time from the fixed point (95, -95, 10) to their own
 * positions along a curved path, each growing and spinning as it travels. When a star lands, its
 * trail is switched off, two particle effects and a numbered sound play, the camera gets the
 * end-level shake, and the next star is prepared. startStarAnimation hands over the array. The
 * first star starts once this object's Animation has stopped playing, and later stars chain from
 * Update.
 */
using UnityEngine;

public class SetFinalStarScript : MonoBehaviour
{
    public GameObject _mainCamera;

    GameObject[] _stars;
    GameObject _selectedStar;
    ShakeCamera _shakeCamera;
    TrailRenderer _trailRenderer;
    int _actualStar;
    int _totalStars;
    public bool _enable;

    Vector3 _startPosion;
    Vector3 _endPosition;
    float _startTime;
    float _journeyTime = 0.5f;
    float _speed = 50f;

    tk2dSprite _sprite;

    public ParticleSystem PrefabParticleStarsFinalA;
    public ParticleSystem PrefabParticleStarsFinalB;

    // Use this for initialization
    void Start()
    {
        init();
    }

    private void init()
    {
        // _mainCamera must carry a ShakeCamera. resetShake moves the camera to the position
        // ShakeCamera stored in its own Start.
        _shakeCamera = _mainCamera.GetComponent<ShakeCamera>();
        _startPosion = new Vector3(95f, -95f, 10f);
        _shakeCamera.resetShake();
        _selectedStar = null;
        _stars = null;
        _trailRenderer = null;
        _enable = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_enable)
        {
            // _actualStar is the index of the star in flight. It reaches _totalStars after the
            // last star lands, and the next frame clears _enable.
            if (_actualStar < _totalStars)
            {
                if (!moveActualStar())
                {
                    if (_actualStar < _totalStars)
                    {
                        _trailRenderer.time = 0f;
                        _trailRenderer.enabled = false;
                        playParticles(_selectedStar);
                        _actualStar++;
                        // This bounds check stops prepareStar from reading past the array after
                        // the last star.
                        if (_actualStar <= _stars.Length - 1)
                        {
                            prepareStar(_stars[_actualStar]);
                        }
                    }
                    else
                    {
                        _enable = false;
                    }
                    // The shake restarts for every landed star, because startShakeEndLvl resets
                    // any shake in progress.
                    _shakeCamera.startShakeEndLvl();
                }
            }
            else
            {
                _enable = false;
            }
        }
        else
        {
            // While idle, this retries every frame, so the first star starts on the first frame
            // after the Animation stops. A null entry makes prepareStar leave _enable false, and
            // the same index is tried again next frame.
            if (_stars != null && !this.transform.animation.isPlaying && _actualStar <= _stars.Length - 1)
            {
                prepareStar(_stars[_actualStar]);
            }
        }
    }

    public void startStarAnimation(GameObject[] _stars)
    {
        this._stars = _stars;
        _totalStars = _stars.Length;
        _actualStar = 0;
        // Leaving _enable false hands the start over to the idle branch of Update.
        _enable = false;
    }

    bool moveActualStar()
    {
        // shift is the sum of both end points, nudged by 0.001. Slerping between start - shift and
        // end - shift and adding shift back gives the start point at t = 0 and the end point at t
        // = 1, with the middle bowed into an arc. The nudge direction is re-rolled every frame.
        Vector3 shift = _startPosion + _endPosition;
        if (Random.Range(0, 100) % 2 == 0)
        {
            shift += new Vector3(0.001f, 0.001f, 0);
        }
        else
        {
            shift -= new Vector3(0.001f, 0.001f, 0);
        }

        Vector3 startRelCenter = _startPosion - shift;
        Vector3 endRelCenter = _endPosition - shift;

        // Each flight lasts 0.5 s. Slerp clamps the fraction, so the star stays on its end point
        // once the fraction passes 1.
        float fracComplete = (Time.time - _startTime) / _journeyTime;

        _selectedStar.transform.position = Vector3.Slerp(startRelCenter, endRelCenter, fracComplete);
        _selectedStar.transform.position += shift;
        if (!_trailRenderer.enabled)
        {
            _trailRenderer.enabled = true;
        }

        if (fracComplete < 1)
        {
            // Scale follows progress, so halfway through the sprite is at scale 0.5; it also turns
            // 15 degrees per frame. Both are reset on arrival.
            _sprite.transform.localScale = new Vector3(fracComplete, fracComplete, 1);
            _sprite.transform.eulerAngles -= new Vector3(0, 0, 15f);
        }
        else
        {
            _sprite.transform.localScale = new Vector3(1, 1, 1);
            _sprite.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        // Returning false tells Update that the star has landed.
        if (fracComplete >= 1)
        {
            return false;
        }

        return true;
    }

    void prepareStar(GameObject _star)
    {
        if (_star == null)
        {
            _enable = false;
            return;
        }
        _selectedStar = _star;
        _trailRenderer = _selectedStar.GetComponent<TrailRenderer>();
        _trailRenderer.enabled = false;
        _trailRenderer.time = 0f;
        // The start point is set again for each star, and _startTime restarts the 0.5 s clock.
        _startPosion = new Vector3(95, -95, 10);
        _endPosition = _star.transform.position;
        _sprite = _selectedStar.GetComponent<tk2dSprite>();
        _startTime = Time.time;
        _enable = true;
        _trailRenderer.enabled = true;
        _trailRenderer.time = 1f;

    }

    void playParticles(GameObject LevelStar)
    {
        // Prefab B is spawned first and prefab A second. Both are parented to the landed star,
        // placed 1 unit in front on z and turned -90 degrees on x.
        ParticleSystem LevelStarParticleA = Instantiate(PrefabParticleStarsFinalB, new Vector3(0f, 0f, -1f), Quaternion.identity) as ParticleSystem;
        LevelStarParticleA.transform.parent = LevelStar.transform;
        LevelStarParticleA.transform.localPosition = new Vector3(0f, 0f, -1f);
        LevelStarParticleA.transform.localEulerAngles = new Vector3(-90f, 0f, -0f);

        ParticleSystem LevelStarParticleB = Instantiate(PrefabParticleStarsFinalA, new Vector3(0f, 0f, -1f), Quaternion.identity) as ParticleSystem;
        LevelStarParticleB.transform.parent = LevelStar.transform;
        LevelStarParticleB.transform.localPosition = new Vector3(0f, 0f, -1f);
        LevelStarParticleB.transform.localEulerAngles = new Vector3(-90f, 0f, -0f);

        // _actualStar has not been incremented yet, so the first star plays "SoundStar1", the
        // second "SoundStar2", and so on.
        Audio.PlaySoundClip("SoundStar" + (_actualStar + 1));
    }

    /// <summary>
    /// Draws four values until their squared sum is below 1, turns them into a direction (e, f, g),
    /// then adds a horizontal offset of 100 to 199 units to a random side and a downward offset of
    /// 250 to 349 units.
    /// </summary>
    public Vector3 getRandomVector3()
    {


        double a, b, c, d;
        a = -1 + (double)Random.value * 10;
        b = -1 + (double)Random.value * 10;
        c = -1 + (double)Random.value * 10;
        d = -1 + (double)Random.value * 10;

        while (((a * a + b * b) + (c * c) + (d * d)) >= 1)
        {
            a = -1 + (double)Random.value * 10;
            b = -1 + (double)Random.value * 10;
            c = -1 + (double)Random.value * 10;
            d = -1 + (double)Random.value * 10;
        }

        double m = ((a * a + b * b) + (c * c) + (d * d));


        double e, f, g;
        e = (4f * (b * d + a * c) / m);
        f = (4f * (c * d - a * b) / m);
        g = ((a * a + d * d) - (b * b) - (c * c)) / m;

        int randomSide;
        if (Random.Range(0, 100) % 2 == 0)
        {
            randomSide = 1;
        }
        else
            randomSide = -1;

        return new Vector3((float)e + randomSide * Random.Range(100, 200), (float)f + Random.Range(250, 350) * -1, (float)g);

    }


    public bool _Enable
    {
        get
        {
            return _enable;
        }

        set
        {
            _enable = value;
        }
    }
}
