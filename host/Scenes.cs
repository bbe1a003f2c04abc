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
		FieldInfo level = typeof(WayPointAttribs).GetField("_level", BindingFlags.Instance | BindingFlags.NonPublic);
		for (int set = 0; set * 20 < LevelData.MaxLevel - 1; set++)
		{
			WayPointSetAttribs attribs = Make<WayPointSetAttribs>("WayPointSet" + (set + 1), map.WayPoints.transform);
			attribs.Offset = set * 20;
			for (int i = 1; i <= 20; i++)
			{
				WayPointAttribs waypoint = Make<WayPointAttribs>("WayPoint" + i, attribs.transform);
				waypoint.TotalLevel = attribs.Offset + i;
				level.SetValue(waypoint, i);
				waypoint.transform.localPosition = new Vector3(0, waypoint.TotalLevel * 100, 0);
			}
		}
		GameObject objects = new GameObject("8.ActiveMapObjects#");
		WayPointSetAttribs[] sets = map.WayPoints.GetComponentsInChildren<WayPointSetAttribs>();
		ActiveMapObject bonusLevel = Make<ActiveMapObject>("ActiveMapObjectBonusLevel#", objects.transform);
		bonusLevel.ID = "BonusLevel1";
		bonusLevel.WayPointSet1 = sets[0];
		bonusLevel.WayPointSet2 = sets[1];
		bonusLevel.StarsToUnlock = 10;
		bonusLevel.HoursToRecharge = 24;
		ActiveMapObject reward = Make<ActiveMapObject>("ActiveMapObjectReward#", objects.transform);
		reward.ID = "Reward1";
		reward.WayPointSet1 = sets[0];
		reward.WayPointSet2 = sets[1];
		reward.StarsToUnlock = 20;
		reward.HoursToRecharge = 24;
	}

	static void BuildGame()
	{
		new GameObject("Board#").AddComponent<Animation>();
		GameObject controller = new GameObject("_GameController#");
		controller.AddComponent<SceneControllerGame>();
		BoardScript board = controller.AddComponent<BoardScript>();
		// The tutorial's bubble and the booster buttons, which the controller finds by name and the board by its fields.
		GameObject bubble = GameObject.Find("SprLockedBonusBubble");
		bubble.AddComponent<Animation>();
		bubble.transform.Find("LblLockedBonusBubble#");
		board.SprLockedBonusBubble = bubble;
		Transform bar = GameObject.Find("StatusBarIngame#").transform;
		board._tutorialBoosterPosition1 = BoosterButton(bar, 1);
		board._tutorialBoosterPosition2 = BoosterButton(bar, 2);
		board._tutorialBoosterPosition3 = BoosterButton(bar, 3);
	}

	static GameObject BoosterButton(Transform bar, int i)
	{
		GameObject button = bar.Find("BtnBooster" + i + "#").gameObject;
		button.AddComponent<BoxCollider>();
		return button;
	}
}
