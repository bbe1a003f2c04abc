/*
 * Carries a single Left flag on a map object.
 */
using UnityEngine;

public class FriendsPosAttribs : MonoBehaviour {

	public bool Left;
}
