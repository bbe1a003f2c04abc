using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// Does the engine's part of starting the game: registers the scenes, loads SceneMenu, runs the frames and carries out
// the typed commands (show, click, swap, tap, back, wait, quit). Each command is followed by one second of frames.
public static class Host
{
	/// <summary>
	/// Reaches private fields too, such as the board's agoFruit and balloonsAttribs and the map's
	/// ActualLevel.
	/// </summary>
	const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	static bool quit;

	/// <summary>
	/// True once "quit" has been typed or the game itself has asked to quit.
	/// </summary>
	public static bool Ended { get { return quit || EngineHost.QuitRequested; } }

	public static void Start()
	{
		// The engine and the statics are reset first; the scenes must be registered before
		// SceneMenu is loaded, or it has no builder.
		EngineHost.Reset();
		Statics.Restore();
		quit = false;
		Scenes.Register();
		Application.LoadLevel("SceneMenu");
		EngineHost.RunSeconds(1);
	}

	// Carries out one command line and returns what it prints.
	public static string Run(string line)
	{
		string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with "#" are comments: they print nothing and run no
		// frames.
		if (a.Length == 0 || a[0].StartsWith("#")) return "";
		string output = "";
		try
		{
			switch (a[0])
			{
				// show, quit and an unknown command return at once and run no frames; every other
				// command is followed by one second.
				case "show": return Show();
				case "click": output = Click(a[1], a.Length > 2 ? a[2] : null); break;
				case "swap": output = Swap(Int(a[1]), Int(a[2]), Int(a[3]), Int(a[4])); break;
				case "tap": output = Tap(Int(a[1]), Int(a[2])); break;
				case "back": EngineHost.PressKey(KeyCode.Escape); break;
				case "wait": EngineHost.RunSeconds(float.Parse(a[1], CultureInfo.InvariantCulture)); break;
				case "quit": quit = true; return "";
				default: return "unknown command: " + a[0] + "\n";
			}
		}
		catch (IndexOutOfRangeException)
		{
			// A command short of arguments reads past the end of the array.
			return "missing argument: " + line + "\n";
		}
		catch (Exception e) when (e is FormatException || e is OverflowException)
		{
			// From int.Parse and float.Parse: text that is not a number, or a number too large for
			// its type.
			return "bad number: " + line + "\n";
		}
		EngineHost.RunSeconds(1);
		return output;
	}

	/// <summary>
	/// Invariant culture, so numbers parse the same under any system locale.
	/// </summary>
	static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }

	// The scene's controller: the menu's, the map's or the game's.
	public static tk2dUIMyBaseController Controller
	{
		get { return Live<tk2dUIMyBaseController>().FirstOrDefault(); }
	}

	// Every live component of that type, without making one.
	public static IEnumerable<T> Live<T>() where T : Component
	{
		foreach (GameObject go in EngineHost.AllObjects)
		{
			foreach (T c in go.GetComponents<T>()) yield return c;
		}
	}

	// Taps a UI item: its own wiring where the code set one; else the handler (given, or the item's own method name) goes
	// to the open windows, topmost first, then to the scene's controller, as the scene's button would send it.
	static string Click(string name, string handler)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) return name + " is not shown\n";
		tk2dUIItem item = go.GetComponents<tk2dUIItem>().FirstOrDefault() ?? go.AddComponent<tk2dUIItem>();
		// Read before the click, from the item as it stood when tapped.
		bool wired = item.sendMessageTarget != null && !string.IsNullOrEmpty(item.SendMessageOnClickMethodName);
		item.SimulateClick();
		// The click itself delivers a wired item's message; sending it again below would call the
		// handler twice.
		if (wired) return "";
		if (handler == null) handler = item.SendMessageOnClickMethodName;
		if (string.IsNullOrEmpty(handler)) return "";
		tk2dUIMyBaseController controller = Controller;
		List<GameObject> receivers = new List<GameObject>();
		if (controller != null)
		{
			// The last opened window counts as topmost, so the list is walked backwards; the
			// controller comes after every window.
			for (int i = controller.OpenWindows.Count - 1; i >= 0; i--) receivers.Add(controller.OpenWindows[i].gameObject);
			receivers.Add(controller.gameObject);
		}
		foreach (GameObject receiver in receivers)
		{
			foreach (MonoBehaviour script in receiver.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = FindMethod(script.GetType(), handler);
				if (m == null) continue;
				ParameterInfo[] p = m.GetParameters();
				// A handler whose one parameter a tk2dUIItem fits gets the item; any other handler
				// gets no argument.
				if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(typeof(tk2dUIItem))) receiver.SendMessage(handler, item);
				else receiver.SendMessage(handler);
				// Only the first script found with the method gets the message.
				return "";
			}
		}
		return "no window takes " + handler + "\n";
	}

	static MethodInfo FindMethod(Type t, string name)
	{
		// Walks up the base types because a base class's private methods are not returned for the
		// derived type; stops at MonoBehaviour so the engine's own methods never match.
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
		{
			// At most one parameter, since SendMessage passes at most one argument.
			MethodInfo m = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			if (m != null) return m;
		}
		return null;
	}

	// The balloon at a cell, as the board holds it.
	static GameObject Balloon(int row, int col)
	{
		BoardScript board = Live<BoardScript>().FirstOrDefault();
		if (board == null) return null;
		GameObject[,] cells = (GameObject[,])typeof(BoardScript).GetField("agoFruit", AnyInstance).GetValue(board);
		// A cell outside the board gives null, which the commands report as "no balloon there".
		if (cells == null || row < 0 || col < 0 || row >= cells.GetLength(0) || col >= cells.GetLength(1)) return null;
		return cells[row, col];
	}

	// Drags a balloon onto its neighbour with the mouse (the camera maps screen to world one to one).
	static string Swap(int row, int col, int row2, int col2)
	{
		GameObject from = Balloon(row, col), to = Balloon(row2, col2);
		if (from == null || to == null) return "no balloon there\n";
		Vector3 a = from.transform.position, b = to.transform.position;
		// Held two frames before moving, then four steps of a quarter each: from x 0 to x 100 the
		// mouse sits at 25, 50, 75 and 100, and is released on the target.
		EngineHost.SetMouse(a, true);
		EngineHost.Frame();
		EngineHost.Frame();
		for (int i = 1; i <= 4; i++)
		{
			EngineHost.SetMouse(Vector3.Lerp(a, b, i / 4f), true);
			EngineHost.Frame();
		}
		EngineHost.SetMouse(b, false);
		return "";
	}

	// Taps a cell (a booster's target).
	static string Tap(int row, int col)
	{
		GameObject balloon = Balloon(row, col);
		if (balloon == null) return "no balloon there\n";
		EngineHost.SetMouse(balloon.transform.position, true);
		// One frame held, then released where it was pressed.
		EngineHost.Frame();
		EngineHost.SetMouse(balloon.transform.position, false);
		return "";
	}

	// The scene, the open windows, each active label, on the map the player's current level, lives and gold; in SceneGame also
	// the stars lit and the hint, moves or time, score, goal and board.
	public static string Show()
	{
		StringBuilder s = new StringBuilder();
		s.Append("scene: ").Append(Application.loadedLevelName).Append('\n');
		tk2dUIMyBaseController controller = Controller;
		if (controller != null)
			s.Append("windows: ").Append(string.Join(", ", controller.OpenWindows.Select(w => w.name))).Append('\n');
		foreach (GameObject go in EngineHost.AllObjects)
		{
			if (!Shown(go)) continue;
			// Line breaks in a label become spaces, so each label stays on one output line.
			foreach (EasyFontTextMesh label in go.GetComponents<EasyFontTextMesh>())
				if (label.enabled && !string.IsNullOrEmpty(label.Text))
				s.Append(go.name).Append(": ").Append(label.Text.Replace("\n", " ")).Append('\n');
		}
		SceneControllerMap map = controller as SceneControllerMap;
		if (map != null)
			s.Append("level: ").Append(typeof(SceneControllerMap).GetField("ActualLevel", AnyInstance).GetValue(map)).Append('\n');
		GameData data = Live<GameData>().FirstOrDefault();
		if (data != null)
			s.Append("lives: ").Append(data.GetPlayerLives()).Append("  gold: ").Append(data.GetGold()).Append('\n');
		BoardScript board = Live<BoardScript>().FirstOrDefault();
		// ShowBoard needs the game data for the level, its mode and its score.
		if (board != null && data != null) ShowBoard(s, board, data);
		return s.ToString();
	}

	// On screen: active (not inside a closed window), its renderer on, and not inside something the code shrank to nothing
	// (the game hides by scale 0); an object that plays animation clips is not judged by its scale, which its clips (blank
	// here) would set.
	static bool Shown(GameObject go)
	{
		if (!go.activeInHierarchy) return false;
		// Any disabled renderer hides the object; one with no renderer passes.
		foreach (Renderer r in go.GetComponents<Renderer>()) if (!r.enabled) return false;
		for (Transform t = go.transform; t != null; t = t.parent)
			if ((t.localScale.x == 0 || t.localScale.y == 0) && t.GetComponents<Animation>().Length == 0) return false;
		return true;
	}

	// The stars lit on the score bar, and the balloons that jump as a hint; then moves or time, score and goal; then the board.
	static void ShowBoard(StringBuilder s, BoardScript board, GameData data)
	{
		FruitAttribs[,] cells = (FruitAttribs[,])typeof(BoardScript).GetField("balloonsAttribs", AnyInstance).GetValue(board);
		s.Append("stars: ").Append(Enumerable.Range(1, 3).Count(StarLit));
		List<string> hint = new List<string>();
		for (int r = 0; cells != null && r < cells.GetLength(0); r++)
			for (int c = 0; c < cells.GetLength(1); c++)
				if (Hint(cells[r, c])) hint.Add(r + " " + c);
		if (hint.Count > 0) s.Append("  hint: ").Append(string.Join(", ", hint));
		s.Append('\n');
		int level = data.ActualLevel;
		bool bonus = data.ActualLevelIsBonus;
		int mode = LevelData.GetMode(level, bonus);
		if (mode == LevelData.MODE_TIME) s.Append("time: ").Append(GameObject.Find("LblTimeValue#").GetComponent<tk2dTextMesh>().text);
		else s.Append("moves: ").Append(GameObject.Find("LblMovesValue#").GetComponent<tk2dTextMesh>().text);
		s.Append("  score: ").Append(data.ActualScore).Append("  goal: ");
		// Each goal mode shows what is left of its goal; any other mode shows the score needed for
		// the first star.
		if (mode == LevelData.MODE_BLOCK) s.Append("blocks left ").Append(data.ActualBlocks);
		else if (mode == LevelData.MODE_ESCAPE) s.Append("lanterns left ").Append(data.ActualEscaper);
		else if (mode == LevelData.MODE_FALL) s.Append("fall objects left ").Append(data.ActualFallCroissant + data.ActualFallSandwich);
		else s.Append("score ").Append(LevelData.GetScoreForStars(level, 1, bonus));
		s.Append('\n');
		if (cells == null) return;
		for (int r = 0; r < cells.GetLength(0); r++)
		{
			for (int c = 0; c < cells.GetLength(1); c++)
				s.Append(c == 0 ? "" : " ").Append(Cell(cells[r, c]));
			s.Append('\n');
		}
	}

	static bool StarLit(int star)
	{
		tk2dSprite sprite = GameObject.Find("ProgressStar" + star).GetComponent<tk2dSprite>();
		return sprite.spriteId == sprite.Collection.GetSpriteIdByName("SprScoreboardProgressStarOn", -1);
	}

	static bool Hint(FruitAttribs f)
	{
		return f != null && f.animation.IsPlaying(AnimationController.getAnimationName(AnimationController._AUTO_HINT_ANIMATION));
	}

	// A cell: "." empty (a hole, or a popped balloon waiting to fall in again), the colour's number, then a letter for its bonus (b bomb, h row bomb, v column bomb, s spectrum,
	// l lantern, c croissant, w sandwich, x box, p paper, o propeller) and "r" for a rope, "t" for a time balloon.
	static string Cell(FruitAttribs f)
	{
		if (f == null || !f.gameObject.activeInHierarchy || !f._RendererBalloon.enabled) return ".";
		// Bonus 1 to 11 picks one character: 3 gives "v", 4 gives "-"; any other value gives no
		// letter.
		string bonus = f._bonus >= 1 && f._bonus <= 11 ? "bhv-slcwxpo".Substring(f._bonus - 1, 1) : "";
		string extra = f._extra == KeyParameters._K_EXTRA_ID_BLACKWHITE ? "r" : f._extra == KeyParameters._K_EXTRA_ID_TIMEBALLOON ? "t" : "";
		// From bonus 5 on the cell shows no colour: a lantern with a rope prints "lr".
		if (f._bonus >= 5) return bonus + extra;
		// Colour 2 with a bomb prints "2b".
		return f._type + bonus + extra;
	}
}
