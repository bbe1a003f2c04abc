/*
 * Spawns a short-lived copy of the explosion prefab, gives both objects random rotations and a
 * random shrink rate, then shrinks them every frame while fading this sprite's colour.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public GameObject explosion;
    public GameObject exp;

    private Color explosionColor;
    public float alpha = 1.0f;

    private float line = 0.03f;

    private tk2dSprite expl;

	// Use this for initialization
	void Start () 
    {
        exp = (GameObject)Instantiate(explosion, transform.position, transform.rotation);

        expl = transform.GetComponent<tk2dSprite>();

        explosionColor = expl.color;

        transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0, 180));
        expl.transform.localEulerAngles = new Vector3(0f, 0f, Random.Range(0, 90));

        Destroy(exp, 0.3f);
    
        line = Random.Range(0.01f, 0.05f);
    }
	
	// Update is called once per frame
	void Update () {
        transform.localScale -= new Vector3(0.03f, 0.03f, 0.0f);

        // With alpha at its default of 1.0 the result is MoveTowards(0.1, 1.0, 0.35) = 0.45, the
        // same every frame.
        explosionColor.a = Mathf.MoveTowards(0.1f, 1.0f, alpha - 0.65f);
        expl.color = explosionColor;

        exp.transform.localScale -= new Vector3(line, line, 0.0f);
	}

}
