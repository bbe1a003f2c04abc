/*
 * Controls one level marker on the map: its active or inactive look, its level number and, for
 * locked levels, three lock slots that fill as friends answer unlock requests. Markers sit under a
 * WayPointSetAttribs object and sets share one parent; a lower child index means earlier in both.
 * Activation walks back through earlier siblings and then earlier sets, and deactivation walks
 * forward the same way. Awake caches the label and calls Init, and the lock methods return early
 * until Init has found the lock objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayPointAttribs : MonoBehaviour {

	public GameObject PointActive;
	public GameObject PointInactive;
	GameObject LockOnGrass;
	GameObject Lock1;
	GameObject Lock2;
	GameObject Lock3;
	GameObject LockStarsBack;
	EasyFontTextMesh LblStarsToGo;
	/// <summary>
	/// Requests of type 6 for TotalLevel, in reverse of the order GameData returns; entries 0 and 1
	/// pick the pictures for locks 1 and 2.
	/// </summary>
	List<RequestData> LevelUnlocks;
	int Unlocks;
	EasyFontTextMesh LblLevelActive;


	public bool FriendsUnfolded;

	bool _active = true;
	public bool Active = true;
	/// <summary>
	/// Stars earned on this level; WayPointSetAttribs sums them per set.
	/// </summary>
	public int StarsCount = 0;
	
	//get levels relative within the episode
	[SerializeField]
	int _level = 0;
	int _totalLevel = 0;
	public int TotalLevel;

	public int Level
	{
		get {
			return _level;
		}
		set {
			_level = value;
			// Shown number is the set's Offset plus the level in the set, e.g. Offset 20 and level
			// 3 shows 23. Needs the label cached in Awake; the public TotalLevel field is left
			// unchanged.
			_totalLevel = transform.parent.gameObject.GetComponent<WayPointSetAttribs>().Offset + _level;
			LblLevelActive.Text = _totalLevel.ToString();
		}
	}

	private void Awake(){
		LblLevelActive = PointActive. transform.Find("LblLevelActive#").gameObject.GetComponent<EasyFontTextMesh>();
		tk2dUIItem t = PointActive.GetComponent<tk2dUIItem>();
		t.SendMessageOnClickMethodName = "ButtonShowLevelWindow";
		t.SendMessageOnReleaseMethodName = string.Empty;
		t.InternalSetIsChildOfAnotherUIItem(true);
		Init();
		FriendsUnfolded = false;
	}

	public void Init () {
		// Skips the search only once a lock was found; without a Lock# child it searches again on
		// each call.
		if (LockOnGrass!=null)
			return;
		Transform WPLock=gameObject.transform.FindChild("Lock#");
		if (WPLock!=null) {
			LockOnGrass 	= WPLock.FindChild("LockOnGrass#").gameObject;
			Lock1 			= WPLock.FindChild("Lock1#").gameObject;
			Lock2 			= WPLock.FindChild("Lock2#").gameObject;
			Lock3 			= WPLock.FindChild("Lock3#").gameObject;
			LockStarsBack 	= WPLock.FindChild("LockStarsBack#").gameObject;
			LblStarsToGo 	= LockStarsBack.transform.FindChild("LblStarsToGo#").GetComponent<EasyFontTextMesh>();
			
			LevelUnlocks = GameData.getSingleton().GetRequestsOfTypeAddressedToMe(6, "" + TotalLevel);
			LevelUnlocks.Reverse();
			SetLocksState(LevelUnlocks.Count);

		}
	}

	public void UpdateStarsToGo() {

		if (Lock1 == null || Lock2 == null || Lock3 == null) return;

		// SetLocksState shrinks these to zero, so this must run after it for the locks to show.
		Lock1.transform.localScale = new Vector3(1, 1, 1);
		Lock2.transform.localScale = new Vector3(1, 1, 1);
		Lock3.transform.localScale = new Vector3(1, 1, 1);
		LockStarsBack.transform.localScale = new Vector3(1, 1, 1);

		int StarsCount = GetStarsCountFromPreviousSets();
		// One step per 20 levels: with the default 40, levels 1 to 20 need 0, level 21 needs 40
		// and level 41 needs 80.
		int NeededStars = ((TotalLevel-1)/ 20) * (int)GameData.getSingleton().GetRemoteParam("EpisodeUnlockStars", 40);

		LblStarsToGo.Text = StarsCount + " / " + NeededStars;
		// Longer text gets a smaller font: one step less per character past 7, up to four steps at
		// 11 or more.
		int s = LblStarsToGo.Text.Length;
		if (s > 7) LblStarsToGo.Size -= 1;
		if (s > 8) LblStarsToGo.Size -= 1;
		if (s > 9) LblStarsToGo.Size -= 1;
		if (s > 10) LblStarsToGo.Size -= 1;
	}

	public void SetLocksState(int Unlocks) {
		
		if (Lock1 == null || Lock2 == null || Lock3 == null) return;

		Lock1.transform.localScale = new Vector3(0, 0, 1);
		Lock2.transform.localScale = new Vector3(0, 0, 1);
		Lock3.transform.localScale = new Vector3(0, 0, 1);
		LockStarsBack.transform.localScale = new Vector3(0, 0, 1);

		GameObject goFbMap1 = null;
		GameObject goFbMap2 = null;
		GameObject goFbMap3 = null;
		
		if (Lock1.transform.FindChild("FriendOnMap#") != null)
		{
			goFbMap1 = Lock1.transform.FindChild("FriendOnMap#").gameObject;
		}
		if (Lock2.transform.FindChild("FriendOnMap#") != null)
		{
			goFbMap2 = Lock2.transform.FindChild("FriendOnMap#").gameObject;
		}
		if (Lock3.transform.FindChild("FriendOnMap#") != null)
		{
			goFbMap3 = Lock3.transform.FindChild("FriendOnMap#").gameObject;
		}
		

		// update sets state
		Lock1.transform.FindChild("LockState#").gameObject.GetComponent<tk2dSprite>().SetSprite("SprQuestionMark");
		Lock2.transform.FindChild("LockState#").gameObject.GetComponent<tk2dSprite>().SetSprite("SprQuestionMark");
		Lock3.transform.FindChild("LockState#").gameObject.GetComponent<tk2dSprite>().SetSprite("SprQuestionMark");
		// needed to not going back
		if (this.Unlocks > Unlocks) Unlocks = this.Unlocks;
		this.Unlocks = Unlocks;
		LevelUnlocks = GameData.getSingleton().GetRequestsOfTypeAddressedToMe(6, "" + TotalLevel);
		LevelUnlocks.Reverse();

		GameObject goFriendUnlockOnMap	= SceneControllerMap.getSingleton().FriendUnlockOnMap;


		// Three or more unlocks remove all lock visuals, friend markers included, and stop here.
		if (Unlocks >= 3) {
			Lock1.SetActive(false);
			Lock2.SetActive(false);
			Lock3.SetActive(false);
			LockStarsBack.SetActive(false);
			
			if (goFbMap1 != null)
			{
				goFbMap1.SetActive(false);
			}
			if (goFbMap2 != null)
			{
				goFbMap2.SetActive(false);
			}
			if (goFbMap3 != null)
			{
				goFbMap3.SetActive(false);
			}
			
			return;
		}
		// Only a count of 2 gets here, so lock 3 keeps its question mark until all three are in.
		if (Unlocks > 1) {
			Lock2.transform.FindChild("LockState#").gameObject.GetComponent<tk2dSprite>().SetSprite("SprCheck");

			if (goFbMap2 == null) {
				// Made once and named FriendOnMap# so later calls find and reuse it instead of
				// adding another.
				goFbMap2 = Instantiate(goFriendUnlockOnMap , new Vector3(0,0,0), Quaternion.identity) as GameObject;
				goFbMap2.transform.parent = Lock2.transform;
				goFbMap2.transform.localPosition = new Vector3(0,0, -0.1f);
				goFbMap2.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				goFbMap2.name = "FriendOnMap#";
			}
			
			tk2dSprite DefaultFriend = goFbMap2.transform.FindChild("DefaultPicture#").GetComponent<tk2dSprite>();
			// The second request's sender fills lock 2; with fewer requests a blank picture shows.
			if (LevelUnlocks.Count > 1) {
				UseFriendPicture(goFbMap2, LevelUnlocks[1].PlayerUID, new Vector3(-16, -17.9f, 0.01f), new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.53f, 0.53f, 1.0f));
			} else {
				DefaultFriend.SetSprite("SprFriend2Blank");
			}
		}

		if (Unlocks >0 ) {
			Lock1.transform.FindChild("LockState#").gameObject.GetComponent<tk2dSprite>().SetSprite("SprCheck");
			if (goFbMap1 == null) {
				goFbMap1 = Instantiate(goFriendUnlockOnMap, new Vector3(0,0,0), Quaternion.identity) as GameObject;
				goFbMap1.transform.parent = Lock1.transform;
				goFbMap1.transform.localPosition = new Vector3(0,0, -0.1f);
				goFbMap1.transform.localScale = new Vector3(0.8f, 0.8f, 1.0f);
				goFbMap1.name = "FriendOnMap#";
			}
			
			tk2dSprite DefaultFriend = goFbMap1.transform.FindChild("DefaultPicture#").GetComponent<tk2dSprite>();
			if (LevelUnlocks.Count > 0) {
				UseFriendPicture(goFbMap1, LevelUnlocks[0].PlayerUID, new Vector3(-16, -17.9f, 0.01f), new Vector3(1.0f, 1.0f, 1.0f), new Vector3(0.53f, 0.53f, 1.0f));
			} else {
				DefaultFriend.SetSprite("SprFriend1Blank");
			}
		}
	}

	public void UseFriendPicture(GameObject goFriendOnMap, string UID, Vector3 _localPosition = new Vector3(),Vector3 _localScale = new Vector3(), Vector3 _scale = new Vector3()) {
		if (!FB.IsLoggedIn) {
			return;
		}
		
		// A zero vector counts as not given, so passing Vector3.zero also gets the default.
		if (_localPosition == new Vector3()) _localPosition = new Vector3(-28, -30, 0.01f);
		if (_localScale == new Vector3()) _localScale = new Vector3(0.87f, 0.87f, 1f);
		if (_scale == new Vector3()) _scale = new Vector3(1f, 1f, 1f);
		
		GameObject  goFriend = GameData.getSingleton().CreatePlayerSprite(goFriendOnMap, UID, new Vector3(0,0,0), _localScale);
		if (goFriend != null)
		{
			goFriend.name = UID;
			goFriend.tag			= "FriendPicture";
			goFriend.transform.localPosition = _localPosition;
			goFriend.GetComponent<tk2dSprite>().scale = _scale;
		}
	}

	public int GetUnlocks() {
		return Unlocks;
	}
	public bool IsLocked() {
		if (Lock1 == null || Lock2 == null || Lock3 == null) return false;
		return Unlocks < 3;
	}
	public void ActivateWaypointControl(bool recursive=true) {
		PointActive.SetActive(true);
		PointActive.transform.localScale = new Vector3(1,1,1);
		PointInactive.SetActive(false);
		_active = Active = true;
		Init();
		if (LockOnGrass!=null) {
			LockOnGrass.SetActive(false);
			SetLocksState(0);
		}

		// activate next of the same set
		for (int i=1; i<transform.parent.childCount; i++)
			if (transform.parent.GetChild(i) == transform) {
				WayPointAttribs wpAttribsOfNext = transform.parent.GetChild(i-1).GetComponent<WayPointAttribs>();
				wpAttribsOfNext.ActivateWaypointControl(false);
			}

		// Only the marker the walk started from goes on to earlier sets, so each set is started
		// once.
		if (!recursive) return;

		// handle all previous sets
		ActivateAllPreviousSets();
	}

	void ActivateAllPreviousSets() {
		bool found = false;
		// Walks sets from last to first, so the first set met after this one is the previous set;
		// activating it continues the walk from there, so the break still reaches every earlier
		// set.
		for (int j=transform.parent.parent.childCount-1; j>=0; j--)
		{
			if (transform.parent.parent.GetChild(j) == transform.parent)
			{
				found = true;
				continue;
			}
			if (!found) continue;
			
			// found previous set
			WayPointSetAttribs PrevWayPointSet = transform.parent.parent.GetChild(j).GetComponent<WayPointSetAttribs>();
			PrevWayPointSet.ActivateAllWayPoints();
			break;
		}
	}

	public int GetStarsCountFromPreviousSets()
	{
		int StarsCount = 0;
		bool found = false;
		// Sums every set with a lower index than this marker's set, e.g. sets A, B, C with this
		// one in C gives A plus B.
		for (int j=transform.parent.parent.childCount-1; j>=0; j--)
		{
			if (transform.parent.parent.GetChild(j) == transform.parent)
			{
				found = true;
				continue;
			}
			if (!found) continue;
			
			// found previous set
			WayPointSetAttribs PrevWayPointSet = transform.parent.parent.GetChild(j).GetComponent<WayPointSetAttribs>();
			StarsCount += PrevWayPointSet.GetWayPointsTotalStars();

		}
		return StarsCount;
	}

	public void DeactivateWaypointControl(bool recursive=true) {
		if (PointActive == null) {
			return;
		}
		PointActive.SetActive(false);
		PointActive.transform.localScale = new Vector3(0,0,1);
		PointInactive.SetActive(true);
		_active = Active = false;

		// deactivate prev of the same set
		for (int i=0; i<transform.parent.childCount-1; i++)
			if (transform.parent.GetChild(i) == transform) {
				// Deactivates the next sibling without recursion; it repeats this, so the chain
				// runs to the last marker, where the loop bound stops it.
				WayPointAttribs wpAttribsOfPrev = transform.parent.GetChild(i+1).GetComponent<WayPointAttribs>();
				wpAttribsOfPrev.DeactivateWaypointControl(false);
			}

		if (!recursive) return;

		// handle next all sets
		bool found = false;
		// Every set after this one is deactivated from its first marker.
		for (int j=0; j<transform.parent.parent.childCount; j++)
		{
			if (transform.parent.parent.GetChild(j) == transform.parent)
			{
				found = true;
				continue;
			}
			if (!found) continue;

			// found next set
			WayPointSetAttribs NextWayPointSet = transform.parent.parent.GetChild(j).GetComponent<WayPointSetAttribs>();
			NextWayPointSet.DeactivateAllWayPoints();
		}
	}

	public void Activate() {
		// skip already activated
		if (Active) return;
		_active = Active = true;
		PointActive.SetActive(true);
		FadeInScale FadeIn = PointActive.AddComponent<FadeInScale>();
		FadeIn.scaleTo = new Vector3(1,1,1);
		FadeIn.scaleFrom = new Vector3(0,0,1);
		FadeIn.time = 0.7f;
		FadeIn.easetype = iTween.EaseType.spring;
		if (LockOnGrass!=null){
			LockOnGrass.SetActive(false);
			SetLocksState(0);
			UpdateStarsToGo();
		}
	}
	
}
