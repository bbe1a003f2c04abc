/*
 * When enabled, waits 0.4 s, then swaps each star's sprite, punches its scale and plays
 * "SoundStar" plus its number, 0.4 s apart. For example, with TotalStars 3 the event fires 1.6 s
 * after enabling.
 */
using UnityEngine;
using System.Collections;

// When enabled, lights the waypoint's stars "Star1#".."Star<TotalStars>#" one by one, then raises OnStarsAnimated once
public class AnimatedWaypointStars : MonoBehaviour {

	public delegate void StarsAnimated(int stars);
	public event StarsAnimated OnStarsAnimated;

	public int TotalStars;

	void OnEnable()
	{
		StartCoroutine(AnimateStars());
	}

	IEnumerator AnimateStars()
	{
		yield return new WaitForSeconds(0.4f);
		for (int i = 1; i <= TotalStars; i++)
		{
			GameObject Star = transform.FindChild("Star" + i + "#").gameObject;
			Star.GetComponent<tk2dSprite>().SetSprite("SprMapStarOn");
			iTween.PunchScale(Star, new Vector3(0.5f, 0.5f, 0), 0.4f);
			Audio.PlaySoundClip("SoundStar" + i);
			yield return new WaitForSeconds(0.4f);
		}

		enabled = false;
		// The event is cleared before it is raised, so each subscriber hears one run only and must
		// subscribe again for the next enable.
		StarsAnimated Listeners = OnStarsAnimated;
		OnStarsAnimated = null;
		if (Listeners != null)
			Listeners(TotalStars);
	}
}
