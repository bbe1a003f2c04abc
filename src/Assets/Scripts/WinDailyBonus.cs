/*
 * Daily bonus popup that only animates its window in and out with a click sound; Show sets no
 * labels and leaves ShowAnimated as it was, while Hide clears it.
 */
using UnityEngine;

public class WinDailyBonusController : WinControllerBase
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Show(tk2dUIMyBaseController _WindowsController)
	{
    	Audio.PlaySoundClip("SoundClick");
    	WindowsController = _WindowsController;
    	WindowsController.AnimateShowWindow(transform, 0f, 0.30f, 800f);
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		WindowsController.AnimateHideWindow(transform, 0.30f);
		ShowAnimated = false;
	}
}
