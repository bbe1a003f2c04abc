using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Window for buying a booster with gold. Its two static events lose all their subscribers on every
/// Hide.
/// </summary>
public class WinBuyBoosterController : WinControllerBase {
	public GameObject WinGold;
	public GameObject WinLives; // Needed to hide the WinLives window when buying the Infinite Lives
    public GameObject WinLivesFirstTime; // Needed to hide the WinLives window when buying the Infinite Lives
    public GameObject WinUnlock;//Needed to hide the WinUnlock window when buying the Infinite Lives
	
    private GameObject ManWithBalloons;

    private GameData pGameData;

    private bool FirstBuyBooster;
    
    /// <summary>
    /// Subscribers are removed on every Hide, so a listener must subscribe again each time the
    /// window is opened.
    /// </summary>
    public static event Action<BoosterData> EventBoosterBought;
    public static event Action EventWinHidden;

    /// <summary>
    /// Returns false and shows nothing for COINS; otherwise it opens the window and returns true.
    /// ShowOffer is overridden to false whenever the FirstBuyBooster tip is shown.
    /// </summary>
    public bool Show(tk2dUIMyBaseController _WindowsController, tk2dUIItem clickedUIItem, bool ShowOffer = false) {
        Audio.PlaySoundClip("SoundClick");

        BoosterData boosterData = clickedUIItem.GetComponent<BoosterData>();

        Util.WriteLog("BOOSTER : " + boosterData.BoosterID);

        pGameData = GameData.getSingleton();

        if (boosterData.BoosterID == (int)GameData.ItemType.COINS) return false;

        Util.ResetScalableWindowsParents();
        WindowsController = _WindowsController;
        WindowsController.AnimateShowWindow(transform, 0.0f, 0.3f, 800.0f);
        SetLocalisedLabels();
        // Man With Balloons
        ManWithBalloons = null;
        FirstBuyBooster = false;

        //Reason: We don't want to show the PowerUp's quicktip message when it comes from FirstLevelUnlock
        if (boosterData.BoosterID == (int)GameData.ItemType.UNLOCK) {
            // For UNLOCK there must be a FirstLevelUnlock in the scene, because the result is used
            // without a null check.
            FirstLevelUnlock firstLevelUnlock = (FirstLevelUnlock)FindObjectOfType(typeof(FirstLevelUnlock));

            //Reason: FirstLevelUnlock.Hide() will return false if the user haven't quit from FirstLevelUnlock screen before,
            //so we show power's quick tip.
           if (firstLevelUnlock.Hide()) {
                FirstBuyBooster firstBuyBooster = (FirstBuyBooster)FindObjectOfType(typeof(FirstBuyBooster));
                firstBuyBooster.Show(transform, boosterData.BoosterID);

                // While this is true, HandleBackKey leaves the back key unhandled.
                FirstBuyBooster = true;
            }
        }
        //Why not showing the CharWithBalloon messagebubble and PowerUp quicktips together: In that case,
        //a new popup appears where people can get a new inventory of free power ups. This is the reason
        //for not showing balloon speech guy when it gets displayed.
        else {
            Level level = LevelData.LoadLevelData(pGameData.ActualLevel,pGameData.ActualLevelIsBonus);

            if (pGameData.GetLevelScore(pGameData.ActualLevel, pGameData.player_uid) < 7 && level.tutorialBooster) {
                int[] boostersOfThisLevel = LevelData.GetBoosters(pGameData.ActualLevel, pGameData.ActualMaxLevel);
                int boosterPosition = level.tutorialBoosterPosition[0];// Always grab the first element of the array. This array will have always one element (and it stands for Shuffle power up)
                //Reason 1: When we are at the first jump tutorial level
                //Reason 2: If the level does have a quick tip, we check if the playes has a power of that index or not
                if (pGameData.GetInventoryItemCount(boosterPosition) == 0) {
                    FirstBuyBooster firstBuyBooster = (FirstBuyBooster)FindObjectOfType(typeof(FirstBuyBooster));
                    firstBuyBooster.Show(transform, boosterData.BoosterID);

                    FirstBuyBooster = true;
                    ShowOffer = false;
                }
            }

            if (ShowOffer) {
                ManWithBalloons = GameObject.Find("ManWithBalloons#");
                ManWithBalloons.GetComponent<PopOutCharacter>().Show(transform, -61.0f, -13.0f);

                GameObject SprManSpeechBalloon = GameObject.Find("SprManSpeechBalloon#");
                SprManSpeechBalloon.GetComponent<MeshRenderer>().enabled = true;
                // Zero scale keeps the bubble invisible until the animation planned for 0.4 s
                // later runs.
                SprManSpeechBalloon.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
                SprManSpeechBalloon.GetComponent<PostponedAnimation>().PlanAnimation(0.4f, "bonusLockedBubbleFadeIn");
                GameObject.Find("LblManSpeechBalloon#").GetComponent<MeshRenderer>().enabled = true;
                Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblManSpeechBalloon#").GetComponent<EasyFontTextMesh>(), 65, 21.0f);
            }
        }

        // Set booster title
        Transform LblBoosterDescTransform = Util.FindChildRecursively(transform, "LblBoosterDesc#");
        if(LblBoosterDescTransform != null) {
            EasyFontTextMesh LblBoosterDesc = LblBoosterDescTransform.gameObject.GetComponent<EasyFontTextMesh>();
            Texts.useLocalisedStringInEasyFontTextMesh(LblBoosterDesc, BoosterData.GetBoosterDestTextID(boosterData.BoosterID), 16.0f, 32);
        }

        PrepareButtons(boosterData);

        SceneControllerMap sceneControllerMap = (SceneControllerMap) FindObjectOfType(typeof(SceneControllerMap));
        if(sceneControllerMap != null) {
            sceneControllerMap.ShowStatusBarPausedAnimated(transform.localPosition.z - 1.0f, 0.0f);
        }
             
        ShowAnimated = true;
        if(AnimatedButtons != null) {
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }              
        
        //Reason: If user opens buy power window from Map, there is no way to track whether it bought Gold to
        //active the power or clicked the power up button just for checking it in detail, so it will be false
        GameData.getSingleton().AnalyticsBoughtGoldToActivate = false;
        
        // The second argument is whether the player can afford the booster now (gold >= price).
        Analytics.getSingleton().LogPowerInterest(boosterData.BoosterID, (GameData.getSingleton().GetGold() >= boosterData.GetBoosterPrice()), GameData.getSingleton().AnalyticsPowerUpAccess);

        Util.SetScalableWindowsParents();

        return true;
    }

    /// <summary>
    /// The prefab has either a single "3.BtnBuyBooster#" button or the three pack buttons. If it
    /// has neither, no button is prepared.
    /// </summary>
    private void PrepareButtons(BoosterData clickedBoosterData) {
        // Set booster title
        Transform LblBoosterNameTransform = Util.FindChildRecursively(transform, "LblBoosterName#");
        if(LblBoosterNameTransform != null) {
            EasyFontTextMesh LblBoosterName = LblBoosterNameTransform.gameObject.GetComponent<EasyFontTextMesh>();
             Util.SetEasyFontText(LblBoosterName, BoosterData.GetBoosterName(clickedBoosterData.BoosterID), 27.0f, 100.0f);

            //Reason: STOP level, the second power is getBonusTime, so we override the name and replace the effect
            if (clickedBoosterData.BoosterID == (int)GameData.ItemType.EXTRATIME && LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == (int)GameData.GameMode.STOP) {
                Util.SetEasyFontText(LblBoosterName, BoosterData.GetBoosterName((int)GameData.ItemType.EXTRAMOVES), 27.0f, 100.0f);
            }
        }

        Transform SingleBoosterButtonTransform = Util.FindChildRecursively(transform, "3.BtnBuyBooster#");
        if(SingleBoosterButtonTransform != null) {
            PrepareButton(SingleBoosterButtonTransform.gameObject, clickedBoosterData);
            Transform IconBonusTransform = Util.FindChildRecursively(transform, "1.IconBonus#");
            PrepareBoosterIcon(IconBonusTransform, clickedBoosterData);
        }

        else {
            Transform BoosterPacksTransform = Util.FindChildRecursively(transform, "BoosterPacks#");
            if(BoosterPacksTransform != null) {
                GameObject boosterButton1 = BoosterPacksTransform.FindChild("BtnPurchaseBoosterPack3x#").gameObject;
                GameObject boosterButton2 = BoosterPacksTransform.FindChild("BtnPurchaseBoosterPack9x#").gameObject;
                GameObject boosterButton3 = BoosterPacksTransform.FindChild("BtnPurchaseBoosterPack18x#").gameObject;

                PrepareButton(boosterButton1, clickedBoosterData);
                PrepareButton(boosterButton2, clickedBoosterData);
                PrepareButton(boosterButton3, clickedBoosterData);

                // The packs are deactivated and then reappear one by one at 0.1, 0.2 and 0.3 s.
                boosterButton1.SetActive(false);
                StartCoroutine(DelayedActivation(boosterButton1, 0.1f));


                boosterButton2.SetActive(false);
                StartCoroutine(DelayedActivation(boosterButton2, 0.2f));

                boosterButton3.SetActive(false);
                StartCoroutine(DelayedActivation(boosterButton3, 0.3f));
            }
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the object never activates.
    /// </summary>
    IEnumerator DelayedActivation(GameObject ObjectToActivate, float Delay) {
        yield return new WaitForSeconds(Delay);
        
        ObjectToActivate.SetActive(true);
    }
    
    /// <summary>
    /// A null transform is ignored. The sprite name is "SprIconBonus" plus the id, e.g. id 3 gives
    /// "SprIconBonus3".
    /// </summary>
    private void PrepareBoosterIcon(Transform BoosterIconTransform, BoosterData boosterData) {
        if(BoosterIconTransform == null) {
            return;
        }

        // Set booster icon
        if(BoosterIconTransform != null) {
            tk2dSprite SprIconBonus = BoosterIconTransform.gameObject.GetComponent<tk2dSprite>();
            SprIconBonus.SetSprite("SprIconBonus" + boosterData.BoosterID);

            //Reason: STOP level, the second power is getBonusTime, so we override the icon
            if(boosterData.BoosterID == (int)GameData.ItemType.EXTRATIME && LevelData.GetMode(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) == (int)GameData.GameMode.STOP) {
                SprIconBonus.SetSprite("SprIconExtratime");
            }

            Transform LblBoosterCountTransform = Util.FindChildRecursively(BoosterIconTransform, "LblBoosterCount#");
            PrepareBoosterCountLabel(LblBoosterCountTransform, boosterData);
        }
    }

    /// <summary>
    /// The count text is always set but only shown for counts above 1 (2 gives "x2"). EXTRATIME
    /// never shows it.
    /// </summary>
    private void PrepareBoosterCountLabel(Transform LblBoosterCountTransform, BoosterData boosterData) {
        if(LblBoosterCountTransform == null) {
            return;
        }

        EasyFontTextMesh LblBoosterCount = LblBoosterCountTransform.gameObject.GetComponent<EasyFontTextMesh>();

        int boosterCount = boosterData.GetBoosterCounts();

        // Set visible only if we have at least 2 power ups
        LblBoosterCount.GetComponent<MeshRenderer>().enabled = boosterCount > 1;
        LblBoosterCount.Text = "x" + boosterCount;

        //Reason: For this power up we don't show the counter
        if (boosterData.BoosterID == (int)GameData.ItemType.EXTRATIME) {
            LblBoosterCount.GetComponent<MeshRenderer>().enabled = false;
        }
    }

    /// <summary>
    /// The icon comes from the clicked data. Count and price are read from the button's own
    /// BoosterData after its ID is overwritten. "LblBoosterPrice#" must exist under the button.
    /// </summary>
    private void PrepareButton(GameObject BoosterButton, BoosterData clickedBoosterData) {
        // Set data
        tk2dUIItem itemBoosterButton = BoosterButton.GetComponent<tk2dUIItem>();
        BoosterData boosterData = itemBoosterButton.GetComponent<BoosterData>();
        boosterData.BoosterID = clickedBoosterData.BoosterID;

        // Set icon
        Transform IconBonusTransform = Util.FindChildRecursively(BoosterButton.transform, "IconBonus#");
        PrepareBoosterIcon(IconBonusTransform, clickedBoosterData);

        // Set LblBoosterCount
        Transform LblBoosterCountTransform = Util.FindChildRecursively(BoosterButton.transform, "LblBoosterCount#");
        PrepareBoosterCountLabel(LblBoosterCountTransform, boosterData);
        
        // Set Booster Price
        Transform LblBoosterPriceTransform = Util.FindChildRecursively(BoosterButton.transform, "LblBoosterPrice#");
        EasyFontTextMesh LblBoosterPrice = LblBoosterPriceTransform.gameObject.GetComponent<EasyFontTextMesh>();
        
        LblBoosterPrice.Text = string.Empty + boosterData.GetBoosterPrice();
    }

    /// <summary>
    /// If the first-time lives window is active, it is hidden instead of the regular one.
    /// </summary>
    private void HideLivesWindow() {
        if(WinLivesFirstTime.activeSelf) {
            WinLivesFirstTime.GetComponent<WinLivesController>().Hide();
            return;
        }

        WinLives.GetComponent<WinLivesController>().Hide();
    }

	private void HideUnlockWindow()
    {
		WinUnlock.GetComponent<WinUnlockController>().Hide();
	}

    private void SetLocalisedLabels() {
    }

	/// <summary>
	/// While the first-buy tip is up, the key is left unhandled. Otherwise it goes through the hide
	/// button, so it follows the same path as a tap.
	/// </summary>
	override public bool HandleBackKey() {
        if(FirstBuyBooster)
            return false;

		// Simulate click on HIDE button
		tk2dUIItem tk2dItemBtnHideWindow = Util.FindChildRecursively(transform, "BtnHideWindow#").gameObject.GetComponent<tk2dUIItem>();
		tk2dItemBtnHideWindow.SimulateClick();	

		return true;
	}

    /// <summary>
    /// Invokes EventWinHidden once, then removes every subscriber from both static events.
    /// EventBoosterBought is cleared without being invoked.
    /// </summary>
    public void Hide() {
        Audio.PlaySoundClip("SoundClick");
        
        WindowsController.AnimateHideWindow(transform, 0.3f);

        ShowAnimated = false;
        
        FirstBuyBooster firstBuyBooster = (FirstBuyBooster)FindObjectOfType(typeof(FirstBuyBooster));
        if(firstBuyBooster != null) {
            firstBuyBooster.Hide();
        }

        //Reason: If PowerUpUp Bought trigger is actually set to null (when user opens the window, so with the parameter, he preferred not to redirect into Buy PowerUp Window after
        //running out of money) and we dont empty the trigger, it forwards to the SceneBaseController if that's opened because it has same type as EventBoosterBought. So it thinks that
        //the user has bought a power up.
        if(EventWinHidden != null){
            EventWinHidden();

            //Reason: To prevent wrong behaviour while exiting this window and it will have to remain, in case problems emerge, please open this line only.
            foreach(Delegate d in EventWinHidden.GetInvocationList()){
                EventWinHidden -= (Action)d;
            }
        }

        if (EventBoosterBought != null) {
            foreach(Delegate d in EventBoosterBought.GetInvocationList()){
                EventBoosterBought -= (Action<BoosterData>)d;
            }
        }

        if(ManWithBalloons != null) {
            ManWithBalloons.GetComponent<PopOutCharacter>().Hide();
        }

        // Show the top bars
        SceneControllerMap sceneControllerMap = (SceneControllerMap) FindObjectOfType(typeof(SceneControllerMap));
        if(sceneControllerMap != null) {
            sceneControllerMap.HideStatusBarPausedAnimated(0.0f);
        }
    }

    /// <summary>
    /// Without enough gold, it opens the gold window and returns without spending anything or
    /// firing events. Otherwise the gold is taken before the item is granted.
    /// </summary>
    private void BuySelectedBonus(tk2dUIItem clickedUIItem) {
        BoosterData clickedBoosterData = clickedUIItem.GetComponent<BoosterData>();

        int BonusID = clickedBoosterData.BoosterID;
        string ItemToBuy = "b" + BonusID;
        
        Util.WriteLog("ButtonBuySelectedBonus : " + ItemToBuy);

        int Price = clickedBoosterData.GetBoosterPrice();

        // Need more gold
        if(pGameData.GetGold() < Price) {
            WinGold.GetComponent<WinGoldController>().Show(WindowsController, "buyBonusWindow");
            return;
        } else {
            pGameData.UpdateGold(-Price);
        }

        // Bought power up
        if(BonusID < (int)GameData.ItemType.UNLOCK) {
            clickedBoosterData.Purchased();
        }
        // Lives
        else if(BonusID == (int) GameData.ItemType.LIFE) {
            pGameData.RefillLives();
        }

        // Fire trigger
        if(EventBoosterBought != null) {
            EventBoosterBought(clickedBoosterData);
        }

        string ItemName = BoosterData.GetBoosterTypeName(BonusID);

        var Analytics = global::Analytics.getSingleton();
        string Option = "add";
        var ProfileProperties = new System.Collections.Generic.Dictionary<string, object>();
        ProfileProperties.Add("PowersPurchased", 1);
        ProfileProperties.Add("Powers[" + ItemName + "]Purchased", 1);
        ProfileProperties.Add("PlayerCurrent[" + ItemName + "]", clickedBoosterData.Count);
        ProfileProperties.Add("PlayerTotal[" + ItemName + "]", clickedBoosterData.Count);
        ProfileProperties.Add("PlayerPowerTotal", clickedBoosterData.Count);
        Analytics.ModifyProfileProperties(Option, ProfileProperties);

        global::Analytics.getSingleton().LogPowerPurchased(BonusID, pGameData.AnalyticsBoughtGoldToActivate, clickedBoosterData.GetBoosterPrice(), pGameData.AnalyticsPowerUpAccess);

        Hide();

        // The lives and unlock windows are closed after this window's own Hide.
        if(BonusID == (int)GameData.ItemType.LIFE) {
            HideLivesWindow();
        }

		if(BonusID == (int)GameData.ItemType.UNLOCK)
        {
            HideUnlockWindow();
        }
    }
}
