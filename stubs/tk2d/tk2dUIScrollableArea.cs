// Stands in for 2D Toolkit's scrollable area (tk2dUIScrollableArea) and its clock (tk2dUITime).
// The area keeps its content length and its scroll position Value, a fraction clamped to [0, 1] as in tk2d; no content
// is moved (nothing is drawn) and no scroll event is raised, so setting Value and SetScrollPercentWithoutEvent agree.
using System;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	private float percent;

	public float ContentLength { get; set; }
	public float Value { get { return percent; } set { percent = Clamp01(value); } }
	public bool allowSwipeScrolling = true;

	public void SetScrollPercentWithoutEvent(float newScrollPercent)
	{
		percent = Clamp01(newScrollPercent);
	}

	private static float Clamp01(float v)
	{
		return Math.Max(0f, Math.Min(1f, v));
	}
}

public static class tk2dUITime
{
	public static float deltaTime { get { return Time.deltaTime; } }
}
