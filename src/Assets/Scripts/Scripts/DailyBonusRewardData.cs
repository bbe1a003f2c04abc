/*
 * Describes one daily-bonus reward by a type constant and a Count, and grants it. GetName and
 * GetSpriteName build what the screen shows, GetTypeName gives the label sent to analytics, and
 * Claim adds the items to GameData, logs the claim and schedules a notification.
 */
using UnityEngine;

public class DailyBonusRewardData : MonoBehaviour {
	public const int DAILYBONUS_NONE = -1;
	public const int DAILYBONUS_PIN = 1;
	public const int DAILYBONUS_GOLD = 2;
	public const int DAILYBONUS_SWAP_SCISSORS = 3;
	public const int DAILYBONUS_JACKPOT = 4;
	public const int DAILYBONUS_SLINGSHOT_SPECTRUM = 5;
	public const int DAILYBONUS_EXTRAMOVES3 = 6;
	
	/// <summary>
	/// The NONE default matches no case: names come back as "NAN" and Claim grants nothing.
	/// </summary>
	public int RewardType = DAILYBONUS_NONE;
	public int Count = 0;
	
	public string GetName() {
		if (RewardType == DAILYBONUS_PIN) return "" + Count + "x " + Texts.getText(501);
		if (RewardType == DAILYBONUS_GOLD) return "" + Count + "x " + Texts.getText(62);
		// Combined types show two lines, one per item, each with the same Count; e.g. Count 2
		// gives two lines starting with "2x ".
		if (RewardType == DAILYBONUS_SWAP_SCISSORS) return "" + Count + "x " + Texts.getText(510/*PU_SWAP_NAME*/) + "\n" + Count + "x " + Texts.getText(512/*PU_SCISSORS_NAME*/);
		if (RewardType == DAILYBONUS_JACKPOT) return "" + Count + "x " + Texts.getText(61);
		if (RewardType == DAILYBONUS_SLINGSHOT_SPECTRUM) return "" + Count + "x " + Texts.getText(503/*PU_SLINGSHOT_NAME*/) + "\n" + Count + "x " + Texts.getText(502/*PU_SPECTRUM_NAME*/);
		// Shown with a "+3 " prefix; Claim adds Count extra-move items.
		if (RewardType == DAILYBONUS_EXTRAMOVES3) return "" + Count + "x " + "+3 "+ Texts.getText(19);
		return "NAN";
	}

	public string GetTypeName() {
		if (RewardType == DAILYBONUS_PIN) 				return "DAILYBONUS_PIN";
		if (RewardType == DAILYBONUS_GOLD) 				return "DAILYBONUS_GOLD";
		if (RewardType == DAILYBONUS_SWAP_SCISSORS) 	return "DAILYBONUS_SWAP_SCISSORS";
		if (RewardType == DAILYBONUS_JACKPOT) 			return "DAILYBONUS_JACKPOT";
		if (RewardType == DAILYBONUS_SLINGSHOT_SPECTRUM)return "DAILYBONUS_SLINGSHOT_SPECTRUM";
		if (RewardType == DAILYBONUS_EXTRAMOVES3) 		return "DAILYBONUS_EXTRAMOVES3";
		return "NAN";
	}

	public string GetSpriteName() {
		// The type number is appended as is, so type 3 gives "SprIconDailyBonus3" and the NONE
		// default gives "SprIconDailyBonus-1".
		return "SprIconDailyBonus"+RewardType;
	}
	
	/// <summary>
	/// Each matching branch adds Count to every item it lists, so combined types grant Count of
	/// each; the jackpot grants seven items and unlocks two achievements.
	/// </summary>
	public void Claim() {
		if (RewardType == DAILYBONUS_GOLD) 
			GameData.getSingleton().UpdateGold(Count);
		
		if (RewardType == DAILYBONUS_PIN) 			
			GameData.getSingleton().UpdateInventoryItemCount(1,Count);
		
		if (RewardType == DAILYBONUS_SWAP_SCISSORS) 						
			{
			GameData.getSingleton().UpdateInventoryItemCount(5,Count); 
			GameData.getSingleton().UpdateInventoryItemCount(10,Count); 
			}
		
		if (RewardType == DAILYBONUS_SLINGSHOT_SPECTRUM) 						
			{
			GameData.getSingleton().UpdateInventoryItemCount(3,Count); 
			GameData.getSingleton().UpdateInventoryItemCount(2,Count); 
			}
		
		if (RewardType == DAILYBONUS_JACKPOT) 						
			{
			GameData.getSingleton().UpdateInventoryItemCount(1,Count);
			GameData.getSingleton().UpdateInventoryItemCount(5,Count); 
			GameData.getSingleton().UpdateInventoryItemCount(10,Count);
			GameData.getSingleton().UpdateInventoryItemCount(3,Count); 
			GameData.getSingleton().UpdateInventoryItemCount(2,Count); 
			GameData.getSingleton().UpdateInventoryItemCount(7,Count); 
			GameData.getSingleton().UpdateInventoryItemCount(9,Count);
			AchievementsData.getSingleton().unlockAtchievement(AchievementsData.getSingleton().getAtchievementsID(12));
			AchievementsData.getSingleton().unlockAtchievement(AchievementsData.getSingleton().getAtchievementsID(13));
			}
		
		if (RewardType == DAILYBONUS_EXTRAMOVES3) 			
			GameData.getSingleton().UpdateInventoryItemCount(BoosterData.D_EXTRA_MOVE,Count);
		
		// Logging and the notification run for every type, including one that granted nothing.
		Analytics.getSingleton().LogDailyRewardClaimed(GameData.getSingleton().GetDailyBonusDays(), GetTypeName());

		Notifications.getSingleton().SetNotification(2, Texts.getText(802), "Pop Voyage", Texts.getText(802), 87000);
	}
}
