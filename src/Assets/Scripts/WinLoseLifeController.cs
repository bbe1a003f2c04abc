/*
 * Shows and hides the quit-level confirmation window, which has a localized title and yes and
 * keep-playing labels.
 */
using UnityEngine;

public class WinLoseLifeController : WinControllerBase {

    
	public void Show(tk2dUIMyBaseController _WindowsController) 
	{	
		Audio.PlaySoundClip("SoundClick");

		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform,0,0.3f,800f);
		
		SetLocalisedLabels();
        
        //Show animated buttons
        ShowAnimated = true;
        if (AnimatedButtons != null)
        {
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }
	}		

	private void SetLocalisedLabels()
	{
		Util.SetEasyFontText("LblQuitLevelTitle#",Texts.getText((int)Texts2.quit_title),27,90);
		Util.SetEasyFontText("LblYesQuit#",Texts.getText((int)Texts2.quit_accept),27,0);
		Util.SetEasyFontText("LblKeepPlaying#",Texts.getText((int)Texts2.quit_cancel),27,0);
	}

	/// <summary>
	/// The back key counts as choosing to keep playing: it closes this window and always returns
	/// true.
	/// </summary>
	public override bool HandleBackKey() 
	{
        Hide();
		return true;
	}
	
	public void Hide() 
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform,0.3f);
        ShowAnimated = false;
    }
}
