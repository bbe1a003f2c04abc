/*
 * Moves an object in a straight line from _startPositon to the "EscapeIcon" object at a fixed
 * speed and destroys it on arrival. A caller sets _startPositon, calls _startAnimation to measure
 * the distance, then sets _enable.
 */
using UnityEngine;

public class LanternAnimation : MonoBehaviour
{
    public Vector3 _startPositon;
    public Vector3 _endPositon;

    public float _startTime;
    private float _journeyLength;
    private float _speed = 150.1f;

    public bool _enable;

    // Use this for initialization
    void Start()
    {
        _startTime = Time.time;
        _endPositon = GameObject.Find("EscapeIcon").transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (_enable)
        {
            // Elapsed time counts from Start, not from _startAnimation; for example, a 300-unit
            // trip at 150.1 units per second ends about 2 s after Start.
            float distCovered = (Time.time - _startTime) * _speed;
            float fracJourney = distCovered / _journeyLength;
            transform.position = Vector3.Lerp(_startPositon, _endPositon, fracJourney);
            if (fracJourney >= 1)
            {
                _stop();
            }
        }
    }


    public void _startAnimation()
    {
        _journeyLength = Vector3.Distance(_startPositon, _endPositon);
    }

    public void _stop()
    {
        _enable = false;
        Destroy(this.gameObject);
    }
}
