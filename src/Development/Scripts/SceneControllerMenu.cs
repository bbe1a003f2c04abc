using UnityEngine;


////////////////////////////////////////////////////////////////////////////////
// SceneControllerMenu.
// The start menu: Play (to the map), the options window with the info and
// language windows and Connect / Log out, and the quit-game window on the
// back key.
// The scene's HideLoadingScene takes over (or makes) the loading screen.
////////////////////////////////////////////////////////////////////////////////
public class SceneControllerMenu : tk2dUIMyBaseController
{
	private GameObject WinOptionsMenu;
	private GameObject WinInfo;
	private GameObject WinLanguage;
	private GameObject WinQuitGame;

	void Awake()
	{
		Util.WriteLog("SceneControllerMenu.Awake() [" + Time.time + "]");

		WinOptionsMenu	= GameObject.Find("WinOptionsMenu#");
		WinInfo			= GameObject.Find("WinInfo#");
		WinLanguage		= GameObject.Find("WinLanguage#");
		WinQuitGame		= GameObject.Find("WinQuitGame#");

		SetLocalisedLabels();

		RegisterWindow(WinOptionsMenu.transform);
		RegisterWindow(WinInfo.transform);
		RegisterWindow(WinLanguage.transform);
		RegisterWindow(WinQuitGame.transform);

		// the options window's Connect / Log out: its label follows the sign-in
		SocialWrapper.LoggedInCallback = new SocialWrapper.CallbackFunctionVoid(SetLocalisedLabels);
		SocialWrapper.LoginFailedCallback = null;
		SocialWrapper.LoggedOutCallback = new SocialWrapper.CallbackFunctionVoid(SetLocalisedLabels);

		Audio.getSingleton().PrecacheAudioResources(GameObject.Find("7.Sounds#"));
		Audio.PlayMusic("MusicMenu", true);

		// the server's time and the shop's items (and a signed-in player's own records) at each start
		GameData.getSingleton().FullSynchronization();
	}

	void Update()
	{
		UpdateWindows();
		HandleBackKey();
	}

	public void SetLocalisedLabels()
	{
		Util.WriteLog("SceneControllerMenu.SetLocalisedLabels()");

		Texts.Init();

		Util.SetEasyFontText("LblPlay#", Texts.getText(15), 0, 0);
		WinOptionsMenu.GetComponent<WinOptionsMenuController>().SetLocalisedLabels();
	}

	public void ButtonPlay()
	{
		Audio.PlaySoundClip("SoundClick");

		// the menu's music plays on: the map keeps it when the player comes from the menu
		LoadingScript.PrevLevelName = "SceneMenu";
		LoadingScript.LevelName  = "SceneMap";
		LoadingScreen loadingScreen = (LoadingScreen) GameObject.FindObjectOfType(typeof(LoadingScreen));
		loadingScreen.Show();
	}

	public void ButtonConnectFB()
	{
		Audio.PlaySoundClip("SoundClick");

		if (FB.IsLoggedIn) {
			SocialWrapper.getSingleton().Logout();
		} else {
			SocialWrapper.getSingleton().Login();
		}
	}

	public void ShowOptionsWindow()
	{
		WinOptionsMenu.GetComponent<WinOptionsMenuController>().Show(this);
	}

	public override void BackKeyPressed()
	{
		Util.WriteLog("SceneControllerMenu.BackKeyPressed()");

		WinQuitGame.GetComponent<WinQuitGameController>().Show(this);
	}
}
