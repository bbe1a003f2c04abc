using System.Reflection;
using UnityEngine;

// The scene builders: each makes its scene's controller and the structure the code walks but never finds by name;
// everything the code finds by name is a placeholder that the engine stand-in makes on demand.
public static class Scenes
{
	public static void Register()
	{
		EngineHost.BuiltOnly.Add(typeof(SceneControllerMenu));
		EngineHost.BuiltOnly.Add(typeof(SceneControllerMap));
		EngineHost.BuiltOnly.Add(typeof(SceneControllerGame));
		EngineHost.BuiltOnly.Add(typeof(BoardScript));
		EngineHost.RegisterScene("SceneMenu", BuildMenu);
		EngineHost.RegisterScene("SceneMap", BuildMap);
		EngineHost.RegisterScene("SceneGame", BuildGame);
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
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
		GameObject info = Make<WinInfoController>("WinInfo#").gameObject;
		GameObject language = Make<WinLanguageController>("WinLanguage#").gameObject;
		WinOptionsMenuController options = Make<WinOptionsMenuController>("WinOptionsMenu#");
		options.WinInfo = info;
		options.WinLanguage = language;
		Make<WinQuitGameController>("WinQuitGame#");
		Make<SceneControllerMenu>("SceneController");
	}

	static void BuildMap()
	{
		SceneControllerMap map = Make<SceneControllerMap>("SceneController");
		map.WayPoints = new GameObject("WayPoints");
		// levels 1 to LevelData.MaxLevel (141: the last waypoint has no level file and opens WinMaxLevelReached), 20 a set
		FieldInfo level = typeof(WayPointAttribs).GetField("_level", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int set = 0; set * 20 < LevelData.MaxLevel; set++)
		{
			WayPointSetAttribs attribs = Make<WayPointSetAttribs>("WayPointSet" + (set + 1), map.WayPoints.transform);
			attribs.Offset = set * 20;
			for (int i = 1; i <= 20 && attribs.Offset + i <= LevelData.MaxLevel; i++)
			{
				WayPointAttribs waypoint = Make<WayPointAttribs>("WayPoint" + i, attribs.transform);
				waypoint.TotalLevel = attribs.Offset + i;
				level.SetValue(waypoint, i);
				waypoint.transform.localPosition = new Vector3(0, waypoint.TotalLevel * 100, 0);
				// its children: the button (its inspector field and the child the map finds by name), the avatars' places,
				// and the lock on the first waypoint of each episode but the first
				Transform t = waypoint.transform;
				waypoint.PointActive = t.Find("PointActive#").gameObject;
				t.Find("PlayerPos#");
				t.Find("FriendsPos#");
				if (waypoint.TotalLevel % 20 == 1 && waypoint.TotalLevel > 1) t.Find("Lock#");
				EngineHost.ChildrenWritten(waypoint.gameObject);
			}
		}
		// the first player's tutorial points at the first waypoint's button
		FirstWaypointClick tutorial = Make<FirstWaypointClick>("FirstWaypointClick");
		tutorial.FirstPointActive = map.WayPoints.transform.GetChild(0).GetChild(0).GetComponent<WayPointAttribs>().PointActive;
		// the landmarks: a bonus level (level 1 of the bonus levels, three rewards) and a reward (gold)
		Transform objects = new GameObject("8.ActiveMapObjects#").transform;
		BonusLevel bonusLevel = ActiveObject(map, objects, "BonusLevel1", 10).gameObject.AddComponent<BonusLevel>();
		bonusLevel.LevelID = 1;
		bonusLevel.Reward1 = Reward(bonusLevel.transform, "Reward1", RewardData.REWARD_GOLDBARS, 0, 3);
		bonusLevel.Reward2 = Reward(bonusLevel.transform, "Reward2", RewardData.REWARD_BONUS, 1, 1);
		bonusLevel.Reward3 = Reward(bonusLevel.transform, "Reward3", RewardData.REWARD_MOVES, 0, 3);
		ActiveMapObject reward = ActiveObject(map, objects, "Reward1", 20);
		Reward(reward.transform, null, RewardData.REWARD_GOLDBARS, 0, 5);
		// the same window as the map's WinClaimReward#
		reward.WinClaimReward = GameObject.Find("WinClaimReward#");
	}

	// A landmark that opens once the first two episodes hold that many stars, and recharges in a day.
	static ActiveMapObject ActiveObject(SceneControllerMap map, Transform parent, string id, int stars)
	{
		WayPointSetAttribs[] sets = map.WayPoints.GetComponentsInChildren<WayPointSetAttribs>();
		ActiveMapObject o = Make<ActiveMapObject>("ActiveMapObject" + id + "#", parent);
		o.gameObject.AddComponent<MeshRenderer>();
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
		GameObject bubble = GameObject.Find("SprLockedBonusBubble");
		// its fade-out clip leaves it inactive, ready to be shown again
		AnimationClip fadeOut = new AnimationClip();
		fadeOut.SetCurve("", typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 1), new Keyframe(0.3f, 0)));
		bubble.AddComponent<Animation>().AddClip(fadeOut, "bonusLockedBubbleFadeOut");
		bubble.transform.Find("LblLockedBonusBubble#");
		board.SprLockedBonusBubble = bubble;
		Transform bar = GameObject.Find("StatusBarIngame#").transform;
		board._tutorialBoosterPosition1 = BoosterButton(bar, 1);
		board._tutorialBoosterPosition2 = BoosterButton(bar, 2);
		board._tutorialBoosterPosition3 = BoosterButton(bar, 3);
		// The buy windows' shop and its error windows are the scene's own, and a buy window closes with its button (and the back key).
		// The booster window sells packs of 3, 9 or 18 pieces: its buttons under "BoosterPacks#", where it has no single buy button.
		GameObject gold = GameObject.Find("WinGold#");
		foreach (string name in new[] { "WinBuyBooster#", "WinBuyMultipleBooster#" })
		{
			WinBuyBoosterController buy = GameObject.Find(name).GetComponent<WinBuyBoosterController>();
			buy.WinGold = gold;
			Button(buy.transform, "BtnHideWindow#", buy.transform, "Hide");
		}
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
		won.WinLevelPlayers = failed.WinLevelPlayers = players;
		won.WinBonusLevelRewards = failed.WinBonusLevelRewards = rewards;
		won.GirlHappyObj = GameObject.Find("GirlHappy#");
		// The lives windows sit in a scaled parent, which they set to scale 1 while they lay themselves out.
		Transform scaled = GameObject.Find("ScalableWindows12#").transform;
		foreach (string name in new[] { "WinLivesA#", "WinLivesB#", "WinLivesFirstTime#" })
			GameObject.Find(name).transform.parent = scaled;
		gold.GetComponent<WinGoldController>().WinConnectionError = GameObject.Find("WinConnectionError#");
		GameObject.Find("WinConnectionError#").GetComponent<WinConnectionErrorController>().WinConnecting = GameObject.Find("WinConnecting#");
	}

	// The windows' modal quad, a prefab: its collider covers the screen in front of the board, so that a touch meant for
	// the board under an open window lands on it.
	static GameObject DisableQuad()
	{
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		BoxCollider quad = Make<BoxCollider>("DisableQuad", prefabs.transform);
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
		button.AddComponent<BoxCollider>();
		return button;
	}
}
