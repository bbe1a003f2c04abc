/*
 * Shows a countdown popup for a map object that is recharging. Show captures the object's recharge
 * time once, animates the window in and fills the localised labels. Each frame, Update compares
 * that time with the game's server time and writes the remaining time into a label as
 * hours:minutes:seconds. Once the time is reached, the window hides itself. Hide needs the windows
 * controller that Show stores.
 */
using UnityEngine;
using System;

public class WinActiveObjectRechargingController : WinControllerBase
{
	private DateTime RechargeTime;
	
	// Constructor
	public WinActiveObjectRechargingController() : base()
	{
	}
	
	public void Show( tk2dUIMyBaseController _WindowsController, ActiveMapObject activeMapObject  )
	{
		Audio.PlaySoundClip("SoundClick");
		
		RechargeTime = activeMapObject.GetRechargeTime();
		
		WindowsController = _WindowsController;
		
		WindowsController.AnimateShowWindow( transform, 35.0f, 0.3f, 800.0f );
				
		SetLocalisedLabels();
		
		ShowAnimated = true;

		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
	}
	
	private void SetLocalisedLabels()
	{
		EasyFontTextMesh title = Util.FindChildRecursively(transform, "LblLandmarkRechargingTitle#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh description = Util.FindChildRecursively(transform, "LblLandmarkRechargingDescription#").GetComponent<EasyFontTextMesh>();
		
		Texts.useLocalisedStringInEasyFontTextMesh(title, 41, 28, 0);
		Texts.useLocalisedStringInEasyFontTextMesh(description, 42, 18, 0);
	}
	
	void Update()
	{
		DateTime serverTime = GameData.getSingleton().GetServerTime();
		// The span is negative while the recharge time is still ahead of the server time, so the
		// else branch drives the countdown.
		TimeSpan ts = serverTime.Subtract(RechargeTime);
		if (ts.TotalMilliseconds >= 0)
		{
			// The ShowAnimated check stops Hide from being called again on every later frame once
			// the window is already hiding.
			if (ShowAnimated)
				Hide();
		} else {
			
			// Absolute values turn the negative span into positive parts, and hours come from
			// TotalHours so spans over a day keep counting, e.g. -1 day 2h 5m 7s gives 26:05:07.
			int hrs = Math.Abs((int)ts.TotalHours);
			int min = Math.Abs(ts.Minutes);
			int sec = Math.Abs(ts.Seconds);
			
			string minString = (min < 10? "0": String.Empty) + min;
			string secString = (sec < 10? "0": String.Empty) + sec;
			
			EasyFontTextMesh eftm = transform.FindChild("LblLandmarkRechargingTime#").gameObject.GetComponent<EasyFontTextMesh>();
			eftm.Text = hrs + ":" + minString + ":" + secString; 
		}
	}
	
	public override bool HandleBackKey()
	{
		Hide();
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
	}
}
