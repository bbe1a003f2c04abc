/*
 * Drives the menu scene with the host's text commands and checks the printed screen, the saved
 * file and live engine objects. Several tests call Start a second time within the test to show
 * that a setting written to the data folder survives a restart.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Single throws unless exactly one Audio object is live, so a restart must not leave a second
	/// one behind.
	/// </summary>
	static AudioSource Music { get { return Host.Live<Audio>().Single().GetComponent<AudioSource>(); } }

	/// <summary>
	/// Reads the toggle's own state rather than what the screen prints.
	/// </summary>
	static bool IsOn(string toggle) { return GameObject.Find(toggle).GetComponent<tk2dUIToggleButton>().IsOn; }

	[Fact]
	public void TheMenuOpensInEnglish()
	{
		Start();
		string shown = Run("show");
		Assert.Contains("scene: SceneMenu\nwindows: \n", shown);
		Assert.Contains("LblPlay#: Play\n", shown);
		Assert.DoesNotContain("LblOptions", shown);
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void SoundsAndMusicSwitchedOffStayOffAfterARestart()
	{
		Start();
		Run("click BtnOptions# ShowOptionsWindow", "click CBCheckSounds# ButtonToggleSounds", "click CBCheckMusic# ButtonToggleMusic");
		Assert.False(Music.isPlaying);
		// The save file is read straight after the clicks, so the switches are written at once,
		// not only when the game ends.
		string saved = File.ReadAllText(Path.Combine(DataPath, "save.data"));
		Assert.Contains("\"sounds\":{\"enabled\":false}", saved);
		Assert.Contains("\"music\":{\"enabled\":false}", saved);

		Start();
		Assert.False(Music.isPlaying);
		Run("click BtnOptions# ShowOptionsWindow");
		// With sounds off, opening the options window plays no click.
		Assert.False(GameObject.Find("SoundClick").GetComponent<AudioSource>().isPlaying);
		Assert.False(IsOn("CBCheckSounds#"));
		Assert.False(IsOn("CBCheckMusic#"));
		// Turning the music back on starts it at once, without a restart.
		Run("click CBCheckMusic# ButtonToggleMusic");
		Assert.True(Music.isPlaying);
	}

	[Fact]
	public void SpanishChosenInTheLanguageWindowStaysAfterARestart()
	{
		Start();
		Run("click BtnOptions# ShowOptionsWindow", "click BtnLanguage# ShowLanguageWindow", "click BtnSpanish# SelectLanguageES");
		string shown = Run("show");
		// Choosing a language leaves the options window open, with its labels already in Spanish.
		Assert.Contains("windows: WinOptionsMenu#\n", shown);
		Assert.Contains("LblPlay#: Jugar\n", shown);
		Assert.Contains("LblOptionsTitle#: Opciones\n", shown);

		Start();
		Assert.Contains("LblPlay#: Jugar\n", Run("show"));
	}

	// The options window's Connect signs in and its label turns to Log out, which signs out to the guest.
	[Fact]
	public void ConnectInTheOptionsSignsInAndLogOutSignsOut()
	{
		Start();
		string connected = Run("click BtnOptions# ShowOptionsWindow", "click BtnOptionsConnect# ButtonConnectFB", "show");
		Assert.Contains("LblOptionsConnect#: " + Texts.getText(8) + "\n", connected);
		// Signing in replaces the player id; signing out puts the guest id back, checked below.
		Assert.Equal("100001", GameData.getSingleton().player_uid);
		Assert.Contains("LblOptionsConnect#: " + Texts.getText(21) + "\n", Run("click BtnOptionsConnect# ButtonConnectFB", "show"));
		Assert.Equal("1979", GameData.getSingleton().player_uid);
	}

	[Fact]
	public void TheInfoWindowOpensAndCloses()
	{
		Start();
		string shown = Run("click BtnOptions# ShowOptionsWindow", "click BtnInfo# ShowInfoWindow", "show");
		Assert.Contains("windows: WinOptionsMenu#, WinInfo#\n", shown);
		Assert.Contains("LblTermsOfService#: Terms of service\n", shown);
		Assert.Contains("windows: WinOptionsMenu#\n", Run("click BtnCloseInfo# Hide", "show"));
	}

	[Fact]
	public void TheBackKeyClosesTheTopWindowElseAsksToQuit()
	{
		Start();
		// Back closes the top window first; only with none open does it ask to quit.
		Assert.Contains("windows: \n", Run("click BtnOptions# ShowOptionsWindow", "back", "show"));
		string shown = Run("back", "show");
		Assert.Contains("windows: WinQuitGame#\n", shown);
		Assert.Contains("LblQuitGameTitle#: Quit game?\n", shown);
		Assert.Contains("windows: \n", Run("click BtnKeepPlaying# Hide", "show"));
		// Keep playing only hides the window; the game ends only through QuitGame.
		Assert.False(Host.Ended);

		Run("back", "click BtnYesQuit# QuitGame");
		Assert.True(Host.Ended);
	}
}
