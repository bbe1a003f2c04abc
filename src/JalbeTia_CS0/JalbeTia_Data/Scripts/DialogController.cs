using UnityEngine;
using System;

// An open episode dialog: title, text and the continue button "BtnDialogContinue#"; continuing closes it and calls back.
public class DialogController : MonoBehaviour {

	private static DialogController OpenDialog = null;
	private Action OnClose;

	public void Show(string Title, string Text, Action OnClose)
	{
		this.OnClose = OnClose;
		OpenDialog = this;

		AddLabel("LblDialogTitle#", Title, 32f, 0, 80f);
		AddLabel("LblDialogText#", Text, 21f, 30, 0f);

		GameObject BtnContinue = new GameObject("BtnDialogContinue#");
		BtnContinue.transform.parent = transform;
		BtnContinue.transform.localPosition = new Vector3(0, -90f, -1f);
		tk2dUIItem ItemContinue = BtnContinue.AddComponent<tk2dUIItem>();
		ItemContinue.sendMessageTarget = gameObject;
		ItemContinue.SendMessageOnClickMethodName = "ButtonContinue";

		Util.StartScaleTween(gameObject, new Vector3(0, 0, 1), new Vector3(1, 1, 1), 0.3f, 0, iTween.EaseType.easeOutBack);
	}

	private void AddLabel(string Name, string Text, float Size, int MaxCharsPerLine, float PosY)
	{
		GameObject Label = new GameObject(Name);
		Label.transform.parent = transform;
		Label.transform.localPosition = new Vector3(0, PosY, -1f);
		Texts.useLocalisedStringInEasyFontTextMesh(Label.AddComponent<EasyFontTextMesh>(), Text, Size, MaxCharsPerLine);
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
		if (OpenDialog == this)
			OpenDialog = null;
	}
}
