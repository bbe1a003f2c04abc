using System.Linq;
using System.Reflection;
using UnityEngine;

// The scene builders: each makes its scene's controller and the structure the code walks but never finds by name;
// everything the code finds by name is a placeholder that the engine stand-in makes on demand.
public static class Scenes
{
	/// <summary>
	/// The builders below make each of these types: the menu's controller in BuildMenu, the map's
	/// controller and WinLevelController in BuildMap, the game's controller and BoardScript in
	/// BuildGame.
	/// </summary>
	public static void Register()
	{
		EngineHost.BuiltOnly.Add(typeof(SceneControllerMenu));
		EngineHost.BuiltOnly.Add(typeof(SceneControllerMap));
		EngineHost.BuiltOnly.Add(typeof(SceneControllerGame));
		EngineHost.BuiltOnly.Add(typeof(BoardScript));
		EngineHost.BuiltOnly.Add(typeof(WinLevelController));
		EngineHost.RegisterScene("SceneMenu", BuildMenu);
		EngineHost.RegisterScene("SceneMap", BuildMap);
		EngineHost.RegisterScene("SceneGame", BuildGame);
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		// Without a parent the object sits at the root of the scene.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static void BuildMenu()
	{
		Make<HideLoadingScene>("LoadingScene");
		Transform sounds = new GameObject("7.Sounds#").transform;
		Make<AudioSource>("SoundClick", sounds);
		Make<AudioSource>("MusicMenu", sounds);
		// each window's labels are inside it (they close with it)
		GameObject info = Make<WinInfoController>("WinInfo#").gameObject;
		Children(info.transform, "LblInfoTitle#", "LblTermsOfService#", "LblPrivacy#");
		GameObject language = Make<WinLanguageController>("WinLanguage#").gameObject;
		WinOptionsMenuController options = Make<WinOptionsMenuController>("WinOptionsMenu#");
		options.WinInfo = info;
		options.WinLanguage = language;
		Children(options.transform, "LblOptionsTitle#", "LblOptionsSounds#", "LblOptionsMusic#", "LblOptionsLanguage#", "LblOptionsInfo#", "LblOptionsConnect#");
		Children(Make<WinQuitGameController>("WinQuitGame#").transform, "LblQuitGameTitle#", "LblYesQuit#", "LblKeepPlaying#");
		// The controller is made last, after the windows and labels above.
		Make<SceneControllerMenu>("SceneController");
	}

	static void BuildMap()
	{
		SceneControllerMap map = Make<SceneControllerMap>("SceneController");
		// The root of the waypoint sets; ActiveObject reads the sets from it.
		map.WayPoints = new GameObject("WayPoints");
		// levels 1 to LevelData.MaxLevel (141: the last waypoint has no level file and opens WinMaxLevelReached), 20 a set
		FieldInfo level = typeof(WayPointAttribs).GetField("_level", BindingFlags.Instance | BindingFlags.NonPublic);
		// One set per 20 levels, rounded up: with MaxLevel 141 this makes eight sets, the last
		// holding only level 141.
		for (int set = 0; set * 20 < LevelData.MaxLevel; set++)
		{
			WayPointSetAttribs attribs = Make<WayPointSetAttribs>("WayPointSet" + (set + 1), map.WayPoints.transform);
			// The third set (set 2) has Offset 40 and levels 41 to 60.
			attribs.Offset = set * 20;
			for (int i = 1; i <= 20 && attribs.Offset + i <= LevelData.MaxLevel; i++)
			{
				WayPointAttribs waypoint = Make<WayPointAttribs>("WayPoint" + i, attribs.transform);
				waypoint.TotalLevel = attribs.Offset + i;
				// _level counts within the set (1 to 20), TotalLevel across the map: level 45 has
				// _level 5.
				level.SetValue(waypoint, i);
				// Waypoints sit 100 apart by total level, so level 45 is at y 4500.
				waypoint.transform.localPosition = new Vector3(0, waypoint.TotalLevel * 100, 0);
				// its children: the button (its inspector field and the child the map finds by name), the avatars' places,
				// and the lock on the first waypoint of each episode but the first
				Transform t = waypoint.transform;
				waypoint.PointActive = t.Find("PointActive#").gameObject;
				// A Find whose result is unused is made for the placeholder child the lookup
				// leaves in place.
				t.Find("PlayerPos#");
				t.Find("FriendsPos#");
				// Levels 21, 41, 61 and on open an episode.
				if (waypoint.TotalLevel % 20 == 1 && waypoint.TotalLevel > 1) t.Find("Lock#");
				EngineHost.ChildrenWritten(waypoint.gameObject);
			}
		}
		// the first player's tutorial points at the first waypoint's button
		FirstWaypointClick tutorial = Make<FirstWaypointClick>("FirstWaypointClick");
		// The first set's first child, the waypoint of level 1.
		tutorial.FirstPointActive = map.WayPoints.transform.GetChild(0).GetChild(0).GetComponent<WayPointAttribs>().PointActive;
		// the landmarks: a bonus level (level 1 of the bonus levels, three rewards) and a reward (gold)
		Transform objects = new GameObject("8.ActiveMapObjects#").transform;
		// This landmark opens at 10 stars, the reward below at 20.
		BonusLevel bonusLevel = ActiveObject(map, objects, "BonusLevel1", 10).gameObject.AddComponent<BonusLevel>();
		bonusLevel.LevelID = 1;
		bonusLevel.Reward1 = Reward(bonusLevel.transform, "Reward1", RewardData.REWARD_GOLDBARS, 0, 3);
		bonusLevel.Reward2 = Reward(bonusLevel.transform, "Reward2", RewardData.REWARD_BONUS, 1, 1);
		bonusLevel.Reward3 = Reward(bonusLevel.transform, "Reward3", RewardData.REWARD_MOVES, 0, 3);
		ActiveMapObject reward = ActiveObject(map, objects, "Reward1", 20);
		Reward(reward.transform, null, RewardData.REWARD_GOLDBARS, 0, 5);
		// the same window as the map's WinClaimReward#
		reward.WinClaimReward = GameObject.Find("WinClaimReward#");
		// the episode dialog, a prefab (an asset) that the code copies: its controller, title, text and continue button
		GameObject dialog = Resources.Load<GameObject>("WinEpisodeDialog#");
		dialog.GetComponent<DialogController>();
		Children(dialog.transform, "LblDialogTitle#", "LblDialogText#", "BtnDialogContinue#");
		FadingBubble("SprLockedBonusBubble#");
		MapWindows(tutorial);
		FriendsWindows();
		ShopWindows();
	}

	// The map's windows where the code walks them: the lives windows under ScalableWindows12# (their code scales the
	// window's parent), the labels each window finds by name inside it (they close with it, and a window without one finds
	// none), the man's speech balloon inside the man; and the inspector fields that name a window or object the code also
	// finds by name, pointed at that one.
	static void MapWindows(FirstWaypointClick tutorial)
	{
		Transform scalable = new GameObject("ScalableWindows12#").transform;
		new GameObject("ScalableWindows14#");
		// The lives and unlock windows' buy field points at the map's own WinBuyBooster#.
		GameObject buyBooster = GameObject.Find("WinBuyBooster#");
		foreach (string name in new[] { "WinLivesA#", "WinLivesB#", "WinLivesFirstTime#" })
		{
			WinLivesController lives = Make<WinLivesController>(name, scalable);
			lives.WinBuyBonus = buyBooster;
			LivesLabels(lives.transform);
		}
		// the lives button's timer shows while a life is missing
		Children(GameObject.Find("BtnLives#").transform, "MoreLivesInTime#/LblLifeTimeM#", "MoreLivesInTime#/LblLifeTimeS#", "MoreLivesInTime#/LblLifeTimeDelim#");
		foreach (string name in new[] { "WinUnlockA#", "WinUnlockB#" })
		{
			WinUnlockController unlock = Make<WinUnlockController>(name);
			unlock.WinBuyBonus = buyBooster;
			Children(unlock.transform, "LblAskFriendsForUnlock#", "BtnUnlockNow#/LblUnlockNow#", "BtnUnlockNow#/LblUnlockNowPrice#");
			// its button buys the unlock (booster 19) with gold
			unlock.transform.Find("BtnUnlockNow#").gameObject.AddComponent<BoosterData>().BoosterID = 19;
		}
		WinLevelController level = Make<WinLevelController>("WinLevel#");
		// a booster tutorial level's tip points at the level window's own booster buttons
		FirstBuyBoosterClick boosterTip = Make<FirstBuyBoosterClick>("FirstBuyBoosterClick");
		boosterTip.BtnBooster1 = level.transform.Find("BtnBooster1#").gameObject;
		boosterTip.BtnBooster2 = level.transform.Find("BtnBooster2#").gameObject;
		boosterTip.BtnBooster3 = level.transform.Find("BtnBooster3#").gameObject;
		TipBubble(boosterTip.transform, out boosterTip.SprGirlTutorialBubble, out boosterTip.LblGirlTutorialBubble);
		level.WinLevelInfo = GameObject.Find("WinLevelInfo#");
		Children(level.transform, "LblLevel#", "LblLevelTarget#", "GoTargetMoves#/LblTargetMoves#", "GoTargetTime#/LblTargetTime#",
			"GoTargetEscape#/LblTargetEscape#", "GoTargetBlock#/LblTargetBlock#", "GoTargetFall#/LblTargetFall#", "GoTargetEndless#");
		Children(level.WinLevelInfo.transform, "LblLevelRules#", "RulesMoves/LblMovesLevelDesc1#", "RulesMoves/LblMovesLevelDesc2#",
			"RulesTime/LblTimeLevelDesc1#", "RulesTime/LblTimeLevelDesc2#", "RulesEscape/LblEscapeLevelDesc1#", "RulesEscape/LblEscapeLevelDesc2#",
			"RulesBlocks/LblBlocksLevelDesc1#", "RulesBlocks/LblBlocksLevelDesc2#", "RulesFall/LblFallLevelDesc1#", "RulesFall/LblFallLevelDesc2#");
		WinOptionsMapController options = Make<WinOptionsMapController>("WinOptionsMap#");
		options.WinLanguage = GameObject.Find("WinLanguage#");
		Children(options.transform, "LblOptionsTitle#", "LblOptionsSounds#", "LblOptionsMusic#", "LblOptionsLanguage#", "LblOptionsRestoreTransactions#", "LblOptionsMainMenu#");
		// the balloon shows with the man when the code turns its renderers on
		tutorial.ManWithBalloons = Make<PopOutCharacter>("ManWithBalloons#").gameObject;
		tutorial.SprManSpeechBalloon = tutorial.ManWithBalloons.transform.Find("SprManSpeechBalloon#").gameObject;
		tutorial.LblManSpeechBalloon = tutorial.SprManSpeechBalloon.transform.Find("LblManSpeechBalloon#").gameObject;
		// The speech balloon and its label start with their renderers off.
		tutorial.SprManSpeechBalloon.AddComponent<MeshRenderer>().enabled = false;
		tutorial.LblManSpeechBalloon.AddComponent<MeshRenderer>().enabled = false;
	}

	// A tip's text inside its bubble, which starts hidden: the tip's Show turns the bubble on, its Hide turns it off.
	static void TipBubble(Transform tip, out GameObject bubble, out GameObject label)
	{
		bubble = tip.Find("SprGirlTutorialBubble").gameObject;
		label = bubble.transform.Find("LblGirlTutorialBubble").gameObject;
		bubble.SetActive(false);
	}

	// The buy window's booster tip, with its text in its bubble.
	static void BuyBoosterTip()
	{
		FirstBuyBooster tip = Make<FirstBuyBooster>("FirstBuyBooster");
		TipBubble(tip.transform, out tip.SprGirlTutorialBubble, out tip.LblGirlTutorialBubble);
	}

	// The locked booster's bubble: its fade-out clip leaves it inactive, ready to be shown again.
	static GameObject FadingBubble(string name)
	{
		GameObject bubble = GameObject.Find(name);
		AnimationClip fadeOut = new AnimationClip();
		// Active at time 0, inactive by 0.3 seconds.
		fadeOut.SetCurve("", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.3f, 0)));
		bubble.AddComponent<Animation>().AddClip(fadeOut, "bonusLockedBubbleFadeOut");
		return bubble;
	}

	// Children (paths "A/B") of a builder's object.
	static void Children(Transform parent, params string[] paths)
	{
		// Each lookup is made only for the child it leaves in place; nothing is returned.
		foreach (string path in paths) parent.Find(path);
	}

	// A lives window's labels; the first-time window has no refill and no ask-friends label (the code looks for the
	// latter to tell the windows apart).
	static void LivesLabels(Transform lives)
	{
		Children(lives, "LblGetMoreLives#", "LblNextLiveIn#", "LblMinutes#", "LblSeconds#", "LblLivesBig#", "LblLifeTimerMinutes#", "LblLifeTimerSeconds#");
		// Only WinLivesA# and WinLivesB# get these two labels.
		if (lives.name != "WinLivesFirstTime#") Children(lives, "LblMoreLivesNow#", "LblAskFriendsForLives#");
	}

	// The gold shop's list, tabs and labels.
	static readonly string[] GoldParts = { "PurchaseGoldButtons#", "BtnShopTabGold#", "BtnShopTabBoosters#", "BtnShopTabExtras#",
		"LblBuyMoreGold#", "LblShopTabGold#", "LblShopTabBoosters#", "LblShopTabExtras#", "LblBoosterHandyPack#", "LblBoosterShufflePack#",
		"LblBoosterDestroyerPack#", "LblExtraRemoveAds#", "LblExtraKeymasterPack#", "LblExtraRechargerPack#", "LblExtraStaminaPack#" };

	// A panel prefab (an asset) of a button and the label the code finds by name in its copy.
	static GameObject Panel(string name, string button)
	{
		GameObject panel = Resources.Load<GameObject>(name);
		Children(panel.transform, button, "LblInviteMoreFriends#");
		EngineHost.ChildrenWritten(panel);
		return panel;
	}

	// The sign-in and friends' windows. Their inspector references to the connecting, connection error, ask-friends and
	// players windows are the map's own windows of those names; the lives and ask-friends windows sit in a scalable
	// group; the friends' and messages' lists and their select-all checkboxes are inside their windows; the ask-friends
	// window's invite panel is a prefab (an asset) of a button and its label, without a checkbox.
	static void FriendsWindows()
	{
		// Must run after MapWindows, which makes the lives, unlock and level windows and
		// ScalableWindows12# used here.
		WinAskFriendsController askFriends = Window<WinAskFriendsController>("WinAskFriends#");
		Component[] windows = {
			askFriends, Window<WinConnectingController>("WinConnecting#"), Window<WinConnectionErrorController>("WinConnectionError#"),
			Window<WinLevelPlayersController>("WinLevelPlayers#"), Window<WinLevelController>("WinLevel#"),
			Window<WinLivesController>("WinLivesA#"), Window<WinLivesController>("WinLivesB#"), Window<WinLivesController>("WinLivesFirstTime#"),
			Window<WinUnlockController>("WinUnlockA#"), Window<WinUnlockController>("WinUnlockB#") };
		foreach (Component w in windows)
		{
			// A public GameObject field takes the window whose name is the field's name plus "#":
			// a field WinConnecting gets WinConnecting#. A field matching no window keeps its
			// value.
			foreach (FieldInfo f in w.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				foreach (Component target in windows)
					if (f.FieldType == typeof(GameObject) && target.name == f.Name + "#") f.SetValue(w, target.gameObject);
			// The lives and ask-friends windows are moved under the group MapWindows made.
			if (w is WinLivesController || w is WinAskFriendsController) w.transform.parent = GameObject.Find("ScalableWindows12#").transform;
		}
		Part("WinAskFriends#", "FriendsToAskQueue");
		Part("WinMessages#", "MessagesQueue#");
		Part("WinLevelPlayers#", "LevelFriendsList");
		Checkbox("WinAskFriends#", "CBCheckAllFriendsToAsk");
		Checkbox("WinMessages#", "CBCheckAllMessages#");
		askFriends.PnlInviteFriends = Panel("PnlInviteFriends", "ButtonInvite");
	}

	static T Window<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		// Reuses the window's controller when it has one, else adds it.
		return go.GetComponents<T>().FirstOrDefault() ?? go.AddComponent<T>();
	}

	static GameObject Part(string window, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = GameObject.Find(window).transform;
		return go;
	}

	// A tap on the checkbox's item flips it.
	static void Checkbox(string window, string name)
	{
		GameObject go = Part(window, name);
		go.AddComponent<tk2dUIItem>();
		go.AddComponent<tk2dUIToggleControl>();
	}

	// The shop's and the daily bonus's windows: their fields that name the map's own windows, the gold shop's list, tabs
	// and labels, the multi-buy window's packs of 3, 9 and 18 pieces (and no single buy button), and each day's reward on
	// the daily bonus screen's clouds.
	static void ShopWindows()
	{
		GameObject gold = GameObject.Find("WinGold#");
		WinGoldController shop = gold.GetComponent<WinGoldController>();
		shop.WinConnectionError = GameObject.Find("WinConnectionError#");
		shop.WinRootedDeviceError = GameObject.Find("WinRootedDeviceError#");
		shop.WinConnectionError.GetComponent<WinConnectionErrorController>().WinConnecting = GameObject.Find("WinConnecting#");
		Children(gold.transform, GoldParts);
		Transform multiple = GameObject.Find("WinBuyMultipleBooster#").transform;
		foreach (int count in new[] { 3, 9, 18 })
			multiple.Find("BoosterPacks#").Find("BtnPurchaseBoosterPack" + count + "x#").GetComponent<BoosterData>().Count = count;
		foreach (string name in new[] { "LblBoosterName#", "LblBoosterDesc#", "BtnHideWindow#" }) multiple.Find(name);
		EngineHost.ChildrenWritten(multiple.gameObject);
		foreach (string name in new[] { "WinBuyBooster#", "WinBuyMultipleBooster#" })
		{
			WinBuyBoosterController buy = GameObject.Find(name).GetComponent<WinBuyBoosterController>();
			buy.WinGold = gold;
			buy.WinLives = GameObject.Find("WinLivesA#");
			buy.WinLivesFirstTime = GameObject.Find("WinLivesFirstTime#");
			buy.WinUnlock = GameObject.Find("WinUnlockA#");
			// its close button, which the back key clicks
			tk2dUIItem hide = buy.transform.Find("BtnHideWindow#").GetComponent<tk2dUIItem>();
			hide.sendMessageTarget = buy.gameObject;
			hide.SendMessageOnClickMethodName = "Hide";
		}
		BuyBoosterTip();
		DailyBonusScreenController daily = GameObject.Find("DailyBonusScreen#").GetComponent<DailyBonusScreenController>();
		daily.WinDailyBonusRewardClaimed = GameObject.Find("WinDailyBonusRewardClaimed#");
		daily.WinDailyBonusRewardClaimed.GetComponent<WinDailyBonusRewardClaimedController>().dailyBonusScreenController = daily;
		// days 2 to 24 in turn: pin, gold, swap and scissors, slingshot and spectrum, extra moves, more each week; day 25 the jackpot
		int[] rewards = { DailyBonusRewardData.DAILYBONUS_PIN, DailyBonusRewardData.DAILYBONUS_GOLD, DailyBonusRewardData.DAILYBONUS_SWAP_SCISSORS,
			DailyBonusRewardData.DAILYBONUS_SLINGSHOT_SPECTRUM, DailyBonusRewardData.DAILYBONUS_EXTRAMOVES3 };
		for (int day = 1; day <= 25; day++)
		{
			DailyBonusRewardData reward = daily.transform.Find("Cloud" + day + "#").Find("BtnClaim#").GetComponent<DailyBonusRewardData>();
			// the day's label on its button, tagged for the screen, which numbers the labels in the order of their names
			daily.transform.Find("Cloud" + day + "#").Find("BtnDay#").Find("LblDay" + day.ToString("00") + "#").gameObject.tag = "LblDay";
			// Day 1 lands on index 4 (the +5 keeps it from going negative), extra moves; day 2 is
			// the pin, 3 gold, 6 extra moves, 7 the pin again.
			reward.RewardType = day == 25 ? DailyBonusRewardData.DAILYBONUS_JACKPOT : rewards[(day - 2 + 5) % 5];
			// Counts grow by one every seven days: days 1 to 6 give 1, 7 to 13 give 2, 21 to 25
			// give 4; gold is ten times that, so day 8's gold is 20.
			reward.Count = reward.RewardType == DailyBonusRewardData.DAILYBONUS_GOLD ? 10 * (1 + day / 7) : 1 + day / 7;
		}
	}

	// A landmark that opens once the first two episodes hold that many stars, and recharges in a day.
	static ActiveMapObject ActiveObject(SceneControllerMap map, Transform parent, string id, int stars)
	{
		// Needs at least two waypoint sets, so the sets must be built first and MaxLevel must be
		// above 20.
		WayPointSetAttribs[] sets = map.WayPoints.GetComponentsInChildren<WayPointSetAttribs>();
		ActiveMapObject o = Make<ActiveMapObject>("ActiveMapObject" + id + "#", parent);
		o.gameObject.AddComponent<MeshRenderer>();
		o.gameObject.AddComponent<tk2dSprite>();
		o.gameObject.AddComponent<tk2dUIItem>();
		o.ID = id;
		o.WayPointSet1 = sets[0];
		o.WayPointSet2 = sets[1];
		o.StarsToUnlock = stars;
		o.HoursToRecharge = 24;
		o.WindowsController = map;
		return o;
	}

	// A reward on its own child object, or on the object itself when no name is given.
	static RewardData Reward(Transform parent, string name, int type, int id, int count)
	{
		// Without a name the reward goes on the parent itself, as for the map's gold reward.
		RewardData r = name == null ? parent.gameObject.AddComponent<RewardData>() : Make<RewardData>(name, parent);
		r.RewardType = type;
		r.RewardID = id;
		r.Count = count;
		return r;
	}

	static void BuildGame()
	{
		new GameObject("Board#").AddComponent<Animation>();
		GameObject controller = new GameObject("_GameController#");
		controller.AddComponent<SceneControllerGame>().PrefabDisableQuad = DisableQuad();
		BoardScript board = controller.AddComponent<BoardScript>();
		// The tutorial's bubble and the booster buttons, which the controller finds by name and the board by its fields.
		GameObject bubble = FadingBubble("SprLockedBonusBubble");
		bubble.transform.Find("LblLockedBonusBubble#");
		board.SprLockedBonusBubble = bubble;
		// The status bar at the foot of the screen, below the board, so that its buttons take no touch meant for a cell.
		Transform bar = GameObject.Find("StatusBarIngame#").transform;
		// 400 below the origin.
		bar.position = new Vector3(0, -400, 0);
		board._tutorialBoosterPosition1 = BoosterButton(bar, 1);
		board._tutorialBoosterPosition2 = BoosterButton(bar, 2);
		board._tutorialBoosterPosition3 = BoosterButton(bar, 3);
		// Runs after the fields set above, since it fills only the GameObject fields still null.
		BoardPrefabs(board);
		// The buy windows' shop and its error windows are the scene's own, and a buy window closes with its button (and the back key).
		// The booster window sells packs of 3, 9 or 18 pieces: its buttons under "BoosterPacks#", where it has no single buy button.
		GameObject gold = GameObject.Find("WinGold#");
		foreach (string name in new[] { "WinBuyBooster#", "WinBuyMultipleBooster#" })
		{
			WinBuyBoosterController buy = GameObject.Find(name).GetComponent<WinBuyBoosterController>();
			buy.WinGold = gold;
			Button(buy.transform, "BtnHideWindow#", buy.transform, "Hide");
		}
		BuyBoosterTip();
		Transform multiple = GameObject.Find("WinBuyMultipleBooster#").transform;
		Make<EasyFontTextMesh>("LblBoosterName#", multiple);
		Make<EasyFontTextMesh>("LblBoosterDesc#", multiple);
		Transform packs = new GameObject("BoosterPacks#").transform;
		packs.parent = multiple;
		foreach (int count in new[] { 3, 9, 18 })
			Button(packs, "BtnPurchaseBoosterPack" + count + "x#", multiple, "BuySelectedBonus").gameObject.AddComponent<BoosterData>().Count = count;
		EngineHost.ChildrenWritten(multiple.gameObject);
		// The result windows' players panel, bonus rewards and happy girl are the scene's own, which the controller finds by name.
		GameObject players = GameObject.Find("WinLevelPlayers#"), rewards = GameObject.Find("WinBonusLevelRewards#");
		WinLevelWinController won = GameObject.Find("WinLevelWin#").GetComponent<WinLevelWinController>();
		WinLevelFailedController failed = GameObject.Find("WinLevelFailed#").GetComponent<WinLevelFailedController>();
		// Both result windows share the one players panel and the one rewards window.
		won.WinLevelPlayers = failed.WinLevelPlayers = players;
		won.WinBonusLevelRewards = failed.WinBonusLevelRewards = rewards;
		won.GirlHappyObj = GameObject.Find("GirlHappy#");
		// The lives windows sit in a scaled parent, which they set to scale 1 while they lay themselves out.
		Transform scaled = GameObject.Find("ScalableWindows12#").transform;
		foreach (string name in new[] { "WinLivesA#", "WinLivesB#", "WinLivesFirstTime#" })
		{
			Transform lives = GameObject.Find(name).transform;
			lives.parent = scaled;
			LivesLabels(lives);
		}
		gold.GetComponent<WinGoldController>().WinConnectionError = GameObject.Find("WinConnectionError#");
		GameObject.Find("WinConnectionError#").GetComponent<WinConnectionErrorController>().WinConnecting = GameObject.Find("WinConnecting#");
		// The labels each window finds by name are inside it, so they close with it: the goal of each mode, the won level's
		// targets, the failed level's reasons (each under its own group), the friends' list and its panels' labels.
		Children(gold.transform, GoldParts);
		Children(GameObject.Find("WinOptionsIngame#").transform, "LblOptionsTitle#", "LblOptionsSounds", "LblOptionsMusic", "LblOptionsLanguage", "LblOptionsQuitLevel");
		Children(GameObject.Find("WinLoseLife#").transform, "LblQuitLevelTitle#", "LblYesQuit#", "LblKeepPlaying#");
		Children(GameObject.Find("WinLevelGoal#").transform, "Goal/LblLevelGoal", "GoalTime/LblLevelGoal", "GoalBlocks/LblLevelGoal", "GoalFall/LblLevelGoal", "GoalEscape/LblLevelGoal");
		foreach (string name in new[] { "WinLevelLastChanceA#", "WinLevelLastChanceB#" })
			Children(GameObject.Find(name).transform, "LblExtraMoves5#", "LblExtraMoves3#");
		// Each one's buy button; the store's (B) sells the moves through billing and carries the item it sells.
		Children(GameObject.Find("WinLevelLastChanceA#").transform, "BtnBuyExtraMoves#");
		Transform store = GameObject.Find("WinLevelLastChanceB#").transform;
		// The store's button sends ButtonBuyExtraMoves to its window; its SKU names the billing
		// item.
		Button(store, "BtnBuyExtraMoves#", store, "ButtonBuyExtraMoves").gameObject.AddComponent<ItemIAB>().SKU = "extra_moves";
		Children(won.transform, "LblLevelWin", "LblScoreFinal#", "TargetBlocks/LblLevelTargetBlock", "TargetEscape/LblLevelTargetEscape",
			"TargetFall/LblLevelTargetFall1", "TargetFall/LblLevelTargetFall2");
		Children(failed.transform, "LblLevelFail", "1.FailQuit#/LblScoreFinalFailQuit", "1.FailMoves#/LblLevelGoalFailMoves", "1.FailMoves#/LblScoreFinalFailMoves",
			"1.FailTime#/LblLevelGoalFailTime", "1.FailTime#/LblScoreFinalFailTime", "1.FailBlock#/LblLevelGoalFailTextBlock", "1.FailBlock#/LblScoreFinalFailBlock",
			"1.FailBlock#/LblLevelGoalFailNumbersBlock", "1.FailFall#/LblScoreFinalFailFall", "1.FailFall#/LblLevelGoalFailCro", "1.FailFall#/LblLevelGoalFailSan",
			"1.FailEscape#/LblLevelGoalFailTextEscape", "1.FailEscape#/LblScoreFinalFailEscape", "1.FailEscape#/LblLevelGoalFailNumbersEscape");
		Children(players.transform, "LevelFriendsList");
		WinLevelPlayersController friends = players.GetComponent<WinLevelPlayersController>();
		friends.PnlConnectFB = Panel("PnlConnectFB", "BtnInviteFriend");
		friends.PnlInviteFriend = Panel("PnlInviteFriend", "BtnInviteFriend#");
	}

	// The board's prefabs, which the scene hands to every other GameObject field of BoardScript: assets, they wait under an
	// inactive object (their clones, made at the root, are active), each with the parts the code finds on its clones by name
	// and the components it asks of them; the board's helpers beside it on the controller, and the sound objects its
	// AudioEffects plays by name.
	static void BoardPrefabs(BoardScript board)
	{
		GameObject prefabs = new GameObject("_BoardPrefabs#");
		// Made inactive before anything goes under it, so the prefabs under it stay inactive.
		prefabs.SetActive(false);
		// GetFields without flags returns only public fields; a field already set keeps its
		// object, and each other one gets the child named after it: _balloonGameObject gets
		// "_balloonGameObject".
		foreach (FieldInfo f in typeof(BoardScript).GetFields())
			if (f.FieldType == typeof(GameObject) && f.GetValue(board) == null) f.SetValue(board, Child(prefabs, f.Name));
		board.gameObject.AddComponent<WorldMapping>();
		board.gameObject.AddComponent<GameStatistics>();
		AudioEffects audio = board.gameObject.AddComponent<AudioEffects>();
		// The extra-time prefab is a child of the same inactive group.
		board.gameObject.AddComponent<ExtraTimeScript>()._timePrefab = Child(prefabs, "_timePrefab", typeof(tk2dSprite), typeof(MeshRenderer), typeof(TrailRenderer), typeof(Animation));

		GameObject b = board._balloonGameObject;
		FruitAttribs fa = b.AddComponent<FruitAttribs>();
		BalloonsUpdateMove move = b.AddComponent<BalloonsUpdateMove>();
		move._boardScript = board;
		move._actualBalloonAttribs = fa;
		b.AddComponent<Animation>();
		b.AddComponent<CreateLantern>();
		b.AddComponent<SpectrumAnim>();
		// the bounce of a balloon that lands (BalloonsUpdateMove) and a bomb's idle clip play once, whatever the balloon's wrap
		// mode: the board waits for them
		AnimationClip once = new AnimationClip();
		once.wrapMode = WrapMode.Once;
		b.animation.AddClip(once, AnimationController.getAnimationName(AnimationController._BLUE_BAL_ANIMATION));
		b.animation.AddClip(once, AnimationController.getAnimationName(AnimationController.IDLE_ANIM));
		// the balloon's sprite, at a scale that CreateLantern grows to 0 and back, turned; its collider takes a cell
		const float scale = -0.35f;
		GameObject spr = Sprite(b, KeyParameters._K_PATH_BALLOON_SPRITE, true);
		// The collider is divided by the sprite's scale so that, once scaled, it spans one cell: a
		// cell 70 wide gives a collider 200 wide, 70 after the 0.35 scale.
		spr.AddComponent<BoxCollider>().size = new Vector3(BoardScript.BLOCK_SIZE_X / -scale, BoardScript.BLOCK_SIZE_Y / -scale, 1f);
		spr.transform.localScale = new Vector3(scale, scale, 1f);
		spr.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
		fa._rendererBalloon = spr.GetComponent<MeshRenderer>();
		Sprite(b, KeyParameters._K_PATH_BALLOON_SPRITE_TIME, false);
		Sprite(b, KeyParameters._K_PATH_BALLOON_VERTICAL_BOMB, false);
		Sprite(b, KeyParameters._K_PATH_BALLOON_HORIZONTAL_BOMB, false);
		Sprite(b, KeyParameters._K_PATH_BALLOON_GLOW, false).AddComponent<CreateBombEffect>();
		Child(b, KeyParameters._K_PATH_BALLOON_SPECTRUM_PARTICLES, typeof(ParticleSystem));
		Sprites(Child(b, "Grid"), false, "_sprGridBg", "_sprGridFg");
		Sprites(Child(b, "target"), false, "_targetBackground", "_targetForeground");

		GameObject e = board._explosionAir;
		e.AddComponent<xExplosionAir>()._boardScritp = board;
		Sprite(e, "air", false);
		Child(e, "ShockFlame", typeof(ParticleSystem));
		Child(e, "ParticlesBalloonsStarBIG2", typeof(ParticleSystem));
		Child(e, "ParticlesBalloonsStarSmall", typeof(ParticleSystem), typeof(MeshRenderer));
		Child(e, "ParticlesColor", typeof(ParticleSystem));
		Child(e, "_arroundExplosion", typeof(ParticleSystem));
		Sprite(Child(e, "_rowExplosion", typeof(Animation)), "beam", false);
		Sprite(Child(e, "_colExplosion", typeof(Animation)), "beam", false);
		Sprites(Child(e, "BalloonScore", typeof(BalloonScore), typeof(Animation)), false, "number1", "number2", "number3", "number4", "number5");

		// BoardScript.chceckSpectrum waits for the flame's clones
		board._spectrumFlame.name = "_balloonSpectrumFlame#";
		board._spectrumFlame.AddComponent<LineRenderer>();
		board._spectrumFlame.AddComponent<TrailRenderer>();
		HappyMoments happy = board._messageHappyMomemts.AddComponent<HappyMoments>();
		happy._boardScript = board;
		happy.board = board.gameObject;
		happy._audioEffectManager = audio;
		Sprite(happy.gameObject, "sprite", true);
		foreach (GameObject message in new[] { board._messageGreat, board._messageExcelent, board._messagePerfect })
		{
			message.AddComponent<MessageAnimation>();
			Sprite(message, "sprite", true);
		}
		board._messageNoMoreMoves.AddComponent<NoMoreMoves>();
		Sprite(board._messageNoMoreMoves, "sprite", true);
		board._shufflePropeller.AddComponent<ShuffleScript>();
		Sprite(board._shufflePropeller, "sprite", true);
		board._tutorialBackground.AddComponent<Animation>();
		board._tutorialIndicator.AddComponent<Animation>();

		Sprite(board._tileBackground, "sprite", true);
		board._tileBlock.AddComponent<BlockAttribs>();
		Sprite(board._tileBlock, "sprite", true);
		board._itemGenerator.AddComponent<TileAttribs>();
		board._itemGenerator.AddComponent<ItemsGeneratorAnim>();
		Sprites(board._itemGenerator, true, "wheel0", "wheel1");
		board._tutorialTile.AddComponent<TutorialTileController>();
		board._tutorialTile.AddComponent<Animation>();
		board._tutorialTile.AddComponent<ScaleAimation>();
		Sprite(board._tutorialTile, "sprite", false);
		board._slingshot.AddComponent<SlignhShotAttribs>();
		Sprite(board._slingshot, "sprite", true);

		// Each sound is a run of children numbered from 0: "SoundPop0" to "SoundPop17".
		audio._swapBalloons = Sounds(prefabs, "SoundSwap", 2);
		audio._popBalloons = Sounds(prefabs, "SoundPop", 18);
		audio._fallBalloons = Sounds(prefabs, "SoundFall", 1);
		audio._createBombs = Sounds(prefabs, "SoundCreateBomb", 3);
		audio._bombExplosion = Sounds(prefabs, "SoundBombExplosion", 1);
		audio._spectrumFlame = Sounds(prefabs, "SoundSpectrumFlame", 6);
		audio._messages = Sounds(prefabs, "SoundMessage", 4);
		audio._other = Sounds(prefabs, "SoundOther", 3);
	}

	// A part of a prefab, with those components.
	static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		GameObject go = parent.transform.Find(name).gameObject;
		foreach (System.Type type in components) go.AddComponent(type);
		return go;
	}

	static GameObject Sprite(GameObject parent, string name, bool visible)
	{
		GameObject go = Child(parent, name, typeof(tk2dSprite));
		go.AddComponent<MeshRenderer>().enabled = visible;
		return go;
	}

	static void Sprites(GameObject parent, bool visible, params string[] names)
	{
		foreach (string name in names) Sprite(parent, name, visible);
	}

	static GameObject[] Sounds(GameObject parent, string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => Child(parent, name + i, typeof(AudioSource))).ToArray();
	}

	// The windows' modal quad, a prefab: its collider covers the screen in front of the board, so that a touch meant for
	// the board under an open window lands on it.
	static GameObject DisableQuad()
	{
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		BoxCollider quad = Make<BoxCollider>("DisableQuad", prefabs.transform);
		// As large as the screen in each direction.
		quad.size = new Vector3(Screen.width, Screen.height, 1);
		return quad.gameObject;
	}

	// A window's button that sends its handler to the window.
	static tk2dUIItem Button(Transform parent, string name, Transform window, string handler)
	{
		tk2dUIItem button = Make<tk2dUIItem>(name, parent);
		button.sendMessageTarget = window.gameObject;
		button.SendMessageOnClickMethodName = handler;
		return button;
	}

	static GameObject BoosterButton(Transform bar, int i)
	{
		GameObject button = bar.Find("BtnBooster" + i + "#").gameObject;
		// Booster 1 sits at x -100, 2 at 0 and 3 at 100 on the bar.
		button.transform.localPosition = new Vector3((i - 2) * 100, 0, 0);
		button.AddComponent<BoxCollider>();
		return button;
	}
}
