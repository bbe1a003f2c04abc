/*
 * Show stores the callback, marks this instance in the shared static and routes the button's click
 * to ButtonContinue by message name; ButtonContinue clears the mark, destroys the dialog, then
 * calls back.
 */
using UnityEngine;
using System;

// An open episode dialog: title, text and the continue button "BtnDialogContinue#"; continuing closes it and calls back.
public class DialogController : MonoBehaviour {

	/// <summary>
	/// Shared by all instances: the last dialog shown, null when none, so IsActive tells whether
	/// any dialog is open, not just this one.
	/// </summary>
	private static DialogController OpenDialog = null;
	private Action OnClose;

	public void Show(string Title, string Text, Action OnClose)
	{
		this.OnClose = OnClose;
		OpenDialog = this;

		Texts.useLocalisedStringInEasyFontTextMesh(transform.Find("LblDialogTitle#").GetComponent<EasyFontTextMesh>(), Title, 32f, 0);
		Texts.useLocalisedStringInEasyFontTextMesh(transform.Find("LblDialogText#").GetComponent<EasyFontTextMesh>(), Text, 21f, 30);

		tk2dUIItem ItemContinue = transform.Find("BtnDialogContinue#").GetComponent<tk2dUIItem>();
		ItemContinue.sendMessageTarget = gameObject;
		ItemContinue.SendMessageOnClickMethodName = "ButtonContinue";

		Util.StartScaleTween(gameObject, new Vector3(0, 0, 1), new Vector3(1, 1, 1), 0.3f, 0, iTween.EaseType.easeOutBack);
	}

	public void ButtonContinue(tk2dUIItem clickedUIItem)
	{
		Audio.PlaySoundClip("SoundClick");
		Util.WriteLog("DialogController.ButtonContinue()");
		OpenDialog = null;
		Destroy(gameObject);
		if (OnClose != null)
			OnClose();
	}

	public bool IsActive()
	{
		return OpenDialog != null;
	}

	void OnDestroy()
	{
		// Cleared only if it still names this dialog, so destroying an older dialog leaves a newer
		// one marked open.
		if (OpenDialog == this)
			OpenDialog = null;
	}
}
