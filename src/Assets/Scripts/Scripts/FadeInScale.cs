using UnityEngine;

// Scales its object in from scaleFrom to scaleTo when it starts (added to a waypoint that becomes active)
public class FadeInScale : MonoBehaviour {

	public Vector3 scaleFrom;
	public Vector3 scaleTo;
	public float time;
	public iTween.EaseType easetype;

	void Start()
	{
		Util.StartScaleTween(gameObject, scaleFrom, scaleTo, time, 0, easetype);
	}
}
