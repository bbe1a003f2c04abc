using UnityEngine;

/// <summary>
/// Only holds a ParticleSystem assigned in the Inspector. Start and Update have empty bodies.
/// </summary>
public class BalloonLevel3rd : MonoBehaviour {

	public ParticleSystem particles;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
