/*
 * Shows a bonus level's three rewards and starts that level on request. Show stores the windows
 * controller and the BonusLevel and animates the window in. PrepareGameObjects then writes each
 * reward's count and sprite into fixed labels and icons, so the level must provide Reward1 to
 * Reward3. PlayBonusLevel marks the game data as playing a bonus level, copies the stored level
 * into it and hands off to the map scene controller to play.
 */
using UnityEngine;

public class WinBonusLevelController : WinControllerBase
{
	private BonusLevel bonusLevel;

	// Constructor
	public WinBonusLevelController() : base()
	{
	}
		
	public void Show( tk2dUIMyBaseController _WindowsController, BonusLevel _bonusLevel )
	{
		WindowsController = _WindowsController;
		bonusLevel = _bonusLevel;
		
		WindowsController.AnimateShowWindow( transform, 0.0f, 0.3f, 800.0f );

		// Localisation
		SetLocalisedLabels();	
		
		// Prepare game objects
		PrepareGameObjects();
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
	}
		
	private void PrepareGameObjects()
	{
		EasyFontTextMesh count1 = Util.FindChildRecursively(transform, "LblCount1#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh count2 = Util.FindChildRecursively(transform, "LblCount2#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh count3 = Util.FindChildRecursively(transform, "LblCount3#").GetComponent<EasyFontTextMesh>();
				
		// Counts are shown with a trailing x, e.g. a count of 3 reads "3x".
		count1.Text = bonusLevel.Reward1.Count + "x";
		count2.Text = bonusLevel.Reward2.Count + "x";
		count3.Text = bonusLevel.Reward3.Count + "x";
		
		tk2dSprite icon1 = Util.FindChildRecursively(transform, "IconReward1#").GetComponent<tk2dSprite>();
		tk2dSprite icon2 = Util.FindChildRecursively(transform, "IconReward2#").GetComponent<tk2dSprite>();
		tk2dSprite icon3 = Util.FindChildRecursively(transform, "IconReward3#").GetComponent<tk2dSprite>();
		
		icon1.SetSprite(bonusLevel.Reward1.GetSpriteName());
		icon2.SetSprite(bonusLevel.Reward2.GetSpriteName());
		icon3.SetSprite(bonusLevel.Reward3.GetSpriteName());
	}
	
	public override bool HandleBackKey()
	{
		Hide();	
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
	}
	
	public void SetLocalisedLabels()
	{
	}
	
	public void PlayBonusLevel(tk2dUIItem clickedUIItem)
	{
		GameData gameData = GameData.getSingleton();
		gameData.ActualLevelIsBonus = true;
		gameData.ActualLevel = bonusLevel.LevelID;
		// The game data is filled in before PlayLevel runs, and Copy is called on the existing
		// ActualBonusLevelData object rather than assigning the stored level to it.
		gameData.ActualBonusLevelData.Copy(bonusLevel);
		
		SceneControllerMap sceneControllerMap = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
		sceneControllerMap.PlayLevel(null);		
	}
}
