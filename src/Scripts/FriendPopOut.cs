using UnityEngine;

// A friend's avatar on the map pops out (from scale 0) after Delay seconds
public class FriendPopOut : MonoBehaviour {

	public float Delay;

	public void PopOut()
	{
		// Grows from 0 to full scale in 0.5 s, starting Delay seconds later.
		Util.StartScaleTween(gameObject, new Vector3(0, 0, 1), new Vector3(1, 1, 1), 0.5f, Delay, iTween.EaseType.spring);
	}
}
