/*
 * Shows a language picker in which each Select method sets a Texts locale and then calls
 * LanguageSelected. LanguageSelected looks for each scene controller and options window that can
 * exist in the loaded scene and asks it to refresh its labels or language icon, skipping any that
 * are absent, then hides the picker. Hide animates through the window controller stored by Show,
 * so Show must come first.
 */
using UnityEngine;

public class WinLanguageController : WinControllerBase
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
		
	}
	
	public override bool HandleBackKey()
	{
		Hide();
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip( "SoundClick" );
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
	}
	
	void LanguageSelected()
	{
		// FindObjectOfType returns null when no such object is in the scene, so each refresh is
		// guarded. A screen that is not looked up here keeps its old texts after a language
		// change.
		SceneControllerMap SceneControllerMap = GameObject.FindObjectOfType(typeof(SceneControllerMap)) as SceneControllerMap;
		if( SceneControllerMap != null )
		{
			SceneControllerMap.SetLocalisedLabels();
		}
		
		SceneControllerMenu SceneControllerMenu = GameObject.FindObjectOfType(typeof(SceneControllerMenu)) as SceneControllerMenu;
		if( SceneControllerMenu != null )
		{
			SceneControllerMenu.SetLocalisedLabels();
		}
		
		SceneControllerGame SceneControllerGame = GameObject.FindObjectOfType(typeof(SceneControllerGame)) as SceneControllerGame;
		if( SceneControllerGame != null )
		{
			SceneControllerGame.SetLocalisedLabels();
		}
		
		WinOptionsMenuController WinOptionsMenuController = GameObject.FindObjectOfType(typeof(WinOptionsMenuController)) as WinOptionsMenuController;
		if( WinOptionsMenuController != null )
		{
			WinOptionsMenuController.SetLangIcon();
		}
		
		WinOptionsMapController WinOptionsMapController = GameObject.FindObjectOfType(typeof(WinOptionsMapController)) as WinOptionsMapController;
		if( WinOptionsMapController != null )
		{
			WinOptionsMapController.SetLangIcon();
		}
		
		WinOptionsIngameController WinOptionsIngameController = GameObject.FindObjectOfType(typeof(WinOptionsIngameController)) as WinOptionsIngameController;
		if( WinOptionsIngameController != null )
		{
			WinOptionsIngameController.SetLangIcon();
		}
		
		Hide();
	}
	
	public void SelectLanguageSK()
	{
		// SetLocale runs before LanguageSelected so that the refreshed labels read the new locale.
		// Locale codes take the language_REGION form, and a new language follows the same two-call
		// pattern.
		Texts.SetLocale( "sk_SK" );
		LanguageSelected();
	}
	
	public void SelectLanguageRU()
	{
		Texts.SetLocale( "ru_RU" );
		LanguageSelected();
	}
	public void SelectLanguageEN()
	{
		Texts.SetLocale( "en_US" );
		LanguageSelected();
	}
	
	public void SelectLanguageES()
	{
		Texts.SetLocale( "es_ES" );
		LanguageSelected();
	}
	
	public void SelectLanguageFR()
	{
		Texts.SetLocale( "fr_FR" );
		LanguageSelected();
	}
	
	public void SelectLanguageDE()
	{
		Texts.SetLocale( "de_DE" );
		LanguageSelected();
	}
	
	public void SelectLanguagePT()
	{
		Texts.SetLocale( "pt_PT" );
		LanguageSelected();
	}
	
	public void SelectLanguageIT()
	{
		Texts.SetLocale( "it_IT" );
		LanguageSelected();
	}
}
