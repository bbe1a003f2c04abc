// Inventory item ids (GameData inventory "b<id>"): 18 is the remove_ads purchase
public enum E_INVENTORY_ITEMS {
	I_REMOVE_ADS = BoosterData.D_NO_ADS
}
