/*
 * Runs a tappable map object that unlocks once the stars earned in two waypoint sets reach
 * StarsToUnlock, and can then be used once every HoursToRecharge hours. Init reads the stored
 * last-use time from GameData and picks which child markers show. UpdateActivatedState is the
 * later check that can turn a locked object active. Update shows sparkles or a countdown each
 * frame, and OnClick sends the tap to a locked, recharging, reward or bonus-level window. The
 * last-use time is kept both in RechargeTime and in GameData under ID.
 */
using UnityEngine;
using System;

public class ActiveMapObject : MonoBehaviour {

	/// <summary>
	/// Key under which GameData stores this object's last-use time.
	/// </summary>
	public string ID;
	public WayPointSetAttribs WayPointSet1;
	public WayPointSetAttribs WayPointSet2;
	public int StarsToUnlock;

	public GameObject PrefabActivaMapObjectActivateSparkles;

	public GameObject WinActiveObjectLocked;
	public GameObject WinActiveObjectRecharging;
	public GameObject WinClaimReward;
	public GameObject WinBonusLevel;

	// Windows controller
	public tk2dUIMyBaseController WindowsController;

	// activated state
	bool Activated = false;
	// objects recharging
	DateTime RechargeTime;
	/// <summary>
	/// Added to RechargeTime to get the moment the object can be used again; also how far
	/// SetRechargeTime backdates on first unlock.
	/// </summary>
	public int HoursToRecharge;

	public void Init() {
		// recharge time
		RechargeTime = GameData.getSingleton().GetActiveObjectsTime(ID);
		// activated state
		int StarsDiff = GetStarsNeeded();
		// Zero or less means enough stars; e.g. StarsToUnlock 30 with 12 and 20 stars from the
		// sets gives -2, so the object starts active.
		Activated = (StarsDiff <= 0);
		// lock sprite
		GameObject goStarsToUnlockSpr = transform.FindChild("UnlockStars#").gameObject;
		EasyFontTextMesh LblStarsToUnlock = goStarsToUnlockSpr.transform.FindChild("LblStarsToUnlock#").GetComponent<EasyFontTextMesh>();
		LblStarsToUnlock.Text = "" + StarsDiff;
		goStarsToUnlockSpr.SetActive(!Activated);
		// lock sparkles
		GameObject goSparklesSpr = transform.FindChild("ActiveMapObjectSparkles#").gameObject;
		goSparklesSpr.SetActive(Activated);
		// time to activate 
		GameObject goTimeToActivate = transform.FindChild("TimeToActivate#").gameObject;
		goTimeToActivate.SetActive(Activated);
		// hide main main object sprite
		GetComponent<MeshRenderer>().enabled = !Activated;
		// buttons controller
		GetComponent<tk2dUIItem>().sendMessageTarget = gameObject;
		GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "OnClick";
	}

	public int GetStarsNeeded() {
		// compute need total stars by waypoints
		int StarsFromSets = WayPointSet1.GetWayPointsTotalStars() + WayPointSet2.GetWayPointsTotalStars();
		return StarsToUnlock - StarsFromSets;
	}

	void Update() {
		// object Locked, not active yet
		if (!Activated) {
			return;
		}
		// update time to recharge
		DateTime CurrentTime = GameData.getSingleton().GetServerTime();
		// Negative while recharging: current time minus the moment the object becomes usable.
		TimeSpan TimeToActivate = CurrentTime.Subtract(GetRechargeTime());
		// object recharging
		GameObject goTimeToActivate = transform.FindChild("TimeToActivate#").gameObject;
		GameObject goSparklesSpr = transform.FindChild("ActiveMapObjectSparkles#").gameObject;
		// Positive means the usable moment has passed: the timer hides, sparkles show and the
		// glow's color override is turned off.
		if (TimeToActivate.TotalMilliseconds > 0) {
			goTimeToActivate.SetActive(false);
			goSparklesSpr.SetActive(true);
			transform.FindChild("SprGlow#").GetComponent<ColorPulsing>().OverrideColor = false;
			return;
		}
		// object recharging
		int Hours = Math.Abs((int)TimeToActivate.TotalHours);
		int Minutes = Math.Abs(TimeToActivate.Minutes);
		int Seconds = Math.Abs(TimeToActivate.Seconds);
		String StrMinutes = ((Minutes < 10) ? "0" : "") + Minutes;
		String StrSeconds = ((Seconds < 10) ? "0" : "") + Seconds;
		// adjust glow, make it red
		transform.FindChild("SprGlow#").GetComponent<ColorPulsing>().OverrideColor = true;
		// disable icon
		goTimeToActivate.SetActive(true);
		goSparklesSpr.SetActive(false);

		EasyFontTextMesh LblLevelActive = goTimeToActivate.transform.FindChild("LblTimeToActivate#").GetComponent<EasyFontTextMesh>();
		LblLevelActive.Text = Hours + ":" + StrMinutes + ":" + StrSeconds;
	}

	public void UpdateActivatedState() {
		int StarsDiff = GetStarsNeeded();
		// update active state
		if (Activated) return;

		Activated = (StarsDiff <= 0);
		// lock sprite
		GameObject goStarsToUnlockSpr = transform.FindChild("UnlockStars#").gameObject;
		EasyFontTextMesh LblStarsToUnlock = goStarsToUnlockSpr.transform.FindChild("LblStarsToUnlock#").GetComponent<EasyFontTextMesh>();
		LblStarsToUnlock.Text = "" + StarsDiff;
		goStarsToUnlockSpr.SetActive(!Activated);
		// lock sparkles
		GameObject goSparklesSpr = transform.FindChild("ActiveMapObjectSparkles#").gameObject;
		goSparklesSpr.SetActive(Activated);
		// time to activate 
		GameObject goTimeToActivate = transform.FindChild("TimeToActivate#").gameObject;
		goTimeToActivate.SetActive(Activated);
		if (Activated) {
			// Backdating by HoursToRecharge puts the usable moment at now, so a freshly unlocked
			// object can be used at once.
			SetRechargeTime(HoursToRecharge);
			AnimateActivation();
		}
	}

	public void SetRechargeTime(int HoursDec = 0) {
		// With the default 0 the object is usable again HoursToRecharge hours from now; the time
		// is also saved to GameData under ID.
		RechargeTime = GameData.getSingleton().GetServerTime().Subtract(new TimeSpan(HoursDec, 0, 0));
		GameData.getSingleton().UpdateActiveObject(ID, RechargeTime);
	}

	public DateTime GetRechargeTime() {
		return RechargeTime.AddHours(HoursToRecharge);
	}

	void AnimateActivation() {
		// show activation animation
		GameObject PrefabAnimation = Instantiate(PrefabActivaMapObjectActivateSparkles) as GameObject;
		PrefabAnimation.transform.parent = this.transform;
		PrefabAnimation.transform.localPosition = new Vector3(0, 0, -1);
		gameObject.AddComponent<FadeOutInactiveMapObject>();
	}

	public bool IsRecharged() {
		DateTime CurrentTime = GameData.getSingleton().GetServerTime();
		TimeSpan TimeToActivate = CurrentTime.Subtract(GetRechargeTime());
		return TimeToActivate.TotalMilliseconds >= 0.0f;
	}

	#region COMMON

	public void OnClick(tk2dUIItem clickedUIItem) {
		if (!Activated) {
			WinActiveObjectLocked.GetComponent<WinActiveObjectLockedController>().Show(WindowsController, GetComponent<ActiveMapObject>());
			return;
		}
		if (!IsRecharged()) {
			WinActiveObjectRecharging.GetComponent<WinActiveObjectRechargingController>().Show(WindowsController, GetComponent<ActiveMapObject>());
			return;
		}
		// set parameter for bns levels in LevelCompleted
		// needed to check win bonus level conditions in LevelCompletedController.cs
		GameData.getSingleton().ActualBonusLevelActiveObjectName = gameObject.name;

		// With both RewardData and BonusLevel both windows open; with neither, none does. The
		// timer reset at the end runs either way.
		RewardData RewardInfo = GetComponent<RewardData>();
		if (RewardInfo != null) {
			WinClaimReward.GetComponent<WinClaimRewardController>().Show(WindowsController, RewardInfo, "");
		}
		BonusLevel WinBonusInfo = GetComponent<BonusLevel>();
		if (WinBonusInfo != null) {
			WinBonusLevel.GetComponent<WinBonusLevelController>().Show(WindowsController, WinBonusInfo);
		}
		// reset recharge timer
		SetRechargeTime();
	}
	#endregion
}
