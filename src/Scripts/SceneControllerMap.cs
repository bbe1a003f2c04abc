/*
 * Runs the level-map scene: it finds and wires the map's UI objects in Awake, places the player
 * and up to three friends per level on waypoints, and decides which level is active and whether it
 * is locked. Every frame, Update streams background textures in and out, re-lays the UI on
 * orientation changes, refreshes the lives counter and its refill countdown, and handles the back
 * key. Returning from a played level goes through CheckAndUnlockPassedLevel, then
 * AnimateLevelStars and LevelStarsAnimated, which may unlock the next waypoint through UnlockLevel
 * and PlayerHasMoved. Level unlocks come from friend requests, stars from earlier sets, or
 * purchases, and progress is written back through GameData level scores. Static GameData events
 * are subscribed in Awake and must be removed before any scene change, which every exit path here
 * does before showing the loading screen.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
#pragma warning disable 109			// disable warning: "GetComponent` hides Component.GetComponent. Use the new keyword if hiding was intended". Practically all of the classes here descend from tk2dUIMyBaseController so we can't use 'new'


////////////////////////////////////////////////////////////////////////////////
// SceneControllerMap.
////////////////////////////////////////////////////////////////////////////////
public class SceneControllerMap : tk2dUIMyBaseController
{
    /// <summary>
    /// Cap on other players' avatars shown on one waypoint. The local player is not counted against
    /// it in PlacePlayersOnMap.
    /// </summary>
    private const int MAX_PLAYERS_ON_LEVEL = 3;

    public GameObject SyncGO;
    public GameObject Player;
    public GameObject WayPoints;
    public GameObject Clouds;
    public GameObject PrefabSprCloud;
    public GameObject PrefabParticlesGold;
    public GameObject PrefabParticlesStarsFinalB;
    public GameObject PnlMessage;
    public GameObject PnlFriend;
    public GameObject PnlInviteFriend;
    public GameObject PnlFriendToAsk;
    public GameObject PnlInviteFriends;
    public GameObject SprGoldSparkle;
    public GameObject FriendOnMap;
    public GameObject FriendUnlockOnMap;
    public GameObject EffectActivePoint;
    public GameObject BackgroundsGO;

    /// <summary>
    /// Background tiles streamed by UpdateBackgrounds. Each needs a tk2dSprite, and tiles may share
    /// one sprite collection, whose textures are then loaded and unloaded together.
    /// </summary>
    public GameObject[] BackgroundObjects = {};

    private LoadingScreen _LoadingScreen;

    private GameObject BtnLives;
    private GameObject BtnGold;
    private GameObject BtnGooglePlayServices;
    private GameObject MoreLivesInTime;
	private GameObject SprLockedBonusBubble;
	private GameObject SprGirlTutorialBubble;
	private GameObject SprGirlTutorialBubbleCenter;
    private GameObject StatusBarPaused;
    private GameObject SprTopscoreBackSliced;
    private GameObject SprStatusBackSliced;
    private GameObject SprTopscoreItemBackSliced;
    private GameObject AnchorOptions;
    private GameObject AnchorMessages;
    private GameObject AnchorFreeGold;
    private GameObject ManWithBalloons;
    private GameObject ScalableWindows12;
    private GameObject ScalableWindows14;

    /// <summary>
    /// WinLives and WinUnlock hold the A or B variant chosen in Awake from remote parameters. The A
    /// and B fields keep both so that offline fallbacks and CycleAllWindows can reach a specific
    /// one.
    /// </summary>
    private GameObject WinLives;
    private GameObject WinLivesA;
    private GameObject WinLivesB;
	private GameObject WinLivesFirstTime;
    private GameObject WinMessages;
    private GameObject WinOptionsMap;
    private GameObject WinLevel;
    private GameObject WinLevelPlayers;
    private GameObject WinBuyBooster;
    private GameObject WinBuyMultipleBooster;
    private GameObject WinGold;
    private GameObject WinAskFriends;
    private GameObject WinInviteFriends;
    private GameObject WinUnlock;
    private GameObject WinUnlockA;
    private GameObject WinUnlockB;
    private GameObject WinLanguage;
    private GameObject WinConnecting;
    private GameObject WinConnectionError;
    private GameObject WinLevelInfo;
    private GameObject WinClaimReward;
    private GameObject WinClaimTapjoyReward;
    private GameObject WinMaxLevelReached;
    private GameObject WinDailyBonusRewardClaimed;
    private GameObject WinRootedDeviceError;
    private GameObject WinInappNotification;
    private GameObject WinInappNotifMini;

    private GameObject WinLikeThisGame;
    private GameObject DailyBonusScreen;

	private GameObject WinGooglePlayServices;
    private GameObject WinError;

    private GameObject GirlSadHead;

    private GameData  pGameData;
    /// <summary>
    /// Level the local player is currently at on the map, starting from 1. PlacePlayersOnMap
    /// derives it and LevelStarsAnimated advances it. It is distinct from pGameData.ActualLevel,
    /// which is the level last selected or played.
    /// </summary>
    private int       ActualLevel = 1;

    private tk2dUIScrollableArea        ScrollMap;
    private GameObject                  ScrollMapContent;
    private GameObject                  MAP;
    private DeviceOrientation           ActualDeviceOrientation = DeviceOrientation.Portrait;

    /// <summary>
    /// Keyed by sprite collection. Loaded records whether that collection's textures are currently
    /// in memory. ToLoad is rebuilt every frame to record whether any tile of the collection is
    /// near the screen.
    /// </summary>
    private Dictionary<tk2dSpriteCollectionData, bool> BackgroundCollectionLoaded;
    private Dictionary<tk2dSpriteCollectionData, bool> BackgroundCollectionToLoad;

    /// <summary>
    /// Friend avatars created on the map, keyed by player UID, so that late-arriving pictures can
    /// be applied in UseFriendPictureCallback.
    /// </summary>
    private Dictionary<string, GameObject> FriendsOnMap;

    public  GameObject  LoadingScreenPrefab;

    /// <summary>
    /// Index into the sequence of windows shown by CycleAllWindows, wrapping at 27.
    /// </summary>
    private int wincounter;
    private float timeToHome = 2f;

    /// <summary>
    /// Set in Awake and returned by getSingleton. It holds the last map controller that woke.
    /// </summary>
    private static SceneControllerMap pSingleton = null;

    public static SceneControllerMap getSingleton()
    {
        return pSingleton;
    }

    void Awake()
    {
        Util.WriteLog("SceneControllerMap.Awake() [" + Time.time + "]");


		// Make this available to the entire class.
		pSingleton = this;


        // If a loading screen survives from the previous scene it is reused and hidden. Otherwise
        // one is instantiated from the prefab so that later scene changes can call
        // _LoadingScreen.Show.
        _LoadingScreen = (LoadingScreen) GameObject.FindObjectOfType(typeof(LoadingScreen));
        if (_LoadingScreen == null)
        {
            // we're coming here from the  PopVoyageScene2 so we have to instantiate the loading screen manually from the Assets
            GameObject loadingScreenGO = GameObject.Instantiate(LoadingScreenPrefab) as GameObject;
            loadingScreenGO.transform.localPosition = new Vector3(3000, 0, -100);

            _LoadingScreen = loadingScreenGO.GetComponent<LoadingScreen>();
        }
        else
        {
            _LoadingScreen.Hide();
        }

        // Development builds get a console object, created once by name. Release builds hide the
        // console and the level-done and level-failed debug buttons. Those buttons must exist in
        // the scene, because Find returning null would throw here.
        if (Debug.isDebugBuild)
        {
            if (GameObject.Find("Console#") == null)
            {
                GameObject tmp = new GameObject("Console#");
                tmp.AddComponent(typeof(Console));
            }
        }
        else
        {
            GameObject.Find("BtnConsole#").SetActive(false);
            GameObject.Find("BtnLevelDone#").SetActive(false);
            GameObject.Find("BtnLevelFailed#").SetActive(false);
        }

        ScrollMap           = GameObject.Find("3.ScrollMap#").GetComponent<tk2dUIScrollableArea>();
        ScrollMapContent    = GameObject.Find("ScrollMapContent#");
        MAP                 = GameObject.Find("MAP#");

        BtnLives            = GameObject.Find("BtnLives#");
        BtnGold             = GameObject.Find("BtnGold#");
        BtnGooglePlayServices = GameObject.Find("BtnGooglePlayServices#");
        StatusBarPaused     = GameObject.Find("StatusBarPaused#");
        SprTopscoreBackSliced = GameObject.Find("SprTopscoreBackSliced#");
        SprStatusBackSliced = GameObject.Find("SprStatusBackSliced#");
        SprTopscoreItemBackSliced = GameObject.Find("SprTopscoreItemBackSliced#");
        AnchorOptions       = GameObject.Find("AnchorOptions#");
        AnchorFreeGold      = GameObject.Find("AnchorFreeGold#");
        AnchorMessages      = GameObject.Find("AnchorMessages#");
        ManWithBalloons     = GameObject.Find("ManWithBalloons#");
        ScalableWindows12   = GameObject.Find("ScalableWindows12#");
        ScalableWindows14   = GameObject.Find("ScalableWindows14#");

        // The refill countdown lives under the lives button and is toggled by UpdateLivesValue.
        MoreLivesInTime      = Util.FindChildRecursively(BtnLives.transform, "MoreLivesInTime#").gameObject;

		SprLockedBonusBubble = GameObject.Find("SprLockedBonusBubble#");
		// Bubbles start collapsed to zero scale and inactive, so that their fade-in animations
		// start from nothing. The two tutorial bubbles are optional in the scene and null-checked.
		// The locked-bonus bubble is not.
		SprLockedBonusBubble.transform.localScale = new Vector3(0, 0, 0);
		SprLockedBonusBubble.SetActive(false);

		SprGirlTutorialBubble = GameObject.Find("SprGirlTutorialBubble#");
		if(SprGirlTutorialBubble != null)
		{
			SprGirlTutorialBubble.transform.localScale = new Vector3(0, 0, 0);
			SprGirlTutorialBubble.SetActive(false);
		}

		SprGirlTutorialBubbleCenter = GameObject.Find("SprGirlTutorialBubbleCenter#");
		if(SprGirlTutorialBubbleCenter != null)
		{
			SprGirlTutorialBubbleCenter.transform.localScale = new Vector3(0, 0, 0);
			SprGirlTutorialBubbleCenter.SetActive(false);
		}


        WinOptionsMap       = GameObject.Find("WinOptionsMap#");
        // The premium options window is switched off and not kept. WinOptionsMap is the one used.
        GameObject.Find("WinOptionsMapPremium#").SetActive(false);
        
        WinLivesA					= GameObject.Find("WinLivesA#");
        WinLivesB					= GameObject.Find("WinLivesB#");
        WinLivesFirstTime			= GameObject.Find("WinLivesFirstTime#");
        WinMessages					= GameObject.Find("WinMessages#");
        WinLevel					= GameObject.Find("WinLevel#");
        WinLevelPlayers             = GameObject.Find("WinLevelPlayers#");
        WinBuyBooster               = GameObject.Find("WinBuyBooster#");
        WinBuyMultipleBooster       = GameObject.Find("WinBuyMultipleBooster#");
        WinGold						= GameObject.Find("WinGold#");
        WinAskFriends				= GameObject.Find("WinAskFriends#");
        WinInviteFriends			= GameObject.Find("WinInviteFriends#");
        WinUnlockA					= GameObject.Find("WinUnlockA#");
        WinUnlockB					= GameObject.Find("WinUnlockB#");
        WinLanguage					= GameObject.Find("WinLanguage#");
        WinConnecting				= GameObject.Find("WinConnecting#");
        WinConnectionError			= GameObject.Find("WinConnectionError#");
        WinLevelInfo				= GameObject.Find("WinLevelInfo#");
        WinClaimReward				= GameObject.Find("WinClaimReward#");
        WinClaimTapjoyReward 	    = GameObject.Find("WinClaimTapjoyReward#");
        WinMaxLevelReached 			= GameObject.Find("WinMaxLevelReached#");
        WinDailyBonusRewardClaimed	= GameObject.Find("WinDailyBonusRewardClaimed#");
        WinRootedDeviceError		= GameObject.Find("WinRootedDeviceError#");
        WinInappNotification		= GameObject.Find("WinInappNotification#");
        WinInappNotifMini			= GameObject.Find("WinInappNotifMini#");
        WinLikeThisGame				= GameObject.Find("WinLikeThisGame#");
        DailyBonusScreen			= GameObject.Find("DailyBonusScreen#");
        
		WinGooglePlayServices		= GameObject.Find("WinGooglePlayServices#");
        WinError                    = GameObject.Find("WinError#");

        // Labels are localised before the windows are registered and before any window can be
        // shown.
        SetLocalisedLabels();

        // These windows are registered unconditionally, so each must be present in the scene. The
        // later group is registered only when found.
        RegisterWindow(WinLivesA.transform);
        RegisterWindow(WinLivesB.transform);
		RegisterWindow(WinLivesFirstTime.transform);
        RegisterWindow(WinMessages.transform);
        RegisterWindow(WinLevel.transform);
        RegisterWindow(WinBuyBooster.transform);
        RegisterWindow(WinBuyMultipleBooster.transform);
        RegisterWindow(WinGold.transform);
        RegisterWindow(WinAskFriends.transform);
        RegisterWindow(WinInviteFriends.transform);
        RegisterWindow(WinUnlockA.transform);
        RegisterWindow(WinUnlockB.transform);
        RegisterWindow(WinConnecting.transform);
        RegisterWindow(WinConnectionError.transform);
        RegisterWindow(WinLevelInfo.transform);
        RegisterWindow(WinClaimReward.transform);
        RegisterWindow(WinMaxLevelReached.transform);
        RegisterWindow(WinDailyBonusRewardClaimed.transform);
        RegisterWindow(WinLikeThisGame.transform);
        RegisterWindow(DailyBonusScreen.transform);
        RegisterWindow(WinGooglePlayServices.transform);
        RegisterWindow(WinError.transform);

        if(WinClaimTapjoyReward != null)
            RegisterWindow(WinClaimTapjoyReward.transform);
        if(WinInappNotification != null)
            RegisterWindow(WinInappNotification.transform);
        if(WinInappNotifMini != null)
            RegisterWindow(WinInappNotifMini.transform);
        if(WinRootedDeviceError != null)
            RegisterWindow(WinRootedDeviceError.transform);
        if(WinLanguage != null)
            RegisterWindow(WinLanguage.transform);
        if(WinOptionsMap != null)
            RegisterWindow(WinOptionsMap.transform);
        if(WinLevelPlayers != null)
            RegisterWindow(WinLevelPlayers.transform);

        GirlSadHead = GameObject.Find("GirlSadHead#");

        // All waypoints are reset and background textures unloaded before GameData is consulted,
        // so that the state built by PlacePlayersOnMap starts from a known baseline.
        DeactivateAllLevels();
        PrepareBackgroundCollections();

        // Static events: each subscription here is matched by an unsubscribe in OnLoggedIn,
        // RunTempLevel, PlayLevel and ButtonGotoMainMenu before the scene is left, so that
        // callbacks do not reach this instance after it is gone.
        GameData.EventSyncSuccess           += OnGameDataSyncSuccess;
        GameData.EventSyncFailure           += OnGameDataSyncFailed;
        GameData.EventPictureLoaded         += UseFriendPictureCallback;
        GameData.EventPlayerPicturesChanged += PlayerPicturesCollectionChanged;

        pGameData = GameData.getSingleton();

        // A/B choice: any remote value above 0 for the parameter picks variant B. The default 0
        // keeps A.
        WinLives  = WinLivesA;
        if (pGameData.GetRemoteParam("GetMoreLivesB", 0) > 0) 
		{
            WinLives = WinLivesB;
        }
        WinUnlock  = WinUnlockA;
        if (pGameData.GetRemoteParam("UnlockB", 0) > 0) 
		{
            WinUnlock = WinUnlockB;
        }

        // ScrollMapTo moves the scroll value relative to its current value, so it is pinned to 1.0
        // first. Every later waypoint scroll is an offset from this baseline.
        ScrollMap.Value = 1.0f;

        FriendsOnMap = new Dictionary<string, GameObject>();

        // Must run after ScrollMap.Value is set and before CheckAndUnlockPassedLevel, because it
        // fixes ActualLevel, activates the current waypoint and scrolls to it.
        PlacePlayersOnMap();

        UpdateSceneOrientation(true);
        GameObject.Find("BtnMessages#").SetActive(pGameData.PlayerGotRequests());

        //
        // Init and start music
        Audio.getSingleton().PrecacheAudioResources(GameObject.Find("7.Sounds#"));
        // Music is restarted unless the previous scene was the menu, which leaves any music
        // already playing. ToggleMusic then plays or stops according to the player's setting.
        if (LoadingScript.PrevLevelName != "SceneMenu")
        {
            Audio.StopMusic();
            ToggleMusic();
        }
        //
        CheckAndUnlockPassedLevel();
        UpdatePlayerGoldLabel();

        ProcessNewUnlockRequestsAndUnlockForStars();

        // Login results are routed to this scene. A successful login reloads the map through
        // OnLoggedIn.
        SocialWrapper.LoggedInCallback = new SocialWrapper.CallbackFunctionVoid(OnLoggedIn);
        SocialWrapper.LoginFailedCallback = new SocialWrapper.CallbackFunctionVoid(OnLoginFailed);
        SocialWrapper.LoggedOutCallback = null;;

        // Requires a waypoint for every level from 1 to LevelData.MaxLevel, because each one is
        // dereferenced without a null check.
        prepareAllPointActive(LevelData.MaxLevel);
        // When a temporary level is present, this starts the scene change to the game scene
        // straight away.
        RunTempLevel();

        //
        // Show new skin ad
        ChartboostAds.ShowAd("onGameStart");
        
        // On the first play the waypoint tutorial is shown and none of the reward or notification
        // popups below are tried.
        if (pGameData.FirstPlay) 
        {
            FirstWaypointClick f1w = (FirstWaypointClick)FindObjectOfType(typeof(FirstWaypointClick));
            f1w.Show(this.transform);
        }
        else 
        {
            // 
            // Try to claim free gold earned via tapjoy
            pGameData.ReloadTapjoyRewards();
            // Popups are tried in order and Awake returns after the first one that opens. The
            // order is Tapjoy gold, then the daily bonus with a greeting chain when arriving from
            // the menu, then the in-app notification.
            if (pGameData.TapjoyConnected())
                ShowTapJoyButton();
            if(ClaimTapjoyEarnedPoints())
                return;
            
            // The greeting and follow-up windows are tried only when arriving from the menu and
            // the daily bonus screen's Show returns false.
            if(LoadingScript.PrevLevelName == "SceneMenu" && !DailyBonusScreen.GetComponent<DailyBonusScreenController>().Show(this, 0))
            {               
				// Display greeting after daily bonus screen
                if(WinInappNotification != null && WinInappNotification.GetComponent<WinInappNotificationController>().Show(this) )
                    return;
				if(ShowWindowsAfterDailyBonusScreen())
					return;
            }
            
            // 
            // Check for inapp notification
            if(WinInappNotification != null && WinInappNotification.GetComponent<WinInappNotificationController>().Show(this) )
                return;
        }            
    }


    #region Background management

    /// <summary>
    /// Deactivates every tile and unloads each distinct collection once, marking it unloaded in
    /// both dictionaries. Duplicate collections are skipped by the ContainsKey check. The parent is
    /// activated afterwards so that tiles reappear only when UpdateBackgrounds loads them.
    /// </summary>
    private void PrepareBackgroundCollections()
    {
        BackgroundCollectionLoaded = new Dictionary<tk2dSpriteCollectionData, bool>();
        BackgroundCollectionToLoad = new Dictionary<tk2dSpriteCollectionData, bool>();
        for(int i = 0; i < BackgroundObjects.Count(); i++)
        {
            GameObject backgroundTile = BackgroundObjects[i];
            tk2dSprite sprite = backgroundTile.GetComponent<tk2dSprite>();
            tk2dSpriteCollectionData collection = sprite.Collection;
            backgroundTile.SetActive(false);
            if(BackgroundCollectionLoaded.ContainsKey(collection))
            {
                continue;
            }
            collection.UnloadTextures();
            BackgroundCollectionLoaded.Add(collection, false);
            BackgroundCollectionToLoad.Add(collection, false);
        }
        BackgroundsGO.SetActive(true);
    }

    /// <summary>
    /// Deactivates the tile and, if its collection is still marked loaded, unloads the textures and
    /// clears the flag. When several tiles share a collection, the first one unloaded clears the
    /// flag and the others only deactivate.
    /// </summary>
    private void UnloadBackground(GameObject background, bool CollectionWasLoaded)
    {
        if(background.activeSelf)
        {
            background.SetActive(false);
        }

        tk2dSprite sprite = background.GetComponent<tk2dSprite>();
        tk2dSpriteCollectionData collection = sprite.Collection;
        if(!CollectionWasLoaded)
        {
            return;
        }
        sprite.Collection.UnloadTextures();
        BackgroundCollectionLoaded[collection] = false;
    }

    /// <summary>
    /// Mirror of UnloadBackground: activates the tile and reloads the collection's textures only if
    /// they are not marked loaded, then marks them loaded. Later tiles of the same collection see
    /// the flag already true and skip the reload.
    /// </summary>
    private void LoadBackground(GameObject background, bool CollectionWasLoaded)
    {
        if(!background.activeSelf)
        {
            background.SetActive(true);
        }

        tk2dSprite sprite = background.GetComponent<tk2dSprite>();
        tk2dSpriteCollectionData collection = sprite.Collection;
        if(CollectionWasLoaded)
        {
            return;
        }
        sprite.Collection.ReloadTextures();
        BackgroundCollectionLoaded[collection] = true;

    }
    /// <summary>
    /// Runs every frame. Pass one decides, per collection, whether any of its tiles lies within
    /// 1500 world units of y = 0 in landscape, or 1000 in portrait. Pass two loads or unloads each
    /// tile by its collection's decision. Example in portrait: tiles at y = 800 and y = 2400 share
    /// collection C. The first tile sets C's flag to true, so both tiles become active and C's
    /// textures are reloaded once.
    /// </summary>
    private void UpdateBackgrounds()
    {
        // The keys are copied to a list because assigning through the indexer while enumerating
        // Keys would invalidate the enumerator.
        List<tk2dSpriteCollectionData> collectionKeys = BackgroundCollectionToLoad.Keys.ToList();
        foreach(tk2dSpriteCollectionData key in collectionKeys)
        {
            BackgroundCollectionToLoad[key] = false;
        }

        for(int i = BackgroundObjects.Count() - 1; i >= 0; i--)
        {
            float distanceFromScreenCenter = Mathf.Abs(BackgroundObjects[i].transform.position.y);

            tk2dSprite sprite = BackgroundObjects[i].GetComponent<tk2dSprite>();
            tk2dSpriteCollectionData collection = sprite.Collection;
            // The OR keeps a collection wanted once any of its tiles has qualified. Every tile's
            // collection must already be a key from PrepareBackgroundCollections, or the indexer
            // throws.
            BackgroundCollectionToLoad[collection] = BackgroundCollectionToLoad[collection] 
                || distanceFromScreenCenter <= ((Screen.width > Screen.height) ? 1500 : 1000);
        }

        for(int i = BackgroundObjects.Count() - 1; i >= 0; i--)
        {
            tk2dSprite sprite = BackgroundObjects[i].GetComponent<tk2dSprite>();
            tk2dSpriteCollectionData collection = sprite.Collection;
            if(BackgroundCollectionToLoad[collection])
            {
                LoadBackground(BackgroundObjects[i], BackgroundCollectionLoaded[collection]);
            }
            else
            {
                UnloadBackground(BackgroundObjects[i], BackgroundCollectionLoaded[collection]);
            }
        }
    }
    #endregion

    #region WindowsAfterDailyBonusScreen
    /// <summary>
    /// Returns true only when it opened the ask-friends window. That requires a social login, the
    /// current level at or beyond the InviteWindowLevel remote parameter (default 10), at least one
    /// stuck friend, and a 40% roll: Range(0,1000) on ints yields 0 to 999, and 400 of those values
    /// fall below 400.
    /// </summary>
    public bool ShowWindowsAfterDailyBonusScreen()
    {
        if(FB.IsLoggedIn)
        {
            if(pGameData.GetRemoteParam("InviteWindowLevel", 10) <= ActualLevel)
            {
                // Ask friends for help?
                if(pGameData.StuckedFriends.Count > 0)
                {
                    if(UnityEngine.Random.Range(0,1000) < 400)
                    {
                        WinAskFriends.GetComponent<WinAskFriendsController>().ShowFriendsToHelp(this);
                        return true;
                    }
                }
            }
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Handles a return from a played, non-bonus level that set ActualLevelMaxScore. The map
    /// scrolls to that level. A score beating the stored one animates its stars, and it posts a
    /// social completion when the old score had not reached one star. When the score does not beat
    /// the stored one, ActualLevelMaxScore is cleared so that later star and unlock logic treats
    /// the visit as having no result.
    /// </summary>
    private void CheckAndUnlockPassedLevel()
    {
        if (pGameData.ActualLevelMaxScore > 0 && !pGameData.ActualLevelIsBonus)
        {
            if (GetLevelWayPoint (pGameData.ActualLevel) != null) ScrollMapTo(GetLevelWayPoint (pGameData.ActualLevel).transform.position.y);

            bool Fail = true;
            int OldMaxLevelScore = pGameData.GetLevelScore(pGameData.ActualLevel, pGameData.player_uid);
            int ScoreForOneStar = LevelData.GetScoreForStars(pGameData.ActualLevel, 1, pGameData.ActualLevelIsBonus);
            if(OldMaxLevelScore < pGameData.ActualLevelMaxScore)            { 

                AnimateLevelStars(pGameData.ActualLevel, LevelData.GetLevelStars(pGameData.ActualLevel, pGameData.ActualLevelMaxScore));
                Fail = false;

                if(OldMaxLevelScore < ScoreForOneStar)
                {
                    SocialWrapper.getSingleton().postOGS_completedLevel(pGameData.ActualLevel);
                }
            }

            // The new score is passed to SetLevelScore whether or not it beat the stored one.
            pGameData.SetLevelScore(pGameData.ActualLevel, pGameData.player_uid, pGameData.ActualLevelMaxScore);

            if (Fail)
            {
                pGameData.ActualLevelMaxScore = 0;
            }
        }
    }

    /// <summary>
    /// Init and UpdateActivatedState below both walk every child of the optional ActiveMapObjects
    /// container. Each child must carry an ActiveMapObject component.
    /// </summary>
    private void InitActiveObjects()
    {
        GameObject ActiveMapObjs = GameObject.Find("8.ActiveMapObjects#");
        if (ActiveMapObjs == null)
        {
            return;
        }

        for (int i = 0; i < ActiveMapObjs.transform.childCount; i++)
        {
            ActiveMapObject MapObj = ActiveMapObjs.transform.GetChild(i).GetComponent<ActiveMapObject>();
            Util.WriteLog(MapObj.name);
            MapObj.Init();
        }
    }

    private void UpdateActiveObjects()
    {
        GameObject ActiveMapObjs = GameObject.Find("8.ActiveMapObjects#");
        if (ActiveMapObjs == null)
        {
            return;
        }

        for (int i = 0; i < ActiveMapObjs.transform.childCount; i++)
        {
            ActiveMapObject MapObj = ActiveMapObjs.transform.GetChild(i).GetComponent<ActiveMapObject>();
            MapObj.UpdateActivatedState();
        }
    }

    /// <summary>
    /// Login success reloads the map scene with the menu as the previous scene, so the full Awake
    /// path runs again with the logged-in data. Events are removed first because this instance is
    /// about to be replaced.
    /// </summary>
    private void OnLoggedIn()
    {
        Util.WriteLog("SceneControllerMap.OnLoggedIn ID: " + FB.UserId);

        GameData.EventSyncSuccess           -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure           -= OnGameDataSyncFailed;
        GameData.EventPictureLoaded         -= UseFriendPictureCallback;
        GameData.EventPlayerPicturesChanged -= PlayerPicturesCollectionChanged;

        LoadingScript.PrevLevelName = "SceneMenu";
        LoadingScript.LevelName     = "SceneMap";
        _LoadingScreen.Show();
    }


    private void OnLoginFailed()
    {
        WinConnecting.GetComponent<WinConnectingController>().Hide();
        WinConnectionError.GetComponent<WinConnectionErrorController>().ShowErrorSocialLogin(this);
    }


    public void SetLocalisedLabels()
    {
        Util.WriteLog("SceneControllerMap.SetLocalisedLabels()");
		
        // Texts.Init must run before any localised lookup below. The numeric arguments are text
        // ids and layout values passed straight through.
        Texts.Init();

        Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find ("LblMoreLevelsComingSoon#").GetComponent<EasyFontTextMesh>(), 120, 22,0);
        Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find ("LblMotivateUs#").GetComponent<EasyFontTextMesh>(), 58, 15,0);
        Util.SetEasyFontText(GameObject.Find ("LblFreeGold#").GetComponent<EasyFontTextMesh>(), Texts.getText(108), 12, 30);
        WinOptionsMap.GetComponent<WinOptionsMapController>().SetLocalisedLabels();
    }

    /// <summary>
    /// After each successful sync, the gold label is refreshed and any newly arrived unlock
    /// requests are applied.
    /// </summary>
    void OnGameDataSyncSuccess(string data)
    {
        UpdatePlayerGoldLabel();
        ProcessNewUnlockRequestsAndUnlockForStars();
    }

    // New request.
    // The only one we need to respond is RequestUnlockLevel
    void ProcessNewUnlockRequestsAndUnlockForStars()
    {
        // Request type 5 is the incoming type handled here. Each one counts as an unlock
        // contribution from the requesting player through UnlockActualLevel and is then disabled,
        // so that a later sync does not apply it again.
        List<RequestData> NewRequests = pGameData.GetRequestsOfTypeAddressedToMe(5, string.Empty);
        for (int i = 0; i < NewRequests.Count; i++)
        {
            RequestData Request = NewRequests[i];
            UnlockActualLevel(Request.PlayerUID);
            pGameData.DisableRequest(Request.PlayerUID, Request.FriendUID, Request.Type);
        }

        // Check if we can unlock active waypoint via stars
        UnlockActualLevelWithStars();
    }

    void OnGameDataSyncFailed(string data)
    {
    }

    /// <summary>
    /// Per-frame order: background streaming, orientation layout, lives counter, the inherited
    /// window update, then the back key.
    /// </summary>
    void Update()
    {
        UpdateBackgrounds();
        UpdateSceneOrientation();
        UpdateLivesValue();
        UpdateWindows();
        HandleBackKey();
        if(Input.GetKeyUp(KeyCode.S))
        {
            ShowDailyBonusWindow();
        }
    }

    /// <summary>
    /// Orientation is inferred from the screen aspect, not the device sensor: wider than tall
    /// counts as landscape. The layout is reapplied only when that changes, or when forced from
    /// Awake.
    /// </summary>
    void UpdateSceneOrientation(bool ForceUpdate = false)
    {
        DeviceOrientation Orientation = DeviceOrientation.Portrait;
        if (Screen.width > Screen.height)
        {
            Orientation = DeviceOrientation.LandscapeLeft;
        }

        if(Orientation == ActualDeviceOrientation && !ForceUpdate)
        {
           return;
        }

        UpdateControlsWithOrientation(Orientation);
        ActualDeviceOrientation = Orientation;
    }

    /// <summary>
    /// Applies fixed sizes, positions and scales per orientation. The scroll value is saved first
    /// and restored at the end, because ContentLength changes and the map would otherwise jump.
    /// </summary>
    void UpdateControlsWithOrientation(DeviceOrientation Orientation)
    {
        tk2dUIScrollableArea SAreaCpt = ScrollMap.GetComponent<tk2dUIScrollableArea>();
        GameObject GirlStanding = GameObject.Find("SprGirlStanding#").gameObject;
        float ScrollableAreaValue = SAreaCpt.Value;

        if (Orientation == DeviceOrientation.Portrait || Orientation == DeviceOrientation.PortraitUpsideDown)
        {
            float Ratio = (float) Screen.width / (float) Screen.height;
            
            SprStatusBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1400, 222);
            SprStatusBackSliced.transform.localScale = new Vector3(1f, 1f, 1f);
            BtnLives.transform.localScale = new Vector3(1f, 1f, 1f);
            BtnLives.transform.localPosition = new Vector3(280f, -430f, -0.2f);
            BtnGold.transform.localScale = new Vector3(1f, 1f, 1f);
            BtnGold.transform.localPosition = new Vector3(223f, -430, -0.2f);
            BtnGooglePlayServices.transform.localScale = new Vector3(1f, 1f, 1f);
            BtnGooglePlayServices.transform.localPosition = new Vector3(50f, -110f, 10f);
            SprTopscoreBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1400, 100.2831f);
            SprTopscoreItemBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(650, 279.3123f);
            AnchorOptions.transform.localScale = new Vector3(1f, 1f, 1f);
            AnchorMessages.transform.localScale = new Vector3(1f, 1f, 1f);
            AnchorFreeGold.transform.localScale = new Vector3(1f, 1f, 1f);
            ScrollMap.transform.localScale = new Vector3(1f, 1f, 1f);
            ScrollMap.ContentLength = 6400f;
            MAP.transform.localPosition = new Vector3(0f, -5912f, 0f);
            // Portrait widens the map horizontally for wider screens. Ratio = width / height, and
            // from 0.75 upward the x scale is (Ratio − 0.75) × 1.5 + 1. For 768×1024 the ratio is
            // 0.75 and the scale 1.0. For 900×1000 it is 0.9 and 1.225.
            MAP.transform.localScale = new Vector3((Ratio >= 0.75f)? ((Ratio - 0.75f) * 1.5f + 1f): 1f, 1f, 1f);
            ManWithBalloons.transform.localScale = new Vector3(1f, 1f, 1f);
            ScalableWindows12.transform.localScale = new Vector3(1f, 1f, 1f);
            ScalableWindows14.transform.localScale = new Vector3(1f, 1f, 1f);
            GirlStanding.transform.localPosition = new Vector3(56f, 164f, GirlStanding.transform.localPosition.z);
            Util.FindChildRecursively(DailyBonusScreen.transform, "AnchorTitle#").localScale = new Vector3(1f, 1f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "AnchorDesc#").localScale = new Vector3(1f, 1f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "AnchorBtnHide#").localScale = new Vector3(1f, 1f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "MAPB#").localScale = new Vector3(1f, 1f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "ScrollMap#").localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            float Ratio = (float) Screen.height / (float) Screen.width;

            SprStatusBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(2800f, 197f);
            SprStatusBackSliced.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            BtnLives.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            BtnLives.transform.localPosition = new Vector3(300f, -445f, -0.2f);
            BtnGold.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            BtnGold.transform.localPosition = new Vector3(223f, -445f, -0.2f);
            BtnGooglePlayServices.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            BtnGooglePlayServices.transform.localPosition = new Vector3(70f, -160f, 10f);
            SprTopscoreBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(3200, 100.2831f);
            SprTopscoreItemBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1500f, 279.3123f);
            AnchorOptions.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            AnchorMessages.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            AnchorFreeGold.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
            ScrollMap.transform.localScale = new Vector3(2.4f, 2, 1);
            ScrollMap.ContentLength = 6800;
            MAP.transform.localPosition = new Vector3(0f, -6112f, 0f);
            // Landscape uses Ratio = height / width and narrows slightly as the screen gets
            // squarer: 1 − (Ratio − 0.75) × 0.2. For 1024×768 this gives 1.0, and for 1000×900 it
            // gives 0.97.
            MAP.transform.localScale = new Vector3((Ratio >= 0.75f)? 1f - (Ratio - 0.75f) * 0.2f: 1f, 1f, 1f);
            ManWithBalloons.transform.localScale = new Vector3(1.7f, 1.7f, 1f);
            ScalableWindows12.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
            ScalableWindows14.transform.localScale = new Vector3(1.4f, 1.4f, 1f);
            GirlStanding.transform.localPosition = new Vector3(56f, 108f, GirlStanding.transform.localPosition.z);
            Util.FindChildRecursively(DailyBonusScreen.transform, "AnchorTitle#").localScale = new Vector3(1.2f, 1.2f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "AnchorDesc#").localScale = new Vector3(1.5f, 1.5f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "AnchorBtnHide#").localScale = new Vector3(1.5f, 1.5f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "MAPB#").localScale = new Vector3(1.2f, 1.2f, 1f);
            Util.FindChildRecursively(DailyBonusScreen.transform, "ScrollMap#").localScale = new Vector3(1.2f, 1.2f, 1f);
        }
        ScrollMap.Value = ScrollableAreaValue;
    }

    /// <summary>
    /// Spawns a one-off star particle burst parented to the lives button so that it follows the
    /// button's position and scale.
    /// </summary>
    void AnimateChangedLivesValue()
    {
        GameObject particles = (GameObject) Instantiate(PrefabParticlesStarsFinalB, new Vector3(0, 0, 0), Quaternion.identity);
        particles.transform.parent = BtnLives.transform;
        particles.transform.localPosition = new Vector3(0, 0, -1);
        particles.transform.localEulerAngles = new Vector3(270, 0, 0);
        particles.transform.name = "ParticlesChangedLivesValue";
    }

    /// <summary>
    /// Runs every frame. It writes the lives count, and below the cap it either lets GameData
    /// refill a life or shows the remaining refill time as mm:ss on the button and on an open lives
    /// window. At or above the cap it hides the countdown and closes any open lives window.
    /// </summary>
    void UpdateLivesValue()
    {
        Util.SetEasyFontText("LblLivesValue#", "" + pGameData.GetPlayerLives(), 0, 0);
        if(WinLives.activeSelf && GameObject.Find ("LblLivesBig#") != null)
            Util.SetEasyFontText("LblLivesBig#",   "" + pGameData.GetPlayerLives(), 0, 0);
        if(WinLivesFirstTime.activeSelf && GameObject.Find ("LblLivesBig#") != null)
            Util.SetEasyFontText("LblLivesBig#",   "" + pGameData.GetPlayerLives(), 0, 0); 
        
        // Max lives can be negative, which ShowLivesWindow treats as the first-time case, so the
        // magnitude is used as the cap.
        if (pGameData.GetPlayerLives() < Math.Abs(pGameData.GetMaxLives()))
        {
            float   LivesRefillTime     = pGameData.GetLivesRefillTime();
            DateTime now                = System.DateTime.Now;
            // Span = now − (time of last loss + refill minutes). It is positive once a full refill
            // period has passed, and negative while waiting. Example: refill 30 minutes, loss at
            // 10:00, now 10:20 gives −10:00, so the labels show 10 and 00.
            TimeSpan TimeSinceLastLifeLoss  = now.Subtract(pGameData.player_lifelosttime.AddMinutes(LivesRefillTime));

            // Logic for recovering lives if user has exited the game.
            if (TimeSinceLastLifeLoss.TotalMilliseconds > 0)
            {
                pGameData.UpdatePlayerLives(false);
            }
            else if (TimeSinceLastLifeLoss.TotalSeconds <= -LivesRefillTime * 60)
            {
                pGameData.UpdatePlayerLives(false);
            }
            else
            {
                // TimeSpan.Minutes and Seconds are components of a negative span here, so Abs
                // turns them into the remaining minutes and seconds. Each is zero-padded to two
                // digits.
                int LeftMinutes = Math.Abs(TimeSinceLastLifeLoss.Minutes);
                int LeftSeconds = Math.Abs(TimeSinceLastLifeLoss.Seconds);
                string LeftMinutesStr = (LeftMinutes < 10 ? "0" : "") + LeftMinutes;
                string LeftSecondsStr = (LeftSeconds < 10 ? "0" : "") + LeftSeconds;
                MoreLivesInTime.SetActive(true);
                Util.SetEasyFontText("LblLifeTimeM#",     LeftMinutesStr, 0, 0);
                Util.SetEasyFontText("LblLifeTimeS#",     LeftSecondsStr, 0, 0);
                Util.SetEasyFontText("LblLifeTimeDelim#", ":", 0, 0);
                if(WinLives.activeSelf)
                {
                    Util.SetEasyFontText("LblLifeTimerMinutes#",     LeftMinutesStr, 0, 0);
                    Util.SetEasyFontText("LblLifeTimerSeconds#",     LeftSecondsStr, 0, 0);
                }
                if(WinLivesFirstTime.activeSelf)
                {
                    Util.SetEasyFontText("LblLifeTimerMinutes#",     LeftMinutesStr, 0, 0);
                    Util.SetEasyFontText("LblLifeTimerSeconds#",     LeftSecondsStr, 0, 0);
                }

            }
        }
        else
        {
            if (MoreLivesInTime.activeSelf)
            {
                Util.SetEasyFontText("LblLivesValue#", "" + pGameData.GetPlayerLives(), 0, 0);
                MoreLivesInTime.SetActive(false);
            }
            if(WinLives.activeSelf)
                WinLives.GetComponent<WinLivesController>().Hide();
            if(WinLivesFirstTime.activeSelf)
                WinLivesFirstTime.GetComponent<WinLivesController>().Hide();
        }
    }

    /// <summary>
    /// Scrolls the map by the negated current local y of the scroll content.
    /// </summary>
    void scrollToHome(float position, float time){

        ScrollMapTo(-ScrollMap.gameObject.transform.Find("ScrollMapContent#").transform.gameObject.transform.localPosition.y);
        
    }
    
    /// <summary>
    /// Guarded because sync and gold events can arrive before pGameData is assigned in Awake.
    /// </summary>
    void UpdatePlayerGoldLabel()
    {
        if (pGameData == null)
        {
            return;
        }
        Util.SetEasyFontText("LblGoldValue#", "" + pGameData.GetGold(), 0, 0);     

    }

    #region WayPoint
    /// <summary>
    /// Relative scroll: subtracts world y divided by ContentLength from the current value. With
    /// ContentLength 6400 and a waypoint at y = 640, the value drops by 0.1. Positions are world
    /// coordinates, so the current scroll offset of the content affects the result.
    /// </summary>
    void ScrollMapTo(float Position)
    {
         Util.WriteLog("ScrollMapTo (" + Position + ")");
        
        tk2dUIScrollableArea Area = ScrollMap.GetComponent<tk2dUIScrollableArea>();
        float Factor     = Area.ContentLength;
        Area.Value -= Position / Factor;

        Util.WriteLog("ScrollableArea.Value : " + Area.Value);
    }

    /// <summary>
    /// Resets every level from LevelData.MaxLevel down to 1. Each needs a waypoint, because a
    /// missing one is not checked.
    /// </summary>
    void DeactivateAllLevels()
    {
        Util.WriteLog("SceneControllerMap.DeactivateAllLevels()");
        for (int CurrLevel = LevelData.MaxLevel; CurrLevel >= 1; CurrLevel--)
        {
            GetLevelWayPoint(CurrLevel).DeactivateWaypointControl(false);
        }
    }

    /// <summary>
    /// Adds a new effect under the waypoint's PointActive# child, named so that
    /// DeactivateActivePointEffect can find it again by name.
    /// </summary>
    void ActivateActivePointEffect(GameObject WayPoint)
    {
        GameObject Effect = (GameObject) Instantiate(EffectActivePoint, new Vector3(0, 0, 0), Quaternion.identity);
        Effect.transform.parent = WayPoint.transform.Find("PointActive#").transform;
        Effect.transform.localPosition = new Vector3(0, 0, 1);
        Effect.transform.name = "EffectActivePoint#";
    }

    /// <summary>
    /// Expects an effect created by ActivateActivePointEffect under this waypoint, because the
    /// result of FindChild is dereferenced before the null check.
    /// </summary>
    void DeactivateActivePointEffect(GameObject WayPoint)
    {
        GameObject Effect = WayPoint.transform.Find("PointActive#").transform.FindChild("EffectActivePoint#").gameObject;
        if (Effect != null)
        {
            Destroy(Effect);
        }
    }

    /// <summary>
    /// Makes Level the current waypoint: moves the glow effect, enables its control and lock
    /// display, then places the player. Animated mode uses the mover component and snap mode
    /// teleports and applies the player's picture. It then lights stars on every level up to Level,
    /// scrolls there, rebuilds the clouds above the current 20-level set and initialises the active
    /// map objects.
    /// </summary>
    void SetActiveLevel(int Level, bool Animated)
    {
        Util.WriteLog("SetActiveLevel(" + Level + ")");

        WayPointAttribs Attribs   = GetLevelWayPoint(Level);
        GameObject WayPoint       = Attribs.gameObject;
        ActivateActivePointEffect(WayPoint);
        Attribs.Init();
        Attribs.ActivateWaypointControl(true);
        Attribs.SetLocksState(pGameData.GetLevelScore(Level, pGameData.player_uid));

        // Move player to WayPoint
        if (Animated)
        {
            Player.GetComponent<PlayerMoveToNextWaypoint>().NextPosition = GetLevelWayPoint(Level).transform.FindChild("PlayerPos#").gameObject.transform.position;
            Player.GetComponent<PlayerMoveToNextWaypoint>().Move();
        }
        else
        {
            GameObject PlayerPos = WayPoint.transform.FindChild("PlayerPos#").gameObject;
            Player.transform.position = PlayerPos.transform.position;
            Util.UseFriendPicture(Player, pGameData.player_uid);
        }

        // Set level stars
        for (int i = 1; i <= Level; i++)
        {
            int Stars = LevelData.GetLevelStars(i, pGameData.GetLevelScore(i, pGameData.player_uid));
            if(Stars > 0)
                SetLevelStars(GetLevelWayPoint(i), Stars);
        }

        Attribs.UpdateStarsToGo();

        // Scroll to Waypoint
        ScrollMapTo(WayPoint.transform.position.y);

        // Delete old clouds and create new ones
        CreateHidingClouds();

        // Init ActiveMapObjects
        InitActiveObjects();
    }

   /// <summary>
   /// Stores the position, scrolls as ScrollMapTo does, then replaces the stored y with the
   /// resulting scroll value.
   /// </summary>
   void SetActivWp(Vector3 Position){
         
         activeWp = Position;
         
         tk2dUIScrollableArea Area = ScrollMap.GetComponent<tk2dUIScrollableArea>();
         float Factor     = Area.ContentLength;
         Area.Value -= Position.y / Factor;
         activeWp.y = Area.Value;
     }

    private Vector3 activeWp;

    /// <summary>
    /// Rebuilds the cloud layer that covers levels above the current 20-level set. The clouds start
    /// 500 units above the first waypoint of the next set and repeat every 910 units up to the
    /// "coming soon" cloud.
    /// </summary>
    void CreateHidingClouds()
    {
        // First destroy existing Clouds
        foreach (Transform child in Clouds.transform)
        {
            // Destroy is deferred to the end of the frame, so each old cloud is deactivated first.
            // GameObject.Find skips inactive objects, which lets the "CloudsN#" lookups below
            // create fresh clouds in the same frame.
            child.gameObject.SetActive (false);
            GameObject.Destroy (child.gameObject);
        }

        // Set number = ActualLevel / 20 rounded up. Level 25 gives set 2, so the clouds start
        // above waypoint 41. Level 20 gives set 1, so they start above waypoint 21. Level 0 would
        // give 0, which the next check raises to 20.
        int ActualSet = ((ActualLevel) / 20);
        if ((ActualLevel) % 20 >= 1)
        {
            ++ActualSet;
        }

        int UpperClouds = ActualSet*20;
        if (UpperClouds == 0)
        {
            UpperClouds = 20;
        }

        // With no waypoint past the current set, for example on the last set, no clouds are
        // created.
        WayPointAttribs Attribs = GetLevelWayPoint(UpperClouds+1);
        if (Attribs == null)
        {
            return;
        }

        GameObject UpperWayPoint      = Attribs.gameObject;
        float UpperWayPointPosition   = UpperWayPoint.transform.position.y;

        // Incide clouds visual gaps
        UpperWayPointPosition += 500;

        float EndClouds        = GameObject.Find("SprCloudComingSoon#").transform.position.y;
        int CloudSetIndex = 1;
        // The index only advances when a cloud is created, so names run Clouds1#, Clouds2# and so
        // on from the lowest cloud up. HideClouds relies on Clouds1# being the lowest.
        for (; UpperWayPointPosition < EndClouds; UpperWayPointPosition += 910)
        {
            GameObject NewCloud = null;
            if (GameObject.Find("Clouds" + CloudSetIndex + "#") == null)
            {
                NewCloud            = (GameObject) Instantiate(PrefabSprCloud, Vector3.zero, Quaternion.identity);
                NewCloud.transform.parent    = Clouds.transform;
                NewCloud.transform.position  = new Vector3(0, UpperWayPointPosition, 150f);
                NewCloud.transform.name      = "Clouds" + CloudSetIndex++ + "#";
            }
        }
    }

    /// <summary>
    /// Resets all three stars to visible and "off", refreshes the lock display from the stored
    /// score, then turns on the first StarsCount stars. For example, 2 lights Star1 and Star2. With
    /// HideStars and a count below 1, all three are hidden instead, which the unlock paths use for
    /// a freshly opened waypoint.
    /// </summary>
    void SetLevelStars(WayPointAttribs Attribs, int StarsCount, bool HideStars = false)
    {
        GameObject WayPoint        = Attribs.gameObject;
        Attribs.Init();
        Attribs.StarsCount = StarsCount;

        GameObject PointActive     = WayPoint.transform.Find("PointActive#").gameObject;
        GameObject ActualStars     = PointActive.transform.Find("Stars#").gameObject;
        ActualStars.SetActive(true);
        GameObject ActualStar1     = ActualStars.transform.Find("Star1#").gameObject;
        GameObject ActualStar2     = ActualStars.transform.Find("Star2#").gameObject;
        GameObject ActualStar3     = ActualStars.transform.Find("Star3#").gameObject;
        ActualStar1.GetComponent<MeshRenderer>().enabled = true; // detach star from big waypoint
        ActualStar2.GetComponent<MeshRenderer>().enabled = true;
        ActualStar3.GetComponent<MeshRenderer>().enabled = true;

        ActualStar1.GetComponent<tk2dSprite>().SetSprite("SprMapStarOff");
        ActualStar2.GetComponent<tk2dSprite>().SetSprite("SprMapStarOff");
        ActualStar3.GetComponent<tk2dSprite>().SetSprite("SprMapStarOff");

        Attribs.SetLocksState(pGameData.GetLevelScore(Attribs.TotalLevel, pGameData.player_uid));

        if (HideStars && StarsCount < 1)
        {
            ActualStar1.GetComponent<MeshRenderer>().enabled = false; // detach star from big waypoint
            ActualStar2.GetComponent<MeshRenderer>().enabled = false;
            ActualStar3.GetComponent<MeshRenderer>().enabled = false;
        }

        if (StarsCount >= 1)
        {
            ActualStar1.GetComponent<tk2dSprite>().SetSprite("SprMapStarOn");
        }

        if (StarsCount >= 2)
        {
            ActualStar2.GetComponent<tk2dSprite>().SetSprite("SprMapStarOn");
        }

        if (StarsCount >= 3)
        {
            ActualStar3.GetComponent<tk2dSprite>().SetSprite("SprMapStarOn");
        }
    }

    public void SetMapSwipeScrolling(bool SwipeScrolling)
    {
        ScrollMap.allowSwipeScrolling = SwipeScrolling;
    }

    /// <summary>
    /// Opens the next waypoint after a level is completed. UI input stays disabled until
    /// PlayerHasMoved runs when the player sprite arrives. The glow moves from Level − 1, which
    /// must have a waypoint. If Level has no waypoint, swipe scrolling is restored and nothing
    /// moves.
    /// </summary>
    void UnlockLevel(int Level)
    {
        Util.WriteLog("UnlockLevel(" + Level + ")");
        // Register next waypoint informations
        WayPointAttribs Attribs = GetLevelWayPoint(Level);
        if (Attribs == null)
        {
            ScrollMap.allowSwipeScrolling = true;
            return;
        }
        DisableUIInput();
        GameObject WayPoint     = Attribs.gameObject;

        // Activate waypoint & control
        Attribs.Activate();

        // Move active point effect
        DeactivateActivePointEffect(GetLevelWayPoint (Level-1).gameObject);
        UpdateStarsToGo();
        // Past LevelData.MaxLevel, the method returns before the glow is placed on the new
        // waypoint and before the player is sent there.
        if (Attribs.TotalLevel > LevelData.MaxLevel)
        {
            return;
        }
        ActivateActivePointEffect(WayPoint);

        // Move player to next waypoint
        Player.GetComponent<PlayerMoveToNextWaypoint>().NextPosition = GetLevelWayPoint(Level).transform.FindChild("PlayerPos#").gameObject.transform.position;
        // One-shot subscription: PlayerHasMoved removes itself, so repeated unlocks do not stack
        // handlers.
        Player.GetComponent<PlayerMoveToNextWaypoint>().EventOnPositionUpdated += PlayerHasMoved;
        Player.GetComponent<PlayerMoveToNextWaypoint>().Move();

       // Episodic levels: hide the clouds once a new set of 20 levels has been opened
       HideClouds(Level);      
    }

    /// <summary>
    /// Fades out the lowest cloud set when a new 20-level set starts, at levels 21, 41, 61 and so
    /// on. Level 1 and levels that do not start a set leave the clouds alone.
    /// </summary>
    void HideClouds(int Level)
    {
        if(Level > 20)
        {
            if(Level % 20 == 1)
            {
                GameObject tmp = GameObject.Find("Clouds1#");
                if(tmp != null)
                    tmp.GetComponent<FadeOutDestroy>().enabled = true;
            }
        }
    }


    /// <summary>
    /// Arrival handler for UnlockLevel. It restores input and scrolling, then refreshes the stars.
    /// On the first level of a set whose score slot is below 6, it opens the episode dialog with
    /// TotalLevel / 20 (level 41 passes 2) and continues through ClaimRewardAfterDialog. Otherwise
    /// it shows the daily bonus or, failing that, the level window for the reached waypoint.
    /// </summary>
    public void PlayerHasMoved()
    {
        Util.WriteLog("PlayerHasMoved() -> EnableUIInput();");
        Player.GetComponent<PlayerMoveToNextWaypoint>().EventOnPositionUpdated -= PlayerHasMoved;
        ScrollMap.allowSwipeScrolling = true;
        EnableUIInput();
        WayPointAttribs Wp = GetLevelWayPoint(ActualLevel);
        if (Wp != null)
        {
            UpdateStarsToGo();

            ClickedLevelWaypoint = Wp.transform.FindChild("PointActive#").GetComponent<tk2dUIItem>();
            if(Wp.TotalLevel % 20 == 1 && pGameData.GetLevelScore(Wp.TotalLevel, pGameData.player_uid) < 6){
                DialogData.CreateEpisodeDialog(Wp.TotalLevel/20, false, ClaimRewardAfterDialog);
                return;
            }
            
		    if (!DailyBonusScreen.GetComponent<DailyBonusScreenController>().Show(this, 0))
			{
                ButtonShowLevelWindow(ClickedLevelWaypoint);
            }
		}
    }

    // Get waypoint by total level
    WayPointAttribs GetLevelWayPoint(int Level)
    {
        // Built lazily on first use from the grandchildren of WayPoints: groups, then waypoints.
        // Keys are WayPointAttribs.TotalLevel, and a later waypoint with the same level overwrites
        // an earlier one. Levels with no waypoint return null, which callers here use to detect
        // the end of the map.
        if (DictWayPointsAttribs == null)
        {
            DictWayPointsAttribs = new Dictionary<int, WayPointAttribs>();
            for (int i = 0; i < WayPoints.transform.childCount; i++)
            {
                for (int j = 0; j < WayPoints.transform.GetChild(i).childCount; j++)
                {
                    GameObject WayPoint         = WayPoints.transform.GetChild(i).GetChild(j).gameObject;
                    WayPointAttribs Attribs     = WayPoint.GetComponent<WayPointAttribs>();
                    DictWayPointsAttribs[Attribs.TotalLevel] = Attribs;
                }
            }
        }

        if (DictWayPointsAttribs.ContainsKey(Level))
        {
            return DictWayPointsAttribs[Level];
        }
        return null;
    }

    Dictionary<int, WayPointAttribs> DictWayPointsAttribs;

    /// <summary>
    /// Places people on waypoints from GameData.LevelsData. Each player UID is assigned to the
    /// first level, walking the level key array from last to first, that lists it. The local player
    /// is admitted to any level, while other players are admitted only while fewer than three
    /// others already sit there. Other players are drawn only when logged in. The local player's
    /// level sets ActualLevel, which then becomes the active waypoint.
    /// </summary>
    void PlacePlayersOnMap()
    {
        Util.WriteLog("PlacePlayersOnMap()");
        // Get friends
        int[] AllLevelsKeys = new int[pGameData.LevelsData.Count];
        pGameData.LevelsData.Keys.CopyTo(AllLevelsKeys, 0);
        Dictionary<int, List<string>> AllLevels = new Dictionary<int, List<string>>();  // Level -> PlayerUID(s)

        List<string> AllPlayers = new List<string>();
        for (int i = AllLevelsKeys.Length - 1; i >= 0; i--)
        {
            List<ScoreItem> LevelPlayers = pGameData.LevelsData[AllLevelsKeys[i]];
            foreach (ScoreItem LevelPlayer in LevelPlayers)
            {
                if (!AllLevels.ContainsKey(AllLevelsKeys[i]))
                {
                    AllLevels[AllLevelsKeys[i]] = new List<string>();
                }
                List<string> PlayerUIDs     = AllLevels[AllLevelsKeys[i]];
                if (AllPlayers.Contains(LevelPlayer.PlayerID))
                {
                    continue;
                }
                // The local player's UID is subtracted so the cap counts only others. A level
                // holding the local player plus three friends rejects a fourth friend.
                int NormalPlayersCount      = PlayerUIDs.Count - (PlayerUIDs.Contains(pGameData.player_uid)?1:0);
                if (NormalPlayersCount >= MAX_PLAYERS_ON_LEVEL && LevelPlayer.PlayerID != pGameData.player_uid)
                {
                    continue;
                }
                AllPlayers.Add(LevelPlayer.PlayerID);
                PlayerUIDs.Add(LevelPlayer.PlayerID);
            }
        }

        foreach (KeyValuePair<int, List<string>> Level in AllLevels)
        {
            int FriendsPosLeft        = 0;
            float FriendPosFwd        = -0.5f;
            float friendPopOutDelay   = 1.0f;
            foreach (string PlayerUid in Level.Value)
            {
                if (!SocialWrapper.getSingleton().IsLoggedIn() && PlayerUid != pGameData.player_uid)
                {
                    continue;
                }

                if (PlayerUid == pGameData.player_uid)
                {
                    // ActualLevel moves one past a level that already has stars, and is capped at
                    // MaxLevel. A player whose UID is missing from LevelsData keeps the default of
                    // 1.
                    ActualLevel = Level.Key;
                    if (LevelData.GetLevelStars(Level.Key, pGameData.GetLevelScore(ActualLevel, PlayerUid)) > 0)
                    {
                        ++ActualLevel;
                    }

                    if (ActualLevel > LevelData.MaxLevel)
                    {
                        ActualLevel = LevelData.MaxLevel;
                    }
                }
                else 
                {
                    WayPointAttribs LevelAttribs = GetLevelWayPoint(Level.Key);
                    if (LevelAttribs == null)
                    {
                        continue;
                    }
                    GameObject      LevelWayPoint    = LevelAttribs.gameObject;
                    GameObject      FriendsPos       = LevelWayPoint.transform.FindChild("FriendsPos#").gameObject;
                    FriendsPosAttribs FriendsPosInfo = FriendsPos.GetComponent<FriendsPosAttribs>();
                    bool left = false;
                    if (FriendsPosInfo != null)
                    {
                        left = FriendsPosInfo.Left;
                    }
                    GameObject      NewFriend           = (GameObject) Instantiate (FriendOnMap, new Vector3(0, 0, 0), Quaternion.identity);
                    NewFriend.transform.parent          = FriendsPos.transform;
                    // Avatars start at zero scale and pop out in sequence. Each next friend is
                    // offset 8 units left or right, according to FriendsPosAttribs.Left, and 0.2
                    // units forward, with pop-out delays of 1.0 s, 1.5 s, 2.0 s and so on.
                    NewFriend.transform.localPosition   = new Vector3(FriendsPosLeft, 0, FriendPosFwd);
                    NewFriend.transform.localScale      = new Vector3(0, 0, 1);
                    FriendsOnMap[PlayerUid]             = NewFriend;

                    tk2dSprite sp = NewFriend.transform.FindChild("DefaultPicture#").GetComponent<tk2dSprite>();
                    sp.SetSprite(pGameData.GetPlayerDefaultPictureName(PlayerUid));
                    Util.UseFriendPicture(FriendsOnMap[PlayerUid], PlayerUid);
                    
                    tk2dUIItem fItem = NewFriend.GetComponent<tk2dUIItem>();
                    fItem.sendMessageTarget = this.gameObject;
                    FriendPopOut friendPop = NewFriend.GetComponent<FriendPopOut>();
                    friendPop.Delay = friendPopOutDelay;
                    friendPop.PopOut();
					
					// Adjust the distance between friend avatars
					FriendsPosLeft += 8 * (left?-1:1);
					FriendPosFwd   += 0.2f;
					friendPopOutDelay += 0.5f;
                }
            }
            // Assigned after every level entry, so GameData receives the ActualLevel known once
            // all entries are walked.
            pGameData.ActualMaxLevel = ActualLevel;
        }
        SetActiveLevel(ActualLevel, false);
        WayPointAttribs ActualLevelAttribs = GetLevelWayPoint(ActualLevel);
        // If the current waypoint is open, the next one exists and is open, and the current level
        // already has stars, the active point moves one further. This relies on the effect that
        // SetActiveLevel just created.
        if (!ActualLevelAttribs.IsLocked())
        {
            WayPointAttribs NextLevelAttribs = GetLevelWayPoint(ActualLevel + 1);
            if (NextLevelAttribs != null && !NextLevelAttribs.IsLocked() && LevelData.GetLevelStars(ActualLevel, pGameData.GetLevelScore(ActualLevel, pGameData.player_uid)) > 0)
            {
                DeactivateActivePointEffect(ActualLevelAttribs.gameObject);
                ++ActualLevel;
                SetActiveLevel(ActualLevel, false);
            }
        }
    }

    /// <summary>
    /// Picture-loaded callback: the local player's UID maps to the Player object, and friend UIDs
    /// map to avatars from FriendsOnMap. UIDs with no avatar are ignored. The current waypoint's
    /// lock display is then refreshed if it is unlocked.
    /// </summary>
    void UseFriendPictureCallback(string UID)
    {
        Util.WriteLog("SceneControllerMap.UseFriendPictureCallback(" + UID + ")");
        GameObject Object = Player;
        if (UID != pGameData.player_uid)
        {
            if (!FriendsOnMap.ContainsKey(UID))
            {
                return;
            }
            Object = FriendsOnMap[UID];
        }

        Util.UseFriendPicture(Object, UID);

        WayPointAttribs Attribs = GetLevelWayPoint(ActualLevel);
        if (!Attribs.IsLocked())
        {
            Attribs.SetLocksState(pGameData.GetLevelScore(ActualLevel, pGameData.player_uid));
        }
    }

    /// <summary>
    /// Re-points every sprite tagged FriendPicture to the new picture collection, using the
    /// object's own name as the sprite name. Default placeholder pictures are left alone.
    /// </summary>
    void PlayerPicturesCollectionChanged(tk2dSpriteCollectionData PlayerPicturesCollection)
    {
        GameObject[] PlayerPictures = GameObject.FindGameObjectsWithTag("FriendPicture");

        for (int i = 0; i < PlayerPictures.Length; i++)
        {
            tk2dSprite Sprite = PlayerPictures[i].GetComponent<tk2dSprite>();
            if (Sprite.name == "DefaultPicture#")
            {
                continue;
            }
            Sprite.SetSprite(PlayerPicturesCollection, Sprite.name);
        }
    }
    #endregion

    
    void UpdateMapScrollerPos()
    {
    }

    /// <summary>
    /// Replays the star reveal for a level: stars reset to 0, the map scrolls to the next waypoint
    /// (or this one when it is the last), the mode icon is set, and AnimatedWaypointStars runs with
    /// LevelStarsAnimated as its completion. Input and swipe scrolling stay off until then. A level
    /// with no waypoint does nothing.
    /// </summary>
    public void AnimateLevelStars(int Level, int Stars)
    {
        if (GetLevelWayPoint(Level) == null) return;
        DisableUIInput();
        WayPointAttribs Attribs  = GetLevelWayPoint(Level);
        GameObject WayPoint      = Attribs.gameObject;

        SetLevelStars(Attribs, 0);

        // If we are playing an unknown set, far beyond our WP's, put us to the last one.
        WayPointAttribs NextAttribs = GetLevelWayPoint (Level + 1);
        GameObject NextWayPoint = NextAttribs != null ? NextAttribs.gameObject : null;
        if(NextWayPoint == null){
            NextWayPoint = WayPoint;
        }

        // scroll to the next point.
        ScrollMapTo(NextWayPoint.transform.position.y);

        GameObject Stars_obj = WayPoint.transform.FindChild("PointActive#").FindChild("Stars#").gameObject;

        // set the irregular waypoint icons
        setPointActiveSprite(WayPoint.transform.FindChild("PointActive#").gameObject, LevelData.GetMode(Level));

        // Update stars counter with animation
        AnimatedWaypointStars StarsAnimator = Stars_obj.GetComponent<AnimatedWaypointStars>();
        StarsAnimator.TotalStars = Stars;
        StarsAnimator.OnStarsAnimated += LevelStarsAnimated;
        StarsAnimator.enabled = true;

        ScrollMap.allowSwipeScrolling = false;
    }

    /// <summary>
    /// Re-lights stars on every level up to ActualLevel, refreshes the current waypoint's
    /// stars-to-go display, then tries the star-based unlock. ActualLevel must have a waypoint.
    /// </summary>
    void UpdateStarsToGo()
    {
        WayPointAttribs CurrLevelAttribs = GetLevelWayPoint(ActualLevel);
        for (int i = 1; i <= ActualLevel; i++)
        {
            int Stars = LevelData.GetLevelStars(i, pGameData.GetLevelScore(i, pGameData.player_uid));
            if(Stars > 0)
                SetLevelStars(GetLevelWayPoint(i), Stars);
        }
        CurrLevelAttribs.UpdateStarsToGo();
        UnlockActualLevelWithStars();
    }

    /// <summary>
    /// Completion of AnimateLevelStars. If the animated level was below the player's current level,
    /// scrolling resumes and the daily bonus or level window opens. Otherwise the result is
    /// consumed by zeroing ActualLevelMaxScore, and the next waypoint, if any, is unlocked by
    /// advancing ActualLevel.
    /// </summary>
    public void LevelStarsAnimated(int Stars)
    {
        Util.WriteLog ("LevelStarsAnimated : " + Stars);

        WayPointAttribs AnimatedWp = GetLevelWayPoint (pGameData.ActualLevel);
        AnimatedWp.StarsCount      = Stars;
        UpdateActiveObjects();
        UpdateStarsToGo();
        EnableUIInput();

        if (pGameData.ActualLevelMaxScore > 0)
        {
            if (pGameData.ActualLevel < ActualLevel)
            {
                ScrollMap.allowSwipeScrolling = true;
                if (!DailyBonusScreen.GetComponent<DailyBonusScreenController>().Show(this, 0))
                {
                    ButtonShowLevelWindow(ClickedLevelWaypoint);
                }
                return;
            }

            pGameData.ActualLevelMaxScore = 0;
        }

        if (GetLevelWayPoint(ActualLevel + 1) != null)
		{
            UnlockLevel(++ActualLevel);
        }        
    }

    tk2dUIItem ClickedLevelWaypoint;

    public void PlaySound(string SndClip)
    {
        Audio.PlaySoundClip(SndClip);
    }

    /// <summary>
    /// Maps a level mode to a frame of the map-point sprite sheet. Modes outside these five leave
    /// the sprite unchanged.
    /// </summary>
    public void setPointActiveSprite(GameObject Point, int iMode) {

        switch (iMode) {
            case LevelData.MODE_MOVES: Point.GetComponent<tk2dSprite>().SetSprite("SprSheetMapPoint/0"); break;
            case LevelData.MODE_TIME: Point.GetComponent<tk2dSprite>().SetSprite("SprSheetMapPoint/1"); break;
            case LevelData.MODE_FALL: Point.GetComponent<tk2dSprite>().SetSprite("SprSheetMapPoint/2"); break;
            case LevelData.MODE_ESCAPE: Point.GetComponent<tk2dSprite>().SetSprite("SprSheetMapPoint/3"); break;
            case LevelData.MODE_BLOCK: Point.GetComponent<tk2dSprite>().SetSprite("SprSheetMapPoint/4"); break;
        }
    }

    /// <summary>
    /// Set 1 to 6 gives a base of 0 to 50 in steps of 10, and any other set gives 0. The name's
    /// last character adds 1 to 9, or 10 for "0". Set 3 with a name ending in 7 gives 27, and with
    /// a name ending in 10 gives 30. Names ending in anything else return the base.
    /// </summary>
    public int getLevelNumFromWayPointName(int set, string name){
    
        int num = 0;
        if (set == 1) num =  0;
        else if (set == 2) num = 10;
        else if (set == 3) num = 20;
        else if (set == 4) num = 30;
        else if (set == 5) num = 40;
        else if (set == 6) num = 50;
        
        if (name.EndsWith("1")){
            return num + 1; 
        }
        else if (name.EndsWith("2")){
            return num + 2; 
        }
        else if (name.EndsWith("3")){
            return num + 3; 
        }
        else if (name.EndsWith("4")){
            return num + 4; 
        }
        else if (name.EndsWith("5")){
            return num + 5; 
        }
        else if (name.EndsWith("6")){
            return num + 6; 
        }
        else if (name.EndsWith("7")){
            return num + 7; 
        }
        else if (name.EndsWith("8")){
            return num + 8; 
        }
        else if (name.EndsWith("9")){
            return num + 9; 
        }
        else if (name.EndsWith("0")){
            return num + 10; 
        }
        return num;
    }

    private void prepareAllPointActive(int totLvl) {
        Util.WriteLog("SceneControllerMap.prepareAllPointActive()");
        for (int i = 1; i <= totLvl; i++) {
            WayPointAttribs Attribs    = GetLevelWayPoint(i);
            GameObject WayPoint        = Attribs.gameObject;
            setPointActiveSprite(WayPoint.transform.FindChild("PointActive#").gameObject, LevelData.GetMode(i));

        }
    }

    /// <summary>
    /// Leaves for the game scene immediately when LevelData reports a temporary level. It writes
    /// fixed values for the current level, the max score and the max level into GameData and syncs
    /// before the loading screen is shown.
    /// </summary>
    public void RunTempLevel() {
        if (!LevelData.TempLevelPresent()) return;
        
        GameData.EventSyncSuccess           -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure           -= OnGameDataSyncFailed;
        GameData.EventPictureLoaded         -= UseFriendPictureCallback;
        GameData.EventPlayerPicturesChanged -= PlayerPicturesCollectionChanged;

        pGameData.Synchronize();
        pGameData.ActualLevelMaxScore = 100000;
        pGameData.ActualLevel = 666;
        pGameData.ActualMaxLevel = 1000;
        LoadingScript.PrevLevelName = "SceneMap";
        LoadingScript.LevelName  = "SceneGame";
        _LoadingScreen.Show();
    }

    /// <summary>
    /// Starts the selected level. With zero lives the lives window opens instead. For non-bonus
    /// play, SelectedWayPointAttribs must already be set by ButtonShowLevelWindow, because its
    /// level and stored score become the current level and its reference score. ActualMaxLevel is
    /// raised to the map's current level if lower.
    /// </summary>
    public void PlayLevel(tk2dUIItem clickedUIItem)
    {
        
        FirstWinLevelClick FWin = (FirstWinLevelClick)FindObjectOfType(typeof(FirstWinLevelClick));
        FWin.Hide();
        pGameData.FirstPlay = false;
        if (pGameData.GetPlayerLives() == 0)
        {
            ShowLivesWindow();
            return;
        }

        GameData.EventSyncSuccess           -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure           -= OnGameDataSyncFailed;
        GameData.EventPictureLoaded         -= UseFriendPictureCallback;
        GameData.EventPlayerPicturesChanged -= PlayerPicturesCollectionChanged;

        // Sync.
        pGameData.Synchronize();


        // Now we're playing a level.
        pGameData.ActualLevelMaxScore = 0;

        // Save the score for the level.
        if (!pGameData.ActualLevelIsBonus){
            pGameData.ActualLevelMaxScore = pGameData.GetLevelScore(SelectedWayPointAttribs.TotalLevel, pGameData.player_uid);
            pGameData.ActualLevel = SelectedWayPointAttribs.TotalLevel;
        }
        if (pGameData.ActualMaxLevel < ActualLevel) {
            pGameData.ActualMaxLevel = ActualLevel;
        }

        // A click from a UI item clears the bonus flag. The flag is already read above, so a bonus
        // launch passes a null item.
        if (clickedUIItem != null){
            pGameData.ActualLevelIsBonus = false;
        }

        LoadingScript.PrevLevelName = "SceneMap";
        LoadingScript.LevelName  = "SceneGame";
        _LoadingScreen.Show();

        //
        // Show new skin ad
        ChartboostAds.ShowAd("onPlay");
    }

    /// <summary>
    /// Toggles a waypoint's friend avatars between packed (8-unit spacing) and spread (36-unit
    /// spacing), animating each to its new local position over 0.3 s after a 0.1 s delay. The
    /// clicked avatar's parent is the FriendsPos holder, and its parent is the waypoint.
    /// </summary>
    public void FoldUnfoldFriends(tk2dUIItem clickedUIItem)
    {
        Util.WriteLog("FoldUnfoldFriends : " + clickedUIItem);
       
        GameObject FriendsPos        = clickedUIItem.transform.parent.gameObject;
        GameObject WayPoint          = FriendsPos.transform.parent.gameObject;
        Util.WriteLog("Waypoint : " + WayPoint.name);
        WayPointAttribs Attribs      = WayPoint.GetComponent<WayPointAttribs>();
        FriendsPosAttribs PosAttribs = FriendsPos.GetComponent<FriendsPosAttribs>();

        Attribs.FriendsUnfolded = !Attribs.FriendsUnfolded;

        float FriendsPosLeft    = 0;
        float FriendPosFwd      = -0.5f;
        foreach (Transform Friend in FriendsPos.transform)
        {
            bool left = false;
            if (PosAttribs != null)
            {
                left = PosAttribs.Left;
            }
            Vector3 NewPosition             = new Vector3(FriendsPosLeft, 0, FriendPosFwd);
            FriendsPosLeft                 += (Attribs.FriendsUnfolded ? 36 : 8) * (left?-1:1);
            FriendPosFwd                   += 0.2f;

            Hashtable NewPositionAnim       = null;
            NewPositionAnim                 = new Hashtable();
            NewPositionAnim.Add("position", NewPosition);
            NewPositionAnim.Add("islocal",  true);
            NewPositionAnim.Add("time",     0.3f);
            NewPositionAnim.Add("delay",    0.1f);
            NewPositionAnim.Add("looptype", iTween.LoopType.none);
            iTween.MoveTo(Friend.gameObject, NewPositionAnim);
        }
    }
    #region Level
    /// <summary>
    /// Applies one friend's unlock help to the current waypoint. It records a type-6 request from
    /// that player for this level, sets the lock state to the number of such requests now held, and
    /// stores GetUnlocks as the level's score. Returns false, with no change, when the waypoint is
    /// already open.
    /// </summary>
    private bool UnlockActualLevel(string PlayerUID)
    {
        Util.WriteLog("UnlockActualLevel()");
        WayPointAttribs Attribs       = GetLevelWayPoint(ActualLevel);
        GameObject      LevelWayPoint = Attribs.gameObject;
        if (Attribs.IsLocked())
        {
            pGameData.SendRequest(PlayerUID, pGameData.player_uid, 6, "" + Attribs.TotalLevel);            
            List<RequestData> Requests = pGameData.GetRequestsOfTypeAddressedToMe(6, "" + Attribs.TotalLevel);            
            Attribs.SetLocksState(Requests.Count); 
            pGameData.SetLevelScore(ActualLevel, pGameData.player_uid, Attribs.GetUnlocks()); 
            
            if (!Attribs.IsLocked())
            {
                HideClouds(ActualLevel);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// A locked waypoint opens when stars from earlier sets reach (set index) × EpisodeUnlockStars
    /// (default 40), with set index = (TotalLevel − 1) / 20. Level 41 needs 2 × 40 = 80 stars. The
    /// lock state is set to 3 and stored as the score.
    /// </summary>
    public bool UnlockActualLevelWithStars()
    {
        WayPointAttribs Attribs       = GetLevelWayPoint(ActualLevel);       
        GameObject      LevelWayPoint = Attribs.gameObject;
        if (Attribs.IsLocked())
        {
            int PreviouslyEarnedStars = Attribs.GetStarsCountFromPreviousSets();
            int RequestedStars        = (((Attribs.TotalLevel-1)/20)) * (int)GameData.getSingleton().GetRemoteParam("EpisodeUnlockStars", 40);
            if (PreviouslyEarnedStars >= RequestedStars)
            {
                Attribs.SetLocksState(3);
                pGameData.SetLevelScore(ActualLevel, pGameData.player_uid, Attribs.GetUnlocks());
                HideClouds(ActualLevel);
                return true;
            }
        }
        return false;
    }
    #endregion

    public void ButtonSync()
    {
        Audio.PlaySoundClip("SoundClick");
        pGameData.Synchronize();
    }

    public void ButtonToggleConsole()
    {
        Audio.PlaySoundClip("SoundClick");
        GameObject.Find("Console#").GetComponent<Console>().ToggleShow();
    }

    /* Windows Message - related methods */
    public void ShowLivesWindow()
    {
        if(pGameData.GetMaxLives() < 0)
        {
            WinLivesFirstTime.GetComponent<WinLivesController>().Show(this, "GetMoreLivesMap", true, 65);
            return;
        }
        
        if(!Util.AreWeOnline())
        {
            WinLivesA.GetComponent<WinLivesController>().Show(this, "GetMoreLivesMap", false, 0);
            return;
        }
        
        WinLives.GetComponent<WinLivesController>().Show(this, "GetMoreLivesMap", false, 0);
    }

    /// <summary>
    /// Closes whichever lives window is up, preferring the first-time one when it is active.
    /// </summary>
    public void HideLivesWindow()
    {
        if(WinLivesFirstTime.activeSelf)
        {
            WinLivesFirstTime.GetComponent<WinLivesController>().Hide();
        }
        else
        {
            WinLives.GetComponent<WinLivesController>().Hide();
        }
    }

    public void ShowMessagesWindow()
    {
        WinMessages.GetComponent<WinMessagesController>().Show(this);
    }

    public void HideMessagesWindow()
    {
        WinMessages.GetComponent<WinMessagesController>().Hide();
    }

    public void ShowOptionsWindow()
    {
        WinOptionsMap.GetComponent<WinOptionsMapController>().Show(this);
    }

    public void HideOptionsWindow()
    {
        WinOptionsMap.GetComponent<WinOptionsMapController>().Hide();
    }
    /* Debug methods */
    public void ButtonLevelFailed()
    {
        Audio.PlaySoundClip("SoundClick");
        pGameData.LevelFailed(ActualLevel);
        pGameData.Synchronize();
    }

    /// <summary>
    /// Debug completion: picks a random score from the one-star score up to the three-star score
    /// plus 4000 (exclusive), stores it and runs the star animation as if the level had just been
    /// played.
    /// </summary>
    public void ButtonLevelDone()
    {
        Audio.PlaySoundClip("SoundClick");
        pGameData.ActualLevelMaxScore = 0;
        System.Random r = new System.Random();
        int Score = r.Next(LevelData.GetScoreForStars(ActualLevel, 1, pGameData.ActualLevelIsBonus), 
                           LevelData.GetScoreForStars(ActualLevel, 3, pGameData.ActualLevelIsBonus) + 4000);
        pGameData.SetLevelScore(ActualLevel, pGameData.player_uid, Score);

        AnimateLevelStars(ActualLevel, LevelData.GetLevelStars(ActualLevel, Score, pGameData.ActualLevelIsBonus));
    }

    /// <summary>
    /// Ignored while either booster tutorial is showing, so the gold shop cannot open over it. Both
    /// tutorial objects must exist in the scene.
    /// </summary>
    public void ButtonShowGoldWindow(tk2dUIItem clickedUIItem = null)
    {

        FirstBuyBoosterClick FWin = (FirstBuyBoosterClick)FindObjectOfType(typeof(FirstBuyBoosterClick));
        if(FWin.IsActive())
        {
            return;
        }

        FirstBuyBooster FWinB = (FirstBuyBooster)FindObjectOfType(typeof(FirstBuyBooster));
        if(FWinB.IsActive())
        {
            return;
        }

        WinGold.GetComponent<WinGoldController>().Show(this, "map_goldButton");
    }

    public void ButtonHideGoldWindow()
    {
        if(WinGold == null)
            return;
        if(WinGold.activeSelf)
            WinGold.GetComponent<WinGoldController>().Hide();
    }

    public void ButtonHideConnectionErrorWindow()
    {
        Audio.PlaySoundClip("SoundClick");
        WinConnectionError.GetComponent<WinConnectionErrorController>().Hide();
    }


    /// <summary>
    /// Called with the change in gold. Any non-zero change plays the coin sound, only gains spawn
    /// particles on the gold button, and the label refresh and closing of the gold window happen in
    /// every case.
    /// </summary>
    public void OnGameDataGoldChanged(int Inc)
    {
        if (Math.Abs(Inc) > 0)
        {
            Audio.PlaySoundClip("SoundCoins");
        }
        GameObject BtnGold = GameObject.Find("BtnGold#");
        if (Inc > 0)
        {
            ParticleSystem particles = ((GameObject) Instantiate(PrefabParticlesGold)).GetComponent<ParticleSystem>();
            particles.transform.parent = BtnGold.transform;
            particles.transform.localPosition = new Vector3(-45, 0, -1);
        }
        UpdatePlayerGoldLabel();

        ButtonHideGoldWindow();
    }

    /// <summary>
    /// The clicked item's parent carries the waypoint whose unlock options are shown.
    /// </summary>
    public void ButtonShowUnlockWindow(tk2dUIItem clickedUIItem)
    {
        Audio.PlaySoundClip("SoundClick");
        WayPointAttribs SelectedWaypointAttribs = (WayPointAttribs)clickedUIItem.transform.parent.GetComponent("WayPointAttribs");
        WinUnlock.GetComponent<WinUnlockController>().Show(this, SelectedWaypointAttribs);
       
        HideStatusBarPausedAnimated();
    }

    public void ButtonHideUnlockWindow()
    {
        WinUnlock.GetComponent<WinUnlockController>().Hide();
    }

    /// <summary>
    /// Marks the current level's score slot with 4, fades the lowest clouds if this starts a set,
    /// shows the waypoint with stars hidden and closes the unlock window.
    /// </summary>
    public void UnlockActualLevelNowViaPurchase()
    {
        Util.WriteLog("UnlockActualLevelNowViaPurchase()");
        pGameData.SetLevelScore(ActualLevel, pGameData.player_uid, 4);
        HideClouds(ActualLevel);
        SetLevelStars(GetLevelWayPoint(ActualLevel), 0, true);
        ButtonHideUnlockWindow();
    }

    /// <summary>
    /// Same unlock as the purchase path, followed by an analytics record of one use of booster type
    /// 19.
    /// </summary>
    public void UnlockActualLevelNow()
    {
        Util.WriteLog("UnlockActualLevelNow()");
        pGameData.SetLevelScore(ActualLevel, pGameData.player_uid, 4);
        HideClouds(ActualLevel);
        SetLevelStars(GetLevelWayPoint(ActualLevel), 0, true);
        string PowerUpName = BoosterData.GetBoosterTypeName(19);
        Analytics.getSingleton().ModifyProfileProperties("add", new Dictionary<string, object> { 
            {"PowersUsed", 			    1},
            {"Powers[" + PowerUpName + "]Used", 	        1},
            {"PlayerCurrent[" + PowerUpName + "]", 		-1},
            {"PlayerUsed[" + PowerUpName + "]",	 	        1},
            {"PlayerPowerUsed", 		                1}
         }); 
    } 



    public void ButtonHideAskFriendsWindow()
    {
        WinAskFriends.GetComponent<WinAskFriendsController>().Hide();
    }

    void ToggleMusic()
    {

        if (pGameData.MusicEnabled)
        {
            Audio.PlayMusic("MusicMap", true);
        }
        else
        {
            Audio.StopMusic();
        }

    }

    public void ButtonToggleSounds()
    {
    }

    public void ButtonToggleMusic()
    {
    }

    /// <summary>
    /// A booster with id −1 only shows the locked-bonus bubble. Otherwise the purchase window
    /// opens, the multiple-purchase variant when allowed, and OnBoosterBought is subscribed to the
    /// static purchase event.
    /// </summary>
    public void ButtonShowBuyBoosterWindow(tk2dUIItem clickedUIItem)
    {
        BoosterData bonusData = clickedUIItem.GetComponent<BoosterData>();
        if (bonusData.BoosterID == -1)
        {
            ButtonShowLockedBonusBubble();
            return;
        }
        pGameData.AnalyticsPowerUpAccess = "map_winLevel";
        WinBuyBoosterController.EventBoosterBought += OnBoosterBought;
        if (bonusData.MultipleBuyAllowed())
        {
            WinBuyMultipleBooster.GetComponent<WinBuyBoosterController>().Show(this, clickedUIItem);
        }
        else
        {
            WinBuyBooster.GetComponent<WinBuyBoosterController>().Show(this, clickedUIItem);
        }
    }

    /// <summary>
    /// Booster 19 unlocks the current level and clears the selection, so the level window is not
    /// refreshed for it. Other boosters refresh the open level window's bonuses for the selected
    /// level and hide the first-purchase tutorial.
    /// </summary>
    void OnBoosterBought(BoosterData bonusData)
    {
        int BoosterID = bonusData.BoosterID;
        if (BoosterID == 19) // Special behaviour for unlock.
        {
            UnlockActualLevelNow();
            SelectedWayPointAttribs = null;
        }
        if (SelectedWayPointAttribs != null)
        {
            WinLevel.GetComponent<WinLevelController>().UpdateLevelBonuses(SelectedWayPointAttribs.GetComponent<WayPointAttribs>().TotalLevel, ActualLevel);
            ((FirstBuyBoosterClick)FindObjectOfType(typeof(FirstBuyBoosterClick))).Hide();
        }
    }

    WayPointAttribs SelectedWayPointAttribs;
    /// <summary>
    /// Decision order for a clicked waypoint. The level at or past MaxLevel shows the max-level
    /// window. A locked waypoint without inventory item 17 shows the unlock window. Every
    /// LevelsToRateApp-th level (default 10) with a score slot below 4 asks for a rating once, by
    /// writing 4. The first level of a set with a score slot below 6 shows the episode dialog once,
    /// by writing 6. Otherwise the level window opens. A null item only hides the waypoint
    /// tutorial.
    /// </summary>
    public void ButtonShowLevelWindow(tk2dUIItem clickedUIItem)
    {
        FirstWaypointClick FWin = (FirstWaypointClick)FindObjectOfType(typeof(FirstWaypointClick));
        FWin.Hide();

        if (clickedUIItem == null)
        {
            return;
        }

        Audio.PlaySoundClip("SoundClick");

        // Show corresponding window based on clicked waypoint
        WayPointAttribs SelectedWaypointAttribs = (WayPointAttribs)clickedUIItem.transform.parent.GetComponent("WayPointAttribs");
        this.SelectedWayPointAttribs = SelectedWaypointAttribs;
        pGameData.ActualLevel = SelectedWaypointAttribs.TotalLevel;
        if (SelectedWaypointAttribs.TotalLevel >= LevelData.MaxLevel)
        {
            WinMaxLevelReached.GetComponent<WinMaxLevelReachedController>().Show(this);
            return;
        }

        if (SelectedWaypointAttribs.IsLocked() && pGameData.GetInventoryItemCount(17)<1)
        {
            ButtonShowUnlockWindow(clickedUIItem);
            return;
        }

        if (pGameData.RatingEnabled && SelectedWaypointAttribs.TotalLevel % (int)pGameData.GetRemoteParam("LevelsToRateApp", 10) == 0 &&
                pGameData.GetLevelScore(SelectedWaypointAttribs.TotalLevel, pGameData.player_uid) < 4)
        {
            WinLikeThisGame.GetComponent<WinLikeThisGameController>().Show(this);
            pGameData.SetLevelScore(SelectedWaypointAttribs.TotalLevel, pGameData.player_uid,  4);
            return;
        }

        ClickedLevelWaypoint = clickedUIItem;
        if(SelectedWaypointAttribs.TotalLevel % 20 == 1 && pGameData.GetLevelScore(SelectedWaypointAttribs.TotalLevel, pGameData.player_uid) < 6){
            // Here the dialog index is TotalLevel / 20 + 1, so level 21 passes 2. The score slot
            // is set to 6 so that the dialog is not shown again for this level.
            DialogData.CreateEpisodeDialog(SelectedWaypointAttribs.TotalLevel/20 + 1, true, OpenLevelWinAfterDialog);
            pGameData.SetLevelScore(SelectedWaypointAttribs.TotalLevel, pGameData.player_uid, 6);
            return;
        }
        WinLevel.GetComponent<WinLevelController>().Show(this, SelectedWaypointAttribs.TotalLevel, ActualLevel);
        HideStatusBarPausedAnimated();
    }

    /// <summary>
    /// After the episode dialog, the starts of the sets at levels 61 and 81 grant 100 and 500 gold
    /// bars through the claim window. The level window then opens from OnEpisodeRewardClaimed.
    /// Other levels go straight to the level window.
    /// </summary>
    void ClaimRewardAfterDialog()
    {
        WayPointAttribs Attribs = (WayPointAttribs)ClickedLevelWaypoint.transform.parent.GetComponent("WayPointAttribs");
        if(Attribs.TotalLevel == 61)
        {
            WinClaimRewardController claimWin = WinClaimReward.GetComponent<WinClaimRewardController>();
            claimWin.EventRewardClaimed += OnEpisodeRewardClaimed;
            GameObject rewardObj = new GameObject("EpisodeReward");
            RewardData data = rewardObj.AddComponent<RewardData>();
            data.RewardType = RewardData.REWARD_GOLDBARS;
            data.Count = 100;
            claimWin.Show(this, data, Texts.getText(57));
            return;
        }

        if(Attribs.TotalLevel == 81)
        {
            WinClaimRewardController claimWin = WinClaimReward.GetComponent<WinClaimRewardController>();
            claimWin.EventRewardClaimed += OnEpisodeRewardClaimed;
            GameObject rewardObj = new GameObject("EpisodeReward");
            RewardData data = rewardObj.AddComponent<RewardData>();
            data.RewardType = RewardData.REWARD_GOLDBARS;
            data.Count = 500;
            claimWin.Show(this, data, Texts.getText(57));
            return;
        }
        ButtonShowLevelWindow(ClickedLevelWaypoint);
    }

    void OpenLevelWinAfterDialog()
    {
        ButtonShowLevelWindow(ClickedLevelWaypoint);
    }

    /// <summary>
    /// Unsubscribes itself so that each reward claim opens the level window once.
    /// </summary>
    void OnEpisodeRewardClaimed()
    {
        WinClaimRewardController claimWin = WinClaimReward.GetComponent<WinClaimRewardController>();
        claimWin.EventRewardClaimed -= OnEpisodeRewardClaimed;
        ButtonShowLevelWindow(ClickedLevelWaypoint);
    }



    public void ButtonGotoMainMenu()
    {
        GameData.EventSyncSuccess           -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure           -= OnGameDataSyncFailed;
        GameData.EventPictureLoaded         -= UseFriendPictureCallback;
        GameData.EventPlayerPicturesChanged -= PlayerPicturesCollectionChanged;

        LoadingScript.PrevLevelName = "SceneMap";
        LoadingScript.LevelName  = "SceneMenu";
        _LoadingScreen.Show();
    }

    public void ButtonRestoreTransactions()
    {
        Unibiller.restoreTransactions();
    }

    /// <summary>
    /// Offline attempts show the social-login error without trying. Otherwise a connecting window
    /// is shown until OnLoggedIn or OnLoginFailed answers.
    /// </summary>
    public void ButtonConnectFB()
    {
        if (!Util.AreWeOnline())
        {
            WinConnectionError.GetComponent<WinConnectionErrorController>().ShowErrorSocialLogin(this);
            return;
        }

        WinConnecting.GetComponent<WinConnectingController>().Show(this);
        SocialWrapper.getSingleton().Login();
    }

    public void ButtonGoHome() { }

    void homeButtonAnim()
    {
    }

    /// <summary>
    /// Ignored while the bubble is visible or mid-animation, so taps do not restart it. It fades
    /// in, schedules a fade-out 2.5 s later and fills its label from text id 38.
    /// </summary>
    public void ButtonShowLockedBonusBubble()
    {
        if (SprLockedBonusBubble.activeSelf)
            return;
        if (SprLockedBonusBubble.animation.isPlaying)
            return;

        SprLockedBonusBubble.SetActive(true);
        SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeIn");
        SprLockedBonusBubble.GetComponent<PostponedAnimation>().PlanAnimation(2.5f, "bonusLockedBubbleFadeOut");
		
		EasyFontTextMesh label = SprLockedBonusBubble.transform.FindChild("LblLockedBonusBubble#").GetComponent<EasyFontTextMesh>();
		Texts.useLocalisedStringInEasyFontTextMesh(label, 38, 21, 0);
    }

    private IEnumerator DelayedHideGirlHead()
    {
        yield return new WaitForSeconds(2.5f);
        GameObject.Find("GirlStanding#").GetComponent<PopOutCharacter>().Hide();
    }

    /// <summary>
    /// Same bubble and timing as ButtonShowLockedBonusBubble, with text id 64.
    /// </summary>
    public void ButtonShowExtraMovesInfo()
    {
        if (SprLockedBonusBubble.activeSelf)
            return;
        if (SprLockedBonusBubble.animation.isPlaying)
            return;

        SprLockedBonusBubble.SetActive(true);
        SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeIn");
        SprLockedBonusBubble.GetComponent<PostponedAnimation>().PlanAnimation(2.5f, "bonusLockedBubbleFadeOut");
		
		EasyFontTextMesh label = SprLockedBonusBubble.transform.FindChild("LblLockedBonusBubble#").GetComponent<EasyFontTextMesh>();
		Texts.useLocalisedStringInEasyFontTextMesh(label, 64, 21, 0);
    }

    public void ButtonHideLockedBonusBubble()
    {
        if (!SprLockedBonusBubble.activeSelf)
            return;
        SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeOut");
    }


    public void ShowDailyBonusWindow()
    {       
    }

    public void HideDailyBonusWindow()
    {
    }

    public void StopWheel()
    {

    }

    /// <summary>
    /// Opens the store page, turns further rating prompts off through RatingEnabled and records the
    /// rating in analytics.
    /// </summary>
    public void RateThisApp()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.ixrizo.popvoyage");
        pGameData.RatingEnabled = false;
        Analytics.getSingleton().LogRateUs();
        Analytics.getSingleton().ModifyProfileProperty("set", 					"RateStatus",	"Rated" );
    }

    /// <summary>
    /// Snaps the paused bar to y = 500, z = 25 and slides it to y = 400 at the requested depth over
    /// 0.2 s.
    /// </summary>
    public void ShowStatusBarPausedAnimated(float LocalPosZ = 25, float Delay = 0)
    {
        StatusBarPaused.SetActive(true);
        StatusBarPaused.transform.localPosition = new Vector3(StatusBarPaused.transform.localPosition.x, 500, 25);

        Hashtable StatusBarPausedAnim          = new Hashtable();
        StatusBarPausedAnim.Add("position",    new Vector3(StatusBarPaused.transform.localPosition.x, 400, LocalPosZ));
        StatusBarPausedAnim.Add("time",        0.2f);
        StatusBarPausedAnim.Add("delay",       Delay);
        StatusBarPausedAnim.Add("islocal",     true);
        StatusBarPausedAnim.Add("easetype",    iTween.EaseType.easeInQuad);
        StatusBarPausedAnim.Add("looptype",    iTween.LoopType.none);
        iTween.MoveTo(StatusBarPaused, StatusBarPausedAnim);
    }

    /// <summary>
    /// Slides the bar back to y = 500, keeping its depth. The object remains active.
    /// </summary>
    public void HideStatusBarPausedAnimated(float Delay = 0)
    {
        StatusBarPaused.SetActive(true);

        Hashtable StatusBarPausedAnim           = new Hashtable();
        StatusBarPausedAnim.Add("position",     new Vector3(StatusBarPaused.transform.localPosition.x, 500, StatusBarPaused.transform.localPosition.z));
        StatusBarPausedAnim.Add("time",         0.2f);
        StatusBarPausedAnim.Add("delay",        Delay);
        StatusBarPausedAnim.Add("islocal",      true);
        StatusBarPausedAnim.Add("easetype",     iTween.EaseType.easeInQuad);
        StatusBarPausedAnim.Add("looptype",     iTween.LoopType.none);
        iTween.MoveTo(StatusBarPaused, StatusBarPausedAnim);
    }

    public void ShowTapJoyButton()
    {
        Util.WriteLog("C# ShowTapJoyButton");
        GameObject BtnFreeGold = GameObject.Find("BtnGetFreeGold#");
        BtnFreeGold.animation.Play();
    }

    public void HideTapJoyButton()
    {
        Util.WriteLog("C# HideTapJoyButton");
        GameObject BtnFreeGold = GameObject.Find("BtnGetFreeGold#");
        BtnFreeGold.transform.localScale = new Vector3(0,0,1);
    }

    public void ShowTapjoyOffers()
    {
        pGameData.ShowTapjoyOffers();
    }

    /// <summary>
    /// Returns true when it opened the claim window, which makes Awake skip its remaining popups.
    /// The reward data rides on a new GameObject created for that purpose.
    /// </summary>
    public bool ClaimTapjoyEarnedPoints()
    {
        if(pGameData.GetTapjoyGold() <= 0)
            return false;
        
        WinClaimTapjoyRewardController claimWin = WinClaimTapjoyReward.GetComponent<WinClaimTapjoyRewardController>();
        GameObject rewardObj = new GameObject("TapjoyGold");
        TapjoyRewardData data = rewardObj.AddComponent<TapjoyRewardData>(); 
        data.RewardType = TapjoyRewardData.TAPJOY_REWARD_GOLDBARS;
        data.Count = pGameData.GetTapjoyGold();
        claimWin.Show(this, data);
        return true;
    }

    public bool InviteMoreFriends()
    {
		SocialWrapper.getSingleton().InviteFriends(Texts.getText(223), Texts.getText(222));
		return true;
    }

	/// <summary>
	/// Connects first when not connected. The window is shown only when the service is already
	/// connected.
	/// </summary>
	public void ShowGooglePlayServices()
    {
		if(!GooglePlayServices.getSingleton().IsConnected())
		{
			GooglePlayServices.getSingleton().Connect();
		} else {
			WinGooglePlayServices.GetComponent<WinGooglePlayServicesController>().Show(this);
		}
    }

    
    /// <summary>
    /// Locale testing turns the back key into a window cycler. Otherwise any active tutorial or
    /// dialog swallows the key, and only with none active does it open the options window.
    /// </summary>
    public override void BackKeyPressed()
    {
        if(TestingLocales)
        {
            CycleAllWindows();
            return;
        }

        Util.WriteLog("SceneControllerMap.BackKeyPressed()");
        FirstWaypointClick FW = (FirstWaypointClick)FindObjectOfType(typeof(FirstWaypointClick));
        if(FW != null && FW.IsActive())
        {
            return;
        }

        FirstWinLevelClick FWin = (FirstWinLevelClick)FindObjectOfType(typeof(FirstWinLevelClick));
        if(FWin != null && FWin.IsActive())
        {
            return;
        }

        FirstBuyBoosterClick FWinB = (FirstBuyBoosterClick)FindObjectOfType(typeof(FirstBuyBoosterClick));
        if(FWinB != null && FWinB.IsActive())
        {
            return;
        }
        
        FirstTimeLivesRecharge FWinLives = (FirstTimeLivesRecharge)FindObjectOfType(typeof(FirstTimeLivesRecharge));
        if(FWinLives != null && FWinLives.IsActive())
        {
            return;
        }

        FirstLevelUnlock FWinUnlock = (FirstLevelUnlock)FindObjectOfType(typeof(FirstLevelUnlock));
        if(FWinUnlock != null && FWinUnlock.IsActive())
        {
            return;
        }

        FirstBuyBooster FWinFB = (FirstBuyBooster)FindObjectOfType(typeof(FirstBuyBooster));
        if(FWinFB != null && FWinFB.IsActive())
        {
            return;
        }
        
        DialogController OpenFail = (DialogController)FindObjectOfType(typeof(DialogController));
        if(OpenFail != null && OpenFail.IsActive())
        {
            return;
        }

        WinOptionsMap.GetComponent<WinOptionsMapController>().Show(this);
    }

    public void ShowError(string Message)
    {
        WinError.GetComponent<WinErrorController>().ShowError(this, Message);
    }

    /// <summary>
    /// Shows one window per back press, advancing through counter values 0 to 26 and then wrapping
    /// to 0. Counter values with no branch, such as 12, 13, 15, 18 and 23, show nothing.
    /// </summary>
    private void CycleAllWindows()
    {
        if(wincounter == 0){
            WinLivesA.GetComponent<WinLivesController>().Show(this, "GetMoreLivesMap", false, 0);
        }
        if(wincounter == 1){
            WinLivesB.GetComponent<WinLivesController>().Show(this, "GetMoreLivesMap", false, 0);
        }
        if(wincounter == 2){
            WinLivesFirstTime.GetComponent<WinLivesController>().Show(this, "GetMoreLivesMap", true, 0); 
        }
        if(wincounter == 3){
            WinMessages.GetComponent<WinMessagesController>().Show(this);
        }
        if(wincounter == 4){
            WinLevel.GetComponent<WinLevelController>().Show(this, 10, 50);
        }
        if(wincounter == 5){
            WinGold.GetComponent<WinGoldController>().Show(this, "map_goldButton");
        }
        if(wincounter == 6){
            WinAskFriends.GetComponent<WinAskFriendsController>().ShowFriendsToAskForUnlock(this);
        }
        if(wincounter == 7){
            WinAskFriends.GetComponent<WinAskFriendsController>().ShowFriendsToAskForLife(this);
        } 
        if(wincounter == 8){
            WinAskFriends.GetComponent<WinAskFriendsController>().ShowFriendsToHelp(this);
        }
        if(wincounter == 9){
            WinInviteFriends.GetComponent<WinInviteFriendsController>().Show(this);
        }
        if(wincounter == 10){
            WinUnlockA.GetComponent<WinUnlockController>().Show(this, GetLevelWayPoint(41));
        }
        if(wincounter == 11){
            WinUnlockB.GetComponent<WinUnlockController>().Show(this, GetLevelWayPoint(41));
        }
        if(wincounter == 14){
            WinLevelInfo.GetComponent<WinLevelInfoController>().Show(this, 10);
        }
        if(wincounter == 20){
            DailyBonusScreen.GetComponent<DailyBonusScreenController>().Show(this, 0);
        }
        if(wincounter == 16){
            RewardData data = new RewardData();
            data.RewardType = RewardData.REWARD_GOLDBARS;
            data.Count = 10;
            WinClaimReward.GetComponent<WinClaimRewardController>().Show(this, data, string.Empty);
        }
        if(wincounter == 17){
            WinMaxLevelReached.GetComponent<WinMaxLevelReachedController>().Show(this);
        }
        if(wincounter == 19){
            WinLikeThisGame.GetComponent<WinLikeThisGameController>().Show(this);
        }
        if(wincounter == 21){
            TapjoyRewardData data = new TapjoyRewardData();
            data.RewardType = TapjoyRewardData.TAPJOY_REWARD_GOLDBARS;
            data.Count = 10;
            WinClaimTapjoyReward.GetComponent<WinClaimTapjoyRewardController>().Show(this, data);
        }
        if(wincounter == 22){
            WinInappNotification.GetComponent<WinInappNotificationController>().Show(this);
        }
        if(wincounter == 24){
            WinRootedDeviceError.GetComponent<WinRootedDeviceErrorController>().Show(this);
        }
        if(wincounter == 25){
            WinOptionsMap.GetComponent<WinOptionsMapController>().Show(this);
        }
        if(wincounter == 26){
            WinLevelPlayers.GetComponent<WinLevelPlayersController>().Show(this, this.transform, 10, 1000);
        }
        ++wincounter;
        if(wincounter == 27)
            wincounter = 0;
    }
}
