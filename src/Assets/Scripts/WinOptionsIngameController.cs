/*
 * Runs the in-game options window. Show refuses to open while the windows controller's input is
 * disabled. Otherwise it opens the window animated, or instantly behind a disable quad, and sets
 * the localised labels and the flag for the current locale. It pops out a character with its
 * speech balloon hidden and sets the music and sound toggles from the game data. The toggle
 * handlers copy each toggle's state back into the game data, and music is also started or stopped
 * at once. Hide hides the character, resumes the game scene and animates the window out.
 */
using UnityEngine;


public class WinOptionsIngameController : WinControllerBase
{
	public GameObject WinLanguage = null;

	// Constructor
	public WinOptionsIngameController() : base()
	{
	}
			
	public void Show( tk2dUIMyBaseController _WindowsController, bool Animated = true )
	{
		if (!_WindowsController.InputEnabled())
		{
			return;
		}
		
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController = _WindowsController;
		
		if (Animated) {
			WindowsController.AnimateShowWindow( transform, 0.0f, 0.3f, 800.0f );
		} else {
			// The non-animated path creates the disable quad itself and then shows the window
			// directly.
			WindowsController.CreateDisableQuad(transform);
			WindowsController.ShowWindow( transform );
		}

		// Localisation
		SetLocalisedLabels();
		SetLangIcon();
		
		GameObject.Find("ManWithBalloons#").GetComponent<PopOutCharacter>().Show(transform, -61, -5);
		GameObject.Find("SprManSpeechBalloon#").GetComponent<MeshRenderer>().enabled = false;
		GameObject.Find("LblManSpeechBalloon#").GetComponent<MeshRenderer>().enabled = false;
		
		GameData gameData = GameData.getSingleton();
		GameObject.Find("CBCheckMusic#").GetComponent<tk2dUIToggleButton>().IsOn = gameData.MusicEnabled;
		GameObject.Find("CBCheckSounds#").GetComponent<tk2dUIToggleButton>().IsOn = gameData.SoundsEnabled;				
				
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
	}
	
	public void SetLangIcon()
	{	
		tk2dSprite flagIcon = Util.FindChildRecursively(transform, "IconFlag#").GetComponent<tk2dSprite>();
		
		// The locale is matched against one list per language, each selecting a frame of the
		// SprSheetFlags sheet, e.g. "en_GB" selects frame 0 and "de_AT" frame 3. A locale in no
		// list leaves the sprite unchanged.
		if (Texts.GetLocale() == "en_US" || Texts.GetLocale() == "en_CA" || Texts.GetLocale() == "en_GB" || Texts.GetLocale() == "en_AU" || Texts.GetLocale() == "en_NZ" || Texts.GetLocale() == "en_SG" || Texts.GetLocale() == "en_IN" || Texts.GetLocale() == "en_IE" || Texts.GetLocale() == "en_ZA" || Texts.GetLocale() == "en")
		{
			flagIcon.SetSprite("SprSheetFlags/0");
		}
		
		if (Texts.GetLocale() == "es_ES" || Texts.GetLocale() == "es_US" || Texts.GetLocale() == "es")
		{
			flagIcon.SetSprite("SprSheetFlags/4");
		}
		
		if (Texts.GetLocale() == "de_DE" || Texts.GetLocale() == "de_AT" || Texts.GetLocale() == "de_LI" || Texts.GetLocale() == "de_CH" || Texts.GetLocale() == "de")
		{
			flagIcon.SetSprite("SprSheetFlags/3");
		}
		
		if (Texts.GetLocale() == "fr_FR" || Texts.GetLocale() == "fr_BE" || Texts.GetLocale() == "fr_CA" || Texts.GetLocale() == "fr_CH" || Texts.GetLocale() == "fr")
		{
			flagIcon.SetSprite("SprSheetFlags/1");
		}
		
		if (Texts.GetLocale() == "it_IT" || Texts.GetLocale() == "it_CH" || Texts.GetLocale() == "it")
		{
			flagIcon.SetSprite("SprSheetFlags/2");
		}
		
		if (Texts.GetLocale() == "pt_PT" || Texts.GetLocale() == "pt_BR" || Texts.GetLocale() == "pt")
		{
			flagIcon.SetSprite("SprSheetFlags/5");
		}

		if (Texts.GetLocale() == "ru_RU" || Texts.GetLocale() == "ru_MO" || Texts.GetLocale() == "ru")
		{
			flagIcon.SetSprite("SprSheetFlags/6");
		}

		if (Texts.GetLocale() == "sk_SK" || Texts.GetLocale() == "sk")
		{
			flagIcon.SetSprite("SprSheetFlags/7");
		}
	}
	
	public void SetLocalisedLabels()
	{
		Util.SetEasyFontText("LblOptionsTitle#", Texts.getText(22), 27, 0);
		Util.SetEasyFontText("LblOptionsSounds", Texts.getText(23), 27, 0);
		Util.SetEasyFontText("LblOptionsMusic", Texts.getText(24), 27, 0);
		Util.SetEasyFontText("LblOptionsLanguage", Texts.getText(25), 27, 0);
		Util.SetEasyFontText("LblOptionsQuitLevel", Texts.getText(128), 27, 0);	
	}
	
	public override bool HandleBackKey()
	{
		Hide();	
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		
		GameObject.Find("ManWithBalloons#").GetComponent<PopOutCharacter>().Hide();
		
		SceneControllerGame sceneControllerGame = (SceneControllerGame)FindObjectOfType(typeof(SceneControllerGame));
		// ResumeAfterPause is called on the SceneControllerGame found in the scene before the
		// window starts animating out.
		sceneControllerGame.ResumeAfterPause(  );
		
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
	}
		
	public void ButtonToggleSounds()
	{
		Util.WriteLog("ButtonToggleSounds()");
		
		Audio.PlaySoundClip("SoundClick");
		
		// The setting is copied from the toggle's current IsOn state rather than flipped, so it
		// stays in step with what the button shows.
		GameData.getSingleton().SoundsEnabled = GameObject.Find("CBCheckSounds#").GetComponent<tk2dUIToggleButton>().IsOn;
	}
	
	public void ButtonToggleMusic()
	{
		Util.WriteLog("ButtonToggleMusic()");

		Audio.PlaySoundClip("SoundClick");
		
		GameData.getSingleton().MusicEnabled = GameObject.Find("CBCheckMusic#").GetComponent<tk2dUIToggleButton>().IsOn;

		// ToggleMusic reads the value just stored, so the assignment above must come first.
		ToggleMusic();
	}
	
	private void ToggleMusic()
	{
		if (GameData.getSingleton().MusicEnabled )
		{
			Audio.PlayMusic("MusicGame", true);
		} else {
			Audio.StopMusic();
		}
	}
		
	public void ShowLanguageWindow()
	{
		// The language window is shown with the windows controller stored by Show, so Show must
		// have run first.
		WinLanguage.GetComponent<WinLanguageController>().Show(WindowsController);
	}

}
