/*
 * Generic error popup: ShowError animates the window in and writes the caller's message into the
 * LblMessage# label. It passes AnimatedButtons, when set, to Util.HideAnimatedWindowButtons with
 * ShowAnimatedTime by reference. The back key closes it through Hide.
 */
using UnityEngine;

public class WinErrorController : WinControllerBase
{
	public GameObject WinConnecting;
	
	public void ShowError(tk2dUIMyBaseController _WindowsController, string Message)
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform, 35f, 0.30f, 800f);
		Util.FindChildRecursively(transform, "LblMessage#").GetComponent<EasyFontTextMesh>().Text = Message;
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
	}
	
	public override bool HandleBackKey() 
	{ 
		Hide();
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.30f);
		ShowAnimated = false;
	}
}
