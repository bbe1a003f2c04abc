using UnityEngine;
using System.Collections;
using System.Collections.Generic;


////////////////////////////////////////////////////////////////////////////////
// tk2dUIMyBaseController.
// Base of the scene controllers (the "windows master controller"): registers the
// windows, shows and hides them with a tween, puts a disable quad behind each
// window, locks UI input and routes the back key to the topmost window.
////////////////////////////////////////////////////////////////////////////////
public class tk2dUIMyBaseController : MonoBehaviour
{
	public delegate void CallbackFunction();

	private const float DefaultHiddenY = 800f;		// where a window waits above the screen until its first show
	private const float HiddenLeftX = -800f;		// where a window slides to on the left
	private const float ButtonsDelay = 0.3f;		// the animated buttons pop in after the window arrives
	private const float ButtonDelay = 0.1f;			// one button after another
	private const float ButtonTime = 0.2f;

	public static bool TestingLocales = false;		// QA: the back key opens every window in turn to check the texts

	public GameObject PrefabDisableQuad;

	// The open windows, the topmost last.
	public List<Transform> OpenWindows = new List<Transform>();

	protected CallbackFunction CallbackTransformFinish;	// called when a window has arrived

	private class WindowInfo
	{
		public Vector3 Position;			// local position at registration
		public float HiddenY = DefaultHiddenY;
		public GameObject DisableQuad;
		public int Tween;					// the tween that moves the window now
		public bool Animating;
		public bool Hiding;
	}

	private Dictionary<Transform, WindowInfo> Windows = new Dictionary<Transform, WindowInfo>();
	private bool UIInputEnabled = true;

	public void RegisterWindow(Transform window)
	{
		GetWindowInfo(window);
		window.gameObject.SetActive(false);
	}

	private WindowInfo GetWindowInfo(Transform window)
	{
		WindowInfo info;
		if (!Windows.TryGetValue(window, out info))
		{
			info = new WindowInfo();
			info.Position = window.localPosition;
			Windows.Add(window, info);
		}
		return info;
	}

	public void ShowWindow(Transform window)
	{
		Util.WriteLog("tk2dUIMyBaseController.ShowWindow(" + window.name + ")");

		WindowInfo info = GetWindowInfo(window);
		info.Tween++;
		info.Animating = false;
		info.Hiding = false;

		window.gameObject.SetActive(true);
		window.localPosition = new Vector3(0, 0, info.Position.z);

		OpenWindows.Remove(window);
		OpenWindows.Add(window);
	}

	// Drops the window from y = fromY to y = posY in 'time' seconds.
	public void AnimateShowWindow(Transform window, float posY, float time, float fromY)
	{
		CreateDisableQuad(window);
		ShowWindow(window);

		WindowInfo info = GetWindowInfo(window);
		info.HiddenY = fromY;
		window.localPosition = new Vector3(0, fromY, info.Position.z);
		StartTween(window, info, time, new Vector3(0, posY, info.Position.z), false);
	}

	// Back where it came from, then inactive.
	public void AnimateHideWindow(Transform window, float time)
	{
		HideWindow(window, time, new Vector3(window.localPosition.x, GetWindowInfo(window).HiddenY, window.localPosition.z));
	}

	public void AnimateHideWindowToLeft(Transform window, float time)
	{
		HideWindow(window, time, new Vector3(HiddenLeftX, window.localPosition.y, window.localPosition.z));
	}

	public void AnimateHideWindowToBottom(Transform window, float time, float toY)
	{
		HideWindow(window, time, new Vector3(window.localPosition.x, toY, window.localPosition.z));
	}

	private void HideWindow(Transform window, float time, Vector3 toPos)
	{
		Util.WriteLog("tk2dUIMyBaseController.HideWindow(" + window.name + ")");

		WindowInfo info = GetWindowInfo(window);
		OpenWindows.Remove(window);
		if (!window.gameObject.activeSelf)
		{
			DestroyDisableQuad(info);
			return;
		}

		info.Hiding = true;
		StartTween(window, info, time, toPos, true);
	}

	public bool AnimatingWindow(Transform window)
	{
		WindowInfo info;
		return Windows.TryGetValue(window, out info) && info.Animating;
	}

	private void StartTween(Transform window, WindowInfo info, float time, Vector3 toPos, bool hide)
	{
		info.Tween++;
		info.Animating = true;
		StartCoroutine(coTweenWindowTo(window, info, info.Tween, time, toPos, hide));
	}

	private IEnumerator coTweenWindowTo(Transform window, WindowInfo info, int tween, float time, Vector3 toPos, bool hide)
	{
		Vector3 fromPos = window.localPosition;

		float t = 0;
		while (t < time)
		{
			// ease out on a quarter sine
			float nt = Mathf.Sin(Mathf.Clamp01(t / time) * Mathf.PI * 0.5f);
			window.localPosition = Vector3.Lerp(fromPos, toPos, nt);

			yield return null;
			if (info.Tween != tween)
			{
				yield break;	// shown or hidden again meanwhile
			}
			t += tk2dUITime.deltaTime;
		}

		window.localPosition = toPos;
		info.Animating = false;

		if (hide)
		{
			info.Hiding = false;
			window.gameObject.SetActive(false);
			DestroyDisableQuad(info);
		}
		else if (CallbackTransformFinish != null)
		{
			CallbackTransformFinish();
		}
	}

	// Modal: a quad just behind the window takes the touches meant for what is under it.
	public void CreateDisableQuad(Transform window)
	{
		WindowInfo info = GetWindowInfo(window);
		if (info.DisableQuad != null)
		{
			return;
		}

		info.DisableQuad = Instantiate(PrefabDisableQuad) as GameObject;
		info.DisableQuad.transform.parent = window.parent;
		info.DisableQuad.transform.localPosition = new Vector3(0, 0, info.Position.z + 1);
	}

	private void DestroyDisableQuad(WindowInfo info)
	{
		if (info.DisableQuad != null)
		{
			Destroy(info.DisableQuad);
			info.DisableQuad = null;
		}
	}

	public bool InputEnabled()
	{
		return UIInputEnabled;
	}

	public void EnableUIInput()
	{
		UIInputEnabled = true;
	}

	public void DisableUIInput()
	{
		UIInputEnabled = false;
	}

	// Every frame: the open windows follow the registered windows that side panels
	// show and hide themselves, and the windows' buttons pop in one after another.
	public void UpdateWindows()
	{
		foreach (KeyValuePair<Transform, WindowInfo> item in Windows)
		{
			bool open = item.Key.gameObject.activeSelf && !item.Value.Hiding;
			if (open && !OpenWindows.Contains(item.Key))
			{
				OpenWindows.Add(item.Key);
			}
			if (!open)
			{
				OpenWindows.Remove(item.Key);
			}
			if (!item.Key.gameObject.activeSelf)
			{
				DestroyDisableQuad(item.Value);
			}
		}

		foreach (Transform window in OpenWindows)
		{
			WinControllerBase win = window.GetComponent<WinControllerBase>();
			if (win == null || !win.ShowAnimated || win.AnimatedButtons == null)
			{
				continue;
			}

			Transform buttons = win.AnimatedButtons.transform;
			if (win.ShowAnimatedTime > ButtonsDelay + buttons.childCount * ButtonDelay + ButtonTime)
			{
				continue;
			}

			win.ShowAnimatedTime += tk2dUITime.deltaTime;
			for (int i = 0; i < buttons.childCount; i++)
			{
				float scale = Mathf.Clamp01((win.ShowAnimatedTime - ButtonsDelay - i * ButtonDelay) / ButtonTime);
				buttons.GetChild(i).localScale = new Vector3(scale, scale, 1);
			}
		}
	}

	// The Android back key: the topmost window that takes it closes as its own back or close
	// button does; with no window open the scene does its own action (BackKeyPressed).
	public bool HandleBackKey()
	{
		if (!Input.GetKeyUp(KeyCode.Escape))
		{
			return false;
		}

		Util.WriteLog("tk2dUIMyBaseController.HandleBackKey() open windows: " + OpenWindows.Count);

		if (!UIInputEnabled)
		{
			return false;
		}
		foreach (WindowInfo info in Windows.Values)
		{
			if (info.Animating)
			{
				return false;
			}
		}

		for (int i = OpenWindows.Count - 1; i >= 0; i--)
		{
			WinControllerBase win = OpenWindows[i].GetComponent<WinControllerBase>();
			if (win != null && win.HandleBackKey())
			{
				return true;
			}
		}

		if (OpenWindows.Count > 0)
		{
			return false;	// the windows keep the key (a connecting or claim window)
		}

		BackKeyPressed();
		return true;
	}

	public virtual void BackKeyPressed()
	{
	}
}
