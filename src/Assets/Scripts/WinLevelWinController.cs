/*
 * Runs the level-won window: it counts the displayed score up from zero frame by frame, reveals
 * the earned stars as the count grows, and then unlocks the buttons and the back key. Show sets up
 * the sub-panel (bonus rewards or the players panel), the labels and the objective targets,
 * computes the per-frame score step, and makes the first count step. Update then keeps calling
 * UpdateDisplayedScoreLevelWin until the shown score reaches GameData.ActualScore. At that point
 * WinAnimationFinished is set, the counting sound is disabled and the star background particles
 * start for PlayerStars. Hide stops those particles and closes the sub-panel that matches the
 * bonus flag.
 */
using UnityEngine;
using System.Collections;

public class WinLevelWinController : WinControllerBase
{
    private GameData pGameData;
	/// <summary>
	/// The score currently shown in the count-up. It rises by DisplayedScoreLevelWinInc each step
	/// until it is clamped to ActualScore.
	/// </summary>
	private int DisplayedScoreLevelWin;
	private int DisplayedScoreLevelWinInc;
	private bool bStar1Shown;
	private bool bStar2Shown;
	private bool bStar3Shown;
	/// <summary>
	/// Stars the level awards for the final score. SetFinalLevelStars uses it to size one star's
	/// share of the score.
	/// </summary>
	private int LevelStars;
	/// <summary>
	/// Stars reached by the score shown so far. It is recomputed on every count step and later used
	/// to start the star background particles.
	/// </summary>
	private int PlayerStars;

	private EasyFontTextMesh LblScoreFinal;
	
	public GameObject WinLevelPlayers;
	public GameObject WinBonusLevelRewards;
	public GameObject GirlHappyObj;
	
	public ParticleSystem PrefabParticleStarsFinalA;
	public ParticleSystem PrefabParticleStarsFinalB;

	public GameObject GoReward;

    private SetFinalStarScript _starScript;

	/// <summary>
	/// Stays false during the count-up. The back key, retry and back-to-map handlers do nothing
	/// until it becomes true.
	/// </summary>
	public bool WinAnimationFinished = false;
	
	public void Show(tk2dUIMyBaseController _WindowsController, int Level, int NewPlayerScore = 0, bool NewRecord = false) 
	{
        _starScript = transform.GetComponent<SetFinalStarScript>();
		Audio.PlaySoundClip("SoundClick");
		
		pGameData = GameData.getSingleton();
		
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow(transform,80,0.3f, 800f);
		
		// On bonus levels all three rewards are claimed as soon as the window opens, and the
		// rewards panel replaces the players panel.
		if (pGameData.ActualLevelIsBonus)
		{
			WinBonusLevelRewards.GetComponent<WinBonusLevelRewardsController>().Show(WindowsController);
			pGameData.ActualBonusLevelData.Reward1.Claim();
			pGameData.ActualBonusLevelData.Reward2.Claim();
			pGameData.ActualBonusLevelData.Reward3.Claim();
		}
		else
		{
			WinLevelPlayers.GetComponent<WinLevelPlayersController>().Show(WindowsController, transform, Level, NewPlayerScore);
		}
		
		GirlHappyObj.SetActive(true);
		GirlHappyObj.GetComponent<GirlHappy>().Show(transform);
		
		GameData.getSingleton().AnalyticsFacebookAccess = "WinLevelWin";
		SetLocalisedLabels();
		
		DisplayedScoreLevelWin = 0;
		// The step is sized so the count takes about 35 / Time.maximumDeltaTime steps. For
		// example, with maximumDeltaTime 0.35 the divisor is 100, so a score of 12000 climbs by
		// 120 each frame.
		DisplayedScoreLevelWinInc = (int)(pGameData.ActualScore/((35.0f)/Time.maximumDeltaTime));
		
		LevelStars = LevelData.GetLevelStars(pGameData.ActualLevel, pGameData.ActualScore, pGameData.ActualLevelIsBonus);
		
		bStar1Shown = false;
		bStar2Shown = false;
		bStar3Shown = false;
		
		WinAnimationFinished = false;
		
		// The new-record badge is also forced visible while locales are being tested, so its text
		// can be checked.
		GameObject.Find("SprNewRecord#").GetComponent<MeshRenderer>().enabled = NewRecord || tk2dUIMyBaseController.TestingLocales;
		GameObject.Find("LblNewRecord#").GetComponent<MeshRenderer>().enabled = NewRecord || tk2dUIMyBaseController.TestingLocales;
		
		LblScoreFinal = GameObject.Find("LblScoreFinal#").GetComponent<EasyFontTextMesh>();
		Util.SetEasyFontText(LblScoreFinal,"" + Texts.getText((int)Texts2.score) + ": " + NewPlayerScore,32,200);
		
		// The label is positioned from the bounds of the text that holds NewPlayerScore, before
		// later steps rewrite that text with the counting score.
		float TextBounds = LblScoreFinal.GetComponent<MeshRenderer>().bounds.extents.x;
		LblScoreFinal.transform.localPosition = new Vector3(-TextBounds ,LblScoreFinal.transform.localPosition.y, -1);

		PrepareWindowWin(LevelData.GetMode(GameData.getSingleton().ActualLevel, pGameData.ActualLevelIsBonus));
		// One count step runs immediately, so the label and the stars are already set before the
		// first Update.
		UpdateDisplayedScoreLevelWin();
		
		//Show animated buttons
        ShowAnimated = true;
        if(AnimatedButtons != null)
        {
            Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
        }
	}
	
	private void SetLocalisedLabels()
	{
        EasyFontTextMesh LblWinRetry = Util.FindChildRecursively(transform, "LblRetryWin#").GetComponent<EasyFontTextMesh>();
        Util.SetEasyFontText(LblWinRetry,Texts.getText((int)Texts2.again), 28, 60);
        
        EasyFontTextMesh LblWinNext = Util.FindChildRecursively(transform, "LblNextWin#").GetComponent<EasyFontTextMesh>();
        Util.SetEasyFontText(LblWinNext,Texts.getText((int)Texts2.next), 34, 70);

        EasyFontTextMesh LblNewRecord = Util.FindChildRecursively(transform, "LblNewRecord#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblNewRecord, Texts.getText((int)Texts2.new_record), 23, 0);
        
		tk2dSprite sprCongratulations = Util.FindChildRecursively(transform, "SprCongratulations#").GetComponent<tk2dSprite>();
		// The congratulations sprite is taken from a locale-specific sprite collection on the
		// SceneControllerGame attached to the windows controller.
		sprCongratulations.SetSprite(WindowsController.GetComponent<SceneControllerGame>().GetLocaleTextsSpriteCollection(), "congratulations");

    }
	
	/// <summary>
	/// Plays the two slide animations forward: the main background slides left and the players
	/// panel slides right.
	/// </summary>
	private void FoldOut() 
	{
		GameObject ptrDefaultBackground = GameObject.Find("WinLevelWinObject");
		ptrDefaultBackground.animation["winAnimationSlideLeft"].speed = 1;
       	ptrDefaultBackground.animation.Play("winAnimationSlideLeft");
		
		WinLevelPlayers.animation["winAnimationSlideRight"].speed = 1;
       	WinLevelPlayers.animation.Play("winAnimationSlideRight");
	}
	
	private void FoldIn() 
	{
		GameObject ptrDefaultBackground = GameObject.Find("WinLevelWinObject");
		
        // Setting the clip time to its length with speed -1 plays the same slide animations
        // backwards, which undoes FoldOut.
        ptrDefaultBackground.animation["winAnimationSlideLeft"].time = ptrDefaultBackground.animation["winAnimationSlideLeft"].length;
        ptrDefaultBackground.animation["winAnimationSlideLeft"].speed = -1;
       	ptrDefaultBackground.animation.Play("winAnimationSlideLeft");
		
		WinLevelPlayers.animation["winAnimationSlideRight"].time = WinLevelPlayers.animation["winAnimationSlideRight"].length;
        WinLevelPlayers.animation["winAnimationSlideRight"].speed = -1;
       	WinLevelPlayers.animation.Play("winAnimationSlideRight");
		// Invoke finds HideToLeftDelayed by its string name, so renaming that method breaks this
		// call. The 0.5 s delay lets the reverse slides play first.
		Invoke("HideToLeftDelayed",0.5f);
	}
	
	private void HideToLeftDelayed()
	{
		WindowsController.AnimateHideWindowToLeft(transform,0.3f);
	}
	
	public override void Update() 
	{
		// Until Show has run, pGameData is null and nothing counts.
		if (pGameData == null)
		{
			return;
		}
		
		if (pGameData.ActualScore > DisplayedScoreLevelWin) 
		{
			UpdateDisplayedScoreLevelWin();

			// When the count has caught up with the real score, the counting sound is switched off
			// and the star backgrounds start. This runs only on the frame where the count reaches
			// the score, because the outer check then fails on every later frame.
			if (pGameData.ActualScore <= DisplayedScoreLevelWin) 
			{
				GameObject.Find("SndCountingPoints").GetComponent<AudioSource>().enabled = false;
				ActivateStarBgs(PlayerStars);				
			}

		}
	}
	
	public override bool HandleBackKey() 
	{
		// Back presses are swallowed while the score is still counting.
		if (!WinAnimationFinished)
		{
			return true;
		}

		if (tk2dUIMyBaseController.TestingLocales)
		{
			Hide();
			return true;
		}
		
		SceneControllerGame lSceneController = (SceneControllerGame) FindObjectOfType(typeof(SceneControllerGame));
		// The window hides only if the scene controller reports that it handled the return to the
		// map.
		if (lSceneController.ButtonBackToMapWinLvl())
		{
			Hide();
		}
		return true;
	}
	
	public void Hide() 
	{
		Audio.PlaySoundClip("SoundClick");
		
		// The StarBg particles started by ActivateStarBgs are stopped on all three stars, whatever
		// star count was reached.
		ResetStarBgParticleSystem(GameObject.Find("LevelStar1"));
		ResetStarBgParticleSystem(GameObject.Find("LevelStar2"));
		ResetStarBgParticleSystem(GameObject.Find("LevelStar3"));
		
		if (GirlHappyObj != null)
		{
			GirlHappyObj.SetActive(false);
		}
		
		WindowsController.AnimateHideWindow(transform,0.3f);
		
		// The sub-panel that Show opened is chosen again from the same bonus flag, so the flag
		// must not change between Show and Hide.
		if (pGameData.ActualLevelIsBonus)
		{
			WinBonusLevelRewards.GetComponent<WinBonusLevelRewardsController>().Hide();
		}
		else
		{
			WinLevelPlayers.GetComponent<WinLevelPlayersController>().Hide();
		}
		
		ShowAnimated = false;
    }

private void PrepareWindowWin
    (int Mode)
	{
		// Bonus levels cannot be retried from this window, so the retry button is turned off.
		if (pGameData.ActualLevelIsBonus)
		{
			GameObject sprBtnRetry = GameObject.Find("BtnRetryWin#").gameObject;
			sprBtnRetry.SetActive(false);
		}
		
		switch (Mode)
		{
			case (int)LevelMode.Blocks:
				// Blocks, Escape and Fall levels each show their target object by restoring its
				// scale to 1. Score and Moves levels have no target object to show.
				GameObject.Find("TargetBlocks").transform.localScale = new Vector3(1, 1, 1);
				PrepareTxtWindowWin((int)LevelMode.Blocks);
				break;
			case (int)LevelMode.Escape:
				GameObject.Find("TargetEscape").transform.localScale = new Vector3(1, 1, 1);
				PrepareTxtWindowWin((int)LevelMode.Escape);
				break;
			case (int)LevelMode.Fall:
				GameObject.Find("TargetFall").transform.localScale = new Vector3(1, 1, 1);
				PrepareTxtWindowWin((int)LevelMode.Fall);
				break;
			case (int)LevelMode.Score:
				PrepareTxtWindowWin((int)LevelMode.Score);
				break;
			case (int)LevelMode.Moves:
				PrepareTxtWindowWin((int)LevelMode.Moves);
				break;
		}
	}
	
	private void PrepareTxtWindowWin(int Mode)
	{
		// This overwrites the score label with the real final score. UpdateDisplayedScoreLevelWin
		// replaces it with the counting value right after.
		LblScoreFinal.Text = "" + Texts.getText((int)Texts2.score) + ": " + pGameData.ActualScore;
		
		switch (Mode)
		{
			case (int)LevelMode.Blocks:
				// Since the level is won, each target shows its goal as fully met, for example 30
				// blocks gives "30/30".
				Util.SetEasyFontText("LblLevelTargetBlock", ""+LevelData.GetBlocks(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) + "/" + LevelData.GetBlocks(pGameData.ActualLevel, pGameData.ActualLevelIsBonus),20,0);
			break;
			case (int)LevelMode.Escape:
				Util.SetEasyFontText("LblLevelTargetEscape", ""+LevelData.GetEscOrFallObj(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) + "/" + LevelData.GetEscOrFallObj(pGameData.ActualLevel, pGameData.ActualLevelIsBonus),20,0);
			break;
			case (int)LevelMode.Fall:
				Util.SetEasyFontText("LblLevelTargetFall1", ""+LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) + "/" + LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus),20,0);
				Util.SetEasyFontText("LblLevelTargetFall2", ""+LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) + "/" + LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus),20,0);
			break;
			case (int)LevelMode.Score:

			break;
			case (int)LevelMode.Moves:

			break;
		}
	}
	
	private void ResetStarBgParticleSystem(GameObject LevelStar)
	{
		// Each star object is expected to hold a "Star" child, which in turn holds a "StarBg"
		// particle system.
		GameObject ptrStar = LevelStar.transform.FindChild("Star").gameObject;
		ParticleSystem ptrStarBg = ptrStar.transform.FindChild("StarBg").GetComponent<ParticleSystem>();
		ptrStarBg.Stop();
	}
	
	private void UpdateDisplayedScoreLevelWin() 
	{
		// The next shown value is the current one plus the step, clamped to ActualScore. The clamp
		// is the only place that sets WinAnimationFinished. For example, with score 12000 and step
		// 120, the hundredth step lands exactly on 12000.
		int increment = (DisplayedScoreLevelWin + DisplayedScoreLevelWinInc);
		if (increment >= pGameData.ActualScore) 
		{
			increment = pGameData.ActualScore;
			WinAnimationFinished = true;
		}	


		// The digits are grouped by spaces in threes, so 1234567 is shown as 1 234 567.
		LblScoreFinal.Text = Texts.getText((int)Texts2.score) + ": " +  increment.ToString("### ### ###");
		
		SetFinalLevelStars(increment);
		
		DisplayedScoreLevelWin = increment;
	}
	
	/// <summary>
	/// Called on every count step. It works out how many stars the shown score has earned, hides
	/// all three star meshes, then re-enables only the earned ones at scale zero and passes them to
	/// SetFinalStarScript. Unearned slots are passed as null.
	/// </summary>
	private void SetFinalLevelStars(int PlayerScore)
	{
		// the current target stars icon and text
		GameObject Target = GameObject.Find("Target");
		
		GameObject[] Stars = new GameObject[3];
		
		tk2dSprite LevelStar1 = GameObject.Find("LevelStar1").GetComponent<tk2dSprite>();
		tk2dSprite LevelStar2 = GameObject.Find("LevelStar2").GetComponent<tk2dSprite>();
		tk2dSprite LevelStar3 = GameObject.Find("LevelStar3").GetComponent<tk2dSprite>();
		
		
		// One star's share is the final score divided by LevelStars + 0.2. For example, score
		// 10000 with 2 level stars gives 4545, so a shown score of 5000 earns 1 star and 10000
		// earns 2.
		int onestar = (int) (pGameData.ActualScore/((float)LevelStars+0.2f));
		PlayerStars = PlayerScore/(onestar);
		
		int star1 = onestar*(3/LevelStars);
		int star2 = onestar*(3/LevelStars)*2;
		int star3 = onestar*(3/LevelStars)*3;
		
		LevelStar1.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = false;
		LevelStar2.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = false;
		LevelStar3.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = false;
		
		// A 1x1x1 bounds has an x extent of 0.5, so on Score and Moves levels the Target is moved
		// to local x -0.5.
		Bounds b = new Bounds(Target.transform.position, new Vector3(1f,1f,1f)); 
		if (PlayerStars == 1)
		{
			LevelStar1.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = true;
			LevelStar1.transform.FindChild("Star").gameObject.transform.localScale = new Vector3(0,0,0);
			
			Stars[0] = LevelStar1.transform.FindChild("Star").gameObject;
			Stars[1] = null;
			Stars[2] = null;
			
		}
		else if (PlayerStars == 2)
		{
			LevelStar1.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = true;
			LevelStar2.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = true;
			LevelStar1.transform.FindChild("Star").gameObject.transform.localScale = new Vector3(0,0,0);
			LevelStar2.transform.FindChild("Star").gameObject.transform.localScale = new Vector3(0,0,0);

			Stars[0] = LevelStar1.transform.FindChild("Star").gameObject;
			Stars[1] = LevelStar2.transform.FindChild("Star").gameObject;
			Stars[2] = null;
		}
		else if (PlayerStars == 3)
		{	
			LevelStar1.transform.FindChild("Star").gameObject.transform.localScale = new Vector3(0,0,0);
			LevelStar2.transform.FindChild("Star").gameObject.transform.localScale = new Vector3(0,0,0);
			LevelStar3.transform.FindChild("Star").gameObject.transform.localScale = new Vector3(0,0,0);

			LevelStar1.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = true;
			LevelStar2.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = true;
			LevelStar3.transform.FindChild("Star").GetComponent<MeshRenderer>().enabled = true;
			
			Stars[0] = LevelStar1.transform.FindChild("Star").gameObject;
			Stars[1] = LevelStar2.transform.FindChild("Star").gameObject;
			Stars[2] = LevelStar3.transform.FindChild("Star").gameObject;
		}
		
        // Stars is rebuilt on every call. When PlayerStars is 0 or above 3, all three entries are
        // left null.
        _starScript.startStarAnimation(Stars);
		
		Vector3 newTargetPos = new Vector3(-b.extents.x, Target.transform.localPosition.y, Target.transform.localPosition.z);
		if (LevelData.GetMode(pGameData.ActualLevel,pGameData.ActualLevelIsBonus) == (int)LevelMode.Score
			|| LevelData.GetMode(pGameData.ActualLevel,pGameData.ActualLevelIsBonus) == (int)LevelMode.Moves)
		{
			Target.transform.localPosition = newTargetPos; 
		}
	}
	
	private void ActivateStarBgs(int Count)
	{
		GameObject LevelStar1 = GameObject.Find("LevelStar1").gameObject;
		GameObject LevelStar2 = GameObject.Find("LevelStar2").gameObject;
		GameObject LevelStar3 = GameObject.Find("LevelStar3").gameObject;
		
		GameObject Star1 = LevelStar1.transform.FindChild("Star").gameObject;
		GameObject Star2 = LevelStar2.transform.FindChild("Star").gameObject;
		GameObject Star3 = LevelStar3.transform.FindChild("Star").gameObject;
		
		ParticleSystem psStar1 = Star1.transform.FindChild("StarBg").GetComponent<ParticleSystem>();
		ParticleSystem psStar2 = Star2.transform.FindChild("StarBg").GetComponent<ParticleSystem>();
		ParticleSystem psStar3 = Star3.transform.FindChild("StarBg").GetComponent<ParticleSystem>();
		
		// The checks add up, so a count of 3 starts all three backgrounds and a count of 0 starts
		// none.
		if (Count >= 1)
		{
			psStar1.Play();
		}
		if (Count >= 2)
		{
			psStar2.Play();
		}
		if (Count >= 3)
		{
			psStar3.Play();
		}
	}
	
	/// <summary>
	/// Pops a star in. It shrinks the star to zero, attaches two particle prefabs just in front of
	/// it (local z -1, turned -90 degrees on x), and springs the scale back to 1 over 0.5 s with
	/// iTween. iTween calls OnScaleUpdate by message on the star during the tween. The star's index
	/// picks the sound clip, for example SoundStar2.
	/// </summary>
	private void AnimateLevelStar(GameObject LevelStar, int StarIdx)
	{
		GameObject Star = LevelStar.transform.FindChild("Star").gameObject;
		Star.transform.localScale = new Vector3(0,0,1);
		
		ParticleSystem psStarFinalB = Instantiate(PrefabParticleStarsFinalB, new Vector3(0,0,-1), Quaternion.identity) as ParticleSystem ;
		psStarFinalB.transform.parent = LevelStar.transform;
		psStarFinalB.transform.localPosition = new Vector3(0,0,-1);
		psStarFinalB.transform.localEulerAngles = new Vector3(-90,0,-0);
		
		
		ParticleSystem psStarFinalA = Instantiate(PrefabParticleStarsFinalA, new Vector3(0,0,-1), Quaternion.identity) as ParticleSystem ;
		psStarFinalA.transform.parent = LevelStar.transform;
		psStarFinalA.transform.localPosition = new Vector3(0,0,-1);
		psStarFinalA.transform.localEulerAngles = new Vector3(-90,0,-0);
		
		Hashtable args = new Hashtable();
		args.Add("scale", new Vector3(1f,1f,1f));
		args.Add("time", 0.5f);
		args.Add("easetype", iTween.EaseType.spring);
		args.Add("looptype", iTween.LoopType.none);
		args.Add("onupdate", "OnScaleUpdate");
		iTween.ScaleTo(Star, args);
		
		Audio.PlaySoundClip("SoundStar" + StarIdx);
	}
	
	public void ButtonRetry()
	{
        // A button press is ignored while the star script is still animating, while this window's
        // own animation is playing, or while the score is still counting.
        if (_starScript._Enable)
        {
            return;
        }

        if (animation.isPlaying)
            return;
		if (!WinAnimationFinished)
			return;

        _starScript._Enable = false;
		// The counting sound is disabled before leaving, in case the player leaves right after the
		// count finished.
		GameObject.Find("SndCountingPoints").GetComponent<AudioSource>().enabled = false;
		SceneControllerGame lSceneController = (SceneControllerGame) FindObjectOfType(typeof(SceneControllerGame));
		lSceneController.RetryLevel();
	}
	
	public void ButtonBackToMap()
	{
        if (_starScript._Enable)
        {
            return;
        }

        if (animation.isPlaying)
            return;
		if (!WinAnimationFinished)
			return;
        _starScript._Enable = false;
		// Does the same as ButtonRetry, except that it returns to the map instead of restarting
		// the level.
		GameObject.Find("SndCountingPoints").GetComponent<AudioSource>().enabled = false;
		SceneControllerGame lSceneController = (SceneControllerGame) FindObjectOfType(typeof(SceneControllerGame));
		lSceneController.BackToMap();
	}
	
}
