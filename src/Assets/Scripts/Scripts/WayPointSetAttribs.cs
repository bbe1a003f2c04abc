/*
 * Groups level markers, holds the Offset added to their level numbers, and starts set-wide
 * activation, deactivation and star counting.
 */
using UnityEngine;

[ExecuteInEditMode]
public class WayPointSetAttribs : MonoBehaviour {

	int _offset_old = 0;

	[SerializeField]
	int 			_offset = 0;

	public int Offset {
		get {
			return _offset;
		}
		set {
			_offset	= value;
		}
	}

	public void ActivateAllWayPoints()
	{
		// activate set maps (backwards calling)
		int LastWPInSetIndex = transform.childCount-1;
		// Starting at the last marker lets the backward chain cover the whole set and earlier
		// sets; the set needs at least one child.
		WayPointAttribs wpAttribsOfLast = transform.GetChild(LastWPInSetIndex).GetComponent<WayPointAttribs>();
		wpAttribsOfLast.ActivateWaypointControl();

	}

	public void DeactivateAllWayPoints()
	{
		WayPointAttribs wpAttribsOfFirst = transform.GetChild(0).GetComponent<WayPointAttribs>();
		wpAttribsOfFirst.DeactivateWaypointControl();
	}

	public int GetWayPointsTotalStars() {
		int StarsCount = 0;
		for (int i=0;i<transform.childCount;i++) {
			WayPointAttribs wpAttribs = transform.GetChild(i).GetComponent<WayPointAttribs>();
			StarsCount += wpAttribs.StarsCount;
		}
		return StarsCount;
	}
}
