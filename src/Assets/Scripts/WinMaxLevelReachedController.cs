/*
 * Shows and hides a notice window with a localised title and message; the back key just closes it.
 */
using UnityEngine;


public class WinMaxLevelReachedController : WinControllerBase
{
    
    // WindowsMasterController script sends us a reference to itself, so we can call it's functions
    public void Show(tk2dUIMyBaseController _WindowsController)
    {
        Audio.PlaySoundClip("SoundClick");
        WindowsController = _WindowsController;
        WindowsController.AnimateShowWindow(transform, 0f, 0.3f, 800.0f);
        
        SetLocalisedLabels();
        
        ShowAnimated = true;
        
        // Hide animated buttons
        if (AnimatedButtons != null)
        {
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }
    }
    
    
    
    private void SetLocalisedLabels()
    {
        // Both labels are found by global scene name, so they must be active when Show runs. The
        // two calls differ only in text ID and size argument.
        Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblMaxLevelReachedTitle#").GetComponent<EasyFontTextMesh>(), 59, 27.0f,0);

        Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblMaxLevelReachedText#").GetComponent<EasyFontTextMesh>(), 60, 18.0f,0);
    }
    
    
    /// <summary>
    /// Always hides the window and consumes the back key.
    /// </summary>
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
