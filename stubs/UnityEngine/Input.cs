// Stands in for the Unity engine (UnityEngine): input as the host gives it (mouse and keys for the next frame, no
// touches; Escape is the Android back key) and the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static Vector3 pendingMouse, mouse;
		static bool pendingHeld, held;
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> previousKeys = new HashSet<KeyCode>();
		// ResetInputAxes: buttons and keys read as released for the rest of the frame.
		static bool reset;

		internal static void SetMouse(Vector3 position, bool buttonHeld) { pendingMouse = position; pendingHeld = buttonHeld; }

		internal static void Press(KeyCode key) { pendingKeys.Add(key); }

		internal static void BeginFrame()
		{
			reset = false;
			mouse = pendingMouse;
			held = pendingHeld;
			previousKeys.Clear();
			previousKeys.UnionWith(keys);
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
		}

		internal static void Clear()
		{
			pendingMouse = mouse = Vector3.zero;
			pendingHeld = held = reset = false;
			pendingKeys.Clear();
			keys.Clear();
			previousKeys.Clear();
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static int touchCount { get { return 0; } }

		public static DeviceOrientation deviceOrientation
		{
			get { return Screen.width > Screen.height ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait; }
		}

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetKey(KeyCode key) { return !reset && keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !reset && previousKeys.Contains(key) && !keys.Contains(key); }

		// Fire1 is the left mouse button.
		public static bool GetButton(string buttonName) { return buttonName == "Fire1" && !reset && held; }

		public static void ResetInputAxes() { reset = true; }
	}

	public enum KeyCode
	{
		Escape = 27,
		B = 98,
		E = 101,
		S = 115,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public enum DeviceOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
	}

	public static class Screen
	{
		const int DefaultWidth = 640, DefaultHeight = 960;
		static int w = DefaultWidth, h = DefaultHeight;

		public static int width { get { return w; } }
		public static int height { get { return h; } }

		internal static void Set(int width, int height) { w = width; h = height; }
		internal static void Reset() { Set(DefaultWidth, DefaultHeight); }
	}
}
