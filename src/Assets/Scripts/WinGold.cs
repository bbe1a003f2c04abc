/*
 * Drives the shop window, which has three tabs that each rebuild the same PurchaseGoldButtons#
 * container: gold bars from GameData.ItemsIAB, three booster packs, or three extra packs plus an
 * optional remove-ads button. Show refuses to open on a rooted device or when gold prices are
 * unavailable, and hands over to the matching error window instead. Every generated button carries
 * an ItemIAB with its SKU and sends clicks to ButtonBuyGoldBars, which starts the purchase and
 * logs the interest. Buttons are created inactive and switched on by staggered coroutines, each of
 * which reapplies the tab-specific labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinGoldController : WinControllerBase
{
	/// <summary>
	/// Error windows that Show hands over to instead of opening the shop.
	/// </summary>
	public GameObject WinConnectionError;
	public GameObject WinRootedDeviceError;
	
	/// <summary>
	/// Sparkle prefab that is cloned onto gold icons, and the template for each gold purchase row.
	/// </summary>
	public GameObject SprGoldSparkle;
	public GameObject BtnPurchaseGold;
	
	/// <summary>
	/// Prefabs for the three booster-pack buttons, placed in this order at local y 420, 285 and
	/// 150.
	/// </summary>
	public GameObject BtnBoosterPack1;
	public GameObject BtnBoosterPack2;
	public GameObject BtnBoosterPack3;
	
	/// <summary>
	/// Prefabs for the three extra-pack buttons, laid out the same way as the booster packs.
	/// </summary>
	public GameObject BtnExtraPack1;
	public GameObject BtnExtraPack2;
	public GameObject BtnExtraPack3;
	
	/// <summary>
	/// Prefab for the remove-ads button, used only when the remote ads parameter enables it.
	/// </summary>
	public GameObject BtnRemoveAds;
	
	/// <summary>
	/// Tab buttons looked up by name in Show. ActiveTab holds the tab selected last and decides
	/// which pack captions SetLocalisedLabels fills.
	/// </summary>
	private GameObject BtnShopTabGold;
	private GameObject BtnShopTabBoosters;
	private GameObject BtnShopTabExtras;
	private GameObject ActiveTab;
	
	/// <summary>
	/// GameData singleton cached by Show; the populate and buy methods rely on Show having run
	/// first.
	/// </summary>
	private GameData pGameData;
	
	public WinGoldController()
	{
		
	}
	
	/// <summary>
	/// Returns false without opening when the device reports being rooted or the gold list cannot
	/// be built. Returns true once the shop is up with the gold tab selected and the store opening
	/// has been logged under GameLocation.
	/// </summary>
	public bool Show(tk2dUIMyBaseController _WindowsController, string GameLocation)
	{
		Audio.PlaySoundClip("SoundClick");
		pGameData = GameData.getSingleton();
		WindowsController = _WindowsController;
		
		// On a rooted device, the rooted-device error window is shown and this window is never
		// animated in.
		if (pGameData.DeviceIsRooted())
		{
			WinRootedDeviceError.GetComponent<WinRootedDeviceErrorController>().Show(WindowsController);
			return false;
		}
		
		WindowsController.AnimateShowWindow(transform, 35f, 0.30f, 800f);
		SetLocalisedLabels();
		
		// A false result means there are no IAB items or no price details. The just-opened window
		// is hidden and the connection error window takes over, with its retry button wired to
		// re-sync IAB items.
		if (!PopulateListGold())
		{
			Hide();
			WinConnectionError.GetComponent<WinConnectionErrorController>().ShowErrorItemsIAB(WindowsController);
			return false;
		}
	
		// GameObject.Find only returns active objects, so these lookups rely on the window being
		// active at this point.
		BtnShopTabGold = GameObject.Find("BtnShopTabGold#");
		BtnShopTabBoosters = GameObject.Find("BtnShopTabBoosters#");
		BtnShopTabExtras = GameObject.Find("BtnShopTabExtras#");
		
		// Selecting the gold tab runs PopulateListGold again through ChangeActiveTab, so the rows
		// built by the check above are cleared and rebuilt.
		ChangeActiveTab(BtnShopTabGold.GetComponent<tk2dUIItem>());
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		
		// GameLocation is stored on GameData so that ButtonBuyGoldBars can attach the same store
		// entry point to later purchase-interest events.
		Analytics.getSingleton().ModifyProfileProperty("add", "StoreOpen", 1);
		pGameData.AnalyticsStoreAccess = GameLocation;
		Analytics.getSingleton().LogStoreOpen(GameLocation);
		
		return true;
	}
	
	/// <summary>
	/// Tab captions are always set. Pack captions are set only for the active tab, because only
	/// that tab's buttons exist under the container.
	/// </summary>
	private void SetLocalisedLabels()
	{
		Util.SetEasyFontText("LblBuyMoreGold#", Texts.getText(36), 32f, 120f);
		Util.SetEasyFontText("LblShopTabGold#", Texts.getText(95), 20f, 100f);
		Util.SetEasyFontText("LblShopTabBoosters#", Texts.getText(97), 20f, 100f);
		Util.SetEasyFontText("LblShopTabExtras#", Texts.getText(96), 20f, 100f);
		
		if (ActiveTab == BtnShopTabBoosters)
		{
			Util.SetEasyFontText("LblBoosterHandyPack#", Texts.getText(102), 20f, 60f);
			Util.SetEasyFontText("LblBoosterShufflePack#", Texts.getText(103), 20f, 60f);
			Util.SetEasyFontText("LblBoosterDestroyerPack#", Texts.getText(104), 20f, 60f);
		}
		
		if (ActiveTab == BtnShopTabExtras)
		{
			Util.SetEasyFontText("LblExtraRemoveAds#", Texts.getText(101), 20f, 60f);
			Util.SetEasyFontText("LblExtraKeymasterPack#", Texts.getText(100), 20f, 60f);
			Util.SetEasyFontText("LblExtraRechargerPack#", Texts.getText(99), 20f, 60f);
			Util.SetEasyFontText("LblExtraStaminaPack#", Texts.getText(98), 20f, 60f);
		}
	}
	
	public override bool HandleBackKey() 
	{ 
		Hide();
		return true;
	}
	
	public void Hide()
	{
		// An inactive window returns here with no sound and no hide animation, which also covers
		// repeated calls.
		if (!gameObject.activeSelf)
			return;
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.30f);
		ShowAnimated = false;
	}
	
	private void OnEnable()
	{
		Util.WriteLog("WinGoldController.OnEnable()");
	}
	
	private void OnDisable()
	{
		Util.WriteLog("WinGoldController.Disable()");
	}
	
	/// <summary>
	/// Click handler for every generated shop button, not only the gold rows; it reads the SKU from
	/// the ItemIAB on the clicked button.
	/// </summary>
	public void ButtonBuyGoldBars(tk2dUIItem clickedUIItem)
	{
		ItemIAB Item = clickedUIItem.GetComponent<ItemIAB>();
		int ItemID = -1;
		
		// The extras and remove-ads SKUs map to inventory item IDs 15 to 18; every other SKU keeps
		// -1.
		if (Item.SKU == "extra_pack1") ItemID = 15;
		if (Item.SKU == "extra_pack2") ItemID = 16;
		if (Item.SKU == "extra_pack3") ItemID = 17;
		if (Item.SKU == "remove_ads") ItemID = 18;
		// If the item is already owned, for example remove_ads with an inventory count of 1 under
		// ID 18, no purchase starts and nothing is logged.
		if (pGameData.GetInventoryItemCount(ItemID) > 0)
			return;
		
		// Pending transactions are cleared before the new purchase starts, with an empty string as
		// the second argument.
		Unibiller.clearTransactions();
		Unibiller.initiatePurchase(Item.SKU, string.Empty);
		
		// Increments a per-SKU profile counter such as Store[booster_pack1]PurchaseInterest, then
		// logs the event with the location that Show saved.
		Analytics.getSingleton().ModifyProfileProperty("add", "Store["+Item.SKU+"]PurchaseInterest", 1);
		Analytics.getSingleton().LogStorePurchaseInterest(Item.SKU, GameData.getSingleton().AnalyticsStoreAccess);
	}

	/// <summary>
	/// Returns false when ItemsIAB is empty, or when a gold SKU exists while ItemIAB.Details holds
	/// nothing. Otherwise it returns true, including when ItemsIAB is null and no rows are built.
	/// </summary>
	public bool PopulateListGold()
	{
		Util.WriteLog("WinGoldController.PopulateList()");
		GameObject PurchaseGoldButtons = GameObject.Find("PurchaseGoldButtons#");
		
		// Clears the rows left by the previous tab; Unity's Destroy takes effect at the end of the
		// frame, so the old rows remain until then.
		foreach(Transform transform in PurchaseGoldButtons.transform) Destroy(transform.gameObject);

		// Grab all of our configured SKUs.
		
		
		Util.WriteLog("$WinGoldController : itemsIAB is null ? : "+((pGameData.ItemsIAB == null)?" true" : " false"));
		if (pGameData.ItemsIAB != null)
		{
			if (pGameData.ItemsIAB.Count == 0)
				return false;
			foreach (KeyValuePair<string, ItemIAB> entry in pGameData.ItemsIAB)
			{
				string Key = entry.Key;
				// Only keys containing "gold" (case-sensitive) count as gold items, in both
				// passes.
				if (Key.IndexOf("gold")<0) continue;

				ItemIAB Item = entry.Value;
				
				// Validation pass: prices come from the shared ItemIAB.Details table, so an empty
				// table means no row could show a price.
				if (ItemIAB.Details.Count == 0)
				{
					Util.WriteLog("$WinGoldController : itemsIAB count is 0 ");
					return false;
				}
			}
			
			//then populate the list
			float PosY = 0;
			// Index counts down from 7, one step per gold row, and selects the icon, sparkle
			// layout, glow and delay. For example, the first row gets Index 7, y 0, sprite
			// SprIconGoldbars7, the glow and a 0.35s delay; the second gets Index 6, y 75 and
			// 0.30s.
			int Index = 7;
			
			foreach (KeyValuePair<string, ItemIAB> entry in pGameData.ItemsIAB)
			{
				string Key = entry.Key;
				if (Key.IndexOf("gold")<0) continue;
				
				ItemIAB Item = entry.Value;
				
				// Create the item button.
				GameObject BtnPurchase = Instantiate(BtnPurchaseGold, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
				BtnPurchase.transform.parent = PurchaseGoldButtons.transform;
				BtnPurchase.transform.localPosition = new Vector3(200, PosY, -0.1f);
				
				// The name is prefixed with the index, for example "7." for the first row;
				// Mathf.Abs keeps the prefix unsigned if Index drops below zero.
				BtnPurchase.name = Mathf.Abs(Index) + "." + BtnPurchase.name;
				
				// A fresh ItemIAB copies SKU, Count and BestValue from the source entry so the
				// click handler can read them from the button.
				ItemIAB NewItem = BtnPurchase.AddComponent<ItemIAB>() as ItemIAB;
				
				NewItem.SKU = Item.SKU;
				NewItem.Count = Item.Count;
				NewItem.BestValue = Item.BestValue;
				
				tk2dUIItem tk2dItem = BtnPurchase.GetComponent<tk2dUIItem>();
				// Clicks are sent as a message to ButtonBuyGoldBars on this window.
				tk2dItem.sendMessageTarget = gameObject;
				tk2dItem.SendMessageOnClickMethodName = "ButtonBuyGoldBars";
				
				GameObject Holder = BtnPurchase.transform.FindChild("SprButtonBackSliced#").gameObject;
				EasyFontTextMesh LabelCount = Holder.transform.FindChild("LabelCount#").gameObject.GetComponent<EasyFontTextMesh>();
				EasyFontTextMesh LabelPrice = Holder.transform.FindChild("LabelPrice#").gameObject.GetComponent<EasyFontTextMesh>();
				
				LabelCount.Text = "" + Item.Count;
				// The price is looked up in ItemIAB.Details by SKU; a null or empty string is
				// shown as NAN.
				LabelPrice.Text = ItemIAB.Details[Item.SKU].localizedPriceString;
				if (LabelPrice.Text == null) LabelPrice.Text = "NAN";
				if (LabelPrice.Text.Length == 0) LabelPrice.Text = "NAN";
				tk2dSprite IconGold = Holder.transform.FindChild("IconGold#").gameObject.GetComponent<tk2dSprite>();
				
				IconGold.SetSprite("SprIconGoldbars" + Index);
				
				GameObject SprRotatingGlow = IconGold.transform.FindChild("SprRotatingGlow#").gameObject;
				// Only the Index 7 row shows the rotating glow.
				SprRotatingGlow.GetComponent<MeshRenderer>().enabled = (Index == 7);
				
				// Adds the sparkle layout for this Index; an Index outside 1 to 7 gets no
				// sparkles.
				CreateGoldBarSparkles(SprGoldSparkle, IconGold.gameObject, Index);
				
				if (Item.BestValue)
					Holder.transform.FindChild("SprBestValue#").gameObject.GetComponent<MeshRenderer>().enabled = true;
				
				// Rows step 75 units in y. Each row starts inactive and appears after 0.05s times
				// its Index.
				PosY += 75f;
				BtnPurchase.SetActive(false);
				StartCoroutine(DelayedActivation(BtnPurchase, (0.05f * Index)));
				Index--;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Always returns true; booster rows need no GameData items, and a SKU without price details
	/// shows NAN.
	/// </summary>
	public bool PopulateListBoosterPacks()
	{
		Util.WriteLog("WinGoldController.PopulateListBoosterPacks()");
		GameObject PurchaseGoldButtons = GameObject.Find("PurchaseGoldButtons#");
		foreach(Transform transform in PurchaseGoldButtons.transform) Destroy(transform.gameObject);

		// Booster buttons sit at y 420, 285 and 150 and appear 0.05s apart. No description string
		// ID is passed, so the prefab's own description text stays.
		GameObject BtnPurchase1 = InstantiateBoosterPackPrefab(PurchaseGoldButtons, BtnBoosterPack1, "booster_pack1", 420);
		GameObject BtnPurchase2 = InstantiateBoosterPackPrefab(PurchaseGoldButtons, BtnBoosterPack2, "booster_pack2", 285);
		GameObject BtnPurchase3 = InstantiateBoosterPackPrefab(PurchaseGoldButtons, BtnBoosterPack3, "booster_pack3", 150);		
		StartCoroutine(DelayedActivation(BtnPurchase1, 0.05f));
		StartCoroutine(DelayedActivation(BtnPurchase2, 0.1f));
		StartCoroutine(DelayedActivation(BtnPurchase3, 0.15f));

		return true;
	}
	
	/// <summary>
	/// Builds one inactive pack button at the given y under the container and returns it; the
	/// caller activates it. A StringID of -1, the default, leaves the description label untouched.
	/// </summary>
	private GameObject InstantiateBoosterPackPrefab(GameObject PurchaseGoldButtons, GameObject BtnBoosterPackPrefab, string SKU, float PosY, int StringID = -1)
	{
		GameObject BtnPurchase = Instantiate(BtnBoosterPackPrefab, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		BtnPurchase.transform.parent = PurchaseGoldButtons.transform;
		BtnPurchase.transform.localPosition = new Vector3(200, PosY, -0.1f);
		
		ItemIAB NewItem = BtnPurchase.AddComponent<ItemIAB>() as ItemIAB;
		NewItem.SKU = SKU;
		
		EasyFontTextMesh LabelPrice = Util.FindChildRecursively(BtnPurchase.transform, "LblBoosterPackPrice#").gameObject.GetComponent<EasyFontTextMesh>();
		LabelPrice.Text = "NAN";
		// The price starts as NAN and is replaced only when the SKU has details and a non-empty
		// localised price.
		if (ItemIAB.Details.ContainsKey(SKU))
			LabelPrice.Text = ItemIAB.Details[SKU].localizedPriceString;
		if (LabelPrice.Text == null) LabelPrice.Text = "NAN";
		if (LabelPrice.Text.Length == 0) LabelPrice.Text = "NAN";
		
		if (StringID > -1)
		{
			EasyFontTextMesh LabelDescription = Util.FindChildRecursively(BtnPurchase.transform, "LblBoosterPackDesc#").gameObject.GetComponent<EasyFontTextMesh>();
			Texts.useLocalisedStringInEasyFontTextMesh(LabelDescription, StringID, 9f, 24);
		}
		
		tk2dUIItem tk2dItem = BtnPurchase.GetComponent<tk2dUIItem>();
		tk2dItem.sendMessageTarget = gameObject;
		tk2dItem.SendMessageOnClickMethodName = "ButtonBuyGoldBars";
		
		// Same SKU-to-inventory mapping as ButtonBuyGoldBars; the booster SKUs stay at -1.
		int ItemID = -1;
		if (SKU == "extra_pack1") ItemID = 15;
		if (SKU == "extra_pack2") ItemID = 16;
		if (SKU == "extra_pack3") ItemID = 17;
		if (SKU == "remove_ads") ItemID = 18;
		
		Transform SprTagPurchased = Util.FindChildRecursively(BtnPurchase.transform, "SprTagPurchased#");
		// Only prefabs with a SprTagPurchased# child show ownership. With a count above zero the
		// tag shows and the price hides, for example a count of 1 for ID 15 on extra_pack1.
		if (SprTagPurchased != null)
		{
			SprTagPurchased.gameObject.SetActive(pGameData.GetInventoryItemCount(ItemID) > 0);
			LabelPrice.gameObject.SetActive(pGameData.GetInventoryItemCount(ItemID) == 0);
		}
		
		BtnPurchase.SetActive(false);
		return BtnPurchase;
	}

	/// <summary>
	/// Always returns true. The remove-ads button is added only when the remote ads parameter is
	/// above zero, and 0 is passed as its default.
	/// </summary>
	public bool PopulateListExtraPacks()
	{
		Util.WriteLog("WinGoldController.PopulateListExtraPacks()");
		GameObject PurchaseGoldButtons = GameObject.Find("PurchaseGoldButtons#");
		foreach(Transform transform in PurchaseGoldButtons.transform) Destroy(transform.gameObject);
		bool ShowAds = (pGameData.GetRemoteParam("ChartboostAds", 0d) > 0d);

		// Extras get description strings 584 to 586 and use the same 135-unit spacing as boosters.
		// Remove-ads continues the column at y 15, with string 587 and a 0.20s delay.
		GameObject BtnPurchase1 = InstantiateBoosterPackPrefab(PurchaseGoldButtons, BtnExtraPack1, "extra_pack1", 420, 584);
		GameObject BtnPurchase2 = InstantiateBoosterPackPrefab(PurchaseGoldButtons, BtnExtraPack2, "extra_pack2", 285, 585);
		GameObject BtnPurchase3 = InstantiateBoosterPackPrefab(PurchaseGoldButtons, BtnExtraPack3, "extra_pack3", 150, 586);
		GameObject BtnPurchase4 = null;
		if (ShowAds)
			BtnPurchase4 = InstantiateBoosterPackPrefab(PurchaseGoldButtons, BtnRemoveAds, "remove_ads", 15, 587);
		StartCoroutine(DelayedActivation(BtnPurchase1, 0.05f));
		StartCoroutine(DelayedActivation(BtnPurchase2, 0.10f));
		StartCoroutine(DelayedActivation(BtnPurchase3, 0.15f));
		if (ShowAds)
			StartCoroutine(DelayedActivation(BtnPurchase4, 0.20f));

		return true;
	}
	
	/// <summary>
	/// Waits, then activates the button and reapplies the labels so the newly active row gets its
	/// tab-specific captions.
	/// </summary>
	private IEnumerator DelayedActivation(GameObject ObjectToActivate, float Delay)
    {
		yield return new WaitForSeconds(Delay);
		// A tab switch during the wait destroys the row, and a destroyed Unity object compares
		// equal to null, so the coroutine stops here.
		if (ObjectToActivate == null)
			yield break;
		ObjectToActivate.SetActive(true);
		// ChangeActiveTab assigns ActiveTab after populating, and the shortest delay is 0.05s, so
		// ActiveTab is already set here and the right pack captions are chosen.
		SetLocalisedLabels();
    }

	/// <summary>
	/// Places fixed sparkle clones on a gold icon according to Index: one clone for 1 to 3, two for
	/// 4 and 7, and three for 5 and 6. Where DeltaAngle is set it is 90 or 0; two of the Index 5
	/// clones keep the prefab's value.
	/// </summary>
	private void CreateGoldBarSparkles(GameObject SprGoldSparkle, GameObject IconGold, int Index)
	{
		GameObject NewSparkle;
		RotateAndScaleSprite NewSparkleRotateAndScale;
		
		if (Index == 1)
		{
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(13.6f, 8f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
		}
		
		if (Index == 2)
		{
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(24f, 16f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
		}
		
		if (Index == 3)
		{
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(5.8f, 17f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
		}
		
		if (Index == 4)
		{
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(-19f, 11.3f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 0f;
			
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(5.8f, 17f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
		}
		
		if (Index == 5)
		{
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(29.5f, 9.3f, -1f);
			
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(5.8f, 17f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
			
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(-10.5f, -2.7f, -1f);
		}
		
		if (Index == 6)
		{
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(22f, -8f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
			
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(-11f, 11.6f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 0f;
			
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(-23f, -11f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
		}
		
		if (Index == 7)
		{
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(-20f, -4.6f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 90f;
			
			NewSparkle = Instantiate(SprGoldSparkle, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
			NewSparkle.transform.parent = IconGold.transform;
			NewSparkle.transform.localPosition = new Vector3(15f, 2.5f, -1f);
			
			NewSparkleRotateAndScale = NewSparkle.GetComponent<RotateAndScaleSprite>();
			NewSparkleRotateAndScale.DeltaAngle = 0f;
		}
	}
	
	/// <summary>
	/// An active tab uses sprite frame SprSheetShopsTab/0 and local y -311; an inactive one uses
	/// frame 1 and y -300, so the selected tab sits 11 units lower.
	/// </summary>
	private void SetTabActiveState(GameObject Tab, bool ActiveState)
	{
		Tab.transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite("SprSheetShopsTab/" + (ActiveState ? 0 : 1));
		Tab.transform.localPosition = new Vector3(Tab.transform.localPosition.x, ActiveState ? -311 : -300, Tab.transform.localPosition.z);
	}
	
	/// <summary>
	/// Resets all three tabs, lowers the clicked one into its active position, rebuilds the list
	/// for it and records it as ActiveTab. A clicked item that matches no tab leaves the list as it
	/// was but still becomes ActiveTab.
	/// </summary>
	private void ChangeActiveTab(tk2dUIItem clickedUIItem)
	{
		SetTabActiveState(BtnShopTabGold, false);
		SetTabActiveState(BtnShopTabBoosters, false);
		SetTabActiveState(BtnShopTabExtras, false);
		SetTabActiveState(clickedUIItem.gameObject, true);
		
		if (clickedUIItem.gameObject == BtnShopTabGold) PopulateListGold();
		if (clickedUIItem.gameObject == BtnShopTabBoosters) PopulateListBoosterPacks();
		if (clickedUIItem.gameObject == BtnShopTabExtras) PopulateListExtraPacks();
		
		// Assigned after populating; the delayed activations read it when they call
		// SetLocalisedLabels.
		ActiveTab = clickedUIItem.gameObject;
	}
}
