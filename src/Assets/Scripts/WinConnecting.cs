/*
 * Shows a connecting popup with no buttons of its own: Show plays a click sound, animates the
 * window in, fills its two labels from localised text entries and marks it shown, and Hide
 * animates it out. WinConnectionErrorController calls Show and Hide around its retries.
 */
using UnityEngine;

public class WinConnectingController : WinControllerBase
{
	public void Show(tk2dUIMyBaseController _WindowsController)
	{
    	Audio.PlaySoundClip("SoundClick");
    	WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform, 35f, 0.30f, 800f);
		SetLocalisedLabels();
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
	}
	
	public void SetLocalisedLabels()
	{
		EasyFontTextMesh LblConnecting = Util.FindChildRecursively(transform, "LblConnecting#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh LblToFacebook = Util.FindChildRecursively(transform, "LblToFacebook#").GetComponent<EasyFontTextMesh>();
		
		Texts.useLocalisedStringInEasyFontTextMesh(LblConnecting, 51, 35f);
		Texts.useLocalisedStringInEasyFontTextMesh(LblToFacebook, 52, 35f);
	}
	
	/// <summary>
	/// The back key leaves this window open; only Hide closes it.
	/// </summary>
	public override bool HandleBackKey() 
	{ 
		return false;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.30f);
		ShowAnimated = false;
	}
}
