/*
 * Sways the object side to side while it climbs steadily by _speedY each frame. _xOffset rises
 * until it reaches 12, which flips check, then falls until -12 flips it back. The offset sets the
 * x position (times 3) and the z rotation in degrees.
 */
using UnityEngine;

public class LevelCompleted : MonoBehaviour {

    public float _xOffset;
    bool check = false;
    public float _yOffset = -756f;
    public float _speedY = 3;

    void Start() {
        _yOffset = -756f;
        _xOffset = 0;
        _speedY = 3;
    }


    void Update() {

        // The step size depends on the band _xOffset is in, so motion slows near the turning
        // points. For example, at 11.5 the step is 0.05 and at 5 it is 0.25.
        if (_xOffset < 12 && !check) {

            if (_xOffset > 11 || _xOffset < -11) {
                _xOffset += 0.05f;
            }
            else if (_xOffset > 10 || _xOffset < -2) {
                _xOffset += 0.15f;
            }
            else if (_xOffset < 10 || _xOffset > -10) {
                _xOffset += 0.25f;
            }
            else {
                _xOffset += 0.05f;
            }


        }
        else if (_xOffset >= 12 && !check) {
            check = true;
        }
        else if (_xOffset <= -12 && check) {
            check = false;
        }
        else {

            if (_xOffset > 11 || _xOffset < -11) {
                _xOffset -= 0.05f;
            }
            else if (_xOffset > 10 || _xOffset < -10) {
                _xOffset -= 0.15f;
            }
            else if (_xOffset < 10 || _xOffset > -10) {
                _xOffset -= 0.25f;
            }
            else {
                _xOffset -= 0.05f;
            }
        }
        _yOffset += _speedY;
        transform.position = new Vector3(_xOffset * 3, _yOffset, 0);
        transform.eulerAngles = new Vector3(0, 0, _xOffset);
    }
}
