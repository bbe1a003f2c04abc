/*
 * Spawns a brief lightning flash at random intervals. timer counts down by frame time and returns
 * true once the countdown runs out. Update then instantiates the flash prefab, tilts its sprite by
 * ±20 degrees and destroys it after 0.1 s.
 */
using UnityEngine;

public class Flash : MonoBehaviour {

    public GameObject flash;
    private int _TOTAL;

    
    private GameObject _lightening;
    private tk2dSprite _sprLightening;
    private MeshRenderer _flashRenderer;

    private float flashTime = 5.0f;
    private float time = 5.0f;
    private bool randomTime = true;
	// Use this for initialization
	void Start () {

        init();
	}

    private void init()
    {
        // The integer Random.Range(5, 10) gives a whole number of seconds from 5 to 9.
        time = Random.Range(5, 10);
        flashTime = time;
        _TOTAL = 5;
    }

    private void createFlashes()
    {
    }
	
	// Update is called once per frame
	void Update () {

        if (timer())
        {
            generateFlash();
        }
	}

    private void _showFlash()
    {

    }

    private void _hideFlash()
    {

    }

    private GameObject _getHideFlash()
    {

        return null;
    }

    public void generateFlash()
    {
        GameObject _flash = (GameObject)Instantiate(flash, transform.position, transform.rotation);
        _flash.SetActive(true);
        // Random.Range(0, 9) yields 0 to 8. Five of those nine values are even, so −20 is picked
        // slightly more often than +20.
        _flash.GetComponentInChildren<tk2dSprite>().transform.localEulerAngles = new Vector3(0f,0f, Random.Range(0,9) % 2 == 0 ? - 20 : 20);
        Destroy(_flash, 0.1f);
    }

    public bool timer()
    {
        if (flashTime > 0)
        {
            flashTime -= Time.deltaTime;
            return false;
        }
        else {
            if (randomTime)
            {
                flashTime = Random.Range(5, 10);
            }
            else
            {
                flashTime = time;
            }


            return true;
        }

    }
}
