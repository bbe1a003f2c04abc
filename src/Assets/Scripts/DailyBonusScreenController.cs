/*
 * Runs a daily bonus window over a scrollable map of 25 numbered clouds. Show decides whether the
 * window may open, sets the current day, animates the window in, stores the scroll objects, then
 * lays out the clouds and labels. UpdateClouds ticks past days, puts the balloon on the current
 * day and scrolls the map to it. Update relies on the objects stored by Show. Hide hands control
 * back to the map scene.
 */
using UnityEngine;

public class DailyBonusScreenController : WinControllerBase {

	public GameObject WinDailyBonusRewardClaimed;

	int Days = 1;
	GameObject ScrollMap;
	GameObject ScrollMapContent;
	GameObject MAPB;

	public DailyBonusScreenController () {
	}
	
	public bool Show (tk2dUIMyBaseController _WindowsController, float DspY = 0) {

		GameData gameData = GameData.getSingleton();
		if (tk2dUIMyBaseController.TestingLocales == false) {
			if (gameData.PlayerSynced() == false) {
				//Window is not ready to show
				return false;
			}
			if (FB.IsLoggedIn == false) {
				//Window is not ready to show
				return false;
			}
			if (gameData.GetDaysFromLastPlay() < 1) {
				//Window is not ready to show
				return false;
			}

			// Days is the stored count plus one, so three stored days make cloud 4 current; a
			// count of zero instead raises the counter and keeps the window closed.
			Days = gameData.GetDailyBonusDays() + 1;
			if (Days <= 1) {
				GameData.getSingleton().IncreaseDailyBonusDays();
				//No daily bonus screen at the beginning
				return false;
			}
		} else {
			// Locale testing skips every check and shows day 10.
			Days = 10;
		}

		Audio.PlaySoundClip("SoundClick");

		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow (transform, 0, 0, 1200f);
		transform.localPosition = new Vector3 (0, 0, transform.localPosition.z);
		ShowAnimated = true;

		ScrollMap = Util.FindChildRecursively(transform, "ScrollMap#").gameObject;
		ScrollMapContent = Util.FindChildRecursively(transform, "ScrollMapContent#").gameObject;
		MAPB = GameObject.Find ("MAPB#");

		UpdateClouds ();
		SetLocalisedLabels ();

		return true;
	}

	private void SetLocalisedLabels () {
		EasyFontTextMesh LblDailyBonusTitle = Util.FindChildRecursively(transform, "LblDailyBonusTitle#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh LblDailyBonusInfo = Util.FindChildRecursively(transform, "LblDailyBonusInfo#").GetComponent<EasyFontTextMesh>();
		Util.SetEasyFontText(LblDailyBonusTitle, Texts.getText (91), 32f, 110f);
		Texts.useLocalisedStringInEasyFontTextMesh(LblDailyBonusInfo, 70, 20f, 0);

		// Labels are sorted by ordinal name so day numbers follow name order rather than the order
		// the tag search returns.
		GameObject[] Lbls = GameObject.FindGameObjectsWithTag("LblDay");
		System.Array.Sort(Lbls, delegate ( GameObject lbl1, GameObject lbl2 ) {
			return string.CompareOrdinal (lbl1.name, lbl2.name);
		});
		for(int i=0; i<Lbls.Length; i++) {
			EasyFontTextMesh lbl = Lbls[i].GetComponent<EasyFontTextMesh>();
			Util.SetEasyFontText(lbl, Texts.getText (92) + " " + (i + 1), 20f, 40);
		}
		Lbls = GameObject.FindGameObjectsWithTag("LblClaim");
		for(int i=0; i<Lbls.Length; i++) {
			EasyFontTextMesh lbl = Lbls[i].GetComponent<EasyFontTextMesh>();
			Util.SetEasyFontText(lbl, Texts.getText (105), 20f, 40);
		}
	}

	private void UpdateClouds () {

		GameObject SprBalloon = GameObject.Find ("SprBalloon#");


		for(int i=1; i<=25; i++) {
			GameObject Cloud = GameObject.Find("Cloud"+i+"#");
			GameObject SprSelector = Cloud.transform.FindChild("SprSelector#").gameObject;
			GameObject SprCheck = Cloud.transform.FindChild("SprCheck#").gameObject;
			Transform DailyBonus = Cloud.transform.FindChild("DailyBonus#");
			Transform BtnClaim = Cloud.transform.FindChild("BtnClaim#");
			Transform BtnDay = Cloud.transform.FindChild("BtnDay#");

			// Clouds before the current day get a check mark, so Days 4 ticks clouds 1 to 3.
			SprCheck.GetComponent<MeshRenderer>().enabled = (i<Days);

			// On the current cloud, zero scale hides the day button and the claim button shows;
			// all other clouds get the reverse.
			if(i==Days) {
				Transform BalloonPos = Cloud.transform.FindChild("BalloonPos#");
				SprBalloon.transform.position = BalloonPos.position;
				SprBalloon.transform.rotation = BalloonPos.rotation;
				BtnDay.localScale = new Vector3(0, 0, 1);
				BtnDay.animation.Stop ();
				BtnClaim.localScale = new Vector3(1, 1, 1);
				SprSelector.GetComponent<MeshRenderer>().enabled = true;
			} else {
				BtnDay.localScale = new Vector3(1, 1, 1);
				BtnClaim.localScale = new Vector3(0, 0, 1);
				BtnClaim.animation.Stop ();
				SprSelector.GetComponent<MeshRenderer>().enabled = false;
			}

			// Not every cloud has this child; where present it is hidden for past days.
			if (DailyBonus != null) {
				if (i < Days) {
					DailyBonus.localScale = new Vector3 (0, 0, 1);
				} else {
					DailyBonus.localScale = new Vector3 (1, 1, 1);
				}
			}
		}
		// Scrolls so the current cloud's world height drives the map position.
		ScrollMapTo (GameObject.Find ("Cloud" + Days + "#").transform.position.y);
	}

	public void Hide () {
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow (transform, 0);
		ShowAnimated = false;
		// The map scene, if found, can now show the windows it held back.
		SceneControllerMap sceneControllerMap = (SceneControllerMap)FindObjectOfType (typeof(SceneControllerMap));
		if (sceneControllerMap != null) {
			sceneControllerMap.ShowWindowsAfterDailyBonusScreen ();
		}
	}

	public void NextDay () {
		Days++;
		// Wraps from 25 back to 2, so day 1 is never shown again.
		if (Days > 25) {
			Days = 2;
		}
		UpdateClouds ();
	}

	private void ScrollMapTo (float Position) {
		Util.WriteLog ("ScrollMapTo (" + Position + ")");
		tk2dUIScrollableArea mapScrollArea = ScrollMap.GetComponent <tk2dUIScrollableArea>();
		float MapHeight = mapScrollArea.ContentLength;
		// Height is turned into a fraction of the content length: height 300 with length 3000
		// lowers Value by 0.1.
		mapScrollArea.Value -= Position / MapHeight;
		Util.WriteLog("ScrollableArea.Value : "+mapScrollArea.Value);

	}

	void Update () {
		// Moves the backdrop at half the content's vertical offset.
		MAPB.transform.localPosition = new Vector3 (MAPB.transform.localPosition.x, ScrollMapContent.transform.localPosition.y / 2f, MAPB.transform.localPosition.z);
	}

	public void ClaimReward (tk2dUIItem clickedUIItem) {
		// The reward comes from a component on the clicked item and goes to the claimed-reward
		// window.
		DailyBonusRewardData rewardData = clickedUIItem.GetComponent<DailyBonusRewardData>();
		WinDailyBonusRewardClaimed.GetComponent<WinDailyBonusRewardClaimedController>().Show(WindowsController, rewardData);
	}
}
