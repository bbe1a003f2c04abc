/*
 * Shows the level-failed window and fills it for the goal mode of the failed level. Show animates
 * the window in and opens a bonus-reward panel or a players panel beside it, depending on
 * ActualLevelIsBonus. GetLevelFail then leaves one of six cached fail panels active, and
 * prepareTxtFail writes that panel's score and goal labels from GameData. Hide closes the window
 * and the matching side panel, so Show must run first to set pGameData and WindowsController. The
 * buttons and the back key pass control to the scene's SceneControllerGame.
 */
using UnityEngine;

public class WinLevelFailedController : WinControllerBase {
	/// <summary>
	/// Set in Show and read by Hide and the label methods; it is null until Show has run.
	/// </summary>
	private GameData pGameData;

	public WinLevelFailedController(){}
	
	public GameObject WinLevelPlayers;
	public GameObject WinBonusLevelRewards;
	
	private GameObject FailQuit;
	private GameObject FailMoves;
	private GameObject FailTime;
	private GameObject FailBlock;
	private GameObject FailFall;
	private GameObject FailEscape;

	private	void Awake() 
	{
		// Cached here because GameObject.Find only returns active objects, and GetLevelFail
		// deactivates these panels, so a later lookup would miss the ones it switched off.
		FailQuit = GameObject.Find("1.FailQuit#");
		FailMoves = GameObject.Find("1.FailMoves#");
		FailTime = GameObject.Find("1.FailTime#");
		FailBlock = GameObject.Find("1.FailBlock#");
		FailFall = GameObject.Find("1.FailFall#");
		FailEscape = GameObject.Find("1.FailEscape#");
	}
		
	public void Show(tk2dUIMyBaseController _WindowsController, int Mode, int Level)
	{
		Audio.PlaySoundClip("SoundClick");
		
		pGameData = GameData.getSingleton();
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform, 80f, 0.3f, 800f);

		// Show Level Reward or Players
		if (pGameData.ActualLevelIsBonus)
			WinBonusLevelRewards.GetComponent<WinBonusLevelRewardsController>().Show(WindowsController);
		else
			WinLevelPlayers.GetComponent<WinLevelPlayersController>().Show(WindowsController, transform, Level, 0, null);

		GameData.getSingleton().AnalyticsFacebookAccess = "WinLevelFailed";

		// WindowsController must already be assigned, because SetLocalisedLabels takes the
		// SceneControllerGame component from it.
		SetLocalisedLabels();
		GetLevelFail(Mode);
		
		EasyFontTextMesh LevelFail = GameObject.Find("LblLevelFail").GetComponent<EasyFontTextMesh>();
		LevelFail.Text = Texts.getText(10)+" "+pGameData.ActualLevel;
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
    		Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
	}
	
	private void SetLocalisedLabels()
	{
		EasyFontTextMesh LblRetryFail = Util.FindChildRecursively(transform, "LblRetryFail#").GetComponent<EasyFontTextMesh>();
		Util.SetEasyFontText(LblRetryFail, Texts.getText(13),34f, 65f);
		
		tk2dSprite SprYouHaveFailed = Util.FindChildRecursively(transform, "SprYouHaveFailed#").GetComponent<tk2dSprite>();
		SprYouHaveFailed.SetSprite(WindowsController.GetComponent<SceneControllerGame>().GetLocaleTextsSpriteCollection(),"failure");
	}

	/// <summary>
	/// Plays both slide clips forward at normal speed: this window slides left while the players
	/// panel slides right.
	/// </summary>
	private void FoldOut()
	{
		GameObject go = GameObject.Find("WinLevelFailedObject");
		go.animation["winAnimationSlideLeft"].speed = 1;
		go.animation.Play("winAnimationSlideLeft");
		WinLevelPlayers.animation["winAnimationSlideRight"].speed = 1;
		WinLevelPlayers.animation.Play("winAnimationSlideRight");
	}

	private void FoldIn()
	{
		GameObject go = GameObject.Find("WinLevelFailedObject");
		
		// Reverses the slides: starting each clip at its end with speed -1 plays it backwards to
		// its first frame.
		go.animation["winAnimationSlideLeft"].time = go.animation["winAnimationSlideLeft"].length;
		go.animation["winAnimationSlideLeft"].speed = -1;
		go.animation.Play("winAnimationSlideLeft");
		WinLevelPlayers.animation["winAnimationSlideRight"].time = WinLevelPlayers.animation["winAnimationSlideRight"].length;
		WinLevelPlayers.animation["winAnimationSlideRight"].speed = -1;
		WinLevelPlayers.animation.Play("winAnimationSlideRight");
		// Invoke finds the method by its name string, so renaming HideToLeftDelayed breaks this
		// call without a compile error.
		Invoke("HideToLeftDelayed", 0.5f);
	}

	private void HideToLeftDelayed()
	{
		WindowsController.AnimateHideWindowToLeft(transform, 0.3f);
	}

	public override bool HandleBackKey()
	{
		// Closes this window first, then asks the game scene to go back to the map; the key is
		// reported as handled in every case.
		Hide();
		ButtonBackToMap();

		return true;
	}

	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.3f);

		// Mirrors the choice in Show by reading ActualLevelIsBonus again, so the panel hidden
		// matches the one shown only if that flag has not changed in between.
		if (pGameData.ActualLevelIsBonus) 
		{
			WinBonusLevelRewards.GetComponent<WinBonusLevelRewardsController>().Hide();
		}
	    else
		{
		    WinLevelPlayers.GetComponent<WinLevelPlayersController>().Hide();
		}

		ShowAnimated = false;
	}
	
	/// <summary>
	/// Deactivates all six fail panels, then activates the one matching Mode. Any other mode,
	/// including -1, falls to the quit panel. Returns true in every branch.
	/// </summary>
	private bool GetLevelFail(int Mode)
	{
		FailQuit.SetActive(false);
		FailMoves.SetActive(false);
		FailTime.SetActive(false);
		FailBlock.SetActive(false);
		FailFall.SetActive(false);
		FailEscape.SetActive(false);
		
		switch (Mode){
		case LevelData.MODE_ESCAPE:
			FailEscape.SetActive(true);
			prepareTxtFail(LevelData.MODE_ESCAPE);
			return true;
		case LevelData.MODE_FALL:
			FailFall.SetActive(true);
			prepareTxtFail(LevelData.MODE_FALL);
			return true;
		case LevelData.MODE_BLOCK:
			FailBlock.SetActive(true);
			prepareTxtFail(LevelData.MODE_BLOCK);
			return true;
		case LevelData.MODE_TIME:
			FailTime.SetActive(true);
			prepareTxtFail(LevelData.MODE_TIME);
			return true;	
		case LevelData.MODE_MOVES:
			FailMoves.SetActive(true);
			prepareTxtFail(LevelData.MODE_MOVES);
			return true;	
		default:
			FailQuit.SetActive(true);
			prepareTxtFail(-1);
			return true;	
		}
	}
	
	/// <summary>
	/// Each mode writes into labels under its own fail panel, looked up with GameObject.Find, so
	/// this must run after GetLevelFail has activated that panel.
	/// </summary>
	private void prepareTxtFail(int Mode)
	{
		switch (Mode){
		case LevelData.MODE_ESCAPE:
			{
			EasyFontTextMesh goEscapeFail = GameObject.Find("LblLevelGoalFailTextEscape").GetComponent<EasyFontTextMesh>();
			Texts.useLocalisedStringInEasyFontTextMesh(goEscapeFail, 403, 15f, 28);
			// The score uses the custom format "### ### ##0", which groups digits with spaces:
			// 1234567 becomes "1 234 567".
			Util.SetEasyFontText("LblScoreFinalFailEscape" , Texts.getText(401) + ": " + pGameData.ActualScore.ToString("### ### ##0"), 32f, 200f);
			// Additive operators run left to right, so the subtraction is done on integers before
			// the strings are joined: an objective of 10 with ActualEscaper 3 shows "7/10".
			Util.SetEasyFontText("LblLevelGoalFailNumbersEscape" , LevelData.GetEscOrFallObj(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) - pGameData.ActualEscaper + "/" + LevelData.GetEscOrFallObj(pGameData.ActualLevel, pGameData.ActualLevelIsBonus));
			}
			break;	
		case LevelData.MODE_FALL:
			Util.SetEasyFontText("LblScoreFinalFailFall" , Texts.getText(401) + ": " + pGameData.ActualScore.ToString("### ### ##0"), 32f, 200f);
			Util.SetEasyFontText("LblLevelGoalFailCro" , LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) - pGameData.ActualFallCroissant + "/" + LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus));
			Util.SetEasyFontText("LblLevelGoalFailSan" , LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) - pGameData.ActualFallSandwich + "/" + LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus));
			setFailTargetIcon(LevelData.MODE_FALL);
			break;	
		case LevelData.MODE_BLOCK:
			Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblLevelGoalFailTextBlock").GetComponent<EasyFontTextMesh>(), 402, 14f, 29);
			Util.SetEasyFontText("LblScoreFinalFailBlock" , Texts.getText(401) + ": " + pGameData.ActualScore.ToString("### ### ##0"), 32f, 150f); 
			Util.SetEasyFontText("LblLevelGoalFailNumbersBlock" , LevelData.GetBlocks(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) - pGameData.ActualBlocks + "/" + LevelData.GetBlocks(pGameData.ActualLevel, pGameData.ActualLevelIsBonus));
			break;	
		case LevelData.MODE_TIME:
			Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblLevelGoalFailTime").GetComponent<EasyFontTextMesh>(), 405, 18f, 25);
			Util.SetEasyFontText("LblScoreFinalFailTime" , Texts.getText(401) + ": " + pGameData.ActualScore.ToString("### ### ##0"), 32f, 200f);
			break;	
		case LevelData.MODE_MOVES:
			Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblLevelGoalFailMoves").GetComponent<EasyFontTextMesh>(),404, 20f, 25);
			Util.SetEasyFontText("LblScoreFinalFailMoves" , Texts.getText(401) + ": " + pGameData.ActualScore.ToString("### ### ##0"), 32f, 200f);
			break;	
		default:
			Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblScoreFinalFailQuit").GetComponent<EasyFontTextMesh>(), 127, 20f, 25);
			break;
		}

	}

	/// <summary>
	/// Only MODE_FALL changes the icons, but both sprites are looked up first, so fallFail1 and
	/// fallFail2 must exist and be active whatever the mode.
	/// </summary>
	private void setFailTargetIcon(int Mode)
	{
		tk2dSprite fall1 = GameObject.Find("fallFail1").GetComponent<tk2dSprite>();
		tk2dSprite fall2 = GameObject.Find("fallFail2").GetComponent<tk2dSprite>();
		switch(Mode){
		case LevelData.MODE_FALL:
		{
            // Objective minus counter equals the objective only when the counter is zero: 5 - 0 ==
            // 5 gives the check, while 5 - 2 gives the cross.
            if (LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) - pGameData.ActualFallCroissant == LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus))
            {
                fall1.SetSprite("SprCheck");
            }
            else
            {
                fall1.SetSprite("SprCheckCross");
            }

            if (LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) - pGameData.ActualFallSandwich == LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus))
            {
                fall2.SetSprite("SprCheck");
            }
            else
            {
                fall2.SetSprite("SprCheckCross");
            }
			break;	
		}
		}
	}
	
	public void ButtonRetry()
	{
		// Both buttons look up the scene's SceneControllerGame on each click and hand the action
		// to it.
		SceneControllerGame controller = (SceneControllerGame)FindObjectOfType(typeof(SceneControllerGame));
		controller.RetryLevel();
	}
	
	public void ButtonBackToMap()
	{
		SceneControllerGame controller = (SceneControllerGame)FindObjectOfType(typeof(SceneControllerGame));
		controller.ButtonBackToMapWinLvl();
	}
}
