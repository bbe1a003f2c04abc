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
	
	
	private GameObject SetLevelGoal(int Mode)
	{
		GameObject Goal = GameObject.Find("Goal");
		GameObject GoalTime = GameObject.Find("GoalTime");
		GameObject GoalBlocks = GameObject.Find("GoalBlocks");
		GameObject GoalFall = GameObject.Find("GoalFall");
		GameObject GoalEscape = GameObject.Find("GoalEscape");
	
		switch (Mode){
		case 3:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(1,1,1);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			prepareTxtGoal(GoalBlocks, 3);
			return GoalBlocks;  
		case 2:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalEscape.transform.localScale = new Vector3(1,1,1);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			prepareTxtGoal(GoalEscape, 2);
			return GoalEscape;  
		case 5:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(1,1,1);
			prepareTxtGoal(GoalFall, 5);
			return GoalFall;  
		case 1:
			Goal.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(1,1,1);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			prepareTxtGoal(GoalTime, 0);
			return GoalTime;  
		default:
			Goal.transform.localScale = new Vector3(1,1,1);
			GoalEscape.transform.localScale = new Vector3(0,0,0);
			GoalBlocks.transform.localScale = new Vector3(0,0,0);
			GoalFall.transform.localScale = new Vector3(0,0,0);
			GoalTime.transform.localScale = new Vector3(0,0,0);
			prepareTxtGoal(Goal, 0);
			return Goal;
		}
	}
	
	private void prepareTxtGoal(GameObject Goal, int Mode)
	{
		GameData gData = GameData.getSingleton();
		
		EasyFontTextMesh goal = Util.FindChildRecursively(Goal.transform, "LblLevelGoal").GetComponent<EasyFontTextMesh>();

		switch (Mode){
		case 3:
			goal.Text = Texts.getText(301);
			break;			
		case 2:
			goal.Text = Texts.getText(303).Replace("%s",""+gData.ActualEscaper);
			break;	
		case 5:
			goal.Text = Texts.getText(302).Replace("%s",""+gData.ActualFall);
			break;	
		default:
			goal.Text = Texts.getText(300).Replace("%s",""+LevelData.GetScoreForStars(gData.ActualLevel, 1, gData.ActualLevelIsBonus).ToString("### ### ###"));
			break;
		}
	}
}
