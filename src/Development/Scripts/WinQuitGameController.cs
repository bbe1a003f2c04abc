/*
 * Confirmation window for leaving the game. It is animated in and out through the window
 * controller given to Show. The back key hides it like the keep-playing choice, and QuitGame ends
 * the application.
 */
using UnityEngine;

public class WinQuitGameController : WinControllerBase
{
	public WinQuitGameController()
	{
		
	}

	public void Show(tk2dUIMyBaseController _WindowsController)
	{
		Audio.PlaySoundClip ("SoundClick");
		this.WindowsController = _WindowsController;
		this.WindowsController.AnimateShowWindow(this.transform, 0f, 0.3f, 800f);
        
		SetLocalisedLabels();
		
        this.ShowAnimated = true;
        
        if(AnimatedButtons != null)
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
	}
	
	private void SetLocalisedLabels()
	{
        // The two numbers after the text are passed through to the text helper, which lays out the
        // label with them.
        Util.SetEasyFontText("LblQuitGameTitle#", Texts.getText(89), 27, 90);
        Util.SetEasyFontText("LblYesQuit#", Texts.getText(29), 27, 0);
        Util.SetEasyFontText("LblKeepPlaying#", Texts.getText(30), 27, 0);
	}

	public override bool HandleBackKey()
	{
		this.Hide();
		return true;
	}

    public void Hide()
    {
        Audio.PlaySoundClip("SoundClick");

        this.WindowsController.AnimateHideWindow(this.transform, 0.3f);

        this.ShowAnimated = false;

    }

    public void QuitGame()
    {
        // Application.Quit is ignored when running inside the Unity editor, so this has no effect
        // there.
        Application.Quit();
    }
}
