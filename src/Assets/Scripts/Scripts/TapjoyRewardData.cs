/*
 * Describes a gold-bar reward and grants it; only the gold type has a name and icon.
 */
using UnityEngine;

public class TapjoyRewardData : MonoBehaviour {

	public const int TAPJOY_REWARD_GOLDBARS 	= 0;

	public int RewardType;

	public int RewardID;

	public int Count;

	public string GetSpriteName() {
		switch(RewardType) {
		case TAPJOY_REWARD_GOLDBARS:
			if (Count <= 3) return "SprIconGoldbars1";
			if (Count <= 5) return "SprIconGoldbars2";
			return "SprIconGoldbars4";
		}
		return "NAN";
	}
	
	public string GetName() {
		if (RewardType == TAPJOY_REWARD_GOLDBARS) return "" + Count + " " + Texts.getText(62);
		return "NAN";
	}
	public string GetTypeName() {
		switch(RewardType) {
		case TAPJOY_REWARD_GOLDBARS:
			return "TAPJOY_GOLDBARS";
		}
		return "NAN";
	}
	public void Claim() {
		// Adds Count gold without checking RewardType, then calls UpdateTapjoyGold with 0 and logs
		// Count to analytics.
		GameData.getSingleton().UpdateGold(Count);
		GameData.getSingleton().UpdateTapjoyGold(0);

		Analytics.getSingleton().LogTapjoyPointsEarned(GetTypeName(), Count);
	}
}
