/*
 * Shows a window describing the win rules of a given level. Show stores the window controller and
 * fills every mode's description from localised texts. PrepareWinRules then makes visible only the
 * rules block that matches the level's mode. Blocks are hidden by zero scale rather than
 * deactivation, so they stay active and GameObject.Find, which returns only active objects, still
 * locates them on the next Show.
 */
using UnityEngine;

public class WinLevelInfoController : WinControllerBase
{
	public WinLevelInfoController()
	{
		
	}
	
	public void Show( tk2dUIMyBaseController _WindowsController, int Level )
	{
		Audio.PlaySoundClip( "SoundClick" );
		
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow( transform, 0f, 0.3f, 800f );
		// Descriptions are filled for every mode, including the blocks that will stay hidden,
		// before PrepareWinRules chooses which block to show.
		SetLocalisedLabels();
		PrepareWinRules( Level );
		ShowAnimated = true;
		if( AnimatedButtons != null )
		{
			Util.HideAnimatedWindowButtons( AnimatedButtons.transform, ref ShowAnimatedTime );
		}
	}
	
	// update localised labels in the windows
	void SetLocalisedLabels()
	{
		GameObject.Find("LblLevelRules#").GetComponent<EasyFontTextMesh>().Text = Texts.getText( 26 );
		
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblBlocksLevelDesc1#").GetComponent<EasyFontTextMesh>(), 312, 18f, 25 );
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblBlocksLevelDesc2#").GetComponent<EasyFontTextMesh>(), 313, 18f, 28 );
		
		
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblEscapeLevelDesc1#").GetComponent<EasyFontTextMesh>(), 314, 18f, 25 );
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblEscapeLevelDesc2#").GetComponent<EasyFontTextMesh>(), 315, 18f, 28 );
		
		
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblTimeLevelDesc1#").GetComponent<EasyFontTextMesh>(), 318, 18f, 25 );
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblTimeLevelDesc2#").GetComponent<EasyFontTextMesh>(), 319, 18f, 28 );
		
		
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblFallLevelDesc1#").GetComponent<EasyFontTextMesh>(), 316, 18f, 25 );
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblFallLevelDesc2#").GetComponent<EasyFontTextMesh>(), 317, 18f, 28 );
		
		
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblMovesLevelDesc1#").GetComponent<EasyFontTextMesh>(), 310, 18f, 25 );
		Texts.useLocalisedStringInEasyFontTextMesh( GameObject.Find("LblMovesLevelDesc2#").GetComponent<EasyFontTextMesh>(), 311, 18f, 28 );
	}
	
	public override bool HandleBackKey()
	{
		Hide();
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip( "SoundClick" );
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
	}
	
	void PrepareWinRules( int Level )
	{
		
		int Mode = LevelData.GetMode( Level, false );
		
		GameObject RulesBlocks = GameObject.Find("RulesBlocks");
		GameObject RulesEscape = GameObject.Find("RulesEscape");
		GameObject RulesFall = GameObject.Find("RulesFall");
		GameObject RulesMoves = GameObject.Find("RulesMoves");
		GameObject RulesTime = GameObject.Find("RulesTime");
		
		// All five rule blocks are hidden first, so a block shown for an earlier level doesn't
		// stay visible when this level has another mode.
		RulesBlocks.transform.localScale = new Vector3( 0f, 0f, 0f );
		RulesEscape.transform.localScale = new Vector3( 0f, 0f, 0f );
		RulesFall.transform.localScale = new Vector3( 0f, 0f, 0f );
		RulesMoves.transform.localScale = new Vector3( 0f, 0f, 0f );
		RulesTime.transform.localScale = new Vector3( 0f, 0f, 0f );
		
		// A mode that matches no case leaves all five blocks hidden.
		switch( Mode )
		{
			case LevelData.MODE_MOVES:
				RulesMoves.transform.localScale = new Vector3( 1f, 1f, 1f );
				break;
				
			case LevelData.MODE_TIME:
				RulesTime.transform.localScale = new Vector3( 1f, 1f, 1f );
				break;
				
			case LevelData.MODE_ESCAPE:
				RulesEscape.transform.localScale = new Vector3( 1f, 1f, 1f );
				break;
				
			case LevelData.MODE_BLOCK:
				RulesBlocks.transform.localScale = new Vector3( 1f, 1f, 1f );
				break;
				
			// Endless mode scales up GoTargetEndless, an object outside the five reset above, and
			// leaves every rules block hidden.
			case LevelData.MODE_ENDLES:
				GameObject.Find("GoTargetEndless").transform.localScale = new Vector3( 1f, 1f, 1f );
				break;
				
			case LevelData.MODE_FALL:
				RulesFall.transform.localScale = new Vector3( 1f, 1f, 1f );
				break;
		}
	}
}
