/*
 * Shows and hides the texture-loading window through the shared window controller, with or without
 * the slide-in animation.
 */
using UnityEngine;

public class WinLoadingTexturesController : WinControllerBase {
	public WinLoadingTexturesController(){}
	
	public void Show(tk2dUIMyBaseController _WindowsController, bool Animated = true)
	{
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController = _WindowsController;
		if (Animated)
			WindowsController.AnimateShowWindow(transform, 0f, 0.3f, 800f);
		else
		{
			// Without animation, a disable quad is created first and the window then appears at
			// once.
			WindowsController.CreateDisableQuad(transform);
			WindowsController.ShowWindow(transform);
		}
		SetLocalisedLabels();
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
    		Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
	}

	private void SetLocalisedLabels()
	{
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController.AnimateHideWindow(transform, 0.3f);		
		
		ShowAnimated = false;
	}
}
