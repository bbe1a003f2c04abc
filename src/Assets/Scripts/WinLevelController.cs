/*
 * Runs the window shown before a level is played. Show connects the window controller, slides in
 * the window and its players panel, and calls Prepare. Prepare finds the scene controls once,
 * fills the level label, the star row and the next score target, then calls UpdateLevelBonuses for
 * the three booster slots and UpdateLevelTarget for the mode panel and its text. Show then decides
 * whether the extra-moves button and the two tutorial overlays appear. Hide reverses those steps,
 * and ButtonShowWinRules later passes the level saved during preparation to the info window.
 */
using System.Collections;
using UnityEngine;

public class WinLevelController : WinControllerBase
{
    /// <summary>
    /// Set from the GameData singleton at the start of Show. Prepare and UpdateLevelBonuses read
    /// it, so they depend on Show having run first.
    /// </summary>
    private GameData pGameData;

    /// <summary>
    /// Level number stored by UpdateLevelTarget and passed to the info window by
    /// ButtonShowWinRules. It stays 0 until the first preparation.
    /// </summary>
    private int ActualLevel;

    public GameObject WinLevelPlayers;
    public GameObject WinLevelInfo;

    /// <summary>
    /// Frame shown instead of the target stars once the level has its top star count. Show also
    /// hands it to the players panel.
    /// </summary>
    public GameObject TargetFrame;

    // Bonus buttons
    public GameObject BtnExtraMoves;

    // Game State button
    public GameObject LblPlay;

    // Controls
    private GameObject TargetStar1;
    /// <summary>
    /// Along with TargetStar1 and the fields below, found by scene name on the first Prepare call
    /// only. TargetStar1 still being null is the sign that this lookup has not happened yet.
    /// </summary>
    private GameObject TargetStar2;
    private GameObject TargetStar3;
    private EasyFontTextMesh TxtLevelTarget;
    private EasyFontTextMesh LblLevel;

    // Level stars
    private tk2dSprite LevelStar1;
    /// <summary>
    /// Star row for stars already earned. Each sprite switches between the off and on images and
    /// has a child particle system that Prepare stops and scales to zero before it lights the
    /// earned stars.
    /// </summary>
    private tk2dSprite LevelStar2;
    private tk2dSprite LevelStar3;

    // target position
    private GameObject Target;

    /// <summary>
    /// Opens the window for LevelNum; MaxLevel is only forwarded to the booster lookups. pGameData
    /// must be set before Prepare, because Prepare reads the saved score through it, and Prepare
    /// runs before the extra-moves and tutorial checks.
    /// </summary>
    public void Show(tk2dUIMyBaseController _WindowsController, int LevelNum, int MaxLevel)
    {
        Audio.PlaySoundClip("SoundClick");
        WindowsController = _WindowsController;
        pGameData = GameData.getSingleton();
        
        WindowsController.AnimateShowWindow(transform, 80f, 0.3f, 800.0f);
        WinLevelPlayers.GetComponent<WinLevelPlayersController>().Show(WindowsController,transform, LevelNum, 0, TargetFrame);
        GameData.getSingleton().AnalyticsFacebookAccess = "WinLevel";        GameObject.Find("GirlStanding#").GetComponent<GirlStanding>().Show(transform);

        // Prepare the controls
        Prepare(LevelNum, MaxLevel);
        
        int ActualLevelMode = LevelData.GetMode(LevelNum);
        int extraMovesCount  = pGameData.GetExtraMoves();
        
        // Deactivated first so that a button left on from an earlier opening does not stay visible
        // for a level with no extra moves or a time level.
        BtnExtraMoves.SetActive(false);

        // Extra moves are offered only when the player owns at least one and the level mode is not
        // the time mode. The button then appears 0.6 seconds later through DelayedActivation.
        if (extraMovesCount > 0 && ActualLevelMode != LevelData.MODE_TIME)
        {
               StartCoroutine(DelayedActivation(BtnExtraMoves,  0.6f));


        }

        SetLocalisedLabels();
        
        ShowAnimated = true;
        
        // Hide animated buttons
        if (AnimatedButtons != null)
        {
            // ShowAnimatedTime is passed by reference, so this helper can change the shared timing
            // value kept by the base class.
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }
        
        if (pGameData.FirstPlay)    // if really active than do the animation for the screen
        {
            FirstWinLevelClick FirstWinLevelClickScript = (FirstWinLevelClick)FindObjectOfType(typeof(FirstWinLevelClick));
            FirstWinLevelClickScript.Show(transform);
        }

        Level lAct_lvl = LevelData.LoadLevelData(LevelNum);
        
        // Booster tutorial is considered only while the saved score for this level is below 7 and
        // the level data sets tutorialBooster. The first entry of tutorialBoosterPosition is used
        // as the booster ID, and the buy-booster overlay opens only if the player owns none of
        // that booster.
        if (pGameData.GetLevelScore(LevelNum, pGameData.player_uid) < 7)
        {
            if (lAct_lvl.tutorialBooster)
            {
                int[] BoosterArray = LevelData.GetBoosters(LevelNum, MaxLevel);
                var BoosterToUnlock = lAct_lvl.tutorialBoosterPosition[0];
					
                if ( pGameData.GetInventoryItemCount(BoosterToUnlock) == 0)
                {
                    // Show the click window
                    FirstBuyBoosterClick FirstBuyBoosterClickScript = (FirstBuyBoosterClick)FindObjectOfType(typeof(FirstBuyBoosterClick));
                    FirstBuyBoosterClickScript.Show(transform, BoosterToUnlock);
                }
                
            }
        }

    }
    
    
    /// <summary>
    /// Waits Delay seconds of scaled game time and then activates the object. It runs as a
    /// coroutine on this component, started from Show.
    /// </summary>
    IEnumerator DelayedActivation(GameObject ObjectToActivate, float Delay) {
        yield return new WaitForSeconds(Delay);
        ObjectToActivate.SetActive(true);

    }
    
    /// <summary>
    /// Plays the slide-left clip on the scene object WinLevelObject# and the slide-right clip on
    /// the players panel, both forward at normal speed.
    /// </summary>
    void FoldOut()
    {
        GameObject obj = GameObject.Find("WinLevelObject#");

        obj.animation["winAnimationSlideLeft"].speed = 1.0f;
        obj.animation.Play("winAnimationSlideLeft");

        WinLevelPlayers.animation["winAnimationSlideRight"].speed = 1.0f;
        WinLevelPlayers.animation.Play("winAnimationSlideRight");

    }

    /// <summary>
    /// Plays the same two clips backwards. Each clip's time is first set to its length and its
    /// speed to -1, so it runs from its last frame to its first.
    /// </summary>
    void FoldIn()
    {

        GameObject obj = GameObject.Find("WinLevelObject#");

        obj.animation["winAnimationSlideLeft"].time = obj.animation["winAnimationSlideLeft"].length;
        obj.animation["winAnimationSlideLeft"].speed = -1.0f;
        obj.animation.Play("winAnimationSlideLeft");

        WinLevelPlayers.animation["winAnimationSlideRight"].time = WinLevelPlayers.animation["winAnimationSlideRight"].length;
        WinLevelPlayers.animation["winAnimationSlideRight"].speed = -1.0f;
        WinLevelPlayers.animation.Play("winAnimationSlideRight");

        // Invoke looks the method up by name, so renaming HideToLeftDelayed breaks this call
        // without a compile error.
        Invoke("HideToLeftDelayed", 0.3f);
    }

    void HideToLeftDelayed()
    {
        WindowsController.AnimateHideWindowToLeft(transform, 0.3f);
    }
    	
	/// <summary>
	/// Only the play button label is localised here. The level label and target texts are set in
	/// Prepare and prepareTxtTarget.
	/// </summary>
	private void SetLocalisedLabels()
    {
        LblPlay.GetComponent<EasyFontTextMesh>().Text = Texts.getText( 15);
    }



    /// <summary>
    /// While the first-play overlay or the buy-booster overlay is active, returns false and leaves
    /// the window open. Otherwise it hides the window and returns true. Both overlay components are
    /// expected to exist in the scene here.
    /// </summary>
    public override bool HandleBackKey()
    {
        FirstWinLevelClick FirstWinLevelClickScript = (FirstWinLevelClick)FindObjectOfType(typeof(FirstWinLevelClick));

        if (FirstWinLevelClickScript.IsActive()) {
            return false;
        }

        FirstBuyBoosterClick FirstBuyBoosterClickScript = (FirstBuyBoosterClick)FindObjectOfType(typeof(FirstBuyBoosterClick));
		if ( FirstBuyBoosterClickScript.IsActive()) {
			return false;
		}
		
		Hide();
        return true;
    }
    
    /// <summary>
    /// Undoes what Show set up: it hides the first-play overlay if one is found, then the players
    /// panel, the window and the standing character. Finally it has the map scene controller
    /// animate its status bar.
    /// </summary>
    public void Hide()
    {
        Util.WriteLog("WinLevelController.Hide()");
        Audio.PlaySoundClip("SoundClick");

        FirstWinLevelClick FirstWinLevelClickScript = (FirstWinLevelClick)FindObjectOfType(typeof(FirstWinLevelClick));
        if (FirstWinLevelClickScript != null) {
            FirstWinLevelClickScript.Hide();
        }

        WinLevelPlayers.GetComponent<WinLevelPlayersController>().Hide();
        WindowsController.AnimateHideWindow(transform, 0.3f);
        GameObject.Find("GirlStanding#").GetComponent<GirlStanding>().Hide();
        
        
		SceneControllerMap SceneControllerMapScript = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
		SceneControllerMapScript.ShowStatusBarPausedAnimated(25, 0);
		
        ShowAnimated = false;
    }
    
    /// <summary>
    /// Fills the header for Level from the saved score. GetLevelStars turns that score into a star
    /// count. The branch below handles 0, 1 and 2 stars and treats any other count as the top case.
    /// </summary>
    private void Prepare(int Level, int MaxLevel)
    {
        // Controls
        if (TargetStar1 == null)
        {
            // Each of these nine controls is found by global scene name, so it must exist and be
            // active, since GameObject.Find skips inactive objects.
            TargetStar1 = GameObject.Find("TargetStar1#").gameObject;
            TargetStar2 = GameObject.Find("TargetStar2#").gameObject;
            TargetStar3 = GameObject.Find("TargetStar3#").gameObject;
            TxtLevelTarget = GameObject.Find("LblLevelTarget#").GetComponent(typeof(EasyFontTextMesh)) as EasyFontTextMesh;
            LblLevel = GameObject.Find("LblLevel#").GetComponent(typeof(EasyFontTextMesh)) as EasyFontTextMesh;

            LevelStar1 = GameObject.Find("SprLevelStar1#").GetComponent<tk2dSprite>();
            LevelStar2 = GameObject.Find("SprLevelStar2#").GetComponent<tk2dSprite>();
            LevelStar3 = GameObject.Find("SprLevelStar3#").GetComponent<tk2dSprite>();

            Target =  GameObject.Find("Target#");
        }

        // Label text is the localised prefix, a space and the level number.
        LblLevel.Text = Texts.getText( 10) + " " + Level;


        int CurrentScore = pGameData.GetLevelScore(Level, pGameData.player_uid);
        int CurrentStars = LevelData.GetLevelStars(Level, CurrentScore);

        // Resets to the no-stars state before the branch below, so a window reopened for another
        // level keeps no stars from the previous one. All star sprites go off and their particle
        // systems are stopped and scaled to zero.
        LevelStar1.SetSprite("SprLevelStarOff");
        LevelStar2.SetSprite("SprLevelStarOff");
        LevelStar3.SetSprite("SprLevelStarOff");

        GameObject part = LevelStar1.transform.GetChild(0).transform.gameObject;
        ParticleSystem parts = part.GetComponent<ParticleSystem>();
        parts.Stop();

        part = LevelStar2.transform.GetChild(0).transform.gameObject;
        parts = part.GetComponent<ParticleSystem>();
        parts.Stop();

        part = LevelStar3.transform.GetChild(0).transform.gameObject;
        parts = part.GetComponent<ParticleSystem>();
        parts.Stop();

        LevelStar1.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(0, 0, 0);
        LevelStar2.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(0, 0, 0);
        LevelStar3.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(0, 0, 0);


        // Hides all target stars and the frame by zero scale; the branch then restores only the
        // ones it needs.
        TargetStar1.transform.localScale = new Vector3(0, 0, 0);
        TargetStar2.transform.localScale = new Vector3(0, 0, 0);
        TargetStar3.transform.localScale = new Vector3(0, 0, 0);
        TargetFrame.transform.localScale = new Vector3(0, 0, 0);


        // Horizontal layout: Target's x is reset to 0 and a 1-unit box is built at its position.
        // The branch then grows the box over each target sprite it shows, and afterwards over the
        // target text.
        Target.transform.localPosition = new Vector3(0f, Target.transform.localPosition.y, Target.transform.localPosition.z);
        Bounds combinedBounds = new Bounds(Target.transform.localPosition, new Vector3(1, 1, 1));
        
        
        // Each branch shows the score needed for the next star, shows one more target star than
        // the stars earned, and lights the earned stars. Example: with one star earned, it shows
        // the two-star score and target stars 1 and 2, and lights star 1 with its particles scaled
        // up.
        if (CurrentStars == 0)
        {
            // The format puts a literal space between groups of three digits, so 1234567 reads 1
            // 234 567. The final 0 keeps at least one digit.
            TxtLevelTarget.Text = Texts.getText(12) + " " + LevelData.GetScoreForStars(Level, 1).ToString("### ### ##0");
            TargetStar1.transform.localScale = new Vector3(1, 1, 1);
            combinedBounds.Encapsulate(TargetStar1.GetComponent<tk2dSprite>().GetBounds());
        }
        else if (CurrentStars == 1)
        {
            TxtLevelTarget.Text = Texts.getText(12) + " " + LevelData.GetScoreForStars(Level, 2).ToString("### ### ##0");
            TargetStar1.transform.localScale = new Vector3(1, 1, 1); 
            TargetStar2.transform.localScale = new Vector3(1, 1, 1);
            combinedBounds.Encapsulate(TargetStar1.GetComponent<tk2dSprite>().GetBounds());
            combinedBounds.Encapsulate(TargetStar2.GetComponent<tk2dSprite>().GetBounds());
            
            LevelStar1.SetSprite("SprLevelStarOn");
            LevelStar1.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else if (CurrentStars == 2)
        {
            TxtLevelTarget.Text = Texts.getText(12) + " " + LevelData.GetScoreForStars(Level, 3).ToString("### ### ##0");
            TargetStar1.transform.localScale = new Vector3(1, 1, 1);
            TargetStar2.transform.localScale = new Vector3(1, 1, 1);
            TargetStar3.transform.localScale = new Vector3(1, 1, 1);
            combinedBounds.Encapsulate(TargetStar1.GetComponent<tk2dSprite>().GetBounds());
            combinedBounds.Encapsulate(TargetStar2.GetComponent<tk2dSprite>().GetBounds());
            combinedBounds.Encapsulate(TargetStar3.GetComponent<tk2dSprite>().GetBounds());
            

            LevelStar1.SetSprite("SprLevelStarOn");
            LevelStar2.SetSprite("SprLevelStarOn");
            
            LevelStar1.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(1, 1, 1);
            LevelStar2.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            // Three stars, or any other count, means there is no further star to reach. The target
            // becomes the static TopPlayerScore of WinLevelPlayersController, shown inside the
            // frame, and all three stars are lit.
            TxtLevelTarget.Text = Texts.getText(12) + " " + WinLevelPlayersController.TopPlayerScore.ToString("### ### ##0");
            TargetFrame.transform.localScale = new Vector3(1, 1, 1);
            
            combinedBounds.Encapsulate(TargetFrame.GetComponent<tk2dSprite>().GetBounds());

            LevelStar1.SetSprite("SprLevelStarOn");
            LevelStar2.SetSprite("SprLevelStarOn");
            LevelStar3.SetSprite("SprLevelStarOn");
            
            LevelStar1.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(1, 1, 1);
            LevelStar2.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(1, 1, 1);
            LevelStar3.transform.GetChild(0).transform.gameObject.transform.localScale = new Vector3(1, 1, 1);
        }

        combinedBounds.Encapsulate(TxtLevelTarget.GetComponent<MeshRenderer>().bounds);
        // Moves Target left by half the combined box width. Example: a box 4 units wide has
        // extents.x of 2, which puts Target at x -2.
        var center = new Vector3(-combinedBounds.extents.x, Target.transform.localPosition.y, Target.transform.localPosition.z);
        
        Target.transform.localPosition = center;
        
        // Booster slots and the mode target are refreshed after the star layout; UpdateLevelTarget
        // also records ActualLevel.
        UpdateLevelBonuses(Level, MaxLevel);


        UpdateLevelTarget(Level);


    }


    /// <summary>
    /// Fills the three booster slots from LevelData.GetBoosters, which must return at least three
    /// entries. An entry above 0 is a booster ID; any other value leaves the slot empty. Example:
    /// entries 4, 0, 2 give slot 1 the icon SprIconBonus4, slot 2 the locked icon with its plus
    /// icon hidden, and slot 3 SprIconBonus2. Each part is found by recursive search under this
    /// window.
    /// </summary>
    public void UpdateLevelBonuses(int Level, int MaxLevel)
    {
        int[] BoosterArray = LevelData.GetBoosters(Level, MaxLevel);

        tk2dUIItem uiBooster1 = Util.FindChildRecursively(transform, "BtnBooster1#").gameObject.GetComponent<tk2dUIItem>();
        tk2dUIItem uiBooster2 = Util.FindChildRecursively(transform, "BtnBooster2#").gameObject.GetComponent<tk2dUIItem>();
        tk2dUIItem uiBooster3 = Util.FindChildRecursively(transform, "BtnBooster3#").gameObject.GetComponent<tk2dUIItem>();

        // Each button keeps its slot's booster ID in a BoosterData component, which is added the
        // first time it is missing.
        BoosterData bd1 = uiBooster1.transform.GetComponent<BoosterData>();
        if (bd1 == null)
        {
            bd1 = uiBooster1.gameObject.AddComponent<BoosterData>();
        }

        BoosterData bd2 = uiBooster2.transform.GetComponent<BoosterData>();
        if (bd2 == null)
        {
            bd2 = uiBooster2.gameObject.AddComponent<BoosterData>();
        }

        BoosterData bd3 = uiBooster3.transform.GetComponent<BoosterData>();
        if (bd3 == null)
        {
            bd3 = uiBooster3.gameObject.AddComponent<BoosterData>();
        }

        // Reset to -1 before assigning, so a slot keeps no ID from a level shown earlier.
        bd1.BoosterID =-1;
        bd2.BoosterID =-1;
        bd3.BoosterID =-1;
        if (BoosterArray[0] > 0)
        {
            bd1.BoosterID = BoosterArray[0];
        }
        if (BoosterArray[1] > 0)
        {
            bd2.BoosterID = BoosterArray[1];
        }
        if (BoosterArray[2] > 0)
        {
            bd3.BoosterID = BoosterArray[2];
        }
 
        // Set booster icons
        tk2dSprite SprBooster1 = Util.FindChildRecursively(transform, "SprBonus1#").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprBooster2 = Util.FindChildRecursively(transform, "SprBonus2#").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprBooster3 = Util.FindChildRecursively(transform, "SprBonus3#").gameObject.GetComponent<tk2dSprite>();

        SprBooster1.SetSprite("SprIconBonusLocked");
        SprBooster2.SetSprite("SprIconBonusLocked");
        SprBooster3.SetSprite("SprIconBonusLocked");

        if (BoosterArray[0] > 0)
        {
            SprBooster1.SetSprite("SprIconBonus" + BoosterArray[0]);
        }
        if (BoosterArray[1] > 0)
        {
            SprBooster2.SetSprite("SprIconBonus" + BoosterArray[1]);
        }
        if (BoosterArray[2] > 0)
        {
            SprBooster3.SetSprite("SprIconBonus" + BoosterArray[2]);
        }
        
        tk2dSprite SprInventoryCount1 = Util.FindChildRecursively(transform, "SprCount1#").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprInventoryCount2 = Util.FindChildRecursively(transform, "SprCount2#").gameObject.GetComponent<tk2dSprite>();
        tk2dSprite SprInventoryCount3 = Util.FindChildRecursively(transform, "SprCount3#").gameObject.GetComponent<tk2dSprite>();

        EasyFontTextMesh LblInventoryCount1 = Util.FindChildRecursively(transform, "LblCount1#").gameObject.GetComponent<EasyFontTextMesh>();
        EasyFontTextMesh LblInventoryCount2 = Util.FindChildRecursively(transform, "LblCount2#").gameObject.GetComponent<EasyFontTextMesh>();
        EasyFontTextMesh LblInventoryCount3 = Util.FindChildRecursively(transform, "LblCount3#").gameObject.GetComponent<EasyFontTextMesh>();

        // Size is reset to 24 on every call because the case of 100 or more below shrinks it to
        // 18.
        LblInventoryCount1.Size = 24;
        LblInventoryCount2.Size = 24;
        LblInventoryCount3.Size = 24;

        GameObject TargetPlusIcon1 = Util.FindChildRecursively(transform, "SprBonus1Plus#").gameObject;
        GameObject TargetPlusIcon2 = Util.FindChildRecursively(transform, "SprBonus2Plus#").gameObject;
        GameObject TargetPlusIcon3 = Util.FindChildRecursively(transform, "SprBonus3Plus#").gameObject;


        // Plus icons are enabled first, then hidden for slots whose entry is below 1.
        TargetPlusIcon1.GetComponent<MeshRenderer>().enabled = true;
        TargetPlusIcon2.GetComponent<MeshRenderer>().enabled = true;
        TargetPlusIcon3.GetComponent<MeshRenderer>().enabled = true;

        if (BoosterArray[2] < 1) { TargetPlusIcon3.GetComponent<MeshRenderer>().enabled = false; }
        if (BoosterArray[1] < 1) { TargetPlusIcon2.GetComponent<MeshRenderer>().enabled = false; }
        if (BoosterArray[0] < 1) { TargetPlusIcon1.GetComponent<MeshRenderer>().enabled = false; }

        // Counts stay 0 for empty slots, so those slots skip the inventory lookup and their badge
        // and label are hidden below.
        int inventoryCount1 = 0;
        int inventoryCount2 = 0;
        int inventoryCount3 = 0;

        if (BoosterArray[0] > 0)
        {
            inventoryCount1 = pGameData.GetInventoryItemCount(BoosterArray[0]);
        }
        
        if (BoosterArray[1] > 0)
        {
            inventoryCount2 = pGameData.GetInventoryItemCount(BoosterArray[1]);
        }
        
        if (BoosterArray[2] > 0)
        {
            inventoryCount3 = pGameData.GetInventoryItemCount(BoosterArray[2]);
        }


        LblInventoryCount1.Text = "" + inventoryCount1;
        LblInventoryCount2.Text = "" + inventoryCount2;
        LblInventoryCount3.Text = "" + inventoryCount3;

        // A count of 100 or more switches to size 18. Example: 120 shows as "120" at size 18,
        // while 99 stays at size 24.
        if (inventoryCount1 >= 100)
        {
            LblInventoryCount1.Size = 18;
        }
        if (inventoryCount2 >= 100)
        {
            LblInventoryCount2.Size = 18;
        }
        if (inventoryCount3 >= 100)
        {
            LblInventoryCount3.Size = 18;
        }

        // Badge sprite and number show only when the player owns at least one of that booster.
        SprInventoryCount1.GetComponent<MeshRenderer>().enabled = inventoryCount1 > 0;
        SprInventoryCount2.GetComponent<MeshRenderer>().enabled = inventoryCount2 > 0;
        SprInventoryCount3.GetComponent<MeshRenderer>().enabled = inventoryCount3 > 0;

        LblInventoryCount1.GetComponent<MeshRenderer>().enabled = inventoryCount1 > 0;
        LblInventoryCount2.GetComponent<MeshRenderer>().enabled = inventoryCount2 > 0;
        LblInventoryCount3.GetComponent<MeshRenderer>().enabled = inventoryCount3 > 0;

    }


    /// <summary>
    /// Records Level in ActualLevel, then shows exactly one target panel for the level mode. A mode
    /// that matches no case leaves all six panels collapsed. prepareTxtTarget fills the panel text
    /// afterwards.
    /// </summary>
    void UpdateLevelTarget(int Level)
    {
        ActualLevel = Level;

       int  ActualLevelMode = LevelData.GetMode(Level);

        // Show the needed target
         GameObject.Find("GoTargetMoves#").transform.localScale = new Vector3(0, 1, 1);
         // Collapsing x scale instead of calling SetActive keeps the panels active, so the
         // GameObject.Find calls below and in prepareTxtTarget can still locate them.
         GameObject.Find("GoTargetTime#").transform.localScale = new Vector3(0, 1, 1);
         GameObject.Find("GoTargetEscape#").transform.localScale = new Vector3(0, 1, 1);
         GameObject.Find("GoTargetBlock#").transform.localScale = new Vector3(0, 1, 1);
         GameObject.Find("GoTargetEndless#").transform.localScale = new Vector3(0, 1, 1);
         GameObject.Find("GoTargetFall#").transform.localScale = new Vector3(0, 1, 1);


        switch (ActualLevelMode)
        {
            case LevelData.MODE_MOVES:
                {
                    GameObject.Find("GoTargetMoves#").transform.localScale = new Vector3(1, 1, 1);
                }  break;
            case LevelData.MODE_TIME:
                {
                    GameObject.Find("GoTargetTime#").transform.localScale = new Vector3(1, 1, 1);
                }  break;
            case LevelData.MODE_ESCAPE:
                {
                    GameObject.Find("GoTargetEscape#").transform.localScale = new Vector3(1, 1, 1);
                }  break;
            case LevelData.MODE_BLOCK:
                {
                    GameObject.Find("GoTargetBlock#").transform.localScale = new Vector3(1, 1, 1);
                }  break;
            case LevelData.MODE_ENDLES:
                {
                    GameObject.Find("GoTargetEndless#").transform.localScale = new Vector3(1, 1, 1);
                }  break;
            case LevelData.MODE_FALL:
                {
                    GameObject.Find("GoTargetFall#").transform.localScale = new Vector3(1, 1, 1);
                }  break;
        }

        
            prepareTxtTarget(ActualLevelMode, Level);
    }


    /// <summary>
    /// Writes the target sentence for Mode. For moves and time levels, the template's %s becomes
    /// the one-star score; for escape and fall levels, it becomes the object count. Block uses a
    /// fixed text, and the endless case sets LblTargetBlock# to an empty string.
    /// </summary>
    void prepareTxtTarget(int Mode, int level)
    {
        switch (Mode)
        {
            case LevelData.MODE_MOVES:
                {

                    GameObject.Find("LblTargetMoves#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(300).Replace("%s",LevelData.GetScoreForStars(level,1).ToString("### ### ###")) ;
                }
                break;
            case LevelData.MODE_TIME:
                {

                    GameObject.Find("LblTargetTime#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(300).Replace("%s",LevelData.GetScoreForStars(level,1).ToString("### ### ###")) ;
                }
                break;
            case LevelData.MODE_ESCAPE:
                {
                     GameObject.Find("LblTargetEscape#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(303).Replace("%s",""+LevelData.GetEscOrFallObj(level));
                }
                break;
            case LevelData.MODE_BLOCK:
                { 
                    GameObject.Find("LblTargetBlock#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(301);
                }
                break;
            case LevelData.MODE_ENDLES:
                { 
                    GameObject.Find("LblTargetBlock#").GetComponent<EasyFontTextMesh>().Text = "";
                }
                break;
            case LevelData.MODE_FALL:
                {

                    GameObject.Find("LblTargetFall#").GetComponent<EasyFontTextMesh>().Text = Texts.getText(302).Replace("%s",""+LevelData.getAllFallItems(level));
                }
                break;
        }
    }

    /// <summary>
    /// Opens the info window for the level that the last preparation stored in ActualLevel.
    /// </summary>
    public void  ButtonShowWinRules()
    {
        WinLevelInfo.GetComponent<WinLevelInfoController>().Show(WindowsController,ActualLevel);

    }

}
