/*
 * Builds the episode-unlock window on the map. Show reads the waypoint's star totals and unlock
 * count, writes the stars-to-unlock labels, and sizes their backing sprite to fit the text. It
 * then marks up to three lock slots as done, adds friend pictures from pending requests, and sets
 * the price of the unlock-now offer. That offer either opens the booster-purchase window or, when
 * the remote UnlockB switch is on, starts a store purchase. The ask-friends button goes through
 * connection and login checks, and Hide also closes the FirstLevelUnlock window and restarts the
 * map's status bar.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Object=UnityEngine.Object;

public class WinUnlockController : WinControllerBase {
	public WinUnlockController(){}

	public GameObject WinConnecting;
	public GameObject WinConnectionError;
	public GameObject WinAskFriends;
	public GameObject WinBuyBonus;

	private GameData pGameData;
	private WayPointAttribs levelAttribs;
	/// <summary>
	/// Set in Show from the remote UnlockB parameter and read by ShowBuyBonusWindow to choose the
	/// purchase path, so Show must run before that button is used.
	/// </summary>
	private bool UnlockB;
    private bool FirstUnlock;

    public void Show(tk2dUIMyBaseController _WindowsController, WayPointAttribs _levelAttribs)
	{
		Audio.PlaySoundClip("SoundClick");
		
		pGameData = GameData.getSingleton();
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform, 35f, 0.3f, 800f);
		SetLocalisedLabels();

		ShowAnimated = true;

		levelAttribs = _levelAttribs;
		levelAttribs.UpdateStarsToGo();

		int areaStars = levelAttribs.GetStarsCountFromPreviousSets();
		// Every 20 levels form one step. TotalLevel 41 gives (40 / 20) = 2 steps, and 2 times the
		// remote EpisodeUnlockStars (default 40, cast to int) is 80 stars. Levels 1 to 20 need 0.
		int needStars = ((levelAttribs.TotalLevel -1) / 20) * (int)(pGameData.GetRemoteParam("EpisodeUnlockStars",40));

		EasyFontTextMesh LblStarsToUnlock = Util.FindChildRecursively(transform, "LblStarsToUnlock#").GetComponent<EasyFontTextMesh>();
		LblStarsToUnlock.Text = areaStars.ToString()+" / "+needStars.ToString();
		LblStarsToUnlock.RefreshMesh();

		// RefreshMesh above rebuilds the text mesh so these bounds match the new text; extents.x
		// is half the rendered label width.
		float LblStarsToUnlockWidth = LblStarsToUnlock.GetComponent<MeshRenderer>().bounds.extents.x;
		Transform SprStarsToUnlock = Util.FindChildRecursively(transform, "SprStarsToUnlock#");
		// Places the star icon to the left of the text: a half width of 50 puts it at x = -50 - 30
		// + 15 = -65.
		SprStarsToUnlock.transform.localPosition = new Vector3(-LblStarsToUnlockWidth - 30f + 15f, SprStarsToUnlock.transform.localPosition.y, SprStarsToUnlock.transform.localPosition.z);

		Transform SprStarsToUnlockBack = Util.FindChildRecursively(transform, "SprStarsToUnlockBack#");
		Vector2 sprDim = SprStarsToUnlockBack.GetComponent<tk2dSlicedSprite>().dimensions;
		// The back sprite's width grows with the text: a half width of 50 gives (50 + 25) / 0.2 =
		// 375, and the old height is kept.
		SprStarsToUnlockBack.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2((LblStarsToUnlockWidth + 25f) / 0.2f, sprDim.y);

		EasyFontTextMesh LblStarsToGo = Util.FindChildRecursively(transform, "LblStarsToGo#").GetComponent<EasyFontTextMesh>();
		Util.SetEasyFontText(LblStarsToGo,Texts.getText(77), 22f, 180f);
		// The %s placeholder becomes needStars - areaStars, e.g. 80 - 65 = 15.
		LblStarsToGo.Text = LblStarsToGo.Text.Replace("%s", "" + (needStars-areaStars));  

		int unlocks = _levelAttribs.GetUnlocks();

		GameObject Lock1 = Util.FindChildRecursively(transform,"Lock1#").gameObject;
		GameObject Lock2 = Util.FindChildRecursively(gameObject.transform,"Lock2#").gameObject;
		GameObject Lock3 = Util.FindChildRecursively(gameObject.transform,"Lock3#").gameObject;

		// All three slots are reset to a question mark, a visible lock and a zero-scaled friend
		// picture before the counts are applied, so a reused window keeps no earlier state.
		Lock1.transform.FindChild("State#").GetComponent<tk2dSprite>().SetSprite("SprQuestionMark");
		Lock2.transform.FindChild("State#").GetComponent<tk2dSprite>().SetSprite("SprQuestionMark");
		Lock3.transform.FindChild("State#").GetComponent<tk2dSprite>().SetSprite("SprQuestionMark");
		Lock1.GetComponent<MeshRenderer>().enabled = true;
		Lock2.GetComponent<MeshRenderer>().enabled = true;
		Lock3.GetComponent<MeshRenderer>().enabled = true;

		GameObject FriendOnMap1 = Lock1.transform.FindChild("FriendOnMap#").gameObject;
		GameObject FriendOnMap2 = Lock2.transform.FindChild("FriendOnMap#").gameObject;
		GameObject FriendOnMap3 = Lock3.transform.FindChild("FriendOnMap#").gameObject;

		FriendOnMap1.transform.localScale = new Vector3(0f, 0f, 1f);
		FriendOnMap2.transform.localScale = new Vector3(0f, 0f, 1f);
		FriendOnMap3.transform.localScale = new Vector3(0f, 0f, 1f);

		// Selects requests of type 6 addressed to this player for this level, with the level
		// number passed as a string.
		List<RequestData> reqs = GameData.getSingleton().GetRequestsOfTypeAddressedToMe(6, ""+_levelAttribs.TotalLevel);

		// Requests may be ahead of the cached unlock count
		if (unlocks < reqs.Count) unlocks = reqs.Count;

		// Slots fill according to the count. With unlocks 2 and one request, slots 1 and 2 are
		// checked, slot 1 shows reqs[0]'s picture, slot 2 gets the blank picture, and slot 3 keeps
		// its lock.
		if (unlocks > 2)
		{
			Lock3.transform.FindChild("State#").GetComponent<tk2dSprite>().SetSprite("SprCheck");
			Lock3.GetComponent<MeshRenderer>().enabled = false;

			FriendOnMap3.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			tk2dSprite DefaultPicture3 = FriendOnMap3.transform.FindChild("DefaultPicture#").GetComponent<tk2dSprite>();
			if (reqs.Count > 2)
			{
				Util.UseFriendPicture(FriendOnMap3, reqs[2].PlayerUID);
			}
			else
			{
				DefaultPicture3.SetSprite("SprFriend3Blank");
			}
		}

		if (unlocks > 1)
		{
			Lock2.transform.FindChild("State#").GetComponent<tk2dSprite>().SetSprite("SprCheck");
			Lock2.GetComponent<MeshRenderer>().enabled = false;

			FriendOnMap2.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			tk2dSprite DefaultPicture2 = FriendOnMap2.transform.FindChild("DefaultPicture#").GetComponent<tk2dSprite>();
			if (reqs.Count > 1)
			{
				Util.UseFriendPicture(FriendOnMap2, reqs[1].PlayerUID);
			}
			else
			{
				DefaultPicture2.SetSprite("SprFriend2Blank");
			}
		}

		if (unlocks > 0)
		{
			Lock1.transform.FindChild("State#").GetComponent<tk2dSprite>().SetSprite("SprCheck");
			Lock1.GetComponent<MeshRenderer>().enabled = false;

			FriendOnMap1.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
			tk2dSprite DefaultPicture1 = FriendOnMap1.transform.FindChild("DefaultPicture#").GetComponent<tk2dSprite>();
			if (reqs.Count > 0)
			{
				Util.UseFriendPicture(FriendOnMap1, reqs[0].PlayerUID);
			}
			else
			{
				DefaultPicture1.SetSprite("SprFriend1Blank");
			}
		}

		ShowAnimated = true;

		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
		
		// The default unlock-now price is the price of booster 19.
		BoosterData bd = new BoosterData();
		bd.BoosterID = 19;
		EasyFontTextMesh LblUnlockNowPrice = Util.FindChildRecursively(transform, "LblUnlockNowPrice#").GetComponent<EasyFontTextMesh>();
		LblUnlockNowPrice.Text = "" + bd.GetBoosterPrice();

		// With UnlockB on, the label shows the store's localised price for episode_unlock. "NAN"
		// stays when the item or its details are missing, or when the price is null or empty.
		UnlockB = pGameData.GetRemoteParam("UnlockB",0f)>0f;
		if(UnlockB)
		{
			LblUnlockNowPrice.Text = "NAN";
			if(GameData.getSingleton().ItemsIAB.ContainsKey("episode_unlock"))
			{
				ItemIAB b = GameData.getSingleton().ItemsIAB["episode_unlock"];
				if(ItemIAB.Details.ContainsKey("episode_unlock"))
				{
					LblUnlockNowPrice.Text = ItemIAB.Details["episode_unlock"].localizedPriceString;
				}
				if(LblUnlockNowPrice.Text == null) LblUnlockNowPrice.Text = "NAN"; 
				if(LblUnlockNowPrice.Text.Length == 0) LblUnlockNowPrice.Text = "NAN"; 
			}
		}
	}

	private void SetLocalisedLabels()
	{
		EasyFontTextMesh LblUnlockTitle = Util.FindChildRecursively(transform, "LblUnlockTitle#").GetComponent<EasyFontTextMesh>();
        EasyFontTextMesh LblUnlockNow = Util.FindChildRecursively(transform, "LblUnlockNow#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh LblAskFriendsForUnlock = GameObject.Find("LblAskFriendsForUnlock#").GetComponent<EasyFontTextMesh>();

		Util.SetEasyFontText(LblUnlockTitle,Texts.getText(43), 32f, 130f);
		Texts.useLocalisedStringInEasyFontTextMesh(LblUnlockNow, 44, 27f, 14);
		
		if (SocialWrapper.getSingleton().IsLoggedIn())
		{
			Texts.useLocalisedStringInEasyFontTextMesh(LblAskFriendsForUnlock, 200, 27f, 0);
		} 
		else 
		{
			Texts.useLocalisedStringInEasyFontTextMesh(LblAskFriendsForUnlock, 35, 27f, 0);
		}

        EasyFontTextMesh LblUnlocksInfo = Util.FindChildRecursively(transform, "LblUnlocksInfo#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblUnlocksInfo, 69, 16f, 40);

    }

	/// <summary>
	/// While FirstUnlock is set the key is not handled here; otherwise the window hides and the key
	/// is reported as handled.
	/// </summary>
	public override bool HandleBackKey()
	{
		if (FirstUnlock){
			return false;
		} else {
			Hide();
			return true;
		}
	}

	/// <summary>
	/// Both FindObjectOfType results are used directly, so a FirstLevelUnlock and a
	/// SceneControllerMap must be present when this runs.
	/// </summary>
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.3f);
		ShowAnimated = false;

        //close the first level unlock too
        FirstLevelUnlock unlock = (FirstLevelUnlock)FindObjectOfType(typeof(FirstLevelUnlock));
        unlock.Hide();


        //hide the status bar and show it again
        SceneControllerMap aux = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
        aux.HideStatusBarPausedAnimated(0f);
        aux.ShowStatusBarPausedAnimated();

    }

	public void ShowBuyBonusWindow(tk2dUIItem clickedUIItem)
	{
		GameData gd = GameData.getSingleton();
		
		if(!UnlockB)
		{
			// The bought-booster handler unlocks the current level through WindowsController,
			// which must be a SceneControllerMap for the cast to succeed.
			WinBuyBoosterController.EventBoosterBought += delegate { ((SceneControllerMap) WindowsController).UnlockActualLevelNow(); };
			WinBuyBonus.GetComponent<WinBuyBoosterController>().Show(WindowsController, clickedUIItem,false);
			return;
		}
		
		// iAP Unibill
		String itemKey = "episode_unlock";
		// Pending store transactions are cleared before the episode_unlock purchase starts, and
		// the analytics calls then record the purchase interest.
		Unibiller.clearTransactions();
		Unibiller.initiatePurchase(itemKey);
		gd.AnalyticsPowerUpAccess = "map_winUnlock";
		Analytics.getSingleton().ModifyProfileProperty("add","Store["+itemKey+"]PurchaseInterest", 1);
		Analytics.getSingleton().LogStorePurchaseInterest(itemKey, gd.AnalyticsStoreAccess);
	}

	public void ButtonShowAskFriendsForUnlockWindow()
	{
		Util.WriteLog("WinUnlockController.ButtonShowAskFriendsWindow()");

		// When offline, the social-login error is shown. A logged-out player gets the connecting
		// window while login starts, and only a logged-in player reaches the ask-friends list.
		if (Util.AreWeOnline() == false)
		{
			WinConnectionError.GetComponent<WinConnectionErrorController>().ShowErrorSocialLogin(WindowsController);
			return;
		}
 
		// Check if logged in
		// If not ask user to login
		if (SocialWrapper.getSingleton().IsLoggedIn() == false) 
		{	
			GameData.getSingleton().AnalyticsFacebookAccess = "WinUnlock";
			WinConnecting.GetComponent<WinConnectingController>().Show(WindowsController);
			SocialWrapper.getSingleton().Login();
		} 
		else
		{ 
			WinAskFriends.GetComponent<WinAskFriendsController>().ShowFriendsToAskForUnlock(WindowsController);
		}
	}
}
