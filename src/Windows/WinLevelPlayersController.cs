/*
 * Slides a level leaderboard window up from below the screen and fills a horizontal scrolling
 * strip with one panel per ranked player score, followed by an invite panel or a social-connect
 * panel. Show must run first because it caches the list container and scroll area that population,
 * button lookup and the scroll coroutines all use. Population merges stored level scores with a
 * new score for the local player, sorts them, builds the panels, records the top score and works
 * out the scroll fraction that reaches the local player's panel. Buttons route clicks back here
 * through sendMessageTarget, and sending a life records a type 3 request in GameData.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinLevelPlayersController : WinControllerBase
{
    public GameObject PnlFriend;
    public GameObject PnlFriendPremium;
    public GameObject PnlInviteFriend;
    public GameObject PnlConnectFB;
    public GameObject WinConnecting;
    public GameObject WinConnectionError;

	/// <summary>
	/// Static, so it is shared by every instance; each population resets it to 0 and then sets it
	/// to the score of the first panel that is shown.
	/// </summary>
	public static int TopPlayerScore = 0;
	/// <summary>
	/// Scroll fraction handed to SetScrollPercentWithoutEvent by coAnimateScrollToMe; each
	/// population ends by setting it to 0 or higher.
	/// </summary>
	public float PlayerScrollValue = 0;
	
	private GameObject LevelFriendsList;
	private tk2dUIScrollableArea LevelFriendsListScrollableArea;
	
	public WinLevelPlayersController()
	{
	}
	
	/// <summary>
	/// Order matters here: the lookups must come before PopulateLevelFriendsList, and
	/// ButtonScrollToMe reads the PlayerScrollValue that population computes.
	/// </summary>
	public void Show(tk2dUIMyBaseController _WindowsController, Transform ParentTransform, int Level, int NewPlayerScore = 0, GameObject TargetFrame = null)
	{
		WindowsController = _WindowsController;
		
		// Only z is taken from the parent, which puts the window at the parent's depth; x and y
		// are overwritten by the show animation.
		transform.position = new Vector3(transform.position.x, transform.position.y, ParentTransform.position.z);
		
		AnimateShowWindowFromBottom(transform);
		
		LevelFriendsList = GameObject.Find("LevelFriendsList");
		LevelFriendsListScrollableArea = GameObject.Find("LevelFriendsListScrollableArea").GetComponent("tk2dUIScrollableArea") as tk2dUIScrollableArea;
		
		PopulateLevelFriendsList(Level, NewPlayerScore, TargetFrame);
		SetLocalisedLabels();
		
		ButtonScrollToMe();
	}
	
	/// <summary>
	/// Activates the window, places it at local y -800 and tweens it up to -408 while keeping its
	/// scale and zeroing its rotation.
	/// </summary>
	private void AnimateShowWindowFromBottom(Transform t, float AnimDuration=0.3f)
	{
		Vector3 toPos = new Vector3(0,-408f, t.localPosition.z);
		
		gameObject.SetActive(true);
		t.localPosition = new Vector3(0,-800f, t.localPosition.z);
		t.localEulerAngles = new Vector3(0,0,0);
		
		StartCoroutine(coTweenTransformTo(t, AnimDuration, toPos, t.localScale, 0));
	}
	/// <summary>
	/// Eases with sin(nt·π/2), which moves fast at first and slows near the end; with time 0.3, at
	/// t 0.15 nt is 0.5, giving sin(π/4) ≈ 0.707 of the way. The loop exits before nt reaches 1, so
	/// the lines after it snap to the exact target. The parameter named transform hides the
	/// component's own transform.
	/// </summary>
	protected IEnumerator coTweenTransformTo (Transform transform, float time, Vector3 toPos, Vector3 toScale, float toRotation) 
	{
		var fromPos = transform.localPosition;
		var fromScale = transform.localScale;
		Vector3 euler = transform.localEulerAngles;
		float fromRotation = euler.z;
		
		float t = 0;
		
		while(t < time) 
		{
			float nt = Mathf.Clamp01(t/time);
			nt = Mathf.Sin(nt * Mathf.PI *.5f); 
			
			transform.localPosition = Vector3.Lerp(fromPos, toPos, nt);
			transform.localScale = Vector3.Lerp(fromScale, toScale, nt);
			euler.z = Mathf.Lerp(fromRotation, toRotation, nt);
			
			transform.localEulerAngles = euler;
			
			yield return 0;
			t += tk2dUITime.deltaTime;
		}
		
		euler.z = toRotation;
		transform.localPosition = toPos;
		transform.localScale = toScale;
		transform.localEulerAngles = euler;
	}
	
	public void Hide()
	{
		// Uses the WindowsController that Show stored.
		WindowsController.AnimateHideWindowToBottom(transform, 0.3f, -800f);
	}
	
	public void SetLocalisedLabels()
	{
	    if (!SocialWrapper.getSingleton().IsLoggedIn())
	    {
	        Texts.useLocalisedStringInEasyFontTextMesh (GameObject.Find("LblInviteMoreFriends#").GetComponent<EasyFontTextMesh>(), 129, 7.5f, 26);
	    }
	    
        EasyFontTextMesh LblTopScore = Util.FindChildRecursively(transform, "LblTopScore#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh (LblTopScore, 126, 28.0f, 0);

        EasyFontTextMesh LblTopScoreNo1 = Util.FindChildRecursively(transform, "LblTopScoreNo1#").GetComponent<EasyFontTextMesh>();
        EasyFontTextMesh LblTopScoreMe = Util.FindChildRecursively(transform, "LblTopScoreMe#").GetComponent<EasyFontTextMesh>();
        Util.SetEasyFontText (LblTopScoreNo1, Texts.getText(106), 20, 20);
        Util.SetEasyFontText (LblTopScoreMe, Texts.getText(107), 20, 20);
	}
	
	/// <summary>
	/// Returns the first list child whose BtnSendLife carries a RequestData whose FriendUID equals
	/// UID, or null if no child matches.
	/// </summary>
	public GameObject GetSendLifeButton(string UID){
        foreach (Transform child in LevelFriendsList.transform)
        {
            GameObject btnSendLife = child.FindChild("BtnSendLife").gameObject;
            RequestData requestData = btnSendLife.GetComponent<RequestData>();
            if(requestData.FriendUID == UID){
                return btnSendLife;
            }
        }
        return null;
	}
	
	public void PopulateLevelFriendsList(int Level, int NewPlayerScore = 0, GameObject TargetFrame = null)
	{
		GameData gameData = GameData.getSingleton();
        
		// Destroy takes effect at the end of the frame, so the old panels stay in the hierarchy
		// for the rest of this call.
		foreach (Transform child in LevelFriendsList.transform)
		{
			Destroy (child.gameObject);
		}
		
		// Renaming the old label means the later GameObject.Find call for this name finds the
		// newly built invite panel's label and not the one still waiting to be destroyed.
		GameObject go1 = GameObject.Find("LblInviteMoreFriends#");
		if (go1 != null)
			go1.name = "###";
		
		// Panels are 160 apart on x. ContentLength starts at -480 and grows by 160 per panel; for
		// example two score panels plus the invite panel give -480 + 320 + 160 = 0, and the final
		// +20 makes it 20.
		float size = 160;
		float x = 0f;
		float y = -4.2f;
		LevelFriendsListScrollableArea.ContentLength = (-3) * size;
		int ScoreCount = 1;
		TopPlayerScore = 0;
		PlayerScrollValue = -1;
		float MePlayerScrollPos = 0;
		
		List<ScoreItem> sorted_ScoreItems = new List<ScoreItem>();
		if (gameData.LevelsData.ContainsKey(Level))
		{
			// If we have score for this level, then get that first
			foreach (ScoreItem levelScoreItem in gameData.LevelsData[Level])
			{
			    sorted_ScoreItems.Add(new ScoreItem(levelScoreItem));
			}
		}
		
		// Check the NewPlayerScore and add it, if it is greater than the previous score
		if (NewPlayerScore > 0)
		{
			// If the local player has more than one entry, each of them is raised; a score is only
			// ever raised, never lowered.
			bool isMeAdded = false;
			foreach (ScoreItem si in sorted_ScoreItems)
			{
				if (si.PlayerID == gameData.player_uid)
				{
					isMeAdded = true;
					if (si.Score < NewPlayerScore)
					{
						// Update my score if it is higher
						si.Score = NewPlayerScore;
					}
				}
			}
			
			// if the new score is not in the current player score list, then add new score to the list
			if (!isMeAdded)
			{
				ScoreItem si		= new ScoreItem();
				si.PlayerID			= gameData.player_uid;
				si.Score			= NewPlayerScore;
				sorted_ScoreItems.Add(si);
			}
		}
		
		// Sort the list acording the score
		sorted_ScoreItems.Sort((ScoreItem si1, ScoreItem si2) => { return si2.Score.CompareTo(si1.Score); });
		// The comparison is reversed, so the highest score comes first; List.Sort is not stable,
		// so equal scores may appear in any order.
		foreach (ScoreItem si in sorted_ScoreItems)
		{
			// When logged out, only the local player's own score is shown.
			if(!SocialWrapper.getSingleton().IsLoggedIn() && si.PlayerID != gameData.player_uid) continue;
			
			//if friend's score not over star 1, dont create friend item
			if(LevelData.GetLevelStars(Level,si.Score) < 1){
			    continue;
			}
			
			GameObject newFriendPanel = Instantiate (PnlFriend, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			newFriendPanel.transform.parent = LevelFriendsList.transform;
			newFriendPanel.transform.localPosition = new Vector3(x, y, -0.1f);
			newFriendPanel.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			//Picture placeholjder
			if( gameData.GetPlayerIndex(si.PlayerID) >= 0 ){
			    tk2dSprite blank				   = Util.FindChildRecursively(newFriendPanel.transform, "SprBlank").GetComponent<tk2dSprite>();
				blank.SetSprite( gameData.GetPlayerDefaultPictureName(si.PlayerID) );

			}
			
			gameData.CreatePlayerSprite(newFriendPanel, si.PlayerID, new Vector3(19,-10,-0.15f),new Vector3(0.92f,0.92f,1f));
			
			//send life button
			tk2dUIItem sendLifeBtn = newFriendPanel.transform.FindChild("BtnSendLife").GetComponent<tk2dUIItem>();
			sendLifeBtn.sendMessageTarget = this.gameObject;
			// Type 3 is the same type that OnLifeSent records, so RequestExists below recognises
			// lives already sent, and GetSendLifeButton finds this button by FriendUID.
			RequestData reqData = sendLifeBtn.gameObject.AddComponent<RequestData>();
			reqData.PlayerUID = gameData.player_uid;
			reqData.FriendUID = si.PlayerID;
			reqData.Type = 3;
			GameObject btnSendLife = newFriendPanel.transform.FindChild("BtnSendLife").gameObject;
			// The button is disabled and its check mark shown for the local player's own panel or
			// when a life was already requested for this friend.
			if (reqData.FriendUID == gameData.player_uid || gameData.RequestExists(reqData.PlayerUID, reqData.FriendUID, reqData.Type)){
				GameObject sprCheck = btnSendLife.transform.FindChild("ButtonGraphic").FindChild("SprCheck").gameObject;
				sprCheck.GetComponent<MeshRenderer>().enabled = true;
				btnSendLife.GetComponent<tk2dUIItem>().enabled = false;
			}
			
			
			
			// Add Top Player image on the level
			if (ScoreCount == 1)
			{
				// Only the top-ranked shown panel fills TargetFrame.
				if (TargetFrame != null)
				{
					// set the blank sprite picture by default
					tk2dSprite targetBlank = TargetFrame.transform.FindChild("SprTargetBlank").gameObject.GetComponent<tk2dSprite>();
					targetBlank.SetSprite(gameData.GetPlayerDefaultPictureName(si.PlayerID));
					
					// check if there is uploaded picture, yes then delete the blank sprite and add the upload picture
					if (gameData.PlayersSpriteCollection && gameData.PlayersSpriteCollection.GetSpriteIdByName(si.PlayerID, -1) > -1)
					{
						// When an uploaded picture exists, every child except SprTargetBlank is
						// removed before the new sprite is added.
						foreach (Transform child in TargetFrame.transform)
						{
							if (child.name == "SprTargetBlank") continue;
							
							Destroy (child.gameObject);
						}
					}
					
					gameData.CreatePlayerSprite(TargetFrame, si.PlayerID, new Vector3(-25,-25,0f),new Vector3(0.78f, 0.78f, 1f));
				}
				TopPlayerScore = si.Score;
			}
			
			// Colour of this panel must be different
			if (si.PlayerID == gameData.player_uid)
			{
			    // Highlights the local player's panel and remembers its x position for the scroll
			    // calculation.
			    newFriendPanel.GetComponent<tk2dTiledSprite>().color = new Color(1,1,0.27f);
				MePlayerScrollPos = x;
			}
			
			// label of the player
			EasyFontTextMesh lblPlayerOB		= newFriendPanel.transform.FindChild("LblPlayer").gameObject.GetComponent<EasyFontTextMesh>();
			lblPlayerOB.Text 					= ScoreCount + ". " + gameData.GetPlayerFirstName(si.PlayerID);
			
			// label the score of the player
			EasyFontTextMesh lblScoreOB 		= newFriendPanel.transform.FindChild("LblScore").gameObject.GetComponent<EasyFontTextMesh>();
			// A custom format that groups digits with spaces, for example 1234567 becomes "1 234
			// 567".
			lblScoreOB.Text						= si.Score.ToString("### ### ##0");
			
			// increase x for next panel positioning
			x += size;
			LevelFriendsListScrollableArea.ContentLength += Mathf.Abs(size);
			
			ScoreCount ++;
		}
		
		
		// Logged in, one invite panel adds 160 to the length; logged out, the connect panel adds
		// 320.
		if(SocialWrapper.getSingleton().IsLoggedIn()){
            GameObject PnlInviteFriendTemp = Instantiate (PnlInviteFriend, new Vector3(0,0,0), Quaternion.identity) as GameObject;
            PnlInviteFriendTemp.transform.parent = LevelFriendsList.transform;
            PnlInviteFriendTemp.transform.localPosition = new Vector3(x, y, -0.1f);
            PnlInviteFriendTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            LevelFriendsListScrollableArea.ContentLength += size;
            // This finds the new panel's label, because the old one was renamed at the start.
            Texts.useLocalisedStringInEasyFontTextMesh(GameObject.Find("LblInviteMoreFriends#").GetComponent<EasyFontTextMesh>(), 121, 7.5f, 29);
            tk2dUIItem inviteFriendBtn = PnlInviteFriendTemp.transform.FindChild("BtnInviteFriend#").GetComponent<tk2dUIItem>();
            inviteFriendBtn.sendMessageTarget = this.gameObject;
            inviteFriendBtn.SendMessageOnClickMethodName = "ButtonInviteFriends";
		}else{
            GameObject PnlConnectFBTemp = Instantiate (PnlConnectFB, new Vector3(0,0,0), Quaternion.identity) as GameObject;
            PnlConnectFBTemp.transform.parent = LevelFriendsList.transform;
            PnlConnectFBTemp.transform.localPosition = new Vector3(x, y, -0.1f);
            PnlConnectFBTemp.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            LevelFriendsListScrollableArea.ContentLength += size;
            LevelFriendsListScrollableArea.ContentLength += size;
            tk2dUIItem connectFBBtn = PnlConnectFBTemp.transform.FindChild("BtnInviteFriend").GetComponent<tk2dUIItem>();
            connectFBBtn.sendMessageTarget = this.gameObject;
            connectFBBtn.SendMessageOnClickMethodName = "ButtonConnectFB";
		}

		// For example, if the local player's panel is third, x is 320 and this gives 142; with
		// three score panels and an invite panel, ContentLength is 160 at this point, so the value
		// is 142 / 160 ≈ 0.89. A first or second panel, or no panel for the local player, gives 0
		// or less, which becomes 0.
		MePlayerScrollPos -= (size) + 18; // The first panel is wider than the other panels, so need to move it a bit left.
		if (MePlayerScrollPos > 0)
		{
			PlayerScrollValue = MePlayerScrollPos / LevelFriendsListScrollableArea.ContentLength;
		}else{
			PlayerScrollValue = 0;
		}
		// Added after the fraction is computed, so it does not change PlayerScrollValue.
		LevelFriendsListScrollableArea.ContentLength += 20;
	}
	
	/// <summary>
	/// Called by name through SendMessage; it forwards the click to whichever of the two scene
	/// controllers exists, or to both.
	/// </summary>
	void ButtonInviteFriends()
	{
        SceneControllerMap scmapController = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
		if (scmapController != null)
		{
			scmapController.InviteMoreFriends();
		}
		
		
        SceneControllerGame scgameController = (SceneControllerGame)FindObjectOfType(typeof(SceneControllerGame));
		if (scgameController != null)
		{
			scgameController.InviteMoreFriends();
			
		}
		
		
	}
	/// <summary>
	/// Records a type 1 request for each returned friend UID, then synchronizes even when data is
	/// null.
	/// </summary>
	void OnInvitesSent(string[] data)
	{
		Util.WriteLog("OnInvitesSent() : "+data+", "+(data != null ? data.Length : 0));
		GameData gameData = GameData.getSingleton();

		if (data != null) {
            for (int i = 0; i < data.Length; i++) {
                string friendUID = data[i];
                gameData.SendRequest(gameData.player_uid, friendUID, 1);
            }
		}

		gameData.Synchronize();
	}
	
	public void ButtonScrollToNo1()
	{
		StartCoroutine(coAnimateScrollToNo1());
	}
	
	public void ButtonScrollToMe()
	{
		StartCoroutine(coAnimateScrollToMe());
	}
	
	public void ButtonConnectFB()
	{
        // When offline, the error window is shown and no login is attempted.
        if(!Util.AreWeOnline ()){
            WinConnectionError.GetComponent<WinConnectionErrorController> ().ShowErrorSocialLogin (WindowsController);
        }else{
            WinConnecting.GetComponent<WinConnectingController>().Show(WindowsController);
            SocialWrapper.getSingleton().Login();
        }
	}
	
	/// <summary>
	/// Scrolls to fraction 0, the start of the list where the top player sits.
	/// </summary>
	IEnumerator coAnimateScrollToNo1()
	{
		yield return StartCoroutine(coTweenTransformFloat(LevelFriendsListScrollableArea.Value, 0f, 0.3f));
	}
	
	IEnumerator coAnimateScrollToMe()
	{
		yield return StartCoroutine(coTweenTransformFloat(LevelFriendsListScrollableArea.Value, PlayerScrollValue, 0.3f));
	}
	
	
	/// <summary>
	/// Uses the same sine ease-out as coTweenTransformTo and finishes by setting exactly ToVal.
	/// </summary>
	protected IEnumerator coTweenTransformFloat (float FromVal, float ToVal, float Duration)
	{
		float Val = FromVal;
		
		float t = 0;
		
		while(t < Duration) 
		{
			float nt = Mathf.Clamp01(t/Duration);
			nt = Mathf.Sin(nt * Mathf.PI *.5f); 
			
			Val = Mathf.Lerp(FromVal, ToVal, nt);
			
			LevelFriendsListScrollableArea.SetScrollPercentWithoutEvent(Val);
			
			yield return 0;
			t += tk2dUITime.deltaTime;
		}
		
		LevelFriendsListScrollableArea.SetScrollPercentWithoutEvent(ToVal);
	}
	
	/// <summary>
	/// OnLifeSent is called straight after sendLife, so the button is marked as sent whatever the
	/// outcome of the social call.
	/// </summary>
	public void ButtonSendLife(tk2dUIItem clickedUIItem){
		Util.WriteLog("ButtonSendLife() : "+clickedUIItem);

		RequestData reqData = clickedUIItem.GetComponent<RequestData>();

		string []friendsUIDs = new string[]  { reqData.FriendUID };

		SocialWrapper.getSingleton().sendLife(friendsUIDs);
		
		OnLifeSent(friendsUIDs);

	}
	
	/// <summary>
	/// Each UID gets a type 3 request, matching the check made during population. The achievement
	/// only advances when that friend's button is found, and Synchronize runs once after the loop.
	/// </summary>
	public void OnLifeSent(string[] data)
	{
		Util.WriteLog("OnLifeSent() : "+data.ToString()+", "+data.Count());
		GameData gameData = GameData.getSingleton();

		if (data != null) {
            for (int i = 0; i < data.Count(); i++) {
                string friendUID = data[i];
				gameData.SendRequest(gameData.player_uid, friendUID, 3);
				
				GameObject btnSendLifeGo = GetSendLifeButton(friendUID);
				
				if(btnSendLifeGo!=null){
				    GameObject sprCheck = btnSendLifeGo.transform.FindChild("ButtonGraphic").FindChild("SprCheck").gameObject;
    				sprCheck.GetComponent<MeshRenderer>().enabled = true;
    				btnSendLifeGo.GetComponent<tk2dUIItem>().enabled = false;
    				
    				AchievementsData.getSingleton().incrementAtchievement(AchievementsData.getSingleton().getAtchievementsID(0), 1);
				}
				
            }
		}

		gameData.Synchronize();
	}
}
