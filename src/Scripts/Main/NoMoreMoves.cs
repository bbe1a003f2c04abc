/*
 * Pops up the first child's sprite: it grows by 0.05 per frame until its x scale reaches 0.4,
 * holds for timeDelata seconds (0.1 by default), then shrinks by 0.05 per frame.
 */
using UnityEngine;

public class NoMoreMoves : MonoBehaviour
{

    tk2dSprite sprite;
    public bool check;
    public bool time;
    public float timeDelata = 0.1f;

    // Use this for initialization
    void Start()
    {
        sprite = transform.GetChild(0).GetComponent<tk2dSprite>();
    }

    // Update is called once per frame
    void Update()
    {
        // Starting from scale 0, growth takes about eight frames (0.05 × 8 = 0.4). The else-if
        // chain sets time only once growth has stopped.
        if (sprite.transform.localScale.x < 0.4f && !check)
        {
            sprite.transform.localScale += new Vector3(0.05f, 0.05f, 0);

        }
        else if (sprite.transform.localScale.x >= 0 && check)
        {
            sprite.transform.localScale -= new Vector3(0.05f, 0.05f, 0);
        }
        else if (!time) time = true;

        if (time)
            if (timeDelata > 0)
                timeDelata -= Time.deltaTime;
            else
                check = true;

    }
}
