/*
 * Options window opened from the map. Show does nothing while the window controller reports input
 * disabled. Otherwise it animates the window in, localises the labels, sets the language flag from
 * the current locale, shows the pop-out character with its speech balloon hidden, and sets the
 * music and sound checkboxes from GameData. The toggle handlers write checkbox state back into
 * GameData, and turning music on plays "MusicMap".
 */
using UnityEngine;

public class WinOptionsMapController : WinControllerBase
{
	public GameObject WinLanguage;
	
	public WinOptionsMapController()
	{
		
	}
	
	public void Show(tk2dUIMyBaseController _WindowsController)
	{
		// Returns before playing the click sound, so a blocked open is silent.
		if (!_WindowsController.InputEnabled())
			return;
		
		Audio.PlaySoundClip ("SoundClick");
		
		this.WindowsController = _WindowsController;
		this.WindowsController.AnimateShowWindow(this.transform, 0f, 0.3f, 800f);
        
		SetLocalisedLabels ();
		SetLangIcon ();
		
        this.ShowAnimated = true;

        GameObject.Find("ManWithBalloons#").GetComponent<PopOutCharacter>().Show(this.transform, -61f, -5f);
        // The character's speech balloon sprite and label are hidden, leaving only the character
        // shown with this window.
        GameObject.Find("SprManSpeechBalloon#").GetComponent<MeshRenderer>().enabled = false;
        GameObject.Find("LblManSpeechBalloon#").GetComponent<MeshRenderer>().enabled = false;

		GameData gameData = GameData.getSingleton();
        // The checkboxes start from the stored settings, so the toggle handlers later read the
        // player's change from IsOn.
        GameObject.Find("CBCheckMusic#").GetComponent<tk2dUIToggleButton>().IsOn = gameData.MusicEnabled;
        GameObject.Find("CBCheckSounds#").GetComponent<tk2dUIToggleButton>().IsOn = gameData.SoundsEnabled;

		ShowAnimated = true;
		
        if(AnimatedButtons != null)
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
	}
	
	/// <summary>
	/// Compares the locale against fixed lists, for example "de_AT" selects "SprSheetFlags/3". The
	/// lists do not overlap, so at most one branch matches. A locale in none of them, such as "ja",
	/// leaves the flag sprite unchanged.
	/// </summary>
	public void SetLangIcon()
	{
		tk2dSprite IconFlag = Util.FindChildRecursively(this.transform, "IconFlag#").GetComponent<tk2dSprite>();
		
		if (Texts.GetLocale() == "en_US" || Texts.GetLocale() == "en_CA" || Texts.GetLocale() == "en_GB" || Texts.GetLocale() == "en_AU" || Texts.GetLocale() == "en_NZ" ||
		    Texts.GetLocale() == "en_SG" || Texts.GetLocale() == "en_IN" || Texts.GetLocale() == "en_IE" || Texts.GetLocale() == "en_ZA" || Texts.GetLocale() == "en")
			IconFlag.SetSprite ("SprSheetFlags/0");
		
		if (Texts.GetLocale() == "es_ES" || Texts.GetLocale() == "es_US" || Texts.GetLocale() == "es")
			IconFlag.SetSprite ("SprSheetFlags/4");
		
		if (Texts.GetLocale() == "de_DE" || Texts.GetLocale() == "de_AT" || Texts.GetLocale() == "de_LI" || Texts.GetLocale() == "de_CH" || Texts.GetLocale() == "de")
			IconFlag.SetSprite ("SprSheetFlags/3");
		
		if (Texts.GetLocale() == "fr_FR" || Texts.GetLocale() == "fr_BE" || Texts.GetLocale() == "fr_CA" || Texts.GetLocale() == "fr_CH" || Texts.GetLocale() == "fr")
			IconFlag.SetSprite ("SprSheetFlags/1");

		if (Texts.GetLocale() == "it_IT" || Texts.GetLocale() == "it_CH" || Texts.GetLocale() == "it")
			IconFlag.SetSprite ("SprSheetFlags/2");
		
		if (Texts.GetLocale() == "pt_PT" || Texts.GetLocale() == "pt_BR" || Texts.GetLocale() == "pt")
			IconFlag.SetSprite ("SprSheetFlags/5");
		
		if (Texts.GetLocale() == "ru_RU" || Texts.GetLocale() == "ru_MO" || Texts.GetLocale() == "ru")
			IconFlag.SetSprite ("SprSheetFlags/6");
		
		if (Texts.GetLocale() == "sk_SK" || Texts.GetLocale() == "sk")
			IconFlag.SetSprite ("SprSheetFlags/7");
	}
	
	public void SetLocalisedLabels()
	{
		GameObject.Find("LblOptionsTitle#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(22);
		GameObject.Find("LblOptionsSounds#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(23);
		GameObject.Find("LblOptionsMusic#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(24);
		GameObject.Find("LblOptionsLanguage#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(25);
        GameObject.Find("LblOptionsRestoreTransactions#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(90);
		GameObject.Find("LblOptionsMainMenu#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(27);
	}

	public override bool HandleBackKey()
	{
		this.Hide();
		return true;
	}
	
	public void Hide()
	{
		Util.WriteLog("WinOptionsMapController.Hide()");
		Audio.PlaySoundClip ("SoundClick");

        GameObject.Find("ManWithBalloons#").GetComponent<PopOutCharacter>().Hide();
        this.WindowsController.AnimateHideWindow(this.transform, 0.3f);
		
		this.ShowAnimated = false;
	}

	public void ButtonToggleSounds()
	{
		Util.WriteLog("ButtonToggleSounds()");
		
		Audio.PlaySoundClip ("SoundClick");
		
        // The setting comes from the checkbox's current state rather than being inverted, so it
        // always matches what the checkbox shows.
        GameData.getSingleton().SoundsEnabled = GameObject.Find("CBCheckSounds#").GetComponent<tk2dUIToggleButton>().IsOn;
	}

	public void ButtonToggleMusic()
    {
		Util.WriteLog("ButtonToggleMusic()");
		
		Audio.PlaySoundClip ("SoundClick");
		
        // The new value must be stored before ToggleMusic runs, because ToggleMusic reads it back
        // from GameData to choose between playing and stopping.
        GameData.getSingleton().MusicEnabled = GameObject.Find("CBCheckMusic#").GetComponent<tk2dUIToggleButton>().IsOn;

        this.ToggleMusic();
	}
	
	private void ToggleMusic()
	{
		GameData gameData = GameData.getSingleton();		
		if (gameData.MusicEnabled) {
            // Plays "MusicMap", the map track for this window.
            Audio.PlayMusic("MusicMap", true);
		} else {
            Audio.StopMusic();
		}
	}

	/// <summary>
	/// Opens the language window through the same window controller this window was shown with.
	/// </summary>
	public void ShowLanguageWindow()
	{
        this.WinLanguage.GetComponent<WinLanguageController>().Show(this.WindowsController);
	}
}
