/*
 * Shakes the camera by setting its x and y to random values each frame until an intensity counter
 * runs out, then returns it to the position stored in Start. startShake gives a small shake and
 * startShakeEndLvl a wider one. Both reset first, so a new shake replaces one in progress.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    Vector3 _position;
    float _shakeDecay = 0.2f;
    float _shakeIntensity = 2f;
    bool _enable;
    bool _endScene;

    // Use this for initialization
    void Start()
    {
        init();
    }

    private void init()
    {
        _position = transform.position;
        _shakeDecay = 0.2f;
        _shakeIntensity = 2f;
    }

    // Update is called once per frame
    void Update()
    {
        if (_enable)
        {
            if (_shakeIntensity > 0)
            {
                if (!_endScene)
                {
                    // x and y come straight from the random range rather than being added to the
                    // stored position; only z keeps the stored value.
                    transform.position = new Vector3(Random.Range(0F, 3.5F), Random.Range(0F, 3.5F), _position.z);
                }
                else
                {
                    transform.position = new Vector3(Random.Range(0F, 10.5F), Random.Range(0F, 10.5F), _position.z);
                }
                // Intensity 2 with decay 0.2 gives about ten shaking frames. The end-level values
                // 9 and 0.9 also give about ten, but over a range of 10.5 instead of 3.5.
                _shakeIntensity -= _shakeDecay;
            }
            else
            {
                resetShake();
            }
        }
    }

    public void startShake()
    {
        resetShake();
        _endScene = false;
        _enable = true;
    }

    public void startShakeEndLvl()
    {
        resetShake();
        _shakeDecay = 0.9f;
        _shakeIntensity = 9f;
        _endScene = true;
        _enable = true;
    }

    public void resetShake()
    {
        // _position is captured in Start, so calling this before Start uses the default zero
        // vector.
        transform.position = _position;
        _endScene = false;
        _enable = false;
        _shakeDecay = 0.2f;
        _shakeIntensity = 2f;
    }
}
