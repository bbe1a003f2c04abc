/*
 * Shows a connection error window whose shared retry button is repointed on each show: to
 * ButtonRetryItemsIAB after an IAB item failure, or to ButtonRetrySocialLogin after a login
 * failure. A retry hides this window, shows WinConnecting and starts the work again. The IAB path
 * subscribes to GameData's sync events and reacts to the result, while the login path only starts
 * the login. Hide removes both sync handlers, so a closed window stops listening.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinConnectionErrorController : WinControllerBase
{
	public GameObject WinConnecting;
	
	public void ShowErrorItemsIAB(tk2dUIMyBaseController _WindowsController)
	{
		Util.WriteLog("WinConnectionErrorController.ShowErrorItemsIAB()");
		
		Audio.PlaySoundClip("SoundClick");
		WindowsController = _WindowsController;
    	WindowsController.AnimateShowWindow(transform, 35f, 0.30f, 800f);
		SetLocalisedLabels();
		
		// The retry button is repointed to the IAB retry; GameObject.Find returns null when the
		// button is absent or inactive, and the change is then skipped.
		GameObject Button = GameObject.Find("BtnConnectionRetry");
		if (Button != null)
			Button.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "ButtonRetryItemsIAB";
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
	}
	
	public void ShowErrorSocialLogin(tk2dUIMyBaseController _WindowsController)
	{
		Util.WriteLog("WinConnectionErrorController.ShowErrorSocialLogin()");
		
		
    	Audio.PlaySoundClip("SoundClick");
    	WindowsController = _WindowsController;
    	WindowsController.AnimateShowWindow(transform, 35f, 0.30f, 800f);
		SetLocalisedLabels();
		
		tk2dUIItem BtnConnectionRetry = GameObject.Find("BtnConnectionRetry").GetComponent<tk2dUIItem>();
		BtnConnectionRetry.SendMessageOnClickMethodName = "ButtonRetrySocialLogin";
		ShowAnimated = true;
	}
	
	private void SetLocalisedLabels()
	{
		EasyFontTextMesh LblConnectionRetry = Util.FindChildRecursively(transform, "LblConnectionRetry#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh LblConnectionError1 = Util.FindChildRecursively(transform, "LblConnectionError1#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh LblConnectionError2 = Util.FindChildRecursively(transform, "LblConnectionError2#").GetComponent<EasyFontTextMesh>();
		
		Util.SetEasyFontText(LblConnectionRetry, Texts.getText(13), 30f, 60f);
		Texts.useLocalisedStringInEasyFontTextMesh(LblConnectionError1, 49, 26f, 25);
		Texts.useLocalisedStringInEasyFontTextMesh(LblConnectionError2, 50, 26f, 25);
	}
	
	public override bool HandleBackKey() 
	{ 
		Hide();
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		// Both sync handlers are removed so a closed window no longer reacts to sync results;
		// removing a handler that was never added has no effect.
		GameData.EventSyncSuccess -= OnRetryItemsIABSuccess;
		GameData.EventSyncFailure -= OnRetryItemsIABFailed;
		WindowsController.AnimateHideWindow(transform, 0.30f);
		ShowAnimated = false;
	}
	
	public void ButtonRetrySocialLogin()
	{
		Util.WriteLog("WinConnectionErrorController.ButtonRetrySocialLogin()");
		// When offline, the click does nothing and the window stays open.
		if (!Util.AreWeOnline())
			return;
		Hide();
		WinConnecting.GetComponent<WinConnectingController>().Show(WindowsController);
		SocialWrapper.getSingleton().Login();
	}
	
	public void ButtonRetryItemsIAB()
	{
		Util.WriteLog("WinConnectionErrorController.ButtonRetryItemsIAB()");
		GameData gameData = GameData.getSingleton();
		Hide();
		WinConnecting.GetComponent<WinConnectingController>().Show(WindowsController);
		// The handlers are attached after Hide, because Hide's unsubscribe would otherwise remove
		// them at once.
		GameData.EventSyncSuccess += OnRetryItemsIABSuccess;
		GameData.EventSyncFailure += OnRetryItemsIABFailed;
		gameData.SynchronizeIAP();
	}
	
	private void OnRetryItemsIABSuccess(string data)
	{
		Util.WriteLog("WinConnectionErrorController.OnRetryItemsIABSuccess()");
		GameData.EventSyncSuccess -= OnRetryItemsIABSuccess;
		GameData.EventSyncFailure -= OnRetryItemsIABFailed;
		WinConnecting.GetComponent<WinConnectingController>().Hide();
		// Hide already ran in ButtonRetryItemsIAB and cleared ShowAnimated, so this second Hide
		// runs only if the window was shown again in the meantime.
		if (ShowAnimated)
			Hide();
	}
	
	private void OnRetryItemsIABFailed(string data)
	{
		Util.WriteLog("WinConnectionErrorController.OnRetryItemsIABFailed()");
		GameData.EventSyncSuccess -= OnRetryItemsIABSuccess;
		GameData.EventSyncFailure -= OnRetryItemsIABFailed;
		// The coroutine runs on WindowsController rather than on this hidden window. After 0.5s it
		// closes WinConnecting and shows this error again, ready for another retry.
		WindowsController.StartCoroutine(CRRetryItemsIABFailed());
	}
	
	private IEnumerator CRRetryItemsIABFailed()
	{
		yield return new WaitForSeconds(0.5f);
		WinConnecting.GetComponent<WinConnectingController>().Hide();
		ShowErrorItemsIAB(WindowsController);
	}
}
