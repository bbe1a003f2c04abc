/*
 * Shows and answers a rating prompt. Show animates the window in, fills its labels and logs the
 * prompt to analytics. Each of the three buttons hides the window: rate also calls the map scene's
 * RateThisApp, don't-ask clears GameData.RatingEnabled, and the two non-rate choices log a
 * RateStatus profile value.
 */
using UnityEngine;


public class WinLikeThisGameController : WinControllerBase
{
    
    private GameData pGameData;

    bool GetMoreLivesB = false;

    private EasyFontTextMesh LblVideoAdAvailableIn;
    private EasyFontTextMesh LblEarnFreeLife;
    
    
    // WindowsMasterController script sends us a reference to itself, so we can call it's functions
    public void Show(tk2dUIMyBaseController _WindowsController)
    {
        pGameData = GameData.getSingleton();

        Audio.PlaySoundClip("SoundClick");
        WindowsController = _WindowsController;
        WindowsController.AnimateShowWindow(transform, 0f, 0.3f, 800.0f);

        ShowAnimated = true;
        
        SetLocalisedLabels();
        
        // Hide animated buttons
        if (AnimatedButtons != null)
        {
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }
        
        //// LOG ANALYTICS APP42
        Analytics.getSingleton().LogRatePopup();
    }
    
  
    
    private void SetLocalisedLabels()
    {
        Util.FindChildRecursively(transform, "LblRateGame#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(85);
        Util.FindChildRecursively(transform, "LblAskToRateLater#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(86);
        Util.FindChildRecursively(transform, "LblDontAskToRateAgain#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(87);
        Texts.useLocalisedStringInEasyFontTextMesh(Util.FindChildRecursively(transform, "LblRateThisGame#").GetComponent<EasyFontTextMesh>(), 88, 32.0f,25);
      
    }
    
    
    /// <summary>
    /// Back counts as "ask me later", so it also logs the Later status, and it always reports the
    /// key as handled.
    /// </summary>
    public override bool HandleBackKey()
    {
        BtnAskMeLater(null);
        return true;
    }
    
    
    public void Hide()
    {
        // Returns early while the window is still animating, so a second click during an animation
        // does nothing here. The analytics call in the calling button still runs.
        if (WindowsController.AnimatingWindow(transform)) {
            return;
        }
        
        Audio.PlaySoundClip("SoundClick");
        WindowsController.AnimateHideWindow(transform, 0.3f);

        ShowAnimated = false;
    }
    
    
    public void BtnRateGame(tk2dUIItem clickedUIItem)
    {
        SceneControllerMap SceneControllerMapScript = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
        SceneControllerMapScript.RateThisApp();
        
        Hide();
    }
    

    public void BtnAskMeLater(tk2dUIItem clickedUIItem)
    {
        Hide();
        
        //// LOG ANALYTICS APP42
        Analytics.getSingleton().ModifyProfileProperty("set", "RateStatus", "Later");
    }
    
    
    public void BtnDontAskMeAgain(tk2dUIItem clickedUIItem)
    {
        // Cleared before hiding; the choice is kept in the shared GameData singleton.
        GameData.getSingleton().RatingEnabled = false;

        Hide();
        
        //// LOG ANALYTICS APP42
        Analytics.getSingleton().ModifyProfileProperty("set", "RateStatus", "Noway");

    }
}
