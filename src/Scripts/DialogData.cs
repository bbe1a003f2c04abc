using UnityEngine;
using System;

// The episode dialogs of the map: one opens each episode of 20 levels, one closes it (texts 560-563, %s = episode).
public static class DialogData {

	private const int TEXT_OPENING_TITLE = 560;
	private const int TEXT_OPENING = 561;
	private const int TEXT_CLOSING_TITLE = 562;
	private const int TEXT_CLOSING = 563;

	public static void CreateEpisodeDialog(int Episode, bool Opening, Action OnClose)
	{
		Util.WriteLog("DialogData.CreateEpisodeDialog(" + Episode + ", " + Opening + ")");

		// Only the title takes the episode number in place of "%s".
		string Title = Texts.getText(Opening ? TEXT_OPENING_TITLE : TEXT_CLOSING_TITLE).Replace("%s", "" + Episode);
		string Text = Texts.getText(Opening ? TEXT_OPENING : TEXT_CLOSING);

		// A fresh copy of the prefab is made each time, and ButtonContinue destroys it.
		GameObject Dialog = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("WinEpisodeDialog#", typeof(GameObject)));
		Dialog.GetComponent<DialogController>().Show(Title, Text, OnClose);
	}
}
