using UnityEngine;
using System.Collections.Generic;

// Booster of a button (BoosterID, pieces per purchase) and the booster catalogue: gold price, names, text ids.
// Ids: 0 extra moves, 1 pin, 2 spectrum, 3 slingshot, 5 swap, 7 dynamite, 9 shuffle, 10 scissors,
// 15-18 the shop's extra packs and no ads (owned flags in the inventory), 19 episode unlock, 20 lives refill, -1 locked slot.
public class BoosterData : MonoBehaviour {

	// Inventory ids of the shop's packs (GameData, onPurchaseComplete)
	public const int D_EXTRA_MOVE = 0;
	public const int D_HAMMER = 1;			// pin (destroyer pack)
	public const int D_CANDY_BOMB = 2;		// spectrum (handy pack)
	public const int D_MEGA_BALLOONS = 3;	// slingshot (handy pack)
	public const int D_SYRINGE = 5;			// swap (shuffle pack)
	public const int D_BALLOON_BIRD = 7;	// dynamite (destroyer pack)
	public const int D_COLOR_CHANGE = 9;	// shuffle (shuffle pack)
	public const int D_SPRAY_BOTTLE = 10;	// scissors (handy pack)
	public const int D_UNLIMITED_LIVES = 15;	// extra_pack1: 8 lives
	public const int D_LIFE_REFILL = 16;	// extra_pack2: lives refill twice as fast
	public const int D_DOUBLE_GOLD = 17;	// extra_pack3: episode locks open (keymaster)
	public const int D_NO_ADS = 18;			// remove_ads

	public enum BoosterEnum {
		D_EXTRA_MOVE = 0,
		D_LIFE_REFILL = 16,
		D_LIFE = 20
	}

	public int BoosterID;
	public int Count;		// pieces per purchase of this button; 0: the booster's own count

	// gold price of one piece, pieces per purchase, analytics name, name / description / in-game info text ids
	private class Booster {
		public int Price;
		public int Count;
		public int NameID;
		public int DescID;
		public int InfoID;
		public string TypeName;
		public Booster(int price, int count, string typeName, int nameID, int descID, int infoID) {
			Price = price;
			Count = count;
			TypeName = typeName;
			NameID = nameID;
			DescID = descID;
			InfoID = infoID;
		}
	}

	private static readonly Dictionary<int, Booster> Catalogue = new Dictionary<int, Booster> {
		{ 0,  new Booster(9, 1, "EXTRA_MOVES", 500, 520, 520) },
		{ 1,  new Booster(4, 3, "PIN", 501, 521, 541) },
		{ 2,  new Booster(6, 3, "SPECTRUM", 502, 522, 542) },
		{ 3,  new Booster(5, 3, "SLINGSHOT", 503, 523, 543) },
		{ 5,  new Booster(4, 3, "SWAP", 510, 530, 550) },
		{ 7,  new Booster(6, 3, "DYNAMITE", 511, 531, 551) },
		{ 9,  new Booster(3, 3, "SHUFFLE", 513, 533, 553) },
		{ 10, new Booster(5, 3, "SCISSORS", 512, 532, 552) },
		{ 19, new Booster(12, 1, "EPISODE_UNLOCK", 504, 524, 524) },
		{ 20, new Booster(9, 1, "LIFE", 505, 525, 525) }
	};

	private static Booster Get(int boosterID) {
		Booster booster;
		if (!Catalogue.TryGetValue(boosterID, out booster)) {
			Util.WriteLog("BoosterData: no booster " + boosterID);
			return null;
		}
		return booster;
	}

	public int GetBoosterCounts() {
		if (Count > 0) return Count;
		Booster booster = Get(BoosterID);
		return booster == null ? 0 : booster.Count;
	}

	public int GetBoosterPrice() {
		Booster booster = Get(BoosterID);
		return booster == null ? 0 : booster.Price * GetBoosterCounts();
	}

	public bool MultipleBuyAllowed() {
		Booster booster = Get(BoosterID);
		return booster != null && booster.Count > 1;
	}

	public void Purchased() {
		Util.WriteLog("BoosterData.Purchased() : b" + BoosterID + " +" + GetBoosterCounts());
		GameData.getSingleton().UpdateInventoryItemCount(BoosterID, GetBoosterCounts());
	}

	public static string GetBoosterTypeName(int boosterID) {
		Booster booster = Get(boosterID);
		return booster == null ? "NAN" : booster.TypeName;
	}

	public static string GetBoosterName(int boosterID) {
		Booster booster = Get(boosterID);
		return booster == null ? "NAN" : Texts.getText(booster.NameID);
	}

	public static int GetBoosterDestTextID(int boosterID) {
		Booster booster = Get(boosterID);
		return booster == null ? 0 : booster.DescID;
	}

	public static int GetBoosterInfoTextID(int boosterID) {
		Booster booster = Get(boosterID);
		return booster == null ? 0 : booster.InfoID;
	}
}
