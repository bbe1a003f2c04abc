/*
 * Shows a small notification window that slides up from below, displays the notification's "body"
 * text wrapped at 28 characters, and closes on the back key. Show stores the windows controller
 * before animating because the slide-in uses it to create a disable quad, and Hide later uses it
 * to animate the window away. A coroutine eases position, scale and z rotation over the given
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinInappNotifMiniController : WinControllerBase
{
    public GameObject WinInappNotifMini;

	public WinInappNotifMiniController() {}
	
	public bool Show(tk2dUIMyBaseController _WindowsController, Dictionary<string, string> DictNotif)
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController = _WindowsController;
		
		AnimateShowWindowFromBottom(transform);
		
		SetLocalisedLabels();


		// DictNotif must hold a "body" key or the indexer throws before ShowAnimated is set.
		GameObject.Find("LblInappNotifMiniBody#").GetComponent<EasyFontTextMesh>().Text = Texts.AddNewLinesByLength(DictNotif["body"],28);
		
		ShowAnimated = true;
		if (AnimatedButtons != null) 
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
			
		return true;
	}
	
	private void AnimateShowWindowFromBottom(Transform t, float AnimDuration = 0.3f)
	{
		
		WindowsController.CreateDisableQuad(t);
        // The window starts at y = -800 and ends at y = -400, rising 400 units while keeping its
        // z.
        Vector3 toPos = new Vector3(0, -400, t.localPosition.z);
		gameObject.SetActive(true);
        t.localPosition = new Vector3(0, -800, t.localPosition.z);
        t.localEulerAngles = new Vector3(0, 0, 0);
		
        // Passing the current scale leaves scale unchanged, so only position and rotation move.
        StartCoroutine(coTweenTransformTo(t, AnimDuration, toPos, t.localScale, 0));
	}
	
	protected IEnumerator coTweenTransformTo( Transform transform, float time, Vector3 toPos, Vector3 toScale, float toRotation )
		{
			Vector3 fromPos = transform.localPosition;
			Vector3 fromScale = transform.localScale;
			Vector3 euler = transform.localEulerAngles;
			float fromRotation = euler.z;

			float t = 0;
			while( t < time )
			{
				// Remap 't' to a quarter sine curve so the motion eases out
				float nt = Mathf.Clamp01( t / time );
				// At half the time, t/time = 0.5 gives sin(π/4) ≈ 0.71, so the window is already
				// 71% of the way there.
				nt = Mathf.Sin( nt * Mathf.PI * 0.5f );

				// Lerp stuff
				transform.localPosition = Vector3.Lerp( fromPos, toPos, nt );
				transform.localScale = Vector3.Lerp( fromScale, toScale, nt );
				euler.z = Mathf.Lerp( fromRotation, toRotation, nt );
				transform.localEulerAngles = euler;

				// increment the time
				yield return 0;
				t += tk2dUITime.deltaTime;
			}

			// The loop stops before nt reaches 1, so the final values are set exactly here.
			euler.z = toRotation;
			transform.localPosition = toPos;
			transform.localScale = toScale;
			transform.localEulerAngles = euler;
	} 
	
	void SetLocalisedLabels()
	{
	
	}
	
	public override bool HandleBackKey() 
	{ 
		Hide();
		return true; 
	}
	
	public void Hide()
	{
		Util.WriteLog("WinInappNotificationsController.Hide()");
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.3f);
		ShowAnimated = false;
	}
}
