// Stands in for the Unity engine (UnityEngine): the player loop, one frame of 1/30 s per call, and EngineHost, the
// handle the console host and the tests use to drive it (the game never does).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Player
	{
		internal const double Step = 1.0 / 30.0;
		// Times compare with this slack, far below a frame, so that float delays end on the frame they name.
		internal const double Epsilon = 1e-5;
		internal static int frame;
		internal static double now;
		internal static bool inFrame;

		// One frame, in Unity's order: input, Start of new scripts, Update, due invokes and coroutines, LateUpdate,
		// deferred Destroys, then a level change asked for during the frame.
		internal static void Frame()
		{
			if (inFrame) throw new InvalidOperationException("EngineHost.Frame called from inside a frame");
			inFrame = true;
			try
			{
				frame++;
				now = frame * Step;
				Input.BeginFrame();
				MonoBehaviour[] list = Scene.Behaviours();
				foreach (MonoBehaviour mb in list)
					if (!mb.started && Runs(mb)) { mb.started = true; Lifecycle.RunStart(mb); }
				foreach (MonoBehaviour mb in list)
					if (mb.started && mb.lifecycle.Update != null && Runs(mb)) Lifecycle.Call(mb, mb.lifecycle.Update);
				Invokes.Tick();
				Coroutines.Tick();
				Animation.Tick();
				foreach (MonoBehaviour mb in list)
					if (mb.started && mb.lifecycle.LateUpdate != null && Runs(mb)) Lifecycle.Call(mb, mb.lifecycle.LateUpdate);
				Scene.ProcessDestroys();
				Scene.Compact();
			}
			finally { inFrame = false; }
			Scene.RunPendingLoads();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return mb.awoken && !mb.destroyed && mb.enabled && mb.gameObjectRef.activeInHierarchy;
		}

		// An exception from a script: logged with its stack, as Unity does, and kept for the tests; the frame goes on.
		internal static void Report(Exception e)
		{
			Console.Error.WriteLine(e.ToString());
			EngineHost.Errors.Add(e);
		}
	}

	public static class EngineHost
	{
		static readonly List<Exception> errors = new List<Exception>();
		static readonly List<string> openedUrls = new List<string>();

		// Every exception a script threw (lifecycle, message, coroutine, invoke) since the last Reset.
		public static List<Exception> Errors { get { return errors; } }

		// Every URL Application.OpenURL was asked to open since the last Reset.
		public static List<string> OpenedUrls { get { return openedUrls; } }

		// Scripts that only a scene builder makes (the scenes' controllers): FindObjectOfType finds them or answers null,
		// never a placeholder, as a scene without one has none.
		public static readonly HashSet<Type> BuiltOnly = new HashSet<Type>();

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		// Application.LoadLevel(name) destroys what DontDestroyOnLoad does not keep, then runs this builder; the objects
		// it makes are scene content and wake (Awake, OnEnable) when it returns, as a loaded scene does.
		public static void RegisterScene(string name, Action build)
		{
			Scene.scenes[name] = build;
		}

		public static void Frame() { Player.Frame(); }

		public static void RunSeconds(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / Player.Step - 1e-3);
			for (int i = 0; i < frames; i++) Player.Frame();
		}

		// As if the program started again: everything goes (without callbacks, DontDestroyOnLoad objects too), time is 0,
		// input is cleared, Random is seeded again from BALLOONS_SEED, PlayerPrefs are read again.
		public static void Reset()
		{
			Scene.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Animation.Clear();
			Player.frame = 0;
			Player.now = 0;
			Input.Clear();
			Screen.Reset();
			Random.Reseed();
			PlayerPrefs.Forget();
			Resources.Clear();
			QuitRequested = false;
			errors.Clear();
			openedUrls.Clear();
		}

		// The mouse for the next frames: its screen position and whether the left button is held.
		public static void SetMouse(Vector3 screenPosition, bool buttonHeld)
		{
			Input.SetMouse(screenPosition, buttonHeld);
		}

		// The key is down for exactly the next frame (Escape is the Android back key).
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
		}

		// Screen size in pixels; the device orientation follows from it (portrait 640x960 by default).
		public static void SetScreen(int width, int height)
		{
			Screen.Set(width, height);
		}

		public static IEnumerable<GameObject> AllObjects { get { return new List<GameObject>(Scene.Objects()); } }

		// A scene builder's object whose children the builder wrote, every one: Find and GetChild answer null or throw for a
		// child it lacks, as on a loaded scene's object, instead of making a placeholder.
		public static void ChildrenWritten(GameObject go) { go.childrenWritten = true; }
	}
}
