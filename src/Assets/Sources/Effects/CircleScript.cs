/*
 * While _enable is set, each frame moves the object by a step of length radius whose direction
 * turns at speed radians per second, and tilts its Z rotation by cos(angle) degrees per frame.
 */
using UnityEngine;

public class CircleScript : MonoBehaviour {
	public bool _enable;
	float angle = 0;
	/// <summary>
	/// 1.2566371 is 2π/5, so the step direction makes a full turn every five seconds.
	/// </summary>
	public float speed = 1.2566371f;
	public float radius = 1;

	void Start () {
		
	}
	
	void Update () {
		
		if(_enable){
		angle = angle + speed * Time.deltaTime;
		transform.position = new Vector3(transform.position.x + Mathf.Cos(angle) * radius, transform.position.y + Mathf.Sin(angle) * radius, transform.position.z);
		transform.localEulerAngles = transform.localEulerAngles + new Vector3(0,0,Mathf.Cos(angle));
		}
	}
}
