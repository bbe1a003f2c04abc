using UnityEngine;
using System;

public class TestScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision coll)
    {
        Debug.Log("_ON cOLLI");
        // Any colliding object whose name starts with "Pal" is destroyed.
        if (coll.gameObject.name.StartsWith("Pal"))
        {
            Destroy(coll.gameObject);
        }
    }
}
