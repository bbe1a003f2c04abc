using UnityEngine;
using System.Collections;

// Moves the player's avatar on the map to NextPosition and raises EventOnPositionUpdated when it is there
public class PlayerMoveToNextWaypoint : MonoBehaviour {

	public delegate void PositionUpdated();
	public event PositionUpdated EventOnPositionUpdated;

	public Vector3 NextPosition;

	public void Move()
	{
		Hashtable MoveParams = new Hashtable();
		MoveParams.Add("position", NextPosition);
		MoveParams.Add("time", 1.0f);
		MoveParams.Add("looptype", iTween.LoopType.none);
		MoveParams.Add("easetype", iTween.EaseType.easeOutSine);
		// iTween calls OnPositionReached by name on this object after the 1 s move, so renaming
		// that method breaks it.
		MoveParams.Add("oncomplete", "OnPositionReached");
		iTween.MoveTo(gameObject, MoveParams);
	}

	void OnPositionReached()
	{
		// The event is not cleared here, so handlers must remove themselves, as PlayerHasMoved
		// does.
		if (EventOnPositionUpdated != null)
			EventOnPositionUpdated();
	}
}
