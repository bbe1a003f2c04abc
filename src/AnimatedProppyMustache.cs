using UnityEngine;

// Wobbles the moves label (Proppy's mustache) while enabled; the level start disables it
public class AnimatedProppyMustache : MonoBehaviour {

	private const float MaxAngle = 8.0f;
	private const float Speed = 10.0f;

	void Update()
	{
		transform.localEulerAngles = new Vector3(0, 0, MaxAngle * Mathf.Sin(Time.time * Speed));
	}

	void OnDisable()
	{
		transform.localEulerAngles = new Vector3(0, 0, 0);
	}
}
