using UnityEngine;
using System.Collections;

// Plays an animation clip of its object after a delay (the speech / info bubbles fade in and out).
public class PostponedAnimation : MonoBehaviour {

	public void PlanAnimation(float Delay, string AnimationName)
	{
		StartCoroutine(PlayAnimation(Delay, AnimationName));
	}

	IEnumerator PlayAnimation(float Delay, string AnimationName)
	{
		yield return new WaitForSeconds(Delay);
		animation.Play(AnimationName);
	}
}
