/*
 * Each frame, sets the first child sprite's alpha from Mathf.MoveTowards(0.1, 1, alpha + 1). With
 * alpha 0 the step of 1 reaches the target, so the sprite is fully opaque.
 */
using UnityEngine;

public class LevelCompletedBg : MonoBehaviour {

    tk2dSprite sprite;
    Color spriteColor;
    public float alpha;

    void Start() {
        sprite = transform.GetChild(0).GetComponent<tk2dSprite>();
        spriteColor = sprite.color;
        alpha = 0;
    }



    void Update() {
        spriteColor.a = Mathf.MoveTowards(0.1f, 1, alpha + 1);
        sprite.color = spriteColor;
    }
}
