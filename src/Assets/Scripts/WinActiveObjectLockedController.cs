/*
 * Shows a popup for a locked map object. Show plays a click, animates the window in through the
 * passed windows controller and fills the localised title and description. It then writes the
 * object's required star count into a label found under the scene-wide "Buttons#" object. Hide
 * runs directly or through the back key and animates the window out with the controller that Show
 * stored, so Show must run first.
 */
using UnityEngine;

public class WinActiveObjectLockedController : WinControllerBase
{
	// Constructor
	public WinActiveObjectLockedController() : base()
	{
	}
	
	public void Show( tk2dUIMyBaseController _WindowsController, ActiveMapObject activeMapObject )
	{
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController = _WindowsController;
		
		WindowsController.AnimateShowWindow( transform, 35.0f, 0.3f, 800.0f );
				
		SetLocalisedLabels();
		
		ShowAnimated = true;
		
		GameObject go = GameObject.Find("Buttons#").gameObject;
		GameObject go2 = go.transform.FindChild("1.SprLocked#").gameObject;
		GameObject go3 = go2.transform.FindChild("LblStarsToUnlock#").gameObject;
		EasyFontTextMesh eftm = go3.GetComponent<EasyFontTextMesh>();
		// Concatenating with an empty string turns the star count into text, e.g. 12 becomes "12".
		eftm.Text = "" + activeMapObject.GetStarsNeeded();

		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
	}
	
	private void SetLocalisedLabels()
	{
		EasyFontTextMesh title = Util.FindChildRecursively(transform, "LblLandmarkBlockedTitle#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh description = Util.FindChildRecursively(transform, "LblLandmarkBlockedDescription#").GetComponent<EasyFontTextMesh>();
		
		Texts.useLocalisedStringInEasyFontTextMesh(title, 39, 27, 0);
		Texts.useLocalisedStringInEasyFontTextMesh(description, 40, 18, 0);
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
