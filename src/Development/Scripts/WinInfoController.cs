/*
 * Shows an info window with a localised title and two link labels, animated in and out through the
 * shared window controller handed to Show. Hide, or the back key, closes it. OpenTermsPage and
 * OpenPrivacyPage open external pages with Application.OpenURL.
 */
using UnityEngine;

public class WinInfoController : WinControllerBase
{
	public WinInfoController()
	{
		
	}
	
	/// <summary>
	/// Stores the controller before animating because Hide later calls AnimateHideWindow on this
	/// same stored reference, so Show must run before Hide.
	/// </summary>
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
		GameObject.Find("LblInfoTitle#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(71);
        // The two numeric arguments after the text are passed through to the localisation helper,
        // which lays out the label with them.
        Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblTermsOfService#").GetComponent<EasyFontTextMesh>(), Texts.getText(73), 27, 21);
        Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblPrivacy#").GetComponent<EasyFontTextMesh>(), Texts.getText(74), 27, 21);
	}

	/// <summary>
	/// Closes the window on every back press and returns true.
	/// </summary>
	public override bool HandleBackKey()
	{
		this.Hide();
		return true;
	}
	
	public void Hide()
	{
		Util.WriteLog("WinOptionsMenuController.Hide()");
		Audio.PlaySoundClip ("SoundClick");

        this.WindowsController.AnimateHideWindow(this.transform, 0.3f);
		
		this.ShowAnimated = false;
	}

    public void OpenTermsPage()
    {
        Application.OpenURL("http://www.gamestudio.example/popvoyage/index.php?id=terms-of-service");
    }

    public void OpenPrivacyPage()
    {
        Application.OpenURL("http://www.gamestudio.example/popvoyage/");
    }
}
