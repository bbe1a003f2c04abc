/*
 * Fills and shows the bonus-level reward panel. Show places it through the shared window
 * controller, then PrepareGameObjects writes the three reward counts and icons read from
 * GameData's ActualBonusLevelData, so that data must be set before Show is called. Hide slides the
 * panel down, and the back key is passed on to a WinLevelController when one exists.
 */
using UnityEngine;

public class WinBonusLevelRewardsController : WinControllerBase {
	public WinBonusLevelRewardsController(){}

	public void Show(tk2dUIMyBaseController _WindowsController)
	{
		WindowsController = _WindowsController;
		WindowsController.ShowWindow(transform);
		// The position ShowWindow gave is replaced with a fixed y of -408, keeping the current z.
		transform.localPosition = new Vector3(0, -408f, transform.localPosition.z);	// where the players panel shows
		SetLocalisedLabels();
		PrepareGameObjects();
	}

	private void PrepareGameObjects()
	{
		BonusLevel Level = GameData.getSingleton().ActualBonusLevelData;
		EasyFontTextMesh Lbl1 = Util.FindChildRecursively(transform, "LblCount1#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh Lbl2 = Util.FindChildRecursively(transform, "LblCount2#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh Lbl3 = Util.FindChildRecursively(transform, "LblCount3#").GetComponent<EasyFontTextMesh>();
		// Counts are shown with an x suffix, e.g. a count of 3 reads "3x".
		Lbl1.Text = Level.Reward1.Count + "x";
		Lbl2.Text = Level.Reward2.Count + "x";
		Lbl3.Text = Level.Reward3.Count + "x";

		tk2dSprite Icon1 = Util.FindChildRecursively(transform, "IconReward1#").GetComponent<tk2dSprite>();
		tk2dSprite Icon2 = Util.FindChildRecursively(transform, "IconReward2#").GetComponent<tk2dSprite>();
		tk2dSprite Icon3 = Util.FindChildRecursively(transform, "IconReward3#").GetComponent<tk2dSprite>();
		Icon1.SetSprite(Level.Reward1.GetSpriteName());
		Icon2.SetSprite(Level.Reward2.GetSpriteName());
		Icon3.SetSprite(Level.Reward3.GetSpriteName());
	}

	public override bool HandleBackKey()
	{
		// Returns false when no WinLevelController is in the scene; otherwise it hides that window
		// and reports the key as handled.
		WinLevelController WinLvl = (WinLevelController)FindObjectOfType(typeof(WinLevelController));
		if (WinLvl == null){
			return false;
		}else{
			WinLvl.Hide();
			return true;
		}
	}
	
	public void Hide()
	{
		WindowsController.AnimateHideWindowToBottom(transform, 0.3f, -800f);
	}
	
	public void SetLocalisedLabels()
	{
	}
}
