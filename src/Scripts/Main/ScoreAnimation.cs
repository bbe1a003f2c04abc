/*
 * Shows a score pop-up on the first child's sprite. It waits 0.5 s in the pause state, then each
 * frame moves the sprite up by shift and lowers its alpha.
 */
using UnityEngine;

public class ScoreAnimation : MonoBehaviour
{

    private const int statePrichod = 0;
    private const int stateOdchod = 1;
    private const int statePause = 2;
    tk2dSprite sprite;
    float radius;
    bool check;
    int actualState;
    Color newColor;

    public float timer = 0.001f;
    public float alpha = 1.0f;
    public float diff = 0.5f;
    public float shift = 0.1f;



    // Use this for initialization
    void Start()
    {
        sprite = transform.GetChild(0).GetComponent<tk2dSprite>();
        // Starting in statePause means the statePrichod punch branch is not reached; the state
        // only goes from pause to stateOdchod.
        actualState = statePause;
        timer = 0.5f;
        shift = 1f;
        newColor = sprite.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (actualState == statePrichod)
        {
            if (!check)
            {
                iTween.PunchScale(sprite.transform.gameObject, new Vector3(0.2f, -0.2f, 0), 1);
                check = true;
            }
        }
        else if (actualState == statePause)
        {
            time();
        }
        else
        {
            diff += 0.00005f;
            // While alpha - diff is below 1, MoveTowards from 0 toward 1 returns exactly that
            // step. The first fading frame therefore gives 1 - 0.50005 = 0.49995, and the alpha
            // then drops by 0.00005 per frame.
            newColor.a = Mathf.MoveTowards(0, 1, alpha - diff);

            // shift is 1 after Start, so the sprite rises 1 unit per frame.
            sprite.transform.position += new Vector3(0, shift, 0);
            sprite.color = newColor;
        }

    }

    private void time()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            actualState = stateOdchod;
        }
    }
}
