/*
 * Shows a single reward with its sprite, its name and an optional title, and applies the reward
 * when the player claims it. Show stores the RewardData and WindowsController, so it must run
 * before Claim or Hide. EventRewardClaimed is raised from Hide, so it fires whenever the window is
 * hidden, even when Claim had no reward to apply.
 */
using UnityEngine;
using System;

public class WinClaimRewardController : WinControllerBase {
    private RewardData rewardData;

    public System.Action EventRewardClaimed;

    public void Show(tk2dUIMyBaseController _WindowsController, RewardData _rewardData, string Title = "") {
        Audio.PlaySoundClip("SoundClick");

        rewardData = _rewardData;

        GameData gameData = GameData.getSingleton();

        tk2dSprite SprIconReward = Util.FindChildRecursively(transform, "IconReward#").gameObject.GetComponent<tk2dSprite>();
        SprIconReward.SetSprite(rewardData.GetSpriteName());

        EasyFontTextMesh LblRewardName = Util.FindChildRecursively(transform, "LblRewardName#").gameObject.GetComponent<EasyFontTextMesh>();
        LblRewardName.Text = rewardData.GetName();

        // An empty Title leaves whatever text LblRewardTitle# already shows.
        if(Title.Length > 0) {
            EasyFontTextMesh LblRewardTitle = Util.FindChildRecursively(transform, "LblRewardTitle#").gameObject.GetComponent<EasyFontTextMesh>();
            LblRewardTitle.Text = Title;
        }

        WindowsController = _WindowsController;
        WindowsController.AnimateShowWindow(transform, 0.0f, 0.3f, 800.0f);

        SetLocalisedLabels();

        ShowAnimated = true;
        if(AnimatedButtons != null) {
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }
    }

    private void SetLocalisedLabels() {
    }

	/// <summary>
	/// Returning false leaves the back key unhandled, so this window has no back-key close of its
	/// own.
	/// </summary>
	override public bool HandleBackKey() {
        return false;
	}

    public void Claim() {
        //Reason: User may get standard reward from some other place, so we self-check the reward data validity.
        if(rewardData != null) {
            rewardData.Claim();
        }
        Hide();
    }

    public void Hide() {
        Audio.PlaySoundClip("SoundClick");

        WindowsController. AnimateHideWindow(transform, 0.3f);

        ShowAnimated = false;

        if(EventRewardClaimed != null) {
            EventRewardClaimed();
        }
    }
}
