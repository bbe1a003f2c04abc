/*
 * Shows the level-goal window. Show animates it in, then SetLevelGoal reads the level's mode from
 * LevelData, makes one of five goal panels visible, and lets prepareTxtGoal fill that panel's
 * LblLevelGoal text from GameData. Hide animates the window out, and the back key is passed to
 * SceneControllerGame.HideLevelGoal.
 */
using UnityEngine;

public class WinLevelGoalController : WinControllerBase {
	public WinLevelGoalController(){}
	
	public void Show(tk2dUIMyBaseController _WindowsController)
	{
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform, 0, 0.4f, 800f);
		SetLocalisedLabels();
		SetLevelGoal(LevelData.GetMode(GameData.getSingleton().ActualLevel,GameData.getSingleton().ActualLevelIsBonus));
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
	}

	private void SetLocalisedLabels()
	{
	}
	public override bool HandleBackKey()
	{
		 SceneControllerGame S = (SceneControllerGame) FindObjectOfType(typeof(SceneControllerGame));
		S.HideLevelGoal();
		return true;
	}
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController.AnimateHideWindow(transform, 0.4f);
		
		ShowAnimated = false;
	}
	
	
	/// <summary>
	/// Panels are hidden by scaling them to 0 rather than deactivating them, so they stay active
	/// and GameObject.Find can still locate all five on the next Show. Unknown modes fall to the
	/// generic Goal panel.
	/// </summary>
	private GameObject SetLevelGoal(int Mode)
	{
		GameObject Goal = GameObject.Find("Goal");
		GameObject GoalTime = GameObject.Find("GoalTime");
		GameObject GoalBlocks = GameObject.Find("GoalBlocks");
		GameObject GoalFall = GameObject.Find("GoalFall");
		GameObject GoalEscape = GameObject.Find("GoalEscape");
	
		switch (Mode){
		case LevelData.MODE_BLOCK:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(1,1,1);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			prepareTxtGoal(GoalBlocks, LevelData.MODE_BLOCK);
			return GoalBlocks;  
		case LevelData.MODE_ESCAPE:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalEscape.transform.localScale = new Vector3(1,1,1);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			prepareTxtGoal(GoalEscape, LevelData.MODE_ESCAPE);
			return GoalEscape;  
		case LevelData.MODE_FALL:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(1,1,1);
			prepareTxtGoal(GoalFall, LevelData.MODE_FALL);
			return GoalFall;  
		case LevelData.MODE_TIME:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(1,1,1);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			// Time levels pass MODE_MOVES here, so they reach prepareTxtGoal's default branch and
			// show the score text, just as the default case does.
			prepareTxtGoal(GoalTime, LevelData.MODE_MOVES);
			return GoalTime;  
		default:
			Goal.transform.localScale = new Vector3(1,1,1);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			prepareTxtGoal(Goal, LevelData.MODE_MOVES);
			return Goal;
		}
	}
	
	private void prepareTxtGoal(GameObject Goal, int Mode)
	{
		GameData gData = GameData.getSingleton();
		
		EasyFontTextMesh goal = Util.FindChildRecursively(Goal.transform, "LblLevelGoal").GetComponent<EasyFontTextMesh>();

		switch (Mode){
		case LevelData.MODE_BLOCK:
			goal.Text = Texts.getText(301);
			break;			
		case LevelData.MODE_ESCAPE:
			goal.Text = Texts.getText(303).Replace("%s",""+gData.ActualEscaper);
			break;	
		case LevelData.MODE_FALL:
			// The %s placeholder is replaced with the current count from GameData, e.g. ActualFall
			// 6 puts "6" into text 302.
			goal.Text = Texts.getText(302).Replace("%s",""+gData.ActualFall);
			break;	
		default:
			// The one-star score for the level is formatted with spaces between thousands, e.g.
			// 25000 becomes "25 000", and then placed into text 300.
			goal.Text = Texts.getText(300).Replace("%s",""+LevelData.GetScoreForStars(gData.ActualLevel, 1, gData.ActualLevelIsBonus).ToString("### ### ###"));
			break;
		}
	}
}
