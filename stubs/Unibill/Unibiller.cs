// Stands in for Unibill (the in-app purchase plugin: Unibiller, UnibillState, Unibill.PurchaseFailedEvent).
// Nothing is ever paid here: the store is ready at once with the items listed in unibillInventory.json beside this
// file (their ids and localised prices), every purchase fails, no purchase is ever counted, and a restore finds none.
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using Unibill;

public enum UnibillState
{
	SUCCESS = 0,
}

namespace Unibill
{
	public class PurchaseFailedEvent
	{
	}
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	private static PurchasableItem[] items;

	public static PurchasableItem[] AllPurchasableItems
	{
		get
		{
			if (items == null)
				items = LoadInventory();
			return items;
		}
	}

	// The store answers at once that it works.
	public static void Initialise(object runtimeProducts)
	{
		if (onBillerReady != null)
			onBillerReady(UnibillState.SUCCESS);
	}

	// No purchase ever completes, so none is counted.
	public static int GetPurchaseCount(string purchasableId)
	{
		return 0;
	}

	// The purchase is refused at once; onPurchaseComplete is never raised.
	public static void initiatePurchase(string purchasableId, string developerPayload = "")
	{
		if (onPurchaseFailed != null)
			onPurchaseFailed(new PurchaseFailedEvent());
	}

	// There is never a pending transaction to clear.
	public static void clearTransactions() { }

	// The restore succeeds and finds no purchase (GetPurchaseCount stays 0).
	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null)
			onTransactionsRestored(true);
	}

	private static PurchasableItem[] LoadInventory()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Unibill", "unibillInventory.json");
		JSONNode root = JSONNode.Parse(File.ReadAllText(path));
		List<PurchasableItem> list = new List<PurchasableItem>();
		for (int i = 0; i < root["items"].Count; i++)
			list.Add(new PurchasableItem(root["items"][i]["id"], root["items"][i]["price"]));
		return list.ToArray();
	}
}
