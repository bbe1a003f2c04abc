using UnityEngine;


////////////////////////////////////////////////////////////////////////////////
// LoadingScript: the scene being left and the scene to load, set before
// LoadingScreen.Show(); the map reads where the player comes from.
////////////////////////////////////////////////////////////////////////////////
public class LoadingScript : MonoBehaviour
{
	/// <summary>
	/// Static so both survive the scene load. Set both before calling LoadingScreen.Show().
	/// </summary>
	public static string LevelName = string.Empty;
	public static string PrevLevelName = string.Empty;
}
