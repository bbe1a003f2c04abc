/*
 * Describes an episode reward as gold bars, a store booster or extra moves; it copies itself from
 * another instance, builds its icon and name, and grants itself into GameData.
 */
using UnityEngine;

public class RewardData : MonoBehaviour {

	public const int REWARD_GOLDBARS 	= 0;
	public const int REWARD_BONUS		= 1;
	public const int REWARD_MOVES		= 2;

	public int RewardType;
	// in case of bonus reward type
	// ID like in the store
	public int RewardID;
	// gold bars count OR moves count OR BOOSTER COUNT
	public int Count;

	public void Copy(RewardData CopyItem) {
		RewardType 	= CopyItem.RewardType;
		RewardID 	= CopyItem.RewardID;
		Count 		= CopyItem.Count;
	}

	public string GetSpriteName() {
		if (RewardType == REWARD_GOLDBARS) {
			// Gold icon by amount: up to 3 uses icon 1, 4 or 5 uses icon 2, more uses icon 4; e.g.
			// Count 4 gives "SprIconGoldbars2".
			if (Count <= 3) return "SprIconGoldbars1";
			if (Count <= 5) return "SprIconGoldbars2";
			return "SprIconGoldbars4";
		}
		if (RewardType == REWARD_BONUS)
				return "SprIconBonus" + RewardID;
		// The moves icon takes the count itself, e.g. Count 5 gives "SprExtraMoves5".
		if (RewardType == REWARD_MOVES)
				return "SprExtraMoves" + Count;
		return "NAN";
	}
	
	public string GetName() {
		if (RewardType == REWARD_GOLDBARS) return "" + Count + " " + Texts.getText(62);
		if (RewardType == REWARD_BONUS) return "" + Count + "x " + BoosterData.GetBoosterName(RewardID);
		if (RewardType == REWARD_MOVES) {
			if (Count == 1) return "+1 " + Texts.getText(54);
			return "+" + Count + " " + Texts.getText(55);
		}
		return "NAN";
	}
	public string GetTypeName() {
		if (RewardType == REWARD_GOLDBARS) 	return "REWARD_GOLDBARS";
		if (RewardType == REWARD_BONUS) 		return "REWARD_BONUS";
		if (RewardType == REWARD_MOVES) 		return "REWARD_MOVES";
		return "NAN";
	}

	public void Claim() {
		if (RewardType == REWARD_GOLDBARS) 
			GameData.getSingleton().UpdateGold(Count);
		
		if (RewardType == REWARD_BONUS) 
			GameData.getSingleton().UpdateInventoryItemCount(RewardID,Count);
		
		if (RewardType == REWARD_MOVES) 
			GameData.getSingleton().UpdateInventoryItemCount(BoosterData.D_EXTRA_MOVE,Count);

		// The claim is logged for every type, including one that matched no branch.
		Analytics.getSingleton().LogEpisodeRewardClaimed(GetTypeName());
	}
}
