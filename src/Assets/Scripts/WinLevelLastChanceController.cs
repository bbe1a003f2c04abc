/*
 * Runs the "last chance" window that appears when a level is about to be failed, offering extra
 * moves or a video ad. Show wires in the window controller, caches the level mode in LevelMode,
 * fills in the labels for that mode and picks an objective message from the player's progress,
 * then sets the extra-moves price text. The price comes from the booster data unless a remote
 * parameter, an online check and the store details for "extra_moves" all allow the store's
 * localized price instead. Declining through the back key opens the level-failed screen before the
 * window hides.
 */
using UnityEngine;

public class WinLevelLastChanceController : WinControllerBase
{
	/// <summary>
	/// Because this int field has the same name as the LevelMode enum, the enum has to be reached
	/// through global::LevelMode everywhere in this class.
	/// </summary>
	private int LevelMode;
	private GameData pGameData;
	private bool LevelLastChanceB;
	
	public void Show(tk2dUIMyBaseController _WindowsController)
	{
		Audio.PlaySoundClip("SoundClick");

		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform,0,0.4f,800f);
		
		// LevelMode must be set before SetLocalisedLabels runs, since that method branches on it.
		pGameData = GameData.getSingleton();
		LevelMode = LevelData.GetMode(GameData.getSingleton().ActualLevel, GameData.getSingleton().ActualLevelIsBonus);
		
		SetLocalisedLabels();
		PrepareLastChanceContent(LevelMode);
		
		BoosterData lPowerUpInfoData = new BoosterData();
		lPowerUpInfoData.BoosterID = (int)Boosters.extramoves;
		// The in-game booster price is written first, so this label still shows a price when the
		// store price below is not used.
		EasyFontTextMesh lPriceText = Util.FindChildRecursively(transform, "LblExtraMovesPrice#").GetComponent<EasyFontTextMesh>();
		lPriceText.Text = "" + lPowerUpInfoData.GetBoosterPrice();
		
		// EXTRA MOVES PURCHASE

		LevelLastChanceB = pGameData.GetRemoteParam("LevelLastChanceB", 0) > 0 && Util.AreWeOnline() && ItemIAB.Details.ContainsKey("extra_moves");
		
		if (LevelLastChanceB)
		{
			// The store price replaces the booster price only when all three conditions above
			// held; a null or empty store string becomes "NAN" so the label never ends up blank.
			lPriceText.Text = ItemIAB.Details["extra_moves"].localizedPriceString;
			if (lPriceText.Text == null) { lPriceText.Text = "NAN"; }
			if (lPriceText.Text.Length == 0) { lPriceText.Text = "NAN"; }
		}
		
        //Show animated buttons
        ShowAnimated = true;
        if(AnimatedButtons != null)
        {
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }
	}
	
	private void SetLocalisedLabels()
	{
		// Moves levels offer +10 and +5 moves, while every other mode offers +5 and +3 of the
		// extra-moves booster; in both cases the text is wrapped by AddNewLinesByLength with 16 as
		// its length argument.
		if (LevelMode == (int)global::LevelMode.Moves)
		{
			Util.SetEasyFontText("LblExtraMoves5#", Texts.AddNewLinesByLength("+10 " + Texts.getText((int)Texts2.loc_moves).ToLower(), 16), 22, 70);
			Util.SetEasyFontText("LblExtraMoves3#", Texts.AddNewLinesByLength("+5 " + Texts.getText((int)Texts2.loc_moves).ToLower(), 16), 22, 70);
			Texts.useLocalisedStringInEasyFontTextMesh(Util.FindChildRecursively(transform, "LblExtraMovesDesc#").GetComponent<EasyFontTextMesh>(),(int)Texts2.help_moves9, 15, 0);
		}
		else
		{
			Util.SetEasyFontText("LblExtraMoves5#", Texts.AddNewLinesByLength("+5 " + Texts.getText((int)Texts2.booster_name_extramoves).ToLower(), 16), 22, 70);
			Util.SetEasyFontText("LblExtraMoves3#", Texts.AddNewLinesByLength("+3 " + Texts.getText((int)Texts2.booster_name_extramoves).ToLower(), 16), 22, 70);
			Texts.useLocalisedStringInEasyFontTextMesh(Util.FindChildRecursively(transform, "LblExtraMovesDesc#").GetComponent<EasyFontTextMesh>(),(int)Texts2.help_booster7, 15, 0);
		}
		Util.SetEasyFontText(Util.FindChildRecursively(transform, "LblWatchVideoAd#").GetComponent<EasyFontTextMesh>(),Texts.getText((int)Texts2.last_chance_ad), 14, 60);
	}
	
	/// <summary>
	/// Pressing back counts as turning down the last chance: the level-failed screen is requested
	/// and this window hides. Every path returns true.
	/// </summary>
	public override bool HandleBackKey()
	{
		HideAndShowLevelFailed();
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform,0.4f);
		
        ShowAnimated = false;
    }
	
	public void HideAndShowLevelFailed()
	{
		// If no SceneControllerGame is found, the failed screen is skipped, but the window still
		// hides.
		SceneControllerGame lSceneController = (SceneControllerGame) FindObjectOfType(typeof(SceneControllerGame));
		if (lSceneController)
		{
			lSceneController.ShowLevelFail(false);
		}
		Hide();
	}
	
	
	/// <summary>
	/// Sets the title and the main message for each mode. Later writes overwrite earlier ones, so
	/// the final check on the one-star score decides the message. For example, on a Blocks level
	/// with 3 blocks left the blocks message reads "3" and the title becomes last_chance_title_1;
	/// if the score is also below Star1Score, the message switches to last_chance_score but the
	/// title stays title_1.
	/// </summary>
	private void PrepareLastChanceContent(int Mode)
	{
		GameData lGameData = GameData.getSingleton();
		
		EasyFontTextMesh LblLastChanceTitle = Util.FindChildRecursively(transform, "LblLastChanceTitle#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh LblLevelLastChance = Util.FindChildRecursively(transform, "LblLevelLastChance#").GetComponent<EasyFontTextMesh>();
		
		int Star1Score = LevelData.GetScoreForStars(lGameData.ActualLevel, (int)LevelStars.OneStar, lGameData.ActualLevelIsBonus);
		float quote = 170;
		switch(Mode)
		{
		case (int)global::LevelMode.Blocks:
			LblLastChanceTitle.Size = 32;
			Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_objective_blocks_title),32,200);
			if (lGameData.ActualBlocks <= 5)
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_objective_blocks).Replace("%s","" + lGameData.ActualBlocks),22,quote);
				Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_title_1),32,200);
			}
			else
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_generic),22,quote);
			}
			if (lGameData.ActualScore < Star1Score)
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_score),22,quote);
			}
			break;
		case (int)global::LevelMode.Escape:
			Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_objective_escape_title),32,200);
			if (lGameData.ActualScore < LevelData.GetScoreForStars(lGameData.ActualLevel, (int)LevelStars.OneStar, lGameData.ActualLevelIsBonus))
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_score),22,quote);
			}
			else
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_objective_escape).Replace("%s","" + LevelData.GetEscOrFallObj(lGameData.ActualLevel, lGameData.ActualLevelIsBonus)),22,quote);
			
			if (lGameData.ActualScore < Star1Score)
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_score),22,quote);
			}
			break;
		case (int)global::LevelMode.Fall:
			Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_objective_blocks_title),32,200);
			// With 2 or fewer falls left, the message shows the croissant and sandwich counts
			// added together, for example 1 + 1 gives "2".
			if (lGameData.ActualFall <= 2)
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_objective_fall).Replace("%s","" + (lGameData.ActualFallCroissant + lGameData.ActualFallSandwich)),22,quote);
				Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_title_1),32,200);
			}
			else
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_generic_fall),22,quote);
			
			if (lGameData.ActualScore < Star1Score)
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_score),22,quote);
			}
			break;
		case (int)global::LevelMode.Score:
			Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_objective_blocks_title),32,200);
			// If the player is more than 5000 points short of one star, a generic score message is
			// shown. Otherwise the exact gap is shown: Star1Score 20000 with score 17500 gives
			// 2500, written with the "### ### ###" pattern.
			if ((Star1Score - lGameData.ActualScore > 5000))
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_score),22,quote);
			}
			else
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_objective_score).Replace("%s",(Star1Score - lGameData.ActualScore).ToString("### ### ###")),22,quote);
				Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_title_1),32,200);
			}
			break;
		case (int)global::LevelMode.Moves:
			Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_title_3),32,200);
			if ((Star1Score - lGameData.ActualScore > 5000))
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_score),22,quote);
			}
			else
			{
				Util.SetEasyFontText("LblLevelLastChance#",Texts.getText((int)Texts2.last_chance_objective_score).Replace("%s",(Star1Score - lGameData.ActualScore).ToString("### ### ###")),22,quote);
				Util.SetEasyFontText(LblLastChanceTitle,Texts.getText((int)Texts2.last_chance_title_1),32,200);
			}
			break;
		}
		if (Mode == (int)global::LevelMode.Moves)
		{
			// Only Moves levels stop the scoreboard timer while this window is up.
			GameObject.Find("ScoreBoardTimer").GetComponent<TimedObjective>().StopTimer();
		}
		
		// The mesh is rebuilt here so that the bounds read on the next line match the new message
		// text and not the previous one.
		LblLevelLastChance.RefreshMesh(true);
		
		
		float TextBounds = LblLevelLastChance.GetComponent<MeshRenderer>().bounds.extents.x;
		Transform IconNo = Util.FindChildRecursively(transform, "SprIconNo#");
		// The "no" icon sits just left of the centred text: with a half-width of 100, x becomes
		// -100 - 35 + 15 = -120.
		IconNo.transform.localPosition = new Vector3(-TextBounds - 35 + 15, IconNo.transform.localPosition.y, IconNo.transform.localPosition.z);
		
		Transform lBackground = Util.FindChildRecursively(transform, "SprTextBackGreySliced#");
		Vector2 lScale = lBackground.GetComponent<tk2dSlicedSprite>().dimensions;
		// The grey background is stretched to fit the text: a half-width of 100 gives (100 + 30) /
		// 0.2 = 650, while the height is kept.
		lBackground.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2((TextBounds+30)/0.2f, lScale.y);
	}
	
	public void ButtonBuyExtraMoves(tk2dUIItem clickedUIItem)
	{
		// The SKU is read from the ItemIAB component on the clicked button, not from
		// LevelLastChanceB or the price label.
		ItemIAB powerUpItemIAB = clickedUIItem.GetComponent<ItemIAB>();
		Unibiller.clearTransactions();
		Unibiller.initiatePurchase(powerUpItemIAB.SKU, "");
		
		// The store access source must be set before LogStorePurchaseInterest, which reads it back
		// from GameData.
		GameData.getSingleton().AnalyticsStoreAccess = "LastChance";
		Analytics.getSingleton().ModifyProfileProperty("add","Store[" + powerUpItemIAB.SKU + "]PurchaseInterest",1);
		Analytics.getSingleton().LogStorePurchaseInterest(powerUpItemIAB.SKU, GameData.getSingleton().AnalyticsStoreAccess);
	}
}
