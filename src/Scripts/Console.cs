using UnityEngine;


////////////////////////////////////////////////////////////////////////////////
// Console: the debug console ("Console#", debug builds only), kept across the scenes.
////////////////////////////////////////////////////////////////////////////////
public class Console : MonoBehaviour
{
	private bool Visible = false;

	void Awake()
	{
		// Kept across scenes, so the map finds it by name and never creates a second one.
		DontDestroyOnLoad(gameObject);
	}

	public void ToggleShow()
	{
		Visible = !Visible;
		Util.WriteLog("Console.ToggleShow() visible: " + Visible);
	}
}
