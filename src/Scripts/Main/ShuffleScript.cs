/*
 * Plays the shuffle effect and triggers the board shuffle. The object grows by 0.04 per frame to
 * 1.2, jumps to 1.5, then shrinks by 0.08 per frame and is destroyed at 0, while its sprite spins.
 * The board's shuffleBalloons is called once, on the first shrinking frame.
 */
using UnityEngine;

public class ShuffleScript : MonoBehaviour {

    private float radius;
    tk2dSprite sprite;
    bool check = true;
    bool startScript = false;
    bool _enable = true;

    private float _cosnt = 8f;
    private float _mult = 1.3f;

	// Use this for initialization
	void Start () {
        sprite = transform.GetComponentInChildren<tk2dSprite>();
        startScript = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (_enable)
        {
            // radius is the spin angle. It drops by 8 per frame, then by 10.4 (8 × 1.3) once the
            // growth phase ends.
            radius -= _cosnt;

            if (transform.localScale.x < 1.2 && check)
            {
                transform.localScale += new Vector3(0.04f, 0.04f, 1);
            }
            else if (transform.localScale.x >= 1.2 && check)
            {
                transform.localScale = new Vector3(1.5f, 1.5f, 1);
                check = false;

                _cosnt = _cosnt * _mult;

            }

            else if (transform.localScale.x <= 0 && !check)
            {
                _enable = false;
                check = true;
                Destroy(gameObject);
            }
            else
            {
                if (!startScript)
                {
                    GameObject.Find("_GameController#").GetComponent<BoardScript>().shuffleBalloons();
                    startScript = true;
                }
                // From 1.5, about 19 shrink steps reach 0 (1.5 / 0.08 = 18.75).
                transform.localScale -= new Vector3(0.08f, 0.08f, 0);
            }
            sprite.transform.eulerAngles = new Vector3(180, 180, radius);
        }

	}
}
