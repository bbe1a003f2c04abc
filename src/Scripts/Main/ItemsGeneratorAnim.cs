/*
 * Spins the sprites under the first two children in opposite directions, 2 degrees per frame for
 * the first and 3 degrees the other way for the second, so the speed follows the frame rate.
 */
using UnityEngine;

public class ItemsGeneratorAnim : MonoBehaviour
{

    public float speed1 = 0.5f;
    public float speed2 = 0.5f;

    tk2dSprite vietor0;
    tk2dSprite vietor1;

    // Use this for initialization
    void Start()
    {
        vietor0 = this.transform.GetChild(0).transform.GetComponentInChildren<tk2dSprite>();
        vietor1 = this.transform.GetChild(1).transform.GetComponentInChildren<tk2dSprite>();
        // These assignments replace whatever values were set on the public speed fields.
        speed1 = 2f;
        speed2 = -3f;

    }

    // Update is called once per frame
    void Update()
    {

        vietor0.transform.eulerAngles += new Vector3(0, 0, speed1);
        vietor1.transform.eulerAngles += new Vector3(0, 0, speed2);

    }
}
