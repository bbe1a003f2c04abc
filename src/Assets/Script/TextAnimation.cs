/*
 * Plays a three-phase effect on the first child's sprite: it grows and spins in, holds for a short
 * timer, then rises while fading out. actualState only moves forward, from statePrichod to
 * statePause to stateOdchod. Update dispatches on that state, and time() counts the pause down
 * using frame time.
 */
using UnityEngine;

public class TextAnimation : MonoBehaviour {

    private const int statePrichod = 0;
    private const int stateOdchod = 1;
    private const int statePause = 2;
    private float timer = 0.01f;
    float alpha = 1;
    float diff = 0.5f;
    private tk2dSprite sprite;
    public float radius;
    private bool check;
    private int actualState;
    Color newColor;
    void Start() {
        sprite = transform.GetChild(0).GetComponent<tk2dSprite>();
        sprite.transform.localScale = new Vector3(0, 0, 1);
        actualState = statePrichod;
        timer = 0.5f;

        newColor = sprite.color;
    }



    void Update() {
        if (actualState == statePrichod) {
            // radius grows 12 degrees per frame and becomes the z rotation. On the 16th frame it
            // reaches 192, passing 180, and the pause begins.
            radius += 12;
            if (sprite.transform.localScale.x < 0.85f) {
                sprite.transform.localScale += new Vector3(0.025f, 0.025f, 0);
            } else {
                if (!check) {
                    iTween.PunchScale(sprite.transform.gameObject, new Vector3(0.2f, -0.2f, 0), 1);
                    check = true;
                }
            }
            if (radius <= 180) {
                sprite.transform.eulerAngles = new Vector3(180, 180, radius);
            }
            else {
                actualState = statePause;
            }
        }
        else if (actualState == statePause) {
            time();
        }
        else {
            // alpha is 1 - diff. With diff starting at 0.5 and growing 0.03 per frame, alpha
            // reaches 0 after about 17 frames.
            diff += 0.03f;
            newColor.a = Mathf.MoveTowards(0, 1, alpha - diff);
            sprite.transform.position += new Vector3(0, 1.1f, 0);
            sprite.color = newColor;
        }

    }

    void time() {
        if (timer > 0) {
            timer -= Time.deltaTime;
        }
        else {
            actualState = stateOdchod;
        }

    }
}
