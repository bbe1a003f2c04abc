/*
 * Runs the in-level screen of the game. Awake looks up scene objects by name, registers the popup
 * windows, picks A/B window variants from remote parameters, and then starts a level through
 * InitActualLevel followed by ShowLevelGoal. A GameState field (paused, playing, won, failed) is
 * switched by the window show and hide methods. Update dispatches on it: during play it animates
 * the score and target icons, and in every other state it ticks the lives refill timer. Level
 * numbers, moves, score and inventory live in the shared GameData singleton, which this class
 * resets for each attempt and which BoardScript and the windows also read. Boosters go through
 * select, then use or buy, then consume or cancel, and a level ends through the last-chance, win
 * or fail windows before returning to the map via the loading screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Window bookkeeping (RegisterWindow, UpdateWindows, HandleBackKey, CallbackTransformFinish) comes
/// from the base controller. This class supplies the game-specific windows and the back-key
/// behaviour.
/// </summary>
public class SceneControllerGame : tk2dUIMyBaseController
{
    
    /// <summary>
    /// Values for GameState. Update runs the score and icon animation only in STATE_PLAYING; the
    /// other three states tick the lives refill timer instead.
    /// </summary>
    public const int STATE_PAUSED = 0;
    public const int STATE_PLAYING = 1;
    public const int STATE_LEVEL_WIN = 2;
    public const int STATE_LEVEL_FAIL = 3;

    /// <summary>
    /// Board offset passed to BoardScript.shiftGameBoard in landscape layout only. The portrait
    /// layout passes 0, 0.
    /// </summary>
    public const float SHIFT_GAMEBOARD_X = -165;
    public const float SHIFT_GAMEBOARD_Y = -91;


    // CacheableObjects
    #region CacheableObjects

    private int GameState;

    /// <summary>
    /// Set once a continue (bought or ad-rewarded extra moves or time) has been granted. While it
    /// is set, ShowLevelLastChance goes straight to the fail window, so the offer appears at most
    /// once per attempt. InitActualLevel clears it.
    /// </summary>
    private bool ExtraMovesAlreadyBought;
    //Analytics - Data
    private bool AnalyticsContinueUsed;
    /// <summary>
    /// Written only through the UsedMoves property. The result logging subtracts it from the
    /// level's move allowance plus extra moves to get the moves figure it reports.
    /// </summary>
    private int AnalyticsMovesUsed;
    /// <summary>
    /// Incremented by each successful RetryLevel and zeroed when a retry starts from the win
    /// window. When it equals NextOfferOnCountOfRetries, HideLevelGoal opens a booster offer and
    /// zeroes it.
    /// </summary>
    private int CountOfRetries;
    /// <summary>
    /// Counts boosters consumed in the current attempt, keyed by booster type name. InitActualLevel
    /// creates a new dictionary, and the count is sent with the game result.
    /// </summary>
    private Dictionary<string, int> AnalyticsIngamePowersByItemUsed;

    //PrefabObjects
    public GameObject PnlFriend;
    public GameObject PnlInviteFriend;

    private GameObject GirlHappyObj;
    private GameObject SprGirlSliding;

    /// <summary>
    /// Only one of these two boards is active at a time, chosen by the level mode in
    /// InitActualLevel: the timer for MODE_TIME, the moves board for every other mode.
    /// </summary>
    private GameObject ScoreBoardMoves;
    private GameObject ScoreBoardTimer;
    private GameObject EfectExtraMoves;
    /// <summary>
    /// Shared by the locked-booster bubble and the watch-entire-ad bubble. Both show methods return
    /// early while it is active or animating, so the two never overlap.
    /// </summary>
    private GameObject SprLockedBonusBubble;

    private GameObject MoreLivesInTime;

    //WINS
	private GameObject WinOptionsIngame;
    private GameObject WinGold;
	private GameObject WinBuyBooster;
    private GameObject WinBuyMultipleBooster;
    private GameObject WinLoseLife;
	private GameObject WinLevelGoal;
    /// <summary>
    /// Alias set in Awake to either the A or the B variant. Show, hide and the activeSelf checks go
    /// through this alias, except that offline play and the locale test cycle address variant A or
    /// B directly.
    /// </summary>
    private GameObject WinLevelLastChance;
    private GameObject WinLevelLastChanceA;
    private GameObject WinLevelLastChanceB;
    private GameObject WinConnecting;
    private GameObject WinConnectionError;
    private GameObject WinLoadingTextures;
    public GameObject WinBonus;
    /// <summary>
    /// Alias set in Awake to the A or B lives window. WinLivesFirstTime is used instead when
    /// GetMaxLives is negative.
    /// </summary>
    private GameObject WinLives;
    private GameObject WinLivesA;
    private GameObject WinLivesB;
    private GameObject WinLivesFirstTime;
    private GameObject WinBonusLevelRewards;
    private GameObject WinLevelWin;
    private GameObject WinLevelWinPremium;
    private GameObject WinLevelFailed;
    private GameObject WinLevelPlayers;
    private GameObject WinLanguage;
    private GameObject WinAskFriends;
    private GameObject WinInviteFriends;
    private GameObject WinRootedDeviceError;
    

    //PROGRESS BAR COMPONENTS
	public GameObject StatusBarPaused;
    private GameObject StatusBarIngame;
    private GameObject Board;
    
    /// <summary>
    /// Only its x position is used: it marks the empty end of the progress bar. ProgressStar3's
    /// scene x, read in InitActualLevel before the stars are moved, marks the three-star end.
    /// </summary>
    private GameObject ProgressStar0;
    private tk2dSprite ProgressStar1;
    private tk2dSprite ProgressStar2;
    private tk2dSprite ProgressStar3;
    private tk2dTiledSprite ProgressFill;

    //TARGETS
    private GameObject TargetFailTime;
    private GameObject TargetFailMove;
    private GameObject TargetBack;
    private GameObject TargetBackBlock;
    private GameObject TargetBackEscaper;
    private GameObject TargetBackFall1;
    private GameObject TargetBackFall2;

    private GameObject TargetIconBlock;
    private GameObject TargetIconEscaper;
    private GameObject TargetIconFall1;
    private GameObject TargetIconFall2;

    //Scaling
    private GameObject SprBonusInfoBack;
    private GameObject BtnLives;
    private GameObject BtnGold;
    private GameObject BtnEndGame;
    private GameObject SprTopscoreBackSliced;
    private GameObject SprStatusBackSliced;
    private GameObject SprStatusBackSliced2;
    private GameObject SprTopscoreItemBackSliced;
    private GameObject AnchorOptions;
    private GameObject AnchorScoreBoard;
    private GameObject GoBoosterButtons;
    private GameObject GoTargetsBack;
    private GameObject GoStatusBarCircle;
    private GameObject SprGameBackground;
    private GameObject ManWithBalloons;
    private GameObject ScalableWindows12;
    private GameObject ScalableWindows14;

    private GameObject LevelFriendsList;
    private tk2dUIScrollableArea LevelFriendsListScrollableArea;
   
    //PlayerLabel
    private EasyFontTextMesh LblLevelWin;

    //BonusItemSelected
    private tk2dUIItem SelectedBoosterItem;
    private BoardScript _boardScript;

    

    /// <summary>
    /// Score currently shown on screen. It trails GameData.ActualScore and is stepped toward it
    /// each frame by UpdateDisplayedScore while playing.
    /// </summary>
    private int DisplayedScore = 0;

    /// <summary>
    /// Locale whose text sprite collection is held in ColTexts. GetLocaleTextsSpriteCollection
    /// reloads only when Texts.GetLocale() differs from it.
    /// </summary>
    private string LoadedLocaleSpriteCollection = string.Empty;
    tk2dSpriteCollectionData ColTexts = null;

    public ParticleSystem ParticleStars;
    ParticleSystem ParticleMoves;

    GameData pGameData;

    public GameObject LoadingScreenPrefab;
    
    private LoadingScreen _LoadingScreen;

    /// <summary>
    /// Target icon objects in the order block, escaper, fall 1, fall 2. playIconAimation replays
    /// the idle animation on whichever of them are active.
    /// </summary>
    private ArrayList animationIcons = new ArrayList();
    
    #endregion
	

    /// <summary>
    /// Analytics-only counter. ShowLevelWin and ShowLevelFail read it when computing the moves
    /// figure they log.
    /// </summary>
    public int UsedMoves {
        get {
            return AnalyticsMovesUsed;
        }
        set {
            AnalyticsMovesUsed = value;
        }
    }

    // Use this for initialization
    void Awake()
    {
        
        // Reuses a LoadingScreen already in the scene and hides it, or creates one from the prefab
        // placed at x 3000 when none exists. BackToMap and ButtonBackToMapWinLvl later call Show
        // on it.
        _LoadingScreen = (LoadingScreen)FindObjectOfType(typeof(LoadingScreen));
        if (_LoadingScreen == null)
        {
            GameObject newLoadingScreen = Instantiate(LoadingScreenPrefab) as GameObject;
            newLoadingScreen.transform.localPosition = new Vector3(3000, 0, -100);
            _LoadingScreen = newLoadingScreen.GetComponent<LoadingScreen>();
        }
        else {
            _LoadingScreen.Hide();
        }

        

        pGameData = GameData.getSingleton();
        // Both handlers unsubscribe both events on the first result, so only one sync outcome is
        // handled per subscription. ButtonReallyQuit subscribes them again before it starts
        // another sync.
        GameData.EventSyncSuccess += OnGameDataSyncSuccess;
        GameData.EventSyncFailure += OnGameDataSyncFailed;

        // On a failed social login, the connecting window is replaced by the connection-error
        // window.
        SocialWrapper.LoginFailedCallback = (SocialWrapper.CallbackFunctionVoid)OnLoginFailed;
        
        // The trailing # in these names is part of the scene object names. GameObject.Find returns
        // null for names it cannot find, which is why several results are null-checked below.
        GirlHappyObj = GameObject.Find("GirlHappy#");
        if (GirlHappyObj != null)
        {
            GirlHappyObj.SetActive(false);
        }

        SprGirlSliding = GameObject.Find("SprGirlSliding");
        
        ScoreBoardMoves = GameObject.Find("ScoreBoardMoves");
        ScoreBoardTimer = GameObject.Find("ScoreBoardTimer");
        EfectExtraMoves = GameObject.Find("EfectExtraMoves");
        SprLockedBonusBubble = GameObject.Find("SprLockedBonusBubble");
        
        BtnLives = GameObject.Find("BtnLives#");
        BtnGold = GameObject.Find("BtnGold#");




        StatusBarPaused = GameObject.Find("StatusBarPaused#");


        SprTopscoreBackSliced = GameObject.Find("SprTopscoreBackSliced#");
        SprStatusBackSliced = GameObject.Find("SprStatusBackSliced#");
        SprStatusBackSliced2 = GameObject.Find("SprStatusBackSliced2#");
        SprTopscoreItemBackSliced = GameObject.Find("SprTopscoreItemBackSliced#");
        AnchorOptions = GameObject.Find("AnchorOptions#");
        AnchorScoreBoard = GameObject.Find("AnchorScoreBoard#");
        SprGameBackground = GameObject.Find("SprGameBackground#");
        ManWithBalloons = GameObject.Find("ManWithBalloons#");
        GoBoosterButtons = GameObject.Find("GoBoosterButtons#");
        GoTargetsBack = GameObject.Find("GoTargetsBack#");
        GoStatusBarCircle = GameObject.Find("GoStatusBarCircle#");

        ScalableWindows12 = GameObject.Find("ScalableWindows12#");
        ScalableWindows14 = GameObject.Find("ScalableWindows14#");

        MoreLivesInTime = GameObject.Find("MoreLivesInTime#");

        //WINS
		WinOptionsIngame = GameObject.Find("WinOptionsIngame#");
        WinGold = GameObject.Find("WinGold#");
        WinBuyBooster = GameObject.Find("WinBuyBooster#");
        WinBuyMultipleBooster = GameObject.Find("WinBuyMultipleBooster#");
        WinLoseLife = GameObject.Find("WinLoseLife#");
		WinLevelGoal = GameObject.Find("WinLevelGoal#");
		WinLevelWin = GameObject.Find("WinLevelWin#");
        WinLevelWinPremium = GameObject.Find("WinLevelWinPremium#");
        WinLevelFailed = GameObject.Find("WinLevelFailed#");
        WinLevelPlayers = GameObject.Find("WinLevelPlayers#");
        WinLanguage = GameObject.Find("WinLanguage#");
        WinLevelLastChanceA = GameObject.Find("WinLevelLastChanceA#");
        WinLevelLastChanceB = GameObject.Find("WinLevelLastChanceB#");
        WinLivesA = GameObject.Find("WinLivesA#");
        WinLivesB = GameObject.Find("WinLivesB#");
        WinLivesFirstTime = GameObject.Find("WinLivesFirstTime#");
        WinConnecting = GameObject.Find("WinConnecting#");
        WinConnectionError = GameObject.Find("WinConnectionError#");
        WinLoadingTextures = GameObject.Find("WinLoadingTextures#");
        WinBonusLevelRewards = GameObject.Find("WinBonusLevelRewards#");
        WinAskFriends = GameObject.Find("WinAskFriends#");
        WinInviteFriends = GameObject.Find("WinInviteFriends#");
        WinRootedDeviceError = GameObject.Find("WinRootedDeviceError#");

        StatusBarPaused = GameObject.Find("StatusBarPaused#");
        StatusBarIngame = GameObject.Find("StatusBarIngame#");
        
        Board = GameObject.Find("Board#");

        // These lookups dereference the Find result directly, so each named object must exist and
        // be active in the scene or Awake throws before the level is set up.
        ProgressStar0 = GameObject.Find("ProgressStar0").gameObject;
        ProgressStar1 = GameObject.Find("ProgressStar1").GetComponent<tk2dSprite>();
        ProgressStar2 = GameObject.Find("ProgressStar2").GetComponent<tk2dSprite>();
        ProgressStar3 = GameObject.Find("ProgressStar3").GetComponent<tk2dSprite>();
        ProgressFill = GameObject.Find("ProgressFill").GetComponent<tk2dTiledSprite>();

        LevelFriendsList = GameObject.Find("LevelFriendsList");
        LevelFriendsListScrollableArea = GameObject.Find("LevelFriendsListScrollableArea").GetComponent("tk2dUIScrollableArea") as tk2dUIScrollableArea;
        
        //TARGETS##
        TargetFailTime = GameObject.Find("TargetFailTime");
        TargetFailMove = GameObject.Find("TargetFailMove");
        TargetBack = GameObject.Find("TargetBack");
        TargetBackBlock = GameObject.Find("TargetBackBlock");
        TargetBackEscaper = GameObject.Find("TargetBackEscaper");
        TargetBackFall1 = GameObject.Find("TargetBackFall1");
        TargetBackFall2 = GameObject.Find("TargetBackFall2");

        SprBonusInfoBack = GameObject.Find("SprBonusInfoBack#");


        TargetIconBlock = GameObject.Find("BlockIconAnim#");
        TargetIconEscaper = GameObject.Find("EscapeIconAnim#");
        TargetIconFall1 = GameObject.Find("FallIcon1CAnim#");
        TargetIconFall2 = GameObject.Find("FallIcon2SAnim#");

        // Cleared before filling, so the list holds exactly these four references even if Awake
        // runs on a reused instance.
        animationIcons.Clear();
        animationIcons.Add(TargetIconBlock);
        animationIcons.Add(TargetIconEscaper);
        animationIcons.Add(TargetIconFall1);
        animationIcons.Add(TargetIconFall2);




        LblLevelWin = GameObject.Find("LblLevelWin").GetComponent<EasyFontTextMesh>();

        _boardScript = GameObject.Find("_GameController#").GetComponent<BoardScript>();

		// Resets the locale cache so the labels set just below load their sprite collection for
		// the current locale.
		LoadedLocaleSpriteCollection = string.Empty;
				
        // Must run after the target backs and WinOptionsIngame are found, because it calls
        // setTarget and the options window's own label update.
        SetLocalisedLabels();

        // Zero scale plus inactive keeps the bubble invisible until ButtonShowLockedBoosterBubble
        // or ButtonShowWatchEntireAdBubble plays its fade-in.
        SprLockedBonusBubble.transform.localScale = new Vector3(0, 0, 0);
        SprLockedBonusBubble.SetActive(false);

        UpdatePlayerGoldLabel();

        // Variant B is used only when the remote parameter is above 0 and the store details
        // contain an "extra_moves" entry. Otherwise variant A is used.
        WinLevelLastChance = WinLevelLastChanceA;
        if (pGameData.GetRemoteParam("LevelLastChanceB", 0) > 0 && ItemIAB.Details.ContainsKey("extra_moves")) {
            WinLevelLastChance = WinLevelLastChanceB;
        }
        // Taken from whichever last-chance variant was chosen. UpdateControlsWithOrientation moves
        // this button, so it must be resolved before InitActualLevel forces the first layout.
        BtnEndGame = Util.FindChildRecursively(WinLevelLastChance.transform, "BtnEndGame#").gameObject;

        

        // Windows that may be absent from the scene are null-checked and registered only if found.
        // All others are assumed present.
        RegisterWindow(WinLivesA.transform);
        RegisterWindow(WinLivesB.transform);
        RegisterWindow(WinLivesFirstTime.transform);
        RegisterWindow(WinGold.transform);
        RegisterWindow(WinBuyBooster.transform);
        RegisterWindow(WinBuyMultipleBooster.transform);
        RegisterWindow(WinLoseLife.transform);
        RegisterWindow(WinLevelGoal.transform);
        RegisterWindow(WinLevelWin.transform);
        RegisterWindow(WinLevelWinPremium.transform);
        RegisterWindow(WinLevelFailed.transform);

        RegisterWindow(WinLevelLastChanceA.transform);
        RegisterWindow(WinLevelLastChanceB.transform);
        RegisterWindow(WinConnecting.transform);
        RegisterWindow(WinConnectionError.transform);
        RegisterWindow(WinLoadingTextures.transform);
        RegisterWindow(WinBonusLevelRewards.transform);
        RegisterWindow(WinAskFriends.transform);
        RegisterWindow(WinInviteFriends.transform);
        if (WinRootedDeviceError != null) {
            RegisterWindow(WinRootedDeviceError.transform);
        }
        if (WinOptionsIngame != null)
        {
            RegisterWindow(WinOptionsIngame.transform);
        }
        if (WinLanguage != null)
        {
            RegisterWindow(WinLanguage.transform);
        }
        if (WinLevelPlayers != null) {
            RegisterWindow(WinLevelPlayers.transform);
        }

        // Same remote-parameter pattern as the last-chance window: a positive "GetMoreLivesB"
        // selects variant B.
        WinLives = WinLivesA;
        if (pGameData.GetRemoteParam("GetMoreLivesB", 0) > 0) {
            WinLives = WinLivesB;
        }

        // InitActualLevel resets the level data and layout. ShowLevelGoal then opens the goal
        // window and sets STATE_PAUSED, so play starts only when HideLevelGoal resumes.
        InitActualLevel();
        ShowLevelGoal();

        // Starts the retry offer cycle: the third retry reaching HideLevelGoal triggers a booster
        // offer.
        CountOfRetries = 0;
        NextOfferOnCountOfRetries = 3;
    }


    /// <summary>
    /// Installed as the social login failure callback in Awake. It closes the connecting window and
    /// shows the social-login variant of the connection-error window.
    /// </summary>
    void OnLoginFailed() {
        ((WinConnectingController)WinConnecting.GetComponent("WinConnectingController")).Hide();
        ((WinConnectionErrorController)WinConnectionError.GetComponent("WinConnectionErrorController")).ShowErrorSocialLogin(this);
    }

    /// <summary>
    /// Rebuilds the three booster slots for a level from LevelData.GetBoosters. For each slot it
    /// sets the booster ID, icon, plus sign, owned-count badge and badge font size. It also
    /// configures the extra-moves button when that button is present.
    /// </summary>
    public void UpdateLevelBonuses(int Level)
    {
        // Indexed 0 to 2 below, so GetBoosters must return at least three entries. An entry of 0
        // or less means the slot is locked for this level.
        int[] Bonus = LevelData.GetBoosters(Level, pGameData.ActualMaxLevel);

        tk2dUIItem UIItemBonus1 = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBooster1#").gameObject.GetComponent<tk2dUIItem>();
        tk2dUIItem UIItemBonus2 = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBooster2#").gameObject.GetComponent<tk2dUIItem>();
        tk2dUIItem UIItemBonus3 = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBooster3#").gameObject.GetComponent<tk2dUIItem>();

        // A BoosterData component is added on first use, so later reads through
        // GetComponent<BoosterData> on these buttons find one.
        BoosterData _BoosterData1 = UIItemBonus1.transform.GetComponent<BoosterData>();
        if (_BoosterData1 == null) {
            _BoosterData1 = UIItemBonus1.gameObject.AddComponent<BoosterData>();
        }
        BoosterData _BoosterData2 = UIItemBonus2.transform.GetComponent<BoosterData>();
        if (_BoosterData2 == null) {
            _BoosterData2 = UIItemBonus2.gameObject.AddComponent<BoosterData>();
        }
        BoosterData _BoosterData3 = UIItemBonus3.transform.GetComponent<BoosterData>();
        if (_BoosterData3 == null) {
            _BoosterData3 = UIItemBonus3.gameObject.AddComponent<BoosterData>();
        }

        // -1 marks a locked slot. ButtonShowBuyOrUseBooster shows the locked bubble for -1 instead
        // of using or buying.
        _BoosterData1.BoosterID = -1;
        _BoosterData2.BoosterID = -1;
        _BoosterData3.BoosterID = -1;
        if (Bonus[0] > 0)
        {
            _BoosterData1.BoosterID = Bonus[0];
        }
        if (Bonus[1] > 0)
        {
            _BoosterData2.BoosterID = Bonus[1];
        }
        if (Bonus[2] > 0)
        {
            _BoosterData3.BoosterID = Bonus[2];
        }

        tk2dSprite SprBonus1 = Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus1").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprBonus2 = Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus2").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprBonus3 = Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus3").gameObject.GetComponent<tk2dSprite>();

		// Every slot starts as the locked icon. Unlocked slots then get the icon named after their
		// booster ID, for example booster 2 becomes "SprIconBonus2".
		SprBonus1.SetSprite("SprIconBonusLocked");
		SprBonus2.SetSprite("SprIconBonusLocked");
		SprBonus3.SetSprite("SprIconBonusLocked");

        if (Bonus[0] > 0)
        {
			SprBonus1.SetSprite("SprIconBonus" + Bonus[0]);
        }
        if (Bonus[1] > 0)
        {
			SprBonus2.SetSprite("SprIconBonus" + Bonus[1]);
        }
        if (Bonus[2] > 0)
        {
			SprBonus3.SetSprite("SprIconBonus" + Bonus[2]);
        }

        tk2dSprite SprCount1 = Util.FindChildRecursively(StatusBarIngame.transform, "SprCount1").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprCount2 = Util.FindChildRecursively(StatusBarIngame.transform, "SprCount2").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprCount3 = Util.FindChildRecursively(StatusBarIngame.transform, "SprCount3").gameObject.GetComponent<tk2dSprite>();

        // The plus signs are all enabled first and then hidden for locked slots, so a slot that
        // was locked on a previous level shows its plus again once unlocked.
        Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus1Plus").gameObject.GetComponent<MeshRenderer>().enabled = true;
        Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus2Plus").gameObject.GetComponent<MeshRenderer>().enabled = true;
        Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus3Plus").gameObject.GetComponent<MeshRenderer>().enabled = true;

        if (Bonus[2] < 1)
        {
            Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus3Plus").gameObject.GetComponent<MeshRenderer>().enabled = false;
        }

        if (Bonus[1] < 1)
        {
            Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus2Plus").gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        if (Bonus[0] < 1)
        {
            Util.FindChildRecursively(StatusBarIngame.transform, "SprBonus1Plus").gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        

        // Locked slots keep a count of 0, which hides their badge and label below.
        int iBonusCount1 = 0;
        int iBonusCount2 = 0;
        int iBonusCount3 = 0;

        if (Bonus[0] > 0)
        {
            iBonusCount1 = pGameData.GetInventoryItemCount(Bonus[0]);
        }
        if (Bonus[1] > 0)
        {
            iBonusCount2 = pGameData.GetInventoryItemCount(Bonus[1]);
        }
        if (Bonus[2] > 0)
        {
            iBonusCount3 = pGameData.GetInventoryItemCount(Bonus[2]);
        }
        Util.SetTextMeshText("LblCount1", "" + iBonusCount1);
        Util.SetTextMeshText("LblCount2", "" + iBonusCount2);
        Util.SetTextMeshText("LblCount3", "" + iBonusCount3);
        
        // The count badge and its label are shown only when at least one item is owned.
        SprCount1.GetComponent<MeshRenderer>().enabled = iBonusCount1 > 0;
        SprCount2.GetComponent<MeshRenderer>().enabled = iBonusCount2 > 0;
        SprCount3.GetComponent<MeshRenderer>().enabled = iBonusCount3 > 0;

        GameObject bonusObj1 = GameObject.Find("LblCount1");        
        GameObject bonusObj2 = GameObject.Find("LblCount2");        
        GameObject bonusObj3 = GameObject.Find("LblCount3");

        bonusObj1.GetComponent<MeshRenderer>().enabled = iBonusCount1 > 0;
        bonusObj2.GetComponent<MeshRenderer>().enabled = iBonusCount2 > 0;
        bonusObj3.GetComponent<MeshRenderer>().enabled = iBonusCount3 > 0;

        // The font shrinks with the number of digits: 0 to 9 keeps 0.13, 10 to 99 uses 0.11, and
        // 100 or more uses 0.09. For example, a count of 150 gets scale 0.09.
        bonusObj1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.13f, 0.13f, 1);
        bonusObj2.GetComponent<tk2dTextMesh>().scale = new Vector3(0.13f, 0.13f, 1);
        bonusObj3.GetComponent<tk2dTextMesh>().scale = new Vector3(0.13f, 0.13f, 1);

        if (iBonusCount1 >= 100)
        {
            bonusObj1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.09f, 0.09f, 1);
        }
        else if (iBonusCount1 >= 10)
        {
            bonusObj1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.11f, 0.11f, 1);
        }

        if (iBonusCount2 >= 100)
        {
            bonusObj2.GetComponent<tk2dTextMesh>().scale = new Vector3(0.09f, 0.09f, 1);
        }
        else if (iBonusCount2 >= 10)
        {
            bonusObj2.GetComponent<tk2dTextMesh>().scale = new Vector3(0.11f, 0.11f, 1);
        }

        if (iBonusCount3 >= 100)
        {
            bonusObj3.GetComponent<tk2dTextMesh>().scale = new Vector3(0.09f, 0.09f, 1);
        }
        else if (iBonusCount3 >= 10)
        {
            bonusObj3.GetComponent<tk2dTextMesh>().scale = new Vector3(0.11f, 0.11f, 1);
        }

        // The extra-moves button exists only in some layouts. When it is present, it is tagged
        // with D_EXTRA_MOVE so a purchase through it is routed as extra moves.
        if (GameObject.Find("BtnBuyExtraMoves") != null)
        {
            tk2dUIItem UIItemBonus4 = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBuyExtraMoves").gameObject.GetComponent<tk2dUIItem>();
            BoosterData _BoosterData4 = UIItemBonus4.transform.GetComponent<BoosterData>();
            if (_BoosterData4 == null) {
                _BoosterData4 = UIItemBonus4.gameObject.AddComponent<BoosterData>();
            }
            _BoosterData4.BoosterID = BoosterData.D_EXTRA_MOVE; // BOOSTER 0 -> EXTRA MOVES

            GameObject.Find("SprBuyExtraMoves").GetComponent<tk2dSprite>().SetSprite("SprIconBonus0");
            GameObject.Find("SprBuyExtraMoves").GetComponent<tk2dSprite>().scale = new Vector3(0.6f, 0.6f, 1);

            // Timed levels show the extra-time icon at a smaller scale instead of the extra-moves
            // icon.
            if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
            {
                GameObject.Find("SprBuyExtraMoves").GetComponent<tk2dSprite>().SetSprite("SprIconExtratime");
                GameObject.Find("SprBuyExtraMoves").GetComponent<tk2dSprite>().scale = new Vector3(0.45f, 0.45f, 1);
            }
        }
    }

    /// <summary>
    /// Refreshes the gold label with the synced value, then unsubscribes both events so the next
    /// sync is not handled unless someone subscribes again.
    /// </summary>
    void OnGameDataSyncSuccess(string data) {
        UpdatePlayerGoldLabel();

        GameData.EventSyncSuccess -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure -= OnGameDataSyncFailed;
    }

    void OnGameDataSyncFailed(string data) {
        GameData.EventSyncSuccess -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure -= OnGameDataSyncFailed;
    }

	/// <summary>
	/// Going to the background while playing opens the paused options window. In any other state
	/// nothing happens.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            if (GameState != SceneControllerGame.STATE_PLAYING) return;

            ButtonShowOptionsWindowIngamePaused();
        }
    }

    /// <summary>
    /// Gold is shown only on the paused status bar. Nothing is written while that bar is inactive,
    /// and ButtonShowBuyBoosterWindow and OnBoosterBought call this again after showing it.
    /// </summary>
    void UpdatePlayerGoldLabel()
    {
        if (StatusBarPaused == null) return;
		if (StatusBarPaused.activeSelf)
		{
            Util.SetEasyFontText("LblGoldValue#", "" + pGameData.GetGold());
		}
    }

    /// <summary>
    /// Writes the remaining moves, replays the label's pulse animation if it is idle, and at 5
    /// moves or fewer starts the warning particles once.
    /// </summary>
    public void UpdateMovesText(int Moves)
    {
        Util.SetTextMeshText("LblMovesValue#", "" + Moves);

        if (GameObject.Find("LblMovesValue#").transform.animation.isPlaying == false)
            GameObject.Find("LblMovesValue#").transform.animation.Play();

        if (Moves <= 5 && ParticleMoves != null && !ParticleMoves.isPlaying) {
            ParticleMoves.Play();
        }
    }

    /// <summary>
    /// Refreshes the target label for the current mode. Target1 and Target2 are remaining counts
    /// for block, escape and fall modes. For normal and timed modes, Target1 is replaced below.
    /// </summary>
    public void updateTargetText(int GameMode, int Target1, int Target2)
    {
        switch (GameMode)
        {
            case LevelData.MODE_NORMAL:
            case LevelData.MODE_TIME:
                // The displayed target is the next star threshold above the player's stored best
                // score. With 1 star stored, for example, it shows the score for 2 stars. With 3
                // stars stored it shows the top player's score.
                int actualScore = pGameData.GetLevelScore(pGameData.ActualLevel, pGameData.player_uid);
                int NumStars = LevelData.GetLevelStars(pGameData.ActualLevel, actualScore,pGameData.ActualLevelIsBonus);
                if (NumStars == 0) {
                    Target1 = LevelData.GetScoreForStars(pGameData.ActualLevel, 1,pGameData.ActualLevelIsBonus);
                }
                if (NumStars == 1) {
                    Target1 = LevelData.GetScoreForStars(pGameData.ActualLevel, 2,pGameData.ActualLevelIsBonus);
                }
                if (NumStars == 2) {
                    Target1 = LevelData.GetScoreForStars(pGameData.ActualLevel, 3,pGameData.ActualLevelIsBonus);
                }
                if (NumStars == 3) {
                    Target1 = WinLevelPlayersController.TopPlayerScore;
                }
                // The custom format groups digits with spaces, so 1234567 prints as "1 234 567".
                Util.SetTextMeshText("LblTargetMovesValue", "" + Target1.ToString("### ### ##0"));
            break;
            case LevelData.MODE_BLOCK:
                Util.SetTextMeshText("LblTargetBlockValue", "" + Target1);
                
                if (TargetIconBlock.animation.isPlaying == false)
                    TargetIconBlock.animation.Play();

                // Any target change restarts the 5-second idle countdown, so the idle pulse never
                // fires right after a change pulse.
                resetIconAnimationTimer();
            break;
            case LevelData.MODE_ESCAPE:
                Util.SetTextMeshText("LblTargetEscapeValue", "" + Target1);

                if (TargetIconEscaper.animation.isPlaying == false)
                    TargetIconEscaper.animation.Play();

                resetIconAnimationTimer();
            break;
            case LevelData.MODE_FALL:
                Util.SetTextMeshText("LblTargetFall11", "" + Target1);
                Util.SetTextMeshText("LblTargetFall22", "" + Target2);

                // A fall item whose remaining count is 0 no longer pulses.
                if ((Target1 != 0) && (TargetIconFall1.animation.isPlaying == false))
                    TargetIconFall1.animation.Play();

                if ((Target2 != 0) && (TargetIconFall2.animation.isPlaying == false))
                    TargetIconFall2.animation.Play();

                resetIconAnimationTimer();
            break;
        }
    }

    /// <summary>
    /// Returns the localized text sprite collection, loading it from Resources only when the locale
    /// changed since the last load. Several locale codes map to one collection, and any locale not
    /// listed falls back to the English collection.
    /// </summary>
    public tk2dSpriteCollectionData GetLocaleTextsSpriteCollection()
    {		
		if (LoadedLocaleSpriteCollection == Texts.GetLocale()) 
		{
			return ColTexts;
		}
			
        if (Texts.GetLocale() == "es_ES" ||
            Texts.GetLocale() == "es_US" ||
            Texts.GetLocale() == "es") {
			ColTexts = Resources.Load("TextsSpritesCollections/ColTextsES", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
        }
		else
		if (Texts.GetLocale() == "de_DE" ||
		    Texts.GetLocale() == "de_AT" ||
		    Texts.GetLocale() == "de_LI" ||
		    Texts.GetLocale() == "de_CH"||
			Texts.GetLocale() == "de") {
			ColTexts = Resources.Load("TextsSpritesCollections/ColTextsDE", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		}
		else
		if (Texts.GetLocale() == "fr_FR" ||
			Texts.GetLocale() == "fr_BE" ||
			Texts.GetLocale() == "fr_CA" ||
			Texts.GetLocale() == "fr_CH" ||
		    Texts.GetLocale() == "fr") {
			ColTexts = Resources.Load("TextsSpritesCollections/ColTextsFR", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		}
		else
		if (Texts.GetLocale() == "it_IT" ||
			Texts.GetLocale() == "it_CH" ||
			Texts.GetLocale() == "it") {
			ColTexts = Resources.Load("TextsSpritesCollections/ColTextsIT", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		}
		else
		if (Texts.GetLocale() == "pt_PT" ||
			Texts.GetLocale() == "pt_BR" ||
			Texts.GetLocale() == "pt") {
			ColTexts = Resources.Load("TextsSpritesCollections/ColTextsPT", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		}
		else
		if (Texts.GetLocale() == "sk_SK" ||
			Texts.GetLocale() == "sk") {
			ColTexts = Resources.Load("TextsSpritesCollections/ColTextsSK", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		}
        else
        if (Texts.GetLocale() == "ru_RU" ||
            Texts.GetLocale() == "ru_MO" ||
            Texts.GetLocale() == "ru"
            )
        {
            ColTexts = Resources.Load("TextsSpritesCollections/ColTextsRU", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
        }
        else {
		    ColTexts = Resources.Load("TextsSpritesCollections/ColTextsEN", typeof(tk2dSpriteCollectionData)) as tk2dSpriteCollectionData;
		}
		// The locale is recorded even when the load returns null. Later calls with the same locale
		// then return that null without trying to load again.
		LoadedLocaleSpriteCollection = Texts.GetLocale();
        if (ColTexts == null) {
            Debug.LogError("GetLocaleTextsSpriteCollection - selected collection is null");
        }

        return ColTexts;
    }

    /// <summary>
    /// Reloads the text tables, then points the score, moves and target captions at the current
    /// locale's collection and tells the options window to refresh. Objects that are not found are
    /// skipped, except WinOptionsIngame.
    /// </summary>
    public void SetLocalisedLabels()
    {
        Texts.Init();

        GameObject SprScore = GameObject.Find("SprScore#");
        if (SprScore != null)
        {
            SprScore.GetComponent<tk2dSprite>().SetSprite(GetLocaleTextsSpriteCollection(), "txt-score");
        }
        GameObject SprMoves = GameObject.Find("SprMoves#");
        if (SprMoves != null)
        {
            SprMoves.GetComponent<tk2dSprite>().SetSprite(GetLocaleTextsSpriteCollection(), "txt-move");
        }
        // setTarget also switches which target panel is active, so this call resets the panels to
        // the current level's mode as well.
        setTarget(LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus));
        WinOptionsIngame.GetComponent<WinOptionsIngameController>().SetLocalisedLabels();
    }
    #region Level init and change

    //---------------------------- Init Level ------------------------------------------

    public void InitActualLevel()
    {
        // Resets all per-attempt state: analytics, the displayed score, GameData counters, the
        // progress bar, the booster slots, the mode-specific scoreboard, the continue flag, the
        // music and the layout. RetryLevel calls it after the board is restarted.
        AnalyticsContinueUsed = false;
        AnalyticsIngamePowersByItemUsed = new Dictionary<string, int>();


        DisplayedScore = 0;

        pGameData.ActualScore = 0;
        // Moves are the level's base allowance plus any extra moves GameData reports. For example,
        // 25 base moves plus 5 extra starts the level at 30.
        pGameData.ActualMoves = LevelData.GetMoves(pGameData.ActualLevel,pGameData.ActualLevelIsBonus) + pGameData.GetExtraMoves();
        pGameData.ActualTime = LevelData.GetTime(pGameData.ActualLevel,pGameData.ActualLevelIsBonus);
        pGameData.ActualBlocks = LevelData.GetBlocks(pGameData.ActualLevel,pGameData.ActualLevelIsBonus);
        pGameData.ActualEscaper = LevelData.GetEscOrFallObj(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);

        // The fall targets are read in three forms: all fall items together and the two item kinds
        // separately. The fall mode's target label shows the two kinds separately.
        pGameData.ActualFall = LevelData.getAllFallItems(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);
        pGameData.ActualFallCroissant = LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);
        pGameData.ActualFallSandwich = LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);

        Util.WriteLog("pGameData.ActualBlocks: " + pGameData.ActualBlocks);

        Util.SetTextMeshText("LblMovesValue#", "" + pGameData.ActualMoves);
        Util.SetTextMeshText("LblScoreValue#", pGameData.ActualScore.ToString("### ### ##0"));
        

        // The moves label's first child holds the low-moves particle system. It is stopped here so
        // a previous attempt's warning does not carry over.
        GameObject LblMovesValue = GameObject.Find("LblMovesValue#");
        if (LblMovesValue != null)
        {
            ParticleMoves = LblMovesValue.transform.GetChild(0).transform.gameObject.GetComponent<ParticleSystem>();
            ParticleMoves.Stop();
        }
        else {
            ParticleMoves = null;
        }

        // Turns off the label's mustache animation and any looping tween left from a previous
        // attempt.
        if (LblMovesValue != null)
        {
            LblMovesValue.GetComponent<AnimatedProppyMustache>().enabled = false;
            iTween movesTween = GameObject.Find("LblMovesValue#").GetComponent<iTween>();
            if (movesTween != null)
            {
                movesTween.loopType = iTween.LoopType.none;
            }
        }

        // The fill starts empty and all three stars are off. UpdateDisplayedScore grows the fill
        // and lights the stars as the score rises.
        ProgressFill.dimensions = new Vector2(0, 50);
        ProgressStar1.SetSprite("SprScoreboardProgressStarOff");
        ProgressStar2.SetSprite("SprScoreboardProgressStarOff");
        ProgressStar3.SetSprite("SprScoreboardProgressStarOff");
        int iScore1 = LevelData.GetScoreForStars(pGameData.ActualLevel, 1,pGameData.ActualLevelIsBonus);
        int iScore2 = LevelData.GetScoreForStars(pGameData.ActualLevel, 2, pGameData.ActualLevelIsBonus);
        int iScore3 = LevelData.GetScoreForStars(pGameData.ActualLevel, 3, pGameData.ActualLevelIsBonus);
        float pos0, pos3, pxpervalue;

        pos0 = ProgressStar0.transform.localPosition.x;
        pos3 = ProgressStar3.transform.localPosition.x;
        // Scene units per score point along the bar. For example, if star 0 sits at x 0, star 3 at
        // x 600 and 3 stars need 3000 points, each point is 0.2 units, so a 1-star score of 1000
        // places star 1 at x 200.
        pxpervalue = (pos3 - pos0) / iScore3;

        // All stars start stacked at the empty end. Their MoveSprite components stay disabled
        // until HideLevelGoal enables them, which slides each star out to its threshold over 0.3
        // seconds.
        ProgressStar1.transform.localPosition = new Vector3(pos0, 48, -1);
        ProgressStar2.transform.localPosition = new Vector3(pos0, 48, -1);
        ProgressStar3.transform.localPosition = new Vector3(pos0, 48, -1);

        MoveSprite mS1 = ProgressStar1.GetComponent<MoveSprite>();
        if (mS1 == null) mS1 = ProgressStar1.gameObject.AddComponent<MoveSprite>();
        mS1.Duration = 0.3f;
        mS1.FromPos = new Vector3(pos0, 48, -1);
        mS1.ToPos = new Vector3(pos0 + (pxpervalue * iScore1), 48, -1);
        mS1.Disable();

        MoveSprite mS2 = ProgressStar2.GetComponent<MoveSprite>();
        if (mS2 == null) mS2 = ProgressStar2.gameObject.AddComponent<MoveSprite>();
        mS2.Duration = 0.3f;
        mS2.FromPos = new Vector3(pos0, 48, -1.1f);
        mS2.ToPos = new Vector3(pos0 + (pxpervalue * iScore2), 48, -1.1f);
        mS2.Disable();

        MoveSprite mS3 = ProgressStar3.GetComponent<MoveSprite>();
        if (mS3 == null) mS3 = ProgressStar3.gameObject.AddComponent<MoveSprite>();
        mS3.Duration = 0.3f;
        mS3.FromPos = new Vector3(pos0, 48, -1.2f);
        // Star 3 targets the original scene x of ProgressStar3 read above, which equals pos0 plus
        // pxpervalue times the 3-star score.
        mS3.ToPos = new Vector3(pos3, 48, -1.2f);
        mS3.Disable();
        
        if (EfectExtraMoves!=null)
            EfectExtraMoves.SetActive(false);

        UpdateLevelBonuses(pGameData.ActualLevel);

        // Every mode except MODE_TIME shows the moves board. MODE_TIME shows the timer instead,
        // loaded with the level's time limit.
        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_BLOCK)
        {
            ScoreBoardMoves.SetActive(true);
            ScoreBoardTimer.SetActive(false);
        }
        else if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_ESCAPE)
        {
            ScoreBoardMoves.SetActive(true);
            ScoreBoardTimer.SetActive(false);
        }
        else if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_FALL)
        {
            ScoreBoardMoves.SetActive(true);
            ScoreBoardTimer.SetActive(false);
        }
        else if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_NORMAL)
        {
            ScoreBoardMoves.SetActive(true);
            ScoreBoardTimer.SetActive(false);
        }
        else if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            ScoreBoardMoves.SetActive(false);
            ScoreBoardTimer.SetActive(true);

            ScoreBoardTimer.GetComponent<TimedObjective>().Value = LevelData.GetTime(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);
        }

        setTarget(LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus));

        // Re-arms the one-time continue offer for the new attempt.
        ExtraMovesAlreadyBought = false;

        // Preloads the clips under the sounds object, then restarts music from scratch according
        // to the music setting.
        Audio.getSingleton().PrecacheAudioResources(GameObject.Find("7.Sounds#"));
        Audio.StopMusic();
        ToggleMusic();

        

        // Forced, because the board's row count and last-chance button may differ from the
        // previous attempt even when the orientation did not change.
        UpdateSceneOrientation(true);
    }

    /// <summary>
    /// Shows exactly one target panel for the mode and points its caption at the localized
    /// collection. Fall mode has no caption swap, and every mode not listed falls to the default
    /// score panel.
    /// </summary>
    public void setTarget(int mode)
    {
        switch (mode)
        {
            case LevelData.MODE_BLOCK:
                TargetBack.SetActive(false);
                TargetBackFall1.SetActive(false);
                TargetBackFall2.SetActive(false);
                TargetBackBlock.SetActive(true);
                TargetBackEscaper.SetActive(false);
                Transform childSprTargetBlock = Util.FindChildRecursively(TargetBackBlock.transform, "SprTargetBlock#");
                if (childSprTargetBlock != null) {
                    childSprTargetBlock.GetComponent<tk2dSprite>().SetSprite(GetLocaleTextsSpriteCollection(), "txt-target");
                }
            break;
            case LevelData.MODE_ESCAPE:
                TargetBack.SetActive(false);
                TargetBackFall1.SetActive(false);
                TargetBackFall2.SetActive(false);
                TargetBackBlock.SetActive(false);
                TargetBackEscaper.SetActive(true);
                Transform childSprTargetEscape = Util.FindChildRecursively(TargetBackEscaper.transform, "SprTargetEscape#");
                if (childSprTargetEscape != null) {
                    childSprTargetEscape.GetComponent<tk2dSprite>().SetSprite(GetLocaleTextsSpriteCollection(), "txt-target");
                }
            break;
            case LevelData.MODE_FALL:

                TargetBack.SetActive(false);
                TargetBackFall1.SetActive(false);
                TargetBackFall2.SetActive(true);
                TargetBackBlock.SetActive(false);
                TargetBackEscaper.SetActive(false);
            break;
            default:
                TargetBack.SetActive(true);
                TargetBackFall1.SetActive(false);
                TargetBackFall2.SetActive(false);
                TargetBackBlock.SetActive(false);
                TargetBackEscaper.SetActive(false);
                Transform childSprTargetMoves = Util.FindChildRecursively(TargetBack.transform, "SprTargetMoves#");
                if (childSprTargetMoves != null) {
                    childSprTargetMoves.GetComponent<tk2dSprite>().SetSprite(GetLocaleTextsSpriteCollection(), "txt-target");
                }
            break;
        }
    }

    #endregion
    

    /// <summary>
    /// Each frame: re-check orientation, let the base class update its windows, run the
    /// state-specific work, then process the back key.
    /// </summary>
    public void Update()
    {
        UpdateSceneOrientation();

        UpdateWindows();

        switch (GameState)
        {
            case STATE_PLAYING:
                UpdateStatePlaying();
                break;
            case STATE_LEVEL_WIN:
                UpdateLivesValue();
                break;
            case STATE_PAUSED:
                UpdateLivesValue();
                break;
            case STATE_LEVEL_FAIL:
                UpdateLivesValue();
                break;
        }

        HandleBackKey();

        // Holding E writes level data out as JSON on every frame the key is down.
        if (Input.GetKey(KeyCode.E)) {
            LevelData.SaveLevelDataJSON();
        }
    }

    /// <summary>
    /// Last applied layout. It starts as Portrait, so a non-forced update on a portrait screen does
    /// nothing until InitActualLevel forces one.
    /// </summary>
    private DeviceOrientation ActualDeviceOrientation = DeviceOrientation.Portrait;

    public DeviceOrientation getActualDeviceOrientation {
        get {
            return ActualDeviceOrientation;
        }
    }

    /// <summary>
    /// Treats the screen as landscape whenever width exceeds height and as portrait otherwise,
    /// including square screens. The layout is re-applied only on a change or when forced.
    /// </summary>
    public void UpdateSceneOrientation(bool ForceUpdate = false)
    {       
        DeviceOrientation MyOrientation = DeviceOrientation.Portrait;

        if (Screen.width > Screen.height)
        {
            MyOrientation = DeviceOrientation.LandscapeLeft;
        }

        if ((MyOrientation == ActualDeviceOrientation) && (!ForceUpdate)) return;

        UpdateControlsWithOrientation(MyOrientation);

        ActualDeviceOrientation = MyOrientation;
    }

    /// <summary>
    /// Applies fixed scales, positions and sprite sizes for either layout. It also scales the
    /// background by aspect ratio and places the board, which in landscape also shrinks with the
    /// level's row count.
    /// </summary>
    private void UpdateControlsWithOrientation(DeviceOrientation Orientation)
    {
        GameObject GameController = GameObject.Find("_GameController#").gameObject;

        int BoardSize = _boardScript.getTotalRows();

        if (Orientation == DeviceOrientation.Portrait || Orientation == DeviceOrientation.PortraitUpsideDown)
        {
            float N = (float)Screen.width / (float)Screen.height;
            SprStatusBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1400, 224);
            SprStatusBackSliced.transform.localScale = new Vector3(1, 1, 1);
            SprStatusBackSliced2.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1400, 224);
            SprStatusBackSliced2.transform.localScale = new Vector3(1, 1, 1);

            BtnLives.transform.localScale = new Vector3(1, 1, 1);
            BtnLives.transform.localPosition = new Vector3(280, -430, -0.2f);

            BtnGold.transform.localScale = new Vector3(1, 1, 1);
            BtnGold.transform.localPosition = new Vector3(223, -430, -0.2f);

            SprTopscoreBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1600, 100.2831f);

            SprTopscoreItemBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(800, 279.3123f);

            AnchorOptions.transform.localScale = new Vector3(1, 1, 1);
            
            AnchorScoreBoard.transform.localScale = new Vector3(1, 1, 1);
            
            // The background widens only for screens wider than 3:4. For example, 4:5 gives N of
            // 0.8 and an x scale of 1.075, while 9:16 stays at 1.
            SprGameBackground.transform.localScale = new Vector3(N >= 0.75 ? (N - 0.75f) * 1.5f + 1 : 1, 1, 1);
            SprGameBackground.transform.localPosition = new Vector3(0, 0, 90);
            
            ManWithBalloons.transform.localScale = new Vector3(1, 1, 1);

            GoBoosterButtons.transform.localScale = new Vector3(1, 1, 1);
            GoBoosterButtons.transform.localPosition = new Vector3(0, 0, 0);

            GoTargetsBack.transform.localScale = new Vector3(1, 1, 1);
            GoTargetsBack.transform.localPosition = new Vector3(0, 0, 0);

            GoStatusBarCircle.transform.localScale = new Vector3(1, 1, 1);
            GoStatusBarCircle.transform.localPosition = new Vector3(0, 0, 0);

            BtnEndGame.transform.localPosition = new Vector3(-44, 115, -0.1f);

            ScalableWindows12.transform.localScale = new Vector3(1, 1, 1);
            ScalableWindows14.transform.localScale = new Vector3(1, 1, 1);

            // Any running tween or animation on the board is stopped before the scale is set, so
            // it cannot overwrite the new value. BoardScale is published for BoardScript to read.
            GameController.GetComponent<BoardScript>().shiftGameBoard(0, 0);
            iTween.Stop(Board);
            Board.animation.Stop();
            Board.transform.localScale = new Vector3(0.9f, 0.9f, 1);
            BoardScript.BoardScale = Board.transform.localScale;
        }
        else
        {
            float N = (float)Screen.height / (float)Screen.width;
            SprStatusBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(2800, 195);
            SprStatusBackSliced.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            SprStatusBackSliced2.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(2800, 230);
            SprStatusBackSliced2.transform.localScale = new Vector3(1.5f, 1.5f, 1);

            BtnLives.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            BtnLives.transform.localPosition = new Vector3(300, -445, -0.2f);

            BtnGold.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            BtnGold.transform.localPosition = new Vector3(223, -445, -0.2f);

            SprTopscoreBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(3200, 100.2831f);

            SprTopscoreItemBackSliced.GetComponent<tk2dTiledSprite>().dimensions = new Vector2(1500, 279.3123f);

            AnchorOptions.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            
            AnchorScoreBoard.transform.localScale = new Vector3(1.4f, 1.4f, 1);

            // Here N is height over width. A 16:9 or 4:3 screen keeps an x scale of 2.3, while 5:4
            // gives N of 0.8 and 2.3 minus 0.075, which is 2.225.
            SprGameBackground.transform.localScale = new Vector3(N >= 0.75 ? 2.3f - (N - 0.75f) * 1.5f : 2.3f, 2, 1);
            SprGameBackground.transform.localPosition = new Vector3(0, -150, 90);

            ManWithBalloons.transform.localScale = new Vector3(1.7f, 1.7f, 1);

            GoBoosterButtons.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            GoBoosterButtons.transform.localPosition = new Vector3(0, 194, 0);

            GoTargetsBack.transform.localScale = new Vector3(1.5f, 1.5f, 1);
            GoTargetsBack.transform.localPosition = new Vector3(-40, 194, 0);

            GoStatusBarCircle.transform.localScale = new Vector3(1.7f, 1.7f, 1);
            GoStatusBarCircle.transform.localPosition = new Vector3(0, 270, 0);

            BtnEndGame.transform.localPosition = new Vector3(-250, 115, -0.1f);

            ScalableWindows12.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            ScalableWindows14.transform.localScale = new Vector3(1.4f, 1.4f, 1);

            // Boards shrink by 0.065 per row beyond 4. For example, 4 rows give 1.4 and 9 rows
            // give 1.4 minus 0.325, which is 1.075.
            float scaleBoardTotal = 1.4f - (((LevelData.getLevelRows(pGameData.ActualLevel,pGameData.ActualLevelIsBonus))
                -4)*0.065f);

            GameController.GetComponent<BoardScript>().shiftGameBoard(SHIFT_GAMEBOARD_X, SHIFT_GAMEBOARD_Y);
            iTween.Stop(Board);
            Board.animation.Stop();
            Board.transform.localScale = new Vector3(scaleBoardTotal, scaleBoardTotal, 1);
            BoardScript.BoardScale = Board.transform.localScale;
        }
    }

    /// <summary>
    /// Runs every frame outside play. It shows the current lives and, while below the maximum,
    /// counts down to the next refill. When lives are full, it hides the countdown and closes any
    /// open lives window.
    /// </summary>
    private void UpdateLivesValue()
    {
        if (WinLives.activeSelf == true && GameObject.Find("LblLivesBig#") != null)
        {
            Util.SetEasyFontText("LblLivesBig#", "" + pGameData.GetPlayerLives());
        }

        if (WinLivesFirstTime.activeSelf == true && GameObject.Find("LblLivesBig#") != null)
        {
            Util.SetEasyFontText("LblLivesBig#", "" + pGameData.GetPlayerLives());
        }

        // GetMaxLives may be negative; that sign selects the first-time lives window in
        // ShowWinMoreLives, and its magnitude is the cap compared here.
        if (pGameData.GetPlayerLives() < Math.Abs(pGameData.GetMaxLives()))
        {
            DateTime lifeTime = DateTime.Now;

            // ts is now minus the refill moment (life lost time plus refill minutes). A positive
            // ts means the refill is due. A ts at or below minus the full refill period means the
            // lost time lies at or after now. Both cases ask GameData to update lives and skip the
            // display this frame.
            TimeSpan ts = lifeTime.Subtract(pGameData.player_lifelosttime.AddMinutes(pGameData.GetLivesRefillTime()));

            if (ts.TotalMilliseconds > 0)
            {
                pGameData.UpdatePlayerLives(false);
                return;
            } else
            if (ts.TotalSeconds <= -(pGameData.GetLivesRefillTime() * 60))
            {
                pGameData.UpdatePlayerLives(false);
                return;
            }

            // Inside the window, ts is negative and its magnitude is the time left. For example, a
            // 30-minute refill with a life lost 10 minutes ago gives ts of minus 20 minutes, so
            // Minutes is 20 and Seconds is 0.
            int Minutes = Math.Abs(ts.Minutes);
            int Seconds = Math.Abs(ts.Seconds);

            // Pads to two digits, so 5 seconds shows "05" and 0 shows "00".
            string STextMinutes = (Minutes < 10 ? "0" : "") + Minutes;
            string STextSeconds = (Seconds < 10 ? "0" : "") + Seconds;
            
            if (StatusBarPaused.activeSelf)
            {
                Util.SetEasyFontText( "LblLivesValue#", "" + pGameData.GetPlayerLives());

                Util.SetEasyFontText("LblLifeTimeM#", STextMinutes);
                Util.SetEasyFontText("LblLifeTimeS#", STextSeconds);

				MoreLivesInTime.SetActive(true);
            }

            if (WinLives.activeSelf)
            {
                Util.SetEasyFontText("LblLifeTimerMinutes#", STextMinutes);
                Util.SetEasyFontText("LblLifeTimerSeconds#", STextSeconds);
            }

            if (WinLivesFirstTime.activeSelf)
            {
                Util.SetEasyFontText("LblLifeTimerMinutes#", STextMinutes);
                Util.SetEasyFontText("LblLifeTimerSeconds#", STextSeconds);
            }
        }
        else
        {
            // When lives are full, the countdown is dropped only if it was showing, and the lives
            // label is refreshed once at that moment.
            if (MoreLivesInTime.activeSelf)
            {
                Util.SetEasyFontText("LblLivesValue#", "" + pGameData.GetPlayerLives());
                MoreLivesInTime.SetActive(false);
            }

            if (WinLives.activeSelf)
            {
                ((WinLivesController)WinLives.GetComponent(typeof(WinLivesController))).Hide();
            }

            if (WinLivesFirstTime.activeSelf) {
                ((WinLivesController)WinLivesFirstTime.GetComponent(typeof(WinLivesController))).Hide();
            }
        }
    }

    /// <summary>
    /// Catches the displayed score up only while it trails. Then it advances the idle target-icon
    /// countdown.
    /// </summary>
    private void UpdateStatePlaying()
    {
        if (pGameData.ActualScore > DisplayedScore)
        {
            UpdateDisplayedScore();
        }

        iconAnimationTimer();
    }

    /// <summary>
    /// Moves DisplayedScore a fifth of the remaining gap, at least 20 points and never past the
    /// real score. It then lights any star whose threshold was crossed in this step, resizes the
    /// fill bar and pulses the score label.
    /// </summary>
    private void UpdateDisplayedScore()
    {
        int iScore1 = LevelData.GetScoreForStars(pGameData.ActualLevel, 1,pGameData.ActualLevelIsBonus);
        int iScore2 = LevelData.GetScoreForStars(pGameData.ActualLevel, 2, pGameData.ActualLevelIsBonus);
        int iScore3 = LevelData.GetScoreForStars(pGameData.ActualLevel, 3, pGameData.ActualLevelIsBonus);

        // For example, a gap of 1000 steps by 200, a gap of 50 steps by 20, and a final gap of 10
        // is clamped to land exactly on the real score.
        int iIncrement = (pGameData.ActualScore - DisplayedScore) / 5;
        
        if (iIncrement < 20) {
            iIncrement = 20;
        }


        int newDisplayedScore = DisplayedScore + iIncrement;
        if (newDisplayedScore > pGameData.ActualScore)
        {
            newDisplayedScore = pGameData.ActualScore;
        }

        // The crossing test compares the old and new displayed scores, so each star lights and
        // sparkles exactly once, even when one step passes several thresholds.
        if ((newDisplayedScore >= iScore3) && (DisplayedScore < iScore3))
        {
            ProgressStar3.SetSprite("SprScoreboardProgressStarOn");
            CreateProgressStarParticles(ProgressStar3.gameObject, "littleStar3");
        }
        if ((newDisplayedScore >= iScore2) && (DisplayedScore < iScore2))
        {
            ProgressStar2.SetSprite("SprScoreboardProgressStarOn");
            CreateProgressStarParticles(ProgressStar2.gameObject, "littleStar2");
        }
        if ((newDisplayedScore >= iScore1) && (DisplayedScore < iScore1))
        {
            ProgressStar1.SetSprite("SprScoreboardProgressStarOn");
            CreateProgressStarParticles(ProgressStar1.gameObject, "littleStar1");
        }
        
        // The bar reaches 835 units at the 3-star score and keeps growing beyond it up to 884. For
        // example, with 3 stars at 5000, a score of 6000 computes 1002 and is capped at 884.
        float newSizeFillBar = (835.0f / iScore3) * newDisplayedScore;
        if (newSizeFillBar > 884.0f)
        {
            newSizeFillBar = 884.0f;
        }
        ProgressFill.dimensions = new Vector2(newSizeFillBar, 50);

        Util.SetTextMeshText("LblScoreValue#", newDisplayedScore.ToString("### ### ##0"));

        if (GameObject.Find("LblScoreValue#").transform.animation.isPlaying == false)
            GameObject.Find("LblScoreValue#").transform.animation.Play();

        DisplayedScore = newDisplayedScore;
    }

    /// <summary>
    /// Spawns a star particle burst as a child of the lit star so it follows the star, and plays
    /// the given sound.
    /// </summary>
    void CreateProgressStarParticles(GameObject ProgressStar, string SndEffect)
    {
        //Create a particle system to sparkle all around the star and make it dissapear
        ParticleSystem newParticle = Instantiate(ParticleStars, new Vector3(0, 0, -2), Quaternion.identity) as ParticleSystem;
        newParticle.transform.parent = ProgressStar.transform;
        newParticle.transform.localPosition = new Vector3(0, 0, -2);
        newParticle.transform.eulerAngles = new Vector3(270, 0, 0);
        newParticle.Play();
        Audio.PlaySoundClip(SndEffect);
    }

    private void DisableAllButSelectedBonusItem()
    {
        // The named quad at depth 87 sits behind the board and the selected booster, which are
        // pulled forward to z -4 and -3. EnableAllAfterBoosterItemUsed finds the quad by this
        // name.
        GameObject QuadDisable = Instantiate(PrefabDisableQuad, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        QuadDisable.transform.position = new Vector3(0, 0, 87);
        QuadDisable.name = "BonusUsageDisableSquad";
        GameObject gameBoard = GameObject.Find("Board#");
        gameBoard.transform.localPosition = new Vector3(gameBoard.transform.localPosition.x, gameBoard.transform.localPosition.y, -4);
        SelectedBoosterItem.animation.Play();
        SelectedBoosterItem.transform.localPosition = new Vector3(SelectedBoosterItem.transform.localPosition.x, SelectedBoosterItem.transform.localPosition.y, -3);

        ShowBoosterInfo();

    }
    
    /// <summary>
    /// Undoes DisableAllButSelectedBonusItem and clears the armed booster, slingshot, target marker
    /// and info panel. The early return when the quad is missing makes a second call a no-op, so
    /// cancel paths may call it freely.
    /// </summary>
    private void EnableAllAfterBoosterItemUsed()
    {
        GameObject QuadDisable = GameObject.Find("BonusUsageDisableSquad");
        if (QuadDisable == null) return;

        Destroy(QuadDisable);
        GameObject gameBoard = GameObject.Find("Board#");
        gameBoard.transform.localPosition = new Vector3(gameBoard.transform.localPosition.x, gameBoard.transform.localPosition.y, 0);
        SelectedBoosterItem.animation.Stop();
        // The booster is pushed back to z 9 and set to scale 0.94 as its resting placement after
        // use or cancel.
        SelectedBoosterItem.transform.localPosition = new Vector3(SelectedBoosterItem.transform.localPosition.x, SelectedBoosterItem.transform.localPosition.y, 9);
        SelectedBoosterItem.transform.localScale = new Vector3(0.94f, 0.94f, 1);
        SelectedBoosterItem = null;
        DestroySligshotObjects();
        DestroyTargetObjects();
		
		HideBoosterInfo();

        // The board's tutorial and state are reset as well, so the board leaves booster-targeting
        // mode together with the UI.
        _boardScript.resetBosterTutorial();
        _boardScript._iActualState = 0;
    }

    private void DestroySligshotObjects()
    {
        _boardScript.destroySlinshot();
    }

    private void DestroyTargetObjects()
    {
        _boardScript.hideTarget();
    }

    public void LeaveBoosterUnused()
    {
        EnableAllAfterBoosterItemUsed();            
    }

    /// <summary>
    /// Called once a booster has been applied: removes one from inventory, refreshes the slot
    /// counts, then releases the armed state. SelectedBoosterItem must still be set on entry,
    /// because its BoosterData is read before EnableAllAfterBoosterItemUsed clears it.
    /// </summary>
    public void ConsumeBooster()
    {
        BoosterData _BoosterData = SelectedBoosterItem.GetComponent<BoosterData>();
        pGameData.UpdateInventoryItemCount(_BoosterData.BoosterID, -1);
        UpdateLevelBonuses(pGameData.ActualLevel);
        EnableAllAfterBoosterItemUsed();

		string _sBoosterTypeName = BoosterData.GetBoosterTypeName(_BoosterData.BoosterID);
        //Analytics
        Analytics _Analytics = Analytics.getSingleton();
        // Profile properties are applied in "add" mode, so the values are deltas: one more power
        // used overall and for this type, and one fewer held.
        string _cMode = "add";
        Dictionary<string, object> EventProps = new Dictionary<string, object>();
        EventProps.Add("PowersUsed", 1);
        EventProps.Add("Powers[" + _sBoosterTypeName + "]Used", 1);
        EventProps.Add("PlayerCurrent[" + _sBoosterTypeName + "]", -1);
        EventProps.Add("PlayerUsed[" + _sBoosterTypeName + "]", 1);
        EventProps.Add("PlayerPowerUsed", 1);
        _Analytics.ModifyProfileProperties(_cMode, EventProps);
        // Per-attempt tally by type name: the first use adds the key with 1, and later uses
        // increment it.
        if (!AnalyticsIngamePowersByItemUsed.ContainsKey(_sBoosterTypeName))
        {
            AnalyticsIngamePowersByItemUsed.Add(_sBoosterTypeName, 1);
        }
        else {
            AnalyticsIngamePowersByItemUsed[_sBoosterTypeName]++;
        }

        SocialWrapper.getSingleton().postOGS_usedBooster(_BoosterData.BoosterID);
    }

    /// <summary>
    /// Handles a tap on a booster slot. A locked slot shows the bubble. A tap while any booster is
    /// armed cancels it, regardless of which slot was tapped. Otherwise an owned booster is armed,
    /// and one with 0 owned opens the buy window.
    /// </summary>
    public void ButtonShowBuyOrUseBooster(tk2dUIItem clickedUIItem)
    {
        BoosterData _BoosterData = clickedUIItem.GetComponent<BoosterData>();
        bool EmptySelectedBooster = SelectedBoosterItem == null;

        if (_BoosterData.BoosterID == -1)
        {
            ButtonShowLockedBoosterBubble();
            return;
        } 
        if (EmptySelectedBooster == false)
        {
            //cancel booster for using
            EnableAllAfterBoosterItemUsed();
        } else {
            int iItemCount = pGameData.GetInventoryItemCount(_BoosterData.BoosterID);
            if (iItemCount > 0)
            {
                //show use item
                useBooster(_BoosterData.BoosterID, clickedUIItem);
            } 
            else
            {
                //show buy item
                ButtonShowBuyBoosterWindow(clickedUIItem);                
            }
        }
    }

    /// <summary>
    /// Fills the info panel with the armed booster's icon and localized description at size 24,
    /// then springs the panel from x 0 to x -370 over 0.5 seconds.
    /// </summary>
    void ShowBoosterInfo()
    {
        tk2dSprite SprBonusInfoIcon = SprBonusInfoBack.transform.FindChild("SprBonusInfoIcon#").GetComponent<tk2dSprite>();
        EasyFontTextMesh BoosterInfoText = SprBonusInfoBack.transform.FindChild("LblBonusInfo#").GetComponent<EasyFontTextMesh>();
        BoosterData _BoosterData = SelectedBoosterItem.GetComponent<BoosterData>();

        float TextSize = 24;
        
        SprBonusInfoIcon.SetSprite("SprIconBonus" + _BoosterData.BoosterID);
        Texts.useLocalisedStringInEasyFontTextMesh(BoosterInfoText, BoosterData.GetBoosterInfoTextID(_BoosterData.BoosterID), TextSize);
        Hashtable AnimInfoParams = new Hashtable();
        AnimInfoParams.Add("from", new Vector3(0, -10, 40));
        AnimInfoParams.Add("position", new Vector3(-370, -10, 40));
        AnimInfoParams.Add("islocal", true);
        AnimInfoParams.Add("time", 0.5f);
        AnimInfoParams.Add("easetype", iTween.EaseType.spring);
        AnimInfoParams.Add("looptype", iTween.LoopType.none);
        iTween.MoveTo(SprBonusInfoBack, AnimInfoParams);
    }

    /// <summary>
    /// Springs the info panel back to x 0 at depth 50 over 0.5 seconds.
    /// </summary>
    void HideBoosterInfo() {
        Hashtable AnimInfoParams = new Hashtable();
        AnimInfoParams.Add("position", new Vector3(-0, -10, 50));
        AnimInfoParams.Add("islocal", true);
        AnimInfoParams.Add("time", 0.5f);
        AnimInfoParams.Add("easetype", iTween.EaseType.spring);
        AnimInfoParams.Add("looptype", iTween.LoopType.none);
        iTween.MoveTo(SprBonusInfoBack, AnimInfoParams);        
    }

    /// <summary>
    /// Shows the locked-booster bubble, fades it in, schedules its fade-out 1.5 seconds later and
    /// sets its localized text.
    /// </summary>
    public void ButtonShowLockedBoosterBubble()
    {
        if (SprLockedBonusBubble.activeSelf) return;
        if (SprLockedBonusBubble.animation.isPlaying) return;

        SprLockedBonusBubble.SetActive(true);
        SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeIn");
        SprLockedBonusBubble.GetComponent<PostponedAnimation>().PlanAnimation(1.5f, "bonusLockedBubbleFadeOut");
        
        EasyFontTextMesh LblLockedBonusBubble = GameObject.Find("LblLockedBonusBubble#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblLockedBonusBubble, 38, 21);        
    }

    /// <summary>
    /// Opens the single or multiple buy window for the tapped booster and pauses play while it is
    /// up. ShowOffer is passed to the window and is true for the retry offer from HideLevelGoal.
    /// </summary>
    public void ButtonShowBuyBoosterWindow(tk2dUIItem clickedUIItem, bool ShowOffer = false)
    {
        pGameData.AnalyticsPowerUpAccess = "ingame_activatePowerUp";
                        
        BoosterData _BoosterData = clickedUIItem.GetComponent<BoosterData>();
        // Static events: the bought handler arms the purchased booster, and the hidden handler
        // restores the in-game bar and resumes.
        WinBuyBoosterController.EventWinHidden += OnBuyBonusWinHidden;
        WinBuyBoosterController.EventBoosterBought += OnBoosterBought;

		bool ShowBuyWindowSuccess;
		
        if (_BoosterData.MultipleBuyAllowed())
        {
            ShowBuyWindowSuccess = ((WinBuyBoosterController)WinBuyMultipleBooster.GetComponent(typeof(WinBuyBoosterController))).Show(this, clickedUIItem, ShowOffer);
        } else {
            ShowBuyWindowSuccess = ((WinBuyBoosterController)WinBuyBooster.GetComponent(typeof(WinBuyBoosterController))).Show(this, clickedUIItem, ShowOffer);
        }

        // If the window declined to show, play resumes immediately. Otherwise the paused bar
        // slides in, the in-game bar hides, the state becomes paused and a timed level's clock
        // stops.
        if (ShowBuyWindowSuccess == false)
        {
			ResumeAfterPause();
		} else {
	        ShowStatusBarPausedAnimated();
	        StatusBarIngame.SetActive(false);
	
	        GameState = STATE_PAUSED;
	        
	        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
	        {
	            GameObject.Find("ScoreBoardTimer").GetComponent<TimedObjective>().StopTimer();
	        }
	        UpdateLivesValue();
	        UpdatePlayerGoldLabel();        
		}
    }

    /// <summary>
    /// Drops the paused status bar in from y 500 to y 400 over 0.2 seconds.
    /// </summary>
    void ShowStatusBarPausedAnimated() {
        StatusBarPaused.SetActive(true);
        StatusBarPaused.transform.localPosition = new Vector3(StatusBarPaused.transform.localPosition.x, 500, StatusBarPaused.transform.localPosition.z);
        Hashtable AnimInfoParams = new Hashtable();
        AnimInfoParams.Add("position", new Vector3(StatusBarPaused.transform.localPosition.x, 400, StatusBarPaused.transform.localPosition.z));
        AnimInfoParams.Add("time", 0.2f);
        AnimInfoParams.Add("islocal", true);
        AnimInfoParams.Add("easetype", iTween.EaseType.easeInQuad);
        AnimInfoParams.Add("looptype", iTween.LoopType.none);
        iTween.MoveTo(StatusBarPaused, AnimInfoParams);        
    }
    
    /// <summary>
    /// Returns the first of the three slot buttons whose BoosterID matches, or null when none does.
    /// The extra-moves button is not among the three, so D_EXTRA_MOVE finds no slot unless a slot
    /// holds that ID.
    /// </summary>
    private GameObject GetBonusButtonByID(int BonusID)
    {
        GameObject BtnBonus1 = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBooster1#").gameObject;
        GameObject BtnBonus2 = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBooster2#").gameObject;
        GameObject BtnBonus3 = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBooster3#").gameObject;

        BoosterData _Bonus1 = BtnBonus1.GetComponent<BoosterData>();
        BoosterData _Bonus2 = BtnBonus2.GetComponent<BoosterData>();
        BoosterData _Bonus3 = BtnBonus3.GetComponent<BoosterData>();

        if (_Bonus1.BoosterID == BonusID) return BtnBonus1;
        if (_Bonus2.BoosterID == BonusID) return BtnBonus2;
        if (_Bonus3.BoosterID == BonusID) return BtnBonus3;

        return null;
    }

    /// <summary>
    /// Arms a booster on the board. A null uiItem returns before anything happens. The slot is
    /// dimmed into armed mode only if one of the three slots holds this ID, but the board is told
    /// to apply the booster either way.
    /// </summary>
    public void useBooster(int BoosterID,tk2dUIItem uiItem)
    {
        if (uiItem == null) return;
        
        Audio.PlaySoundClip("SoundClick");

        GameObject BonusButton = GetBonusButtonByID(BoosterID);
        if (BonusButton != null)
        {
            SelectedBoosterItem = BonusButton.GetComponent<tk2dUIItem>();
            DisableAllButSelectedBonusItem();
        }
        
        WinBonus.SetActive(true);
        _boardScript.setBonus(BoosterID,uiItem);

    }

    /// <summary>
    /// Restores the in-game status bar and resumes only if the game is still paused, so a win or
    /// fail state reached meanwhile is kept.
    /// </summary>
    private void OnBuyBonusWinHidden()
    {
        StatusBarPaused.SetActive(false);
        StatusBarIngame.SetActive(true);
        if (GameState == STATE_PAUSED) ResumeAfterPause();
    }

    /// <summary>
    /// Applies a purchase. Extra moves add 5 moves, or reset a timed level's clock to 10, and count
    /// as a continue. Any other booster is armed and logged as purchased. Both paths then restore
    /// the bars, refresh gold and slots, and close the last-chance window if it is open.
    /// </summary>
    private void OnBoosterBought(BoosterData boosterData)
    {
        int BoosterID = boosterData.BoosterID;
		
		GameObject _myBonusButton = GetBonusButtonByID(BoosterID);
		tk2dUIItem _clickedUIItem = null;
		
		if (_myBonusButton != null) {
			_clickedUIItem = _myBonusButton.GetComponent<tk2dUIItem>();
		}
                
        if (BoosterID == BoosterData.D_EXTRA_MOVE) { //Extra Moves
            if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
            {                
                // Timed levels restart the clock from 10 and put the board back to state 0 so play
                // continues.
                ScoreBoardTimer.GetComponent<TimedObjective>().Value = 10;
                ScoreBoardTimer.GetComponent<TimedObjective>().RestartTimer();
                ScoreBoardTimer.GetComponent<TimedObjective>().StartTimer();
                _boardScript._iActualState = 0;
            } else {
                pGameData.ActualMoves += 5;
                UpdateMovesText(pGameData.ActualMoves);
                _boardScript.updateBuyMoves();
            }
            AnalyticsContinueUsed = true;
            
            // The slot item found above is null when no slot holds the extra-moves ID, and
            // useBooster then returns at once.
            useBooster(BoosterID, _clickedUIItem);
            
            ExtraMovesAlreadyBought = true;
        } else {
            useBooster(BoosterID, _clickedUIItem);
            
            //Analytics
            string _sBoosterTypeName = BoosterData.GetBoosterTypeName(BoosterID);
            Analytics.getSingleton().ModifyProfileProperty("add", "PowersPurchased", 1);
            Analytics.getSingleton().ModifyProfileProperty("add", "Powers[" + _sBoosterTypeName + "]Purchased", 1);
            
            Analytics.getSingleton().LogPowerPurchased(BoosterID, pGameData.AnalyticsBoughtGoldToActivate, boosterData.GetBoosterPrice(), pGameData.AnalyticsPowerUpAccess);            
        }
		OnBuyBonusWinHidden();
		UpdatePlayerGoldLabel();
        UpdateLevelBonuses(pGameData.ActualLevel);

        if (WinLevelLastChance.activeSelf)
            HideLevelLastChance();
    }

    /// Plays a rewarded video ad that grants extra moves or extra time
    public void PlayVideoAd()
    {
        // Does nothing when no ad component exists in the scene. The result arrives in
        // OnUnityAdsFinished.
        UnityAdss unityAds = (UnityAdss)FindObjectOfType(typeof(UnityAdss));
        if (unityAds != null)
            unityAds.showUnityAds(OnUnityAdsFinished, "onWinLastChance");
    }

    /// <summary>
    /// Same guard and fade pattern as the locked bubble, but with a 2.5-second hold and a different
    /// text. It also brings StatusBarGirl to z -10 for the duration.
    /// </summary>
    public void ButtonShowWatchEntireAdBubble()
    {
        if (SprLockedBonusBubble.activeSelf) return;

        if (SprLockedBonusBubble.animation.isPlaying) return;

        SprLockedBonusBubble.SetActive(true);
        SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeIn");
        SprLockedBonusBubble.GetComponent<PostponedAnimation>().PlanAnimation(2.5f, "bonusLockedBubbleFadeOut");
        
        EasyFontTextMesh LblLockedBonusBubble = GameObject.Find("LblLockedBonusBubble#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblLockedBonusBubble, 82, 21);

        //Problem in iPhone4 where SprLockedBonusBubble is not hidden
        GameObject StatusBarGirl = GameObject.Find("StatusBarGirl").gameObject;
        StatusBarGirl.transform.localPosition = new Vector3(StatusBarGirl.transform.localPosition.x, 
            StatusBarGirl.transform.localPosition.y,
            -10);
        // The coroutine waits the same 2.5 seconds as the bubble's planned fade-out before
        // restoring the depth.
        StartCoroutine("ResetStatusBarGirlPosition");
    }

    /// <summary>
    /// Returns StatusBarGirl to its resting depth of -0.5 after the watch-ad bubble has faded.
    /// </summary>
    IEnumerator ResetStatusBarGirlPosition() {
        yield return new WaitForSeconds(2.5f);
        GameObject StatusBarGirl = GameObject.Find("StatusBarGirl").gameObject;
        StatusBarGirl.transform.localPosition = new Vector3(StatusBarGirl.transform.localPosition.x,
            StatusBarGirl.transform.localPosition.y, -0.5f);
    }

    /// <summary>
    /// Grants a bought continue without going through the booster events: 5 more moves, or a clock
    /// reset to 10 on timed levels. It marks the continue as used and closes the last-chance window
    /// if it is open.
    /// </summary>
    public void ExtraMovesPurchased() {
        //Analytics
        int BoosterID = BoosterData.D_EXTRA_MOVE;
        string _sBoosterTypeName = BoosterData.GetBoosterTypeName(BoosterID);

        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            ScoreBoardTimer.GetComponent<TimedObjective>().Value = 10;
            ScoreBoardTimer.GetComponent<TimedObjective>().RestartTimer();
            ScoreBoardTimer.GetComponent<TimedObjective>().StartTimer();
            _boardScript._iActualState = 0;
        }
        else
        {
            pGameData.ActualMoves += 5;
            UpdateMovesText(pGameData.ActualMoves);
            _boardScript.updateBuyMoves();
        }
        AnalyticsContinueUsed = true;

        ExtraMovesAlreadyBought = true;
        
        if (WinLevelLastChance.activeSelf)
            HideLevelLastChance();
    }

    /// <summary>
    /// A skipped ad is logged and the player is told to watch the whole ad, with no reward. A
    /// finished ad grants a smaller continue than a purchase: 3 moves, or a clock value of 5 on
    /// timed levels. Any other result does nothing.
    /// </summary>
    void OnUnityAdsFinished(UnityEngine.Advertisements.ShowResult result)
    {
        //Analytics
        int BoosterID = BoosterData.D_EXTRA_MOVE;
        string _sBoosterTypeName = BoosterData.GetBoosterTypeName(BoosterID);
        if (result == UnityEngine.Advertisements.ShowResult.Skipped)
        {
            Analytics.getSingleton().LogRewardVideoSkipped(_sBoosterTypeName);
            ButtonShowWatchEntireAdBubble();
        }
        else if (result == UnityEngine.Advertisements.ShowResult.Finished)
        {
            if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
            {
                ScoreBoardTimer.GetComponent<TimedObjective>().Value = 5;
                ScoreBoardTimer.GetComponent<TimedObjective>().RestartTimer();
                ScoreBoardTimer.GetComponent<TimedObjective>().StartTimer();
                _boardScript._iActualState = 0;
            }
            else
            {
                pGameData.ActualMoves += 3;
                UpdateMovesText(pGameData.ActualMoves);
                _boardScript.updateBuyMoves();
            }
            AnalyticsContinueUsed = true;

            ExtraMovesAlreadyBought = true;

            Analytics.getSingleton().LogRewardVideoWatched(_sBoosterTypeName);
            
            if (WinLevelLastChance.activeSelf)
                HideLevelLastChance();
        }
    }

    /// <summary>
    /// Only raises the stored score. The on-screen count catches up in Update through
    /// UpdateDisplayedScore.
    /// </summary>
    public void IncScore(int Inc)
    {
        pGameData.ActualScore += Inc;
    }

    public void DecBlock(int Dec)
    {
        pGameData.ActualBlocks -= Dec;
    }

    /// <summary>
    /// Opens the options window as a pause, unless the goal window, the options window itself or a
    /// tutorial is showing. It then stops a timed level's clock.
    /// </summary>
    public void ButtonShowOptionsWindowIngamePaused()
    {
        //Avoid showing paused window if LevelGoalWindow is shown
        if (WinLevelGoal.activeSelf) return;
        if (WinOptionsIngame.activeSelf) return;

        //Avoid showing paused window if tutorial is active
        if (_boardScript.isTutorialShow()) return;

        ((WinOptionsIngameController)WinOptionsIngame.GetComponent("WinOptionsIngameController")).Show(this, true);
        GameState = STATE_PAUSED;

        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            GameObject.Find("ScoreBoardTimer").GetComponent<TimedObjective>().StopTimer();
        }
    }
	
	/// <summary>
	/// Same as the paused variant but without the goal-window and already-open checks.
	/// </summary>
	public void ButtonShowOptionsWindowIngame()
	{
        //Avoid showing paused window if tutorial is active
        if (_boardScript.isTutorialShow()) return;

		((WinOptionsIngameController)WinOptionsIngame.GetComponent("WinOptionsIngameController")).Show(this,true);
        GameState = STATE_PAUSED;

        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            GameObject.Find("ScoreBoardTimer").GetComponent<TimedObjective>().StopTimer();
        }
	}

    /// <summary>
    /// ResumeAfterPause restarts a timed level's clock, so every path that closes a pause window
    /// should go through it.
    /// </summary>
    public void ButtonHideOptionsWindow()
    {
		((WinOptionsIngameController)WinOptionsIngame.GetComponent("WinOptionsIngameController")).Hide();
        ResumeAfterPause();
    }

    public void ButtonShowWinLoseLife()
    {
        ((WinLoseLifeController)WinLoseLife.GetComponent("WinLoseLifeController")).Show(this);
    }

    public void ButtonHideWinLoseLife()
    {
        ((WinLoseLifeController)WinLoseLife.GetComponent("WinLoseLifeController")).Hide();
    }

    public void ButtonKeepPlaying()
    {
        ((WinLoseLifeController)WinLoseLife.GetComponent("WinLoseLifeController")).Hide();
		((WinOptionsIngameController)WinOptionsIngame.GetComponent("WinOptionsIngameController")).Hide();
        ResumeAfterPause();
    }

    /// <summary>
    /// Sets playing and restarts the clock on timed levels. It does not check which windows are
    /// still open.
    /// </summary>
    public void ResumeAfterPause()
    {        
        GameState = STATE_PLAYING;

        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            GameObject.Find("ScoreBoardTimer").GetComponent<TimedObjective>().StartTimer();
        }
    }

    /// <summary>
    /// Quitting from the menus closes the lose-life and options windows and records a fail with
    /// playerQuit true, which passes -1 as the mode to the fail window.
    /// </summary>
    public void ButtonYesQuit()
    {
        ((WinLoseLifeController)WinLoseLife.GetComponent("WinLoseLifeController")).Hide();
        if (WinOptionsIngame != null)
        {
            ((WinOptionsIngameController)WinOptionsIngame.GetComponent("WinOptionsIngameController")).Hide();
        }

        ShowLevelFail(true);//player stands up and quits the game

        Analytics.getSingleton().LogGameQuit();
    }

    /// <summary>
    /// Runs once the goal window's transition ends (ShowLevelGoal sets it as the callback, and it
    /// clears it). It slides the character down, logs a game-play event and requests the
    /// level-start ad placement.
    /// </summary>
    public void OnLevelGoalShown() {
        SprGirlSliding.GetComponent<GirlSliding>().SlideDown();
		CallbackTransformFinish = null;
        // The logged flag is true for a level with no stars and a stored score of at least 3.
        // ShowLevelFail raises a stored score below 5 to 5.
        int _iScore = pGameData.GetLevelScore(pGameData.ActualLevel, pGameData.player_uid);
        int _iStars = LevelData.GetLevelStars(pGameData.ActualLevel, _iScore,pGameData.ActualLevelIsBonus);

        Analytics.getSingleton().LogGamePlay(pGameData.ActualLevel, 
            _iStars == 0 && _iScore >= 3,
            AnalyticsContinueUsed);

        ChartboostAds.ShowAd("onLevelStart");
    }

    /// <summary>
    /// Opens the goal window and pauses. The in-game bar is shown and the paused bar hidden, and a
    /// timed level's clock is stopped until HideLevelGoal resumes.
    /// </summary>
    public void ShowLevelGoal()
    {

		CallbackTransformFinish = OnLevelGoalShown;

        StatusBarPaused.SetActive(false);
        StatusBarIngame.SetActive(true);
        ((WinLevelGoalController)WinLevelGoal.GetComponent(typeof(WinLevelGoalController))).Show(this);

        GameState = STATE_PAUSED;

        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            GameObject.Find("ScoreBoardTimer").GetComponent<TimedObjective>().StopTimer();
        }

        ChartboostAds.ShowAd("onLevelObjective");
    }

    /// <summary>
    /// Starts play: closes the goal window, resumes, slides the progress stars to their thresholds
    /// and resets the board state. On the counted retry it immediately opens the booster offer for
    /// slot 1, which pauses again.
    /// </summary>
    public void HideLevelGoal()
    {
        SprGirlSliding.GetComponent<GirlSliding>().SlideUp();

        ((WinLevelGoalController)WinLevelGoal.GetComponent(typeof(WinLevelGoalController))).Hide();
        ResumeAfterPause();

        ProgressStar1.GetComponent<MoveSprite>().Enable();
        ProgressStar2.GetComponent<MoveSprite>().Enable();
        ProgressStar3.GetComponent<MoveSprite>().Enable();

        BoardScript._bShowTutorial = true;
        _boardScript._iActualState = 0;
        // The equality test means the offer fires on exactly the third counted retry. The count is
        // then zeroed, so the next offer needs three more retries.
        if (CountOfRetries == NextOfferOnCountOfRetries) {
            CountOfRetries = 0;
            tk2dUIItem clickedUIItem = Util.FindChildRecursively(StatusBarIngame.transform, "BtnBooster1#").gameObject.GetComponent<tk2dUIItem>();
            ButtonShowBuyBoosterWindow(clickedUIItem, true);
        }
        _boardScript._iActualState = 0;
    }

    private int NextOfferOnCountOfRetries = 3;

    /// <summary>
    /// Decides between a continue offer and failure. Escape levels, levels below the remote
    /// "FirstLevelForLastChance" (default 10) and attempts that already used a continue go straight
    /// to the fail window. Offline play always shows variant A. The player argument is not read.
    /// </summary>
    public void ShowLevelLastChance(bool player)
    {
        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_ESCAPE)
        {
            ShowLevelFail(false);
            return;
        }        
        
        if (pGameData.ActualLevel < pGameData.GetRemoteParam("FirstLevelForLastChance", 10))
        {
            ShowLevelFail(false);
            return;
        }

        //If we have shown to player last chance window for extra moves already, just ignore it
        if (ExtraMovesAlreadyBought == false)
        {
            if (Util.AreWeOnline() == false) {
                ((WinLevelLastChanceController)WinLevelLastChanceA.GetComponent(typeof(WinLevelLastChanceController))).Show(this);
            } else {
                ((WinLevelLastChanceController)WinLevelLastChance.GetComponent(typeof(WinLevelLastChanceController))).Show(this);
            }             
            GameState = STATE_PAUSED;
        }
        else
        {
            ShowLevelFail(false);
        }
    }

    /// <summary>
    /// Closes the chosen last-chance variant and sets playing. It does not restart a timed level's
    /// clock; the continue paths that call it restart the clock themselves.
    /// </summary>
    public void HideLevelLastChance()
    {
        ((WinLevelLastChanceController)WinLevelLastChance.GetComponent(typeof(WinLevelLastChanceController))).Hide();
        GameState = STATE_PLAYING;
    }

    /// <summary>
    /// Records a win: sets the level title, unlocks achievements, updates the best score, shows the
    /// win window, stops music, logs the result and requests the level-end ad.
    /// </summary>
    public void ShowLevelWin()
    {
        LblLevelWin.Text = Texts.getText(10) + " " + pGameData.ActualLevel;

        // Star count from the best score before this attempt, used to detect a first 3-star
        // finish.
        int levelStars = LevelData.GetLevelStars(pGameData.ActualLevel, pGameData.ActualLevelMaxScore, pGameData.ActualLevelIsBonus);

        if (pGameData.ActualLevel >= 20)
        {
            AchievementsData.getSingleton().unlockAtchievement(AchievementsData.getSingleton().getAtchievementsID(9));
        }

        int gameStars = LevelData.GetLevelStars(pGameData.ActualLevel, pGameData.ActualScore, pGameData.ActualLevelIsBonus);

        // Achievement progress counts only the first time the level reaches 3 stars. Repeating a
        // 3-star finish adds nothing.
        if (gameStars == 3 && levelStars < 3)
        {
            AchievementsData.getSingleton().incrementAtchievement(AchievementsData.getSingleton().getAtchievementsID(6), 1);
            AchievementsData.getSingleton().unlockAtchievement(AchievementsData.getSingleton().getAtchievementsID(7));
        }

        bool IsHighScore = false;

        // One held extra-moves item is used up per win, if any are owned.
        if (pGameData.GetInventoryItemCount(BoosterData.D_EXTRA_MOVE) > 0)
        {
            pGameData.UpdateInventoryItemCount(BoosterData.D_EXTRA_MOVE, -1);
        }

        // Only a strictly higher score becomes the new best and is flagged as a high score to the
        // win window.
        if (pGameData.ActualScore > pGameData.ActualLevelMaxScore)
        {
            pGameData.ActualLevelMaxScore = pGameData.ActualScore;
            IsHighScore = true;
        }

        if (pGameData.SoundsEnabled)
        {
            GameObject.Find("SndCountingPoints").GetComponent<AudioSource>().enabled = true;
        }
		((WinLevelWinController)WinLevelWin.GetComponent(typeof(WinLevelWinController))).Show(this, pGameData.ActualLevel, pGameData.ActualLevelMaxScore, IsHighScore);

        Audio.StopMusic();

        GameState = STATE_LEVEL_WIN;

        // Reported moves are the base allowance plus extra moves minus UsedMoves, and 0 for timed
        // levels. For example, 25 plus 5 with UsedMoves 12 reports 18.
        int usedMovesTotal = LevelData.GetMoves(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) + pGameData.GetExtraMoves() - AnalyticsMovesUsed;
        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            usedMovesTotal = 0;
        }
        
        // Bonus levels are reported offset by 10000, so bonus level 12 is logged as 10012.
        Analytics.getSingleton().LogGameResult(pGameData.ActualLevel + (pGameData.ActualLevelIsBonus ? 10000 : 0),
            true,
            AnalyticsContinueUsed,
            AnalyticsIngamePowersByItemUsed,
            pGameData.ActualScore,
            usedMovesTotal,
            LevelData.GetLevelStars(pGameData.ActualLevel, pGameData.ActualScore, pGameData.ActualLevelIsBonus),
            GetPercOfCompletion()
			);

        ChartboostAds.ShowAd("onLevelEnd");
    }

    /// <summary>
    /// Estimates level progress as a percentage capped at 100. Score-only modes use score over the
    /// 1-star score. The other modes weight the goal progress at 50 percent and the capped score
    /// share at 50 percent. Fall splits its half evenly between the two item kinds.
    /// </summary>
    private float GetPercOfCompletion() {
        float completionPercentage = 0f;
        float remainderPercentage = 0f;
        float blocksLeft = LevelData.GetBlocks(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);
        float escobjLeft = LevelData.GetEscOrFallObj(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);
        float eggsFallLeft = LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);
        float milkbottlesFallLeft = LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus);
        int score = pGameData.ActualScore;
        int targetscore = LevelData.GetScoreForStars(pGameData.ActualLevel, 1, pGameData.ActualLevelIsBonus);


        switch (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)) {
            case LevelData.MODE_NORMAL:
            case LevelData.MODE_TIME:
                // Score-only modes are not capped before the final clamp. For example, 1500
                // against a 1-star score of 1000 gives 1.5, which the final clamp turns into 100.
                completionPercentage = (float)score/(float)targetscore;
                break;
            case LevelData.MODE_BLOCK:
                // For example, 20 blocks with 5 left give 15/20 × 0.5 = 0.375. A score of 800
                // against 1000 adds 0.8 × 0.5 = 0.4, so 77.5 percent is reported.
                completionPercentage = (blocksLeft - pGameData.ActualBlocks) / blocksLeft * 0.5f;
                remainderPercentage = (float)score / (float)targetscore;
                if (remainderPercentage > 1f) {
                    remainderPercentage = 1f;
                }
                completionPercentage += remainderPercentage * 0.5f;
                break;
            case LevelData.MODE_ESCAPE:
                completionPercentage = (escobjLeft - pGameData.ActualEscaper) / escobjLeft * 0.5f;
                remainderPercentage = (float)score / (float)targetscore;
                if (remainderPercentage > 1f) {
                    remainderPercentage = 1f;
                }
                completionPercentage += remainderPercentage * 0.5f;
                break;
            case LevelData.MODE_FALL:
                completionPercentage = (eggsFallLeft - pGameData.ActualFallCroissant) / eggsFallLeft * 0.25f;
                completionPercentage += (milkbottlesFallLeft - pGameData.ActualFallSandwich) / milkbottlesFallLeft * 0.25f;
                remainderPercentage = (float)score / (float)targetscore;
                if (remainderPercentage > 1f) {
                    remainderPercentage = 1f;
                }
                completionPercentage += remainderPercentage * 0.5f;
                break;
        }

        if (completionPercentage > 1f) {
            completionPercentage = 1f;
        }

        return (completionPercentage*100f);
    }

    /// <summary>
    /// Records a fail: notifies GameData, shows the fail window (mode -1 when the player quit),
    /// guarantees a stored score of at least 5, plays the fail music, sets STATE_LEVEL_FAIL, logs
    /// the result and requests the level-end ad.
    /// </summary>
    public void ShowLevelFail(bool playerQuit)
    {
        pGameData.LevelFailed(pGameData.ActualLevel);
        ((WinLevelFailedController)WinLevelFailed.GetComponent(typeof(WinLevelFailedController))).Show(this, playerQuit?
            -1:   
            LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus), 
            pGameData.ActualLevel);
        // Stored scores below 5 are raised to 5.
        if (pGameData.GetLevelScore(pGameData.ActualLevel, pGameData.player_uid) < 5) {
            pGameData.SetLevelScore(pGameData.ActualLevel, pGameData.player_uid, 5, false);
        }

        Audio.StopMusic();
        Audio.PlayMusic("levelFail", false);
        GameState = STATE_LEVEL_FAIL;

        int usedMovesTotal = LevelData.GetMoves(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) + pGameData.GetExtraMoves() - AnalyticsMovesUsed;
        if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
        {
            usedMovesTotal = 0;
        }
        
        Analytics.getSingleton().LogGameResult(pGameData.ActualLevel + (pGameData.ActualLevelIsBonus ? 10000 : 0),
            false,
            AnalyticsContinueUsed,
            AnalyticsIngamePowersByItemUsed,
            pGameData.ActualScore,
            usedMovesTotal,
            LevelData.GetLevelStars(pGameData.ActualLevel, pGameData.ActualScore, pGameData.ActualLevelIsBonus),
            GetPercOfCompletion()
            );

        ChartboostAds.ShowAd("onLevelEnd");
    }

    /// <summary>
    /// A negative GetMaxLives selects the first-time lives window with its extra arguments;
    /// otherwise the A/B window chosen in Awake opens.
    /// </summary>
    public void ShowWinMoreLives() {
        if (pGameData.GetMaxLives() < 0) {
            ((WinLivesController)WinLivesFirstTime.GetComponent(typeof(WinLivesController))).Show(this, "GetMoreLivesIngame", true, 65);
            return;
        }

        ((WinLivesController)WinLives.GetComponent(typeof(WinLivesController))).Show(this, "GetMoreLivesIngame");
    }

    /// <summary>
    /// Closes whichever lives window is open, checking the first-time window first.
    /// </summary>
    public void HideWinMoreLives() {
        if (WinLivesFirstTime.activeSelf == true) {
            ((WinLivesController)WinLivesFirstTime.GetComponent(typeof(WinLivesController))).Hide();
        }
        else {
            ((WinLivesController)WinLives.GetComponent(typeof(WinLivesController))).Hide();
        }
    }

    /// <summary>
    /// Leaves for the map. A failed attempt's score is zeroed first, pending requests are loaded,
    /// the sync handlers are detached, a sync starts and the loading screen shows with the scene
    /// names set.
    /// </summary>
    public void BackToMap()
    {
        if (GameState == STATE_LEVEL_FAIL) {
            pGameData.ActualScore = 0;
        }

        if (GirlHappyObj != null)
        {
            GirlHappyObj.SetActive(false);
        }

        pGameData.LoadNewRequests();
        GameData.EventSyncSuccess -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure -= OnGameDataSyncFailed;

        pGameData.Synchronize();

        LoadingScript.PrevLevelName = "SceneGame";
        LoadingScript.LevelName = "SceneMap";

        _LoadingScreen.Show();
    }

    /// <summary>
    /// Same exit as BackToMap, without zeroing the score, and always returns true.
    /// </summary>
    public bool ButtonBackToMapWinLvl()
    {
        if (GirlHappyObj != null)
        {
            GirlHappyObj.SetActive(false);
        }

        pGameData.LoadNewRequests();
        GameData.EventSyncSuccess -= OnGameDataSyncSuccess;
        GameData.EventSyncFailure -= OnGameDataSyncFailed;

        pGameData.Synchronize();

        LoadingScript.PrevLevelName = "SceneGame";
        LoadingScript.LevelName = "SceneMap";

        _LoadingScreen.Show();

        return true;
    }

    /// <summary>
    /// Restarts the level only if the player has lives. It closes the result window, restarts a
    /// timed level's clock, resets the board and level, and reopens the goal window. With no lives
    /// it opens the lives window instead.
    /// </summary>
    public void RetryLevel()
    {
		if ((pGameData.GetPlayerLives()>0)) {
            if (WinLevelFailed.activeSelf) {
                ((WinLevelFailedController)WinLevelFailed.GetComponent(typeof(WinLevelFailedController))).Hide();
            }
            // Retrying from a win zeroes the count first, so the increment below makes that retry
            // count as 1.
            if (WinLevelWin.activeSelf) {
                CountOfRetries = 0;
                ((WinLevelWinController)WinLevelWin.GetComponent(typeof(WinLevelWinController))).Hide();
            }

            if (LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == LevelData.MODE_TIME)
            {
                TimedObjective ti = GameObject.Find("ScoreBoardTimer").GetComponent<TimedObjective>();

                if (ti != null)
                {
                    ti.RestartTimer();
                    ti.StartTimer();
                }
            }

            // The board is restarted before InitActualLevel, which then reads the board's row
            // count for the forced layout.
            _boardScript.restartLevel();
            InitActualLevel();
            ShowLevelGoal();

            // Counted after ShowLevelGoal. HideLevelGoal compares the new count when the player
            // closes the goal window.
            CountOfRetries++;
        } else {
            ShowWinMoreLives();
        }
    }

    /// <summary>
    /// Starts the looping game music when music is enabled and silences it otherwise.
    /// </summary>
    void ToggleMusic()
    {
        if (GameData.getSingleton().MusicEnabled == true)
        {
            Audio.PlayMusic("MusicGame", true);
        }
        else{
            Audio.StopMusic();
        }
    }
	
	public void ButtonShowGoldWindow(tk2dUIItem clickedUIItem = null)
	{
		((WinGoldController)WinGold.GetComponent(typeof(WinGoldController))).Show(this, "ingame_goldButton");
	}
	
	/// <summary>
	/// After gold is added, plays the coin sound, refreshes the label and calls the gold-window
	/// hide hook, which only logs.
	/// </summary>
	public void OnGameDataGoldChanged(int Inc)
	{
        Util.WriteLog("SceneControllerMap.OnGameDataGoldChanged()");

		Audio.PlaySoundClip("SoundCoins");
		UpdatePlayerGoldLabel();
		ButtonHideGoldWindow();
	}
	
	public void ButtonHideGoldWindow()
	{
        Util.WriteLog("SceneControllerMap.ButtonHideGoldWindow()");
	}

    /// <summary>
    /// Gives up at the last chance. The last-chance window is hidden first, which sets playing, and
    /// the fail then sets STATE_LEVEL_FAIL, so the final state is the fail. The sync handlers are
    /// subscribed again before the sync starts.
    /// </summary>
    public void ButtonReallyQuit()
    {
        HideLevelLastChance();
        ShowLevelFail(false);//player loses its last chance and surrenders
        GameData.EventSyncSuccess += OnGameDataSyncSuccess;
        GameData.EventSyncFailure += OnGameDataSyncFailed;
        pGameData.Synchronize();
    }
    
    public void ButtonShowLanguage()
	{
		((WinLanguageController)WinLanguage.GetComponent(typeof(WinLanguageController))).Show(this);
	}

    public void ButtonHideLanguage()
    {
        ((WinLanguageController)WinLanguage.GetComponent(typeof(WinLanguageController))).Hide();
    }

	public void PlaySound(string SndClip) {
		Audio.PlaySoundClip(SndClip);
	}

    public void InviteMoreFriends() {
        SocialWrapper.getSingleton().InviteFriends(Texts.getText(223), Texts.getText(222));
    }

    /// <summary>
    /// Replays the shared target-icon animation on every active icon in the list and skips inactive
    /// ones.
    /// </summary>
    void playIconAimation(ArrayList _icons) {
        for (int i = 0; i < _icons.Count; i++) {
            GameObject tempObject = _icons[i] as GameObject;
            if (tempObject.activeSelf == true) {
                tempObject.animation.Play(AnimationController.getAnimationName(AnimationController._TARGET_ICON_ANIMATION));
            }                       
        }
    }

    /// <summary>
    /// Seconds left before the next idle pulse of the target icons.
    /// </summary>
    float animationTimer = 5f;

    /// <summary>
    /// Counts down by frame time while at 0 or above. Once below 0 it pulses the icons and resets
    /// to 5, so the pulse repeats about every 5 seconds of play.
    /// </summary>
    void iconAnimationTimer() {
        if (animationTimer >= 0) {
            animationTimer -= UnityEngine.Time.deltaTime;
            return;
        }

        playIconAimation(animationIcons);

        resetIconAnimationTimer();
    }

    void resetIconAnimationTimer() {
        animationTimer = 5f;
    }

    /// <summary>
    /// In locale test mode, each back press steps through the windows instead. Otherwise the key is
    /// ignored during a tutorial or outside play, cancels an armed booster, and otherwise opens the
    /// pause window.
    /// </summary>
    public override void BackKeyPressed() {
        
        if (tk2dUIMyBaseController.TestingLocales == true) {
            CycleAllWindows();
            return;
        }

        Util.WriteLog("SceneControllerGame.BackKeyPressed()");
        //Avoid showing paused window if tutorial is active
        if (_boardScript.isTutorialShow()) return;

        if (GameState != SceneControllerGame.STATE_PLAYING) {
            return;
        }        
        //If we are using a booster (we have clicked on a Booster), just cancel it
        if (SelectedBoosterItem != null)
        {
            // Cancelling takes priority over pausing, so the first back press releases the booster
            // and a second one opens the pause menu.
            EnableAllAfterBoosterItemUsed();
            return;
        }

        this.ButtonShowOptionsWindowIngamePaused();
    }

    /// <summary>
    /// Position in the locale test cycle, from 0 to 12.
    /// </summary>
    int wincounter = 0;

    /// <summary>
    /// Shows one window per call for inspecting layouts. Steps 1 and 3 show nothing. The win steps
    /// set the score to 10000, and the fail steps use level 10 with each mode in turn.
    /// </summary>
    void CycleAllWindows() {
        if (wincounter == 0) {
            ((WinOptionsIngameController)WinOptionsIngame.GetComponent(typeof(WinOptionsIngameController))).Show(this, true);
        }
        if (wincounter == 2) {
            ((WinLoseLifeController)WinLoseLife.GetComponent(typeof(WinLoseLifeController))).Show(this);
        }

        if (wincounter == 4) {
            pGameData.ActualScore = 10000;
            ((WinLevelWinController)WinLevelWin.GetComponent(typeof(WinLevelWinController))).Show(this, pGameData.ActualLevel, 10000, false);
        }

        if (wincounter == 5) {
            pGameData.ActualScore = 10000;
            ((WinLevelWinController)WinLevelWin.GetComponent(typeof(WinLevelWinController))).Show(this, pGameData.ActualLevel, 10000, true);
        }

        if (wincounter == 6) {
            ((WinLevelFailedController)WinLevelFailed.GetComponent(typeof(WinLevelFailedController))).Show(this,
            LevelData.MODE_NORMAL,
            10);
        }

        if (wincounter == 7) {
            ((WinLevelFailedController)WinLevelFailed.GetComponent(typeof(WinLevelFailedController))).Show(this,
            LevelData.MODE_FALL,
            10);
        }

        if (wincounter == 8) {
            ((WinLevelFailedController)WinLevelFailed.GetComponent(typeof(WinLevelFailedController))).Show(this,
            LevelData.MODE_TIME,
            10);
        }
		
		if (wincounter == 9) {
            ((WinLevelFailedController)WinLevelFailed.GetComponent(typeof(WinLevelFailedController))).Show(this,
            LevelData.MODE_BLOCK,
            10);
        }
		
		if (wincounter == 10) {
            ((WinLevelFailedController)WinLevelFailed.GetComponent(typeof(WinLevelFailedController))).Show(this,
            LevelData.MODE_ESCAPE,
            10);
        }

        if (wincounter == 11) {
            ((WinLevelLastChanceController)WinLevelLastChanceA.GetComponent(typeof(WinLevelLastChanceController))).Show(this);
        }

        if (wincounter == 12) {
            ((WinLevelLastChanceController)WinLevelLastChanceB.GetComponent(typeof(WinLevelLastChanceController))).Show(this);
        }

        // Wraps from 13 back to 0, so the cycle repeats every 13 presses.
        wincounter++;
        if (wincounter == 13) {
            wincounter = 0;
        }
    }
}
