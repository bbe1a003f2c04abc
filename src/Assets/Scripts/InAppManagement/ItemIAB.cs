using System.Collections.Generic;
using UnityEngine;

public class ItemIAB: MonoBehaviour
{
	public string SKU = string.Empty;
	public int Count;//number of coins that will purchase
	public bool BestValue;
	/// <summary>
	/// Static, so one dictionary is shared by every ItemIAB instance.
	/// </summary>
	public static Dictionary<string, PurchasableItem> Details = new Dictionary<string, PurchasableItem>();
}
