using UnityEngine;
using System.Collections;


////////////////////////////////////////////////////////////////////////////////
// LoadingScreen: the overlay shown while the next scene (LoadingScript.LevelName)
// loads. It outlives the scene change; the next scene's controller hides it.
// Hidden, it waits out of sight at (3000, 0, -100).
////////////////////////////////////////////////////////////////////////////////
public class LoadingScreen : MonoBehaviour
{
	private static readonly Vector3 HiddenPosition = new Vector3(3000, 0, -100);
	private static readonly Vector3 ShownPosition = new Vector3(0, 0, -100);

	public void Show()
	{
		Util.WriteLog("LoadingScreen.Show() " + LoadingScript.PrevLevelName + " -> " + LoadingScript.LevelName);

		transform.localPosition = ShownPosition;
		// Survives the load so the screen stays covered, and the next scene can find it and hide
		// it.
		DontDestroyOnLoad(gameObject);
		StartCoroutine(LoadLevel());
	}

	// The caller finishes its frame with the loading screen shown, then the scene changes.
	private IEnumerator LoadLevel()
	{
		yield return null;
		Application.LoadLevel(LoadingScript.LevelName);
	}

	public void Hide()
	{
		Util.WriteLog("LoadingScreen.Hide()");

		// Moved away rather than deactivated, so FindObjectOfType, which skips inactive objects,
		// still finds it.
		transform.localPosition = HiddenPosition;
	}
}
