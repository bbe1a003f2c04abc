// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class PurchasableItem
{
	public string Id { get; }
	public string localizedPriceString { get; }
}

namespace Unibill
{
	public class PurchaseFailedEvent
	{
	}
}

public enum UnibillState
{
	SUCCESS = 0,
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchaseFailedEvent> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;
	public static PurchasableItem[] AllPurchasableItems { get; }
	public static void Initialise(object runtimeProducts) { throw new System.NotImplementedException(); }
	public static int GetPurchaseCount(string purchasableId) { throw new System.NotImplementedException(); }
	public static void initiatePurchase(string purchasableId, string developerPayload = "") { throw new System.NotImplementedException(); }
	public static void clearTransactions() { throw new System.NotImplementedException(); }
	public static void restoreTransactions() { throw new System.NotImplementedException(); }
}
