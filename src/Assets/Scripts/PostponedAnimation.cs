using UnityEngine;
using System.Collections;

// Plays an animation clip of its object after a delay (the speech / info bubbles fade in and out).
// A fade-out leaves the bubble as the scenes start it: inactive, ready to be shown again.
public class PostponedAnimation : MonoBehaviour {

	public void PlanAnimation(float Delay, string AnimationName)
	{
		StartCoroutine(PlayAnimation(Delay, AnimationName));
	}

	IEnumerator PlayAnimation(float Delay, string AnimationName)
	{
		yield return new WaitForSeconds(Delay);
		animation.Play(AnimationName);
		if (!AnimationName.EndsWith("FadeOut"))
			yield break;

		while (animation.isPlaying)
			yield return null;
		gameObject.SetActive(false);
	}
}
