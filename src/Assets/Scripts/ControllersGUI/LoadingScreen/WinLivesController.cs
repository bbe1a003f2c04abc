/*
 * Runs the popup shown when the player wants more lives. Show returns early if input is disabled
 * or lives are already full. Otherwise it fills the labels, tags both refill buttons with booster
 * 20 and, on a first visit, adds the pop-out character and the free-life surprise. When the remote
 * flag GetMoreLivesB is on and the device is online, the refill button buys the "lives_refill"
 * product directly, and a second button grants a life for a rewarded video; Update keeps that
 * button in step with the ad cooldown. Show sets pGameData and WindowsController, which the other
 * methods then use.
 */
using UnityEngine;
using System;
using System.Linq;

using SimpleDB;

public class WinLivesController : WinControllerBase
{
	public GameObject WinBuyBonus;
	public GameObject WinAskFriends;
	public GameObject WinConnecting;
	public GameObject WinConnectionError;
	public GameObject BtnEarnFreeLife;
	public GameObject BtnAskFriendsForLives;

	private GameData pGameData;

	/// <summary>
	/// Written only by a Show call with FirstTime false, so a first-time Show keeps whatever an
	/// earlier Show left here, or false if none ran.
	/// </summary>
	private bool GetMoreLivesB;
	/// <summary>
	/// Both labels are looked up only when GetMoreLivesB is true and stay null otherwise, which is
	/// why SetLocalisedLabels checks LblEarnFreeLife for null.
	/// </summary>
	private EasyFontTextMesh LblVideoAdAvailableIn;
	private EasyFontTextMesh LblEarnFreeLife;

	public void Show(tk2dUIMyBaseController _WindowsController, string GameLocation, bool FirstTime = false, float DspY = 0)
	{
		if(!_WindowsController.InputEnabled())
			return;

		// The parent's scale is forced to 1 while the window is set up and put back before either
		// return, so the caller keeps its own scale.
		Vector3 oldscale = this.transform.parent.localScale;
		this.transform.parent.localScale = new Vector3(1f,1f,1f);
		
		pGameData = GameData.getSingleton();
		
		
		// Max lives can be negative (ShowBuyBonusWindow treats that as a special state), so the
		// comparison uses its absolute value; with a max of -5 and 5 lives the window still does
		// not open.
		if(pGameData.GetPlayerLives() == Mathf.Abs(pGameData.GetMaxLives()))
		{
			this.transform.parent.localScale = oldscale;
			return;
		}
		
		if(!FirstTime)
		{
			// Needs both a positive remote parameter and a connection.
			GetMoreLivesB = (pGameData.GetRemoteParam("GetMoreLivesB", 0) > 0 && Util.AreWeOnline() );
			if(GetMoreLivesB)
			{
				LblVideoAdAvailableIn = Util.FindChildRecursively(BtnEarnFreeLife.transform, "LblVideoAdAvailableIn#").GetComponent<EasyFontTextMesh>();
				LblEarnFreeLife = Util.FindChildRecursively(BtnEarnFreeLife.transform, "LblEarnFreeLife#").GetComponent<EasyFontTextMesh>();
				// Enabling first also sets the shadow colour and shader, so the disable call only
				// has to undo that when the cooldown is still running.
				EnableBtnEarnFreeLife();
				// by default the rewards are secondary
				if(!VideoAdsAvailable())
				{
					DisableBtnEarnFreeLife();
				}
			}
		}
		// With no lives left, schedules local notification 0 with a delay of the refill time times
		// 300, truncated to int; a refill time of 2 gives 600.
		if(pGameData.GetPlayerLives() == 0)
		{
			Notifications.getSingleton().SetNotification(
					0,
					Texts.getText(800),
					"Pop Voyage",
					Texts.getText(800),
					(int)(GameData.getSingleton().GetLivesRefillTime()*300f)  );
		}
		
		
		Audio.PlaySoundClip("SoundClick");
		WindowsController = _WindowsController; // AnimateShowWindow needs a reference to the buttons controller
		WindowsController.AnimateShowWindow(transform, DspY, 0.3f, 800f);
		ShowAnimated = true;
		SetLocalisedLabels();
		ShowAnimated = true;
		// ShowAnimatedTime is passed by reference, so the helper may rewrite the base class timer.
		if(AnimatedButtons != null) Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);



		tk2dUIItem BtnMoreLivesNow;
		tk2dUIItem BtnHeart;

		BtnMoreLivesNow = Util.FindChildRecursively(transform, "3.BtnMoreLivesNow#").gameObject.GetComponent<tk2dUIItem>();
		BtnHeart = Util.FindChildRecursively(transform, "1.BtnHeart#").gameObject.GetComponent<tk2dUIItem>();

		BoosterData BD;
		BD = BtnMoreLivesNow.transform.GetComponent<BoosterData>();
		// An existing BoosterData is reused, so repeated Show calls do not stack components; both
		// buttons get the same ID 20.
		if(BD == null) BD = BtnMoreLivesNow.gameObject.AddComponent<BoosterData>();
		BD.BoosterID = 20;
		BD = BtnHeart.transform.GetComponent<BoosterData>();
		if(BD == null) BD = BtnHeart.gameObject.AddComponent<BoosterData>();
		BD.BoosterID = 20;

		if(FirstTime)
		{
			// 1 free life for that player - it also has the butterfly
			float Dx = -61f; // set manually, as the dims of other animated buttons differ from this one
			float Dy = -5f; // set manually, as the dims of other animated buttons differ from this one
			GameObject.Find("ManWithBalloons#").GetComponent<PopOutCharacter>().Show(
				transform,
				Dx,
				Dy
		                );
			
			GameObject SprManSpeechBalloon = GameObject.Find("SprManSpeechBalloon#");
			SprManSpeechBalloon.GetComponent<MeshRenderer>().enabled = true;
			
			// The bubble starts at zero scale so it stays invisible until the fade-in planned 0.4
			// seconds later.
			SprManSpeechBalloon.transform.localScale = new Vector3(0.0f,0.0f,0.0f);
			SprManSpeechBalloon.GetComponent<PostponedAnimation>().PlanAnimation(0.4f,"bonusLockedBubbleFadeIn");
			GameObject.Find("LblManSpeechBalloon#").GetComponent<MeshRenderer>().enabled = true;
			
			FirstTimeLivesRecharge surprise = (FirstTimeLivesRecharge) GameObject.FindObjectOfType(typeof(FirstTimeLivesRecharge));
			surprise.Show(transform);
		}
		
		SceneControllerMap smcontroller = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
		if (smcontroller)
		{
			smcontroller.HideStatusBarPausedAnimated(0.0f);
		}

		// Recorded so that a later purchase can report where the store was opened from.
		pGameData.AnalyticsStoreAccess = GameLocation;
		this.transform.parent.localScale = oldscale;
	}
	private void EnableBtnEarnFreeLife()
	{
		// Scaling x and y to 0 hides the countdown tag; the disable method scales it back to 1 and
		// swaps in the grayscale shader.
		Util.FindChildRecursively (BtnEarnFreeLife.transform, "SprVideoAdAvailableTag#").localScale = new Vector3 (0, 0, 1);
		BtnEarnFreeLife.transform.GetChild (0).GetComponent<MeshRenderer>().material.shader = Shader.Find("tk2d/BlendVertexColor");
		Util.FindChildRecursively (BtnEarnFreeLife.transform, "SprPlayVideo#").GetComponent<MeshRenderer>().material.shader = Shader.Find("tk2d/BlendVertexColor");
		LblEarnFreeLife.ShadowColor = new Color32(12,89,137,255); // secondary
	}
	private void DisableBtnEarnFreeLife()
	{
		Util.FindChildRecursively (BtnEarnFreeLife.transform, "SprVideoAdAvailableTag#").localScale = new Vector3 (1, 1, 1);
		BtnEarnFreeLife.transform.GetChild (0).GetComponent<MeshRenderer>().material.shader = Shader.Find("Sprites/GrayScale");
		Util.FindChildRecursively (BtnEarnFreeLife.transform, "SprPlayVideo#").GetComponent<MeshRenderer>().material.shader = Shader.Find("Sprites/GrayScale");
		LblEarnFreeLife.ShadowColor = new Color32(69,69,69,255); // gray
	}
	private bool VideoAdsAvailable()
	{
		if (!GetMoreLivesB)
			return false;
		System.DateTime now = pGameData.GetServerTime();
		System.DateTime cooldown = pGameData.GetLiveForAdCooldownTime();
		// Cooldown end minus server time is negative once the cooldown has passed; with the end at
		// 12:05 and the time at 12:00 the span is +5 minutes, so no video is offered.
		System.TimeSpan diffTime = cooldown.Subtract(now);

		return (diffTime.TotalMilliseconds < 0);
	}
	void Update()
	{
		if (!GetMoreLivesB)
			return;

		System.DateTime now = pGameData.GetServerTime();
		System.DateTime cooldown = pGameData.GetLiveForAdCooldownTime();
		System.TimeSpan diffTime = cooldown.Subtract(now);
		
		// Once the cooldown ends this re-enables the button every frame rather than once.
		if (diffTime.TotalMilliseconds < 0)
		{
			EnableBtnEarnFreeLife();
		}
		else 
		{
			// Only the Minutes and Seconds components are shown, so 1 h 2 min 7 s remaining
			// displays as "2:07".
			int minutes = System.Math.Abs(diffTime.Minutes);
			int seconds = System.Math.Abs(diffTime.Seconds);
			
			string timeMin = string.Empty + minutes;
			// Pads single-digit seconds, e.g. 7 becomes "07".
			string timeSec = ((seconds < 10) ? "0" : string.Empty) + seconds;		
			
			Texts.useLocalisedStringInEasyFontTextMesh(LblVideoAdAvailableIn, Texts.getText(84) + "\n" + timeMin + ":" + timeSec, 14f, 0);		
		}
	}
	private void SetLocalisedLabels()
	{
		Util.SetEasyFontText(    "LblGetMoreLives#",                     Texts.getText(122)  , 27f, 100f);
		
		GameObject.Find("LblNextLiveIn#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(125);
		GameObject.Find("LblMinutes#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(67);
		GameObject.Find("LblSeconds#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(68);
		
		GameObject LblMoreLivesNow = GameObject.Find("LblMoreLivesNow#");
		if (LblMoreLivesNow != null)
		{
			// The last argument switches between 13 and 30 on the remote flag alone, without the
			// online check that GetMoreLivesB also needs.
			Texts.useLocalisedStringInEasyFontTextMesh(LblMoreLivesNow.GetComponent<EasyFontTextMesh>(), 123, 22f, GameData.getSingleton().GetRemoteParam("GetMoreLivesB", 0) > 0 ? 13 : 30);
		}
		GameObject LblAskFriendsForLives = GameObject.Find("LblAskFriendsForLives#");
		if (LblAskFriendsForLives != null)
		{
			// Text 200 is used when already logged in, and text 34 otherwise.
			if (SocialWrapper.getSingleton().IsLoggedIn())
			{
				Texts.useLocalisedStringInEasyFontTextMesh(LblAskFriendsForLives.GetComponent<EasyFontTextMesh>(), 200, 24f, 29); // AskFriendsForLives
			}
			else
			{
				Texts.useLocalisedStringInEasyFontTextMesh(LblAskFriendsForLives.GetComponent<EasyFontTextMesh>(), 34, 24f, 29); // AskFriendsForLives
			}
		}
		if(LblEarnFreeLife != null)
		{
			Texts.useLocalisedStringInEasyFontTextMesh(LblEarnFreeLife, 124, 22f, 22); // Earn life
		}
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblManSpeechBalloon#").GetComponent<EasyFontTextMesh>(),    37   , 21f, 0);
		
		if (GetMoreLivesB)
		{
			Transform tLblMoreLivesNowPrice = Util.FindChildRecursively(transform, "LblMoreLivesNowPrice#");
			if(tLblMoreLivesNowPrice != null)
			{
				EasyFontTextMesh LblMoreLivesNowPrice = tLblMoreLivesNowPrice.GetComponent<EasyFontTextMesh>();
				// "NAN" stays unless the IAB item and its store details both hold "lives_refill"
				// with a non-empty localized price.
				LblMoreLivesNowPrice.Text = "NAN"; // if all else fails
				if(GameData.getSingleton().ItemsIAB.ContainsKey("lives_refill"))
				{
					ItemIAB thisitem = GameData.getSingleton().ItemsIAB["lives_refill"];
					if(ItemIAB.Details.ContainsKey("lives_refill"))
						LblMoreLivesNowPrice.Text = ItemIAB.Details["lives_refill"].localizedPriceString;
					
					if(LblMoreLivesNowPrice.Text == null) LblMoreLivesNowPrice.Text = "NAN";
					if(LblMoreLivesNowPrice.Text.Length == 0) LblMoreLivesNowPrice.Text = "NAN";
				}
			}
		}
	}
	
	public override bool HandleBackKey()
	{
		Hide();
		return true;
	}
	
	public void Hide()
	{
		// While the window is still animating, Hide does nothing, so a second tap cannot restart
		// the hide.
		if (WindowsController.AnimatingWindow(transform))
			return;
		
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.3f);
		ShowAnimated = false;
		
		// GameObject.Find sees only active objects, so the character and bubble are hidden only
		// when the ask-friends label is not active.
		if (GameObject.Find ("LblAskFriendsForLives#") == null) {
			GameObject.Find ("SprManSpeechBalloon#").animation.Play ("textBubbleFadeOut");
			GameObject.Find ("ManWithBalloons#").GetComponent<PopOutCharacter>().Hide();
		}
		
		FirstTimeLivesRecharge surprise = (FirstTimeLivesRecharge) GameObject.FindObjectOfType(typeof(FirstTimeLivesRecharge));
		if(surprise != null) surprise.Hide();
		
		SceneControllerMap smcontroller = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
		if (smcontroller)
		{
			smcontroller.ShowStatusBarPausedAnimated(25f, 0f);
		}
		
	}
	
	public void ShowBuyBonusWindow(tk2dUIItem clickedUIItem)
	{
		GameData pGData = GameData.getSingleton();
		
		// A negative max lives is reset to the initial max and the lives are raised by that
		// amount, with no window or purchase.
		if(pGData.GetMaxLives() < 0 )
		{
			pGData.SetMaxLives(GameData.InitialMaxLives);
			pGData.IncreaseLives(pGData.GetMaxLives());
			return;
		}
		
		// Without the remote flag the booster shop opens for the clicked button; with it, the
		// "lives_refill" product is bought directly.
		if (!GetMoreLivesB)
		{
			WinBuyBonus.GetComponent<WinBuyBoosterController>().Show(WindowsController, clickedUIItem, false);
		}
		else
		{
			string productId = "lives_refill";
			// Pending transactions are cleared before the purchase starts; profile and store
			// analytics then both record the interest.
			Unibiller.clearTransactions ();
			Unibiller.initiatePurchase(productId,string.Empty);
			Analytics.getSingleton().ModifyProfileProperty("add", "Store[" + productId + "]PurchaseInterest", 1);
			Analytics.getSingleton().LogStorePurchaseInterest(productId, GameData.getSingleton().AnalyticsStoreAccess);
		}
	}
	
	public void ShowAskFriendsForLifeWindow()
	{
		Util.WriteLog("ButtonShowAskFriendsForLifeWindow()");
		
		// Offline shows the social-login error. If the player is not logged in, the connecting
		// window opens and a login starts; otherwise the friends list opens.
		if(!Util.AreWeOnline())
		{
			WinConnectionError.GetComponent<WinConnectionErrorController>().ShowErrorSocialLogin(WindowsController);
			return;
		}
		
		if(!SocialWrapper.getSingleton().IsLoggedIn())
		{
			// login on facebook, then retry asking this
			GameData.getSingleton().AnalyticsFacebookAccess = "WinLives"; // fb access point
			
			WinConnecting.GetComponent<WinConnectingController>().Show(WindowsController);		
			SocialWrapper.getSingleton().Login();
		}
		else
		{	WinAskFriends.GetComponent<WinAskFriendsController>().ShowFriendsToAskForLife(WindowsController); }
	}

	
	public void WatchVideoAd()
	{
		// Rechecks the flag and the cooldown, so a tap during the cooldown does nothing; if no ad
		// component exists, nothing happens either.
		if (!VideoAdsAvailable())
			return;
		UnityAdss UA = (UnityAdss) GameObject.FindObjectOfType(typeof(UnityAdss));
		if (UA != null)
		{
			UA.showUnityAds(OnUnityAdsFinished, "onWinLive");
		}
	}
	private void OnUnityAdsFinished(UnityEngine.Advertisements.ShowResult result)
	{
		string rewardedContent = "life";
		// A skipped video is only logged. A finished one grants a life, and any other result is
		// ignored.
		if(result == UnityEngine.Advertisements.ShowResult.Skipped)
		{
			Analytics.getSingleton().LogRewardVideoSkipped(rewardedContent);
			return;
		}
		else if(result == UnityEngine.Advertisements.ShowResult.Finished)
		{
			// give a life to the user
			pGameData.IncreaseLives(1);
			
			// Restarting the cooldown makes Update show the countdown again from the next frame,
			// while the button is greyed right away.
			pGameData.SetLiveForAdCooldownTime();
			DisableBtnEarnFreeLife();

			Analytics.getSingleton().LogRewardVideoWatched(rewardedContent);
		}
	}
}
