/*
 * Shows a window with localised text 110 in LblRootDevice#, animated in and out through the shared
 * window controller; the back key only hides it and reports the key as handled.
 */
using UnityEngine;

public class WinRootedDeviceErrorController : WinControllerBase {
	public WinRootedDeviceErrorController(){}

	public void Show(tk2dUIMyBaseController _WindowsController)
	{
		Audio.PlaySoundClip("SoundClick");

		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform, 35f, 0.3f, 800f);
		SetLocalisedLabels();
	}

	private void SetLocalisedLabels()
	{
        EasyFontTextMesh LblRootedDevice = Util.FindChildRecursively(transform, "LblRootDevice#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblRootedDevice, 110, 22f, 24);
	}

	public override bool HandleBackKey()
	{
		Hide();

		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.3f);

		ShowAnimated = false;
	}
}
