/*
 * Shows the daily bonus reward the player has just been given and claims it at once. Show sets the
 * reward icon, a localised title and the reward name, animates the window in, then calls Claim.
 * Claim advances the daily bonus day counter and claims the reward data, so each Show claims once.
 * The back key is refused, so the window closes only through Hide, which also hides the linked
 * daily bonus screen controller.
 */
using UnityEngine;

public class WinDailyBonusRewardClaimedController : WinControllerBase
{
	private DailyBonusRewardData rewardData = null;
	public DailyBonusScreenController dailyBonusScreenController = null;

	// Constructor
	public WinDailyBonusRewardClaimedController() : base()
	{
	}
		
	public void Show( tk2dUIMyBaseController _WindowsController, DailyBonusRewardData _rewardData )
	{
		Audio.PlaySoundClip("SoundClick");
		
		rewardData = _rewardData;
		GameData gameData = GameData.getSingleton();
		
		tk2dSprite icon = Util.FindChildRecursively(transform, "IconReward#").gameObject.GetComponent<tk2dSprite>();
		icon.SetSprite(rewardData.GetSpriteName());
		
		EasyFontTextMesh title = Util.FindChildRecursively(transform, "LblDailyBonusRewardTitle#").gameObject.GetComponent<EasyFontTextMesh>();
		Util.SetEasyFontText(title, Texts.getText(63), 32f, 90f);

		EasyFontTextMesh attribute = Util.FindChildRecursively(transform, "LblRewardName#").gameObject.GetComponent<EasyFontTextMesh>();
		attribute.Text = rewardData.GetName();
		
		WindowsController = _WindowsController;
		
		WindowsController.AnimateShowWindow( transform, 0.0f, 0.3f, 800.0f );
				
		SetLocalisedLabels();
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
		
		Claim();
	}

	private void SetLocalisedLabels()
	{
	}
	
	public override bool HandleBackKey()
	{
		// Do not allow the user to go back		
		return false;
	}
	
	public void Claim()
	{
		GameData.getSingleton().IncreaseDailyBonusDays();		
		rewardData.Claim();
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
		
		// dailyBonusScreenController is set from outside and used here without a check, so it must
		// be assigned before Hide runs.
		dailyBonusScreenController.Hide();
	}
}
