/*
 * Drives a popup window with two actions: opening the achievements view and signing out, both
 * through the GooglePlayServices singleton. Show stores the window controller that Hide later uses
 * for the hide animation, so Show has to run before Hide, HandleBackKey or SignOut. The two labels
 * are refilled from localised texts on each Show.
 */
using UnityEngine;

public class WinGooglePlayServicesController : WinControllerBase
{
	public void Show( tk2dUIMyBaseController _WindowsController )
	{
		Audio.PlaySoundClip( "SoundClick" );
		
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow( transform, 0f, 0.3f, 800f );
		SetLocalisedLabels();
		ShowAnimated = true;
		if( AnimatedButtons != null )
		{
			Util.HideAnimatedWindowButtons( AnimatedButtons.transform, ref ShowAnimatedTime );
		}
	}
	
	// update localised labels in the windows
	void SetLocalisedLabels()
	{
		GameObject.Find("LblAchievementsGPS#").GetComponent<EasyFontTextMesh>().Text = Texts.getText( 93 );
		GameObject.Find("LblSignOutGPS#").GetComponent<EasyFontTextMesh>().Text = Texts.getText( 94 );
	}
	
	public override bool HandleBackKey()
	{
		Hide();
		return true;
	}
	
	public void Hide()
	{
		Util.WriteLog("WinGooglePlayServicesController.Hide()");
		Audio.PlaySoundClip( "SoundClick" );
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
	}
	
	public void OpenAchievements()
	{
		GooglePlayServices.getSingleton().DisplayAchievements();
	}
	
	public void SignOut()
	{
		GooglePlayServices.getSingleton().SignOut();
		// Closes the window after the sign-out call, through the same Hide that the back key uses.
		Hide();
	}
}
