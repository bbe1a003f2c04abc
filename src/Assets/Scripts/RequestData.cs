using UnityEngine;

// A request between friends, kept on GameData's "Requests#" objects and on the windows' rows.
// Type: 1 invite, 2 asks a life, 3 sends a life, 4 asks an episode unlock, 5 sends an unlock,
// 6 unlocked level (Reserved = the level), 7 sends extra moves.
public class RequestData : MonoBehaviour {
	public string PlayerUID;
	public string FriendUID;
	public int Type;
	public string Reserved;
}
