/*
 * Builds a scrollable window that lists friends as checkable panels and sends the checked ones one
 * kind of request. The request type chooses the send call: type 2 asks for a life, type 4 asks for
 * an episode unlock, and type 7, used for friends from StuckedFriends, sends extra moves. Each
 * Show method animates the window in and then calls one of the two populate methods. Those methods
 * clear the FriendsToAskQueue container, skip the player and any friend who already has a request
 * of that type, and stack one panel per friend. Each panel carries a RequestData component.
 * ButtonAskCheckedFriends reads those components back from the checked panels, sends the requests
 * through SocialWrapper, records them in GameData and hides the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class WinAskFriendsController : WinControllerBase {
    public GameObject PnlInviteFriends;
    public GameObject PnlFriendToAsk;
    public GameObject PnlFriendToInviteSmall;

    /// <summary>
    /// Container whose children are the friend panels. It is looked up by name in each populate
    /// method and reused by the checkbox and send handlers, so a populate call has to run before
    /// either handler.
    /// </summary>
    private GameObject FriendsToAskQueue;
    private tk2dUIScrollableArea FriendsToAskQueueScrollableArea;

    /// <summary>
    /// Opens the window in its extra-moves mode. Unlike the other two Show methods, it forces the
    /// master checkbox on and applies it, so every listed friend starts checked. The parent's local
    /// scale is saved, set to 1 for the whole build, and restored at the end, so the animation and
    /// panel layout happen at unit scale.
    /// </summary>
    public void ShowFriendsToHelp(tk2dUIMyBaseController _WindowsController) {
        Audio.PlaySoundClip("SoundClick");
        
        // Temporarily scale to 1
        // This fixes the window size in mobile for iPad and Iphone5x
        Vector3 scale = transform.parent.localScale;
        transform.parent.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        WindowsController = _WindowsController;
        WindowsController.AnimateShowWindow(transform, 0.0f, 0.3f, 800.0f);

        SetLocalisedLabels();
        // 47 is only the title label ID here; the request type 7 is fixed inside
        // PopulateFriendsToHelpQueue.
        PopulateFriendsToHelpQueue(47);
        GameObject.Find("CBCheckAllFriendsToAsk").GetComponent<tk2dUIToggleControl>().IsOn = true;
        // Setting IsOn changes the master box; this call then copies that state onto each panel's
        // own checkbox.
        ButtonCheckAllFriendsToAsk();

        // Restore initial scale
        transform.parent.localScale = scale;
    }

    public void ShowFriendsToAskForLife(tk2dUIMyBaseController _WindowsController) {
        Audio.PlaySoundClip("SoundClick");

        WindowsController = _WindowsController;
        WindowsController.AnimateShowWindow(transform, 0.0f, 0.3f, 800.0f);

        SetLocalisedLabels();
        // The second argument is the request type stored on every panel, which
        // ButtonAskCheckedFriends later maps to SocialWrapper.askLife.
        PopulateFriendsToAskQueue(45, 2);
    }

    public void ShowFriendsToAskForUnlock(tk2dUIMyBaseController _WindowsController)
    {
        Audio.PlaySoundClip("SoundClick");

        WindowsController = _WindowsController;
        WindowsController.AnimateShowWindow(transform, 0.0f, 0.3f, 800.0f);

        SetLocalisedLabels();
        // Type 4 is stored on each panel and later mapped to SocialWrapper.askEpisodeUnlock.
        PopulateFriendsToAskQueue(46, 4);
    }

    private void SetLocalisedLabels() {
        // Fills the header and check-all labels from localised text IDs.
        // PopulateFriendsToHelpQueue later overwrites LblAskFriends# with a different text.
        EasyFontTextMesh LblAskFriends          = Util.FindChildRecursively(transform, "LblAskFriends#").GetComponent<EasyFontTextMesh>();
        EasyFontTextMesh LblCheckAllFriends     = Util.FindChildRecursively(transform, "LblCheckAllFriends#").GetComponent<EasyFontTextMesh>();
        Util.SetEasyFontText(LblAskFriends, Texts.getText(48), 26.0f, 70.0f);
        Util.SetEasyFontText(LblCheckAllFriends, Texts.getText(17), 26.0f, 55.0f);
    }

	/// <summary>
	/// The back key closes the window through Hide and reports it as handled by returning true.
	/// </summary>
	override public bool HandleBackKey() {
		Hide ();
		return true;
	}

    public void Hide() {
        Audio.PlaySoundClip("SoundClick");

        WindowsController.AnimateHideWindow(transform, 0.3f);
    }

    /// <summary>
    /// Rebuilds the list from every entry in gameData.PlayersFirstNames, keyed by UID, and always
    /// appends an invite panel as the last child. LabelID sets the title. RequestType is both the
    /// filter passed to RequestExists and the value stored on each panel.
    /// </summary>
    private void PopulateFriendsToAskQueue(int LabelID, int RequestType) {
        Util.WriteLog("PopulateFriendsToAskQueue()");

        FriendsToAskQueue = GameObject.Find("FriendsToAskQueue");
        FriendsToAskQueueScrollableArea = GameObject.Find("FriendsToAskQueueScrollableArea").GetComponent("tk2dUIScrollableArea") as tk2dUIScrollableArea;

        GameData gameData = GameData.getSingleton();

		gameData.ListRequests ();

        // Remove children
        foreach (Transform child in FriendsToAskQueue.transform) {
            // Panels from an earlier opening are destroyed so the list does not build up. Unity's
            // Destroy only takes effect at the end of the frame.
            Destroy(child.gameObject);
        }

        // Set sice label
        EasyFontTextMesh LblTitle = Util.FindChildRecursively(transform, "LblAskFriendsTitle#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblTitle, LabelID, 15.0f);
        
        // Create items
        float YOffset       = 90.0f;                // Height of a panel
        float XPosition     = 270.0f;
        // Despite its name, Z is used as each panel's local y position: 166 for the first, then
        // 76, -14, and so on. ZOffset is the x position.
        float Z             = 166.0f;               // Panels z value! Very important to they stay in the middle of the scroll are mask
        float ZOffset       = 0.0f;
        int i               = 1;

        // Scroll length starts at minus four panel heights (-360) and grows by 90 per panel, the
        // invite panel included. Three friends plus the invite panel give -360 + 4 × 90 = 0; five
        // friends plus the invite panel give 180.
        FriendsToAskQueueScrollableArea.ContentLength = -4.0f * YOffset;

        // When a friend has no last name, PlayerLastName stays empty, so the label shows the first
        // name followed by a trailing space.
        foreach (KeyValuePair<string, string> kvp in gameData.PlayersFirstNames)
        {
            string UID = kvp.Key;
            string PlayerFirstName = kvp.Value;
            string PlayerLastName = string.Empty;

            // Don't ask for fers to myself
            if (UID != gameData.player_uid)
            {
               
                // If a request already exists, don't show it
                if (gameData.RequestExists(gameData.player_uid, UID, RequestType, string.Empty))
                {
                    continue;
                }


                if (gameData.PlayersLastNames.ContainsKey(UID))
                {
                    PlayerLastName = gameData.PlayersLastNames[UID];
                }

                // Create "Ask Panel"
                GameObject PnlTopFriends = Instantiate(PnlFriendToAsk, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
                // The panel is parented before localPosition and localScale are set, so both
                // values are relative to the queue container.
                PnlTopFriends.transform.parent = FriendsToAskQueue.transform;
                PnlTopFriends.transform.localPosition = new Vector3(ZOffset, Z, 0.0f);
                PnlTopFriends.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                // This component is the only link from a panel back to its friend and request
                // type; ButtonAskCheckedFriends reads FriendUID and Type from it.
                RequestData requestData = PnlTopFriends.AddComponent<RequestData>();
                requestData.PlayerUID = gameData.player_uid;
                requestData.FriendUID = UID;
                requestData.Type = RequestType;

                // position for the next XPanel
                Z -= YOffset;
                FriendsToAskQueueScrollableArea.ContentLength += YOffset;

                // Change some props
                EasyFontTextMesh LblName = PnlTopFriends.transform.FindChild("LblName#").gameObject.GetComponent<EasyFontTextMesh>();
                GameObject FriendFrame = PnlTopFriends.transform.FindChild("FriendFrame#").gameObject;
                
                LblName.Text = PlayerFirstName + " " + PlayerLastName;
                // This is the default in case the player doesn't have any pictures
                tk2dSprite SprDefaultPicture = FriendFrame.transform.FindChild("DefaultPicture#").gameObject.GetComponent<tk2dSprite>();
                // This is the gfx with the default picture dependant from the language of the player
                SprDefaultPicture.SetSprite(gameData.GetPlayerDefaultPictureName( UID));
                // This is the default player pict
                GameObject SprPicture = gameData.CreatePlayerSprite(FriendFrame,  UID, new Vector3(3.0f, -53.3f, 0.1f), new Vector3(0.79f, 0.79f, 1.0f));
            }
        }

        // Create "Invite Panel"
        GameObject PnlInviteFriends = Instantiate(this.PnlInviteFriends, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
        // Placed at the Z left after the last friend, so it sits directly below the list. With no
        // friends shown it takes the first slot at 166.
        PnlInviteFriends.transform.parent = FriendsToAskQueue.transform;
        PnlInviteFriends.transform.localPosition = new Vector3(0.0f, Z, 0.0f);
        PnlInviteFriends.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        // Create buttons
        tk2dUIItem BtnInviteFriendsInstance = PnlInviteFriends.transform.FindChild("ButtonInvite").GetComponent<tk2dUIItem>();
        // The button reaches this class by message name, so the private ButtonInviteFriends must
        // keep exactly that name.
        BtnInviteFriendsInstance.sendMessageTarget = this.gameObject;
        BtnInviteFriendsInstance.SendMessageOnClickMethodName = "ButtonInviteFriends";

        EasyFontTextMesh LblInviteMoreFriends = Util.FindChildRecursively(PnlInviteFriends.transform, "LblInviteMoreFriends#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblInviteMoreFriends, 121, 28.0f);

        // position for the next XPanel
        Z -= YOffset;
        FriendsToAskQueueScrollableArea.ContentLength += YOffset;

    }
    
    /// <summary>
    /// Uses the same layout as PopulateFriendsToAskQueue but lists the keys of
    /// gameData.StuckedFriends and looks names up with GetPlayerFirstName. It always uses request
    /// type 7 and adds no invite panel. With three friends the scroll length ends at -360 + 3 × 90
    /// = -90.
    /// </summary>
    private void PopulateFriendsToHelpQueue(int LabelID) {
        Util.WriteLog("PopulateFriendsToHelpQueue()");

        FriendsToAskQueue = GameObject.Find("FriendsToAskQueue");
        FriendsToAskQueueScrollableArea = GameObject.Find("FriendsToAskQueueScrollableArea").GetComponent("tk2dUIScrollableArea") as tk2dUIScrollableArea;
        GameData gameData = GameData.getSingleton();

        gameData.ListRequests ();

        // Remove children
        foreach (Transform child in FriendsToAskQueue.transform) {
            Destroy(child.gameObject);
        }

        // Set sice label
        EasyFontTextMesh LblTitle = Util.FindChildRecursively(transform, "LblAskFriendsTitle#").GetComponent<EasyFontTextMesh>();
        Texts.useLocalisedStringInEasyFontTextMesh(LblTitle, LabelID, 15.0f);
        
        // Create items
        float YOffset       = 90.0f;                // Height of a panel
        float XPosition     = 270.0f;
        float Z             = 166.0f;               // Panels z value! Very important to they stay in the middle of the scroll are mask
        float ZOffset       = 0.0f;
        int i               = 1;

        FriendsToAskQueueScrollableArea.ContentLength = -4.0f * YOffset;

        // ButtonAskCheckedFriends maps type 7 to SocialWrapper.sendExtraMoves.
        int RequestType = 7;

        foreach (var v in gameData.StuckedFriends)
        {
            string UID = v.Key;
            string PlayerFirstName = gameData.GetPlayerFirstName(UID); 
            string PlayerLastName = string.Empty;

            // Don't ask for fers to myself
            if (UID != gameData.player_uid)
            {
                // If a request already exists, don't show it
                if (gameData.RequestExists(gameData.player_uid, UID, RequestType, string.Empty))
                {
                    continue;
                }
                if (gameData.PlayersLastNames.ContainsKey(UID))
                {
                    PlayerLastName = gameData.PlayersLastNames[UID];
                }

                // Create "Ask Panel"
                GameObject PnlTopFriends = Instantiate(PnlFriendToAsk, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
                PnlTopFriends.transform.parent = FriendsToAskQueue.transform;
                PnlTopFriends.transform.localPosition = new Vector3(ZOffset, Z, 0.0f);
                PnlTopFriends.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                RequestData requestData = PnlTopFriends.AddComponent<RequestData>();
                requestData.PlayerUID = gameData.player_uid;
                requestData.FriendUID = UID;
                requestData.Type = RequestType;

                // position for the next XPanel
                Z -= YOffset;
                FriendsToAskQueueScrollableArea.ContentLength += YOffset;

                // Change some props
                EasyFontTextMesh LblName = PnlTopFriends.transform.FindChild("LblName#").gameObject.GetComponent<EasyFontTextMesh>();
                GameObject FriendFrame = PnlTopFriends.transform.FindChild("FriendFrame#").gameObject;

                LblName.Text = PlayerFirstName + " " + PlayerLastName;
                tk2dSprite SprDefaultPicture = FriendFrame.transform.FindChild("DefaultPicture#").gameObject.GetComponent<tk2dSprite>();
                SprDefaultPicture.SetSprite(gameData.GetPlayerDefaultPictureName(UID));
                // This is the default player pict
                GameObject SprPicture = gameData.CreatePlayerSprite(FriendFrame,  UID, new Vector3(3.0f, -53.3f, 0.1f), new Vector3(0.79f, 0.79f, 1.0f));
            }
        }


        // LblAskFriends# was already set by SetLocalisedLabels during Show; in this mode its text
        // is replaced.
        EasyFontTextMesh LblAskMoreFriends = Util.FindChildRecursively(transform, "LblAskFriends#").GetComponent<EasyFontTextMesh>();
        Util.SetEasyFontText(LblAskMoreFriends, Texts.getText(76), 26.0f, 70.0f);
    }

	/// <summary>
	/// Called by name from the invite panel's button. Each scene controller that is found gets
	/// InviteMoreFriends, so if both exist, both are called.
	/// </summary>
	void ButtonInviteFriends() {
		// Invite Friends from the Map
		SceneControllerMap sceneControllerMap = (SceneControllerMap)FindObjectOfType(typeof(SceneControllerMap));
		if (sceneControllerMap != null) {
			sceneControllerMap.InviteMoreFriends ();
		}

		// Invite firend from the ingame scene to help you
		SceneControllerGame sceneControllerGame = (SceneControllerGame)FindObjectOfType(typeof(SceneControllerGame));
		if (sceneControllerGame != null) {
			sceneControllerGame.InviteMoreFriends ();
		}
	}

    /// <summary>
    /// Copies the master checkbox state onto each panel's CheckboxControl. Children without one,
    /// such as the invite panel, are skipped by the null check.
    /// </summary>
    public void ButtonCheckAllFriendsToAsk() {
        Audio.PlaySoundClip("SoundClick");
        
        // get pressed state
        bool CheckBoxState = GameObject.Find("CBCheckAllFriendsToAsk").GetComponent<tk2dUIToggleControl>().IsOn;

        // cycle through all panels
        foreach (Transform child in FriendsToAskQueue.transform) {
            GameObject GoParent = child.gameObject;
            
            // Find checkboxes
            Transform cbToAskTransform = GoParent.transform.FindChild("CheckboxControl");
            if(cbToAskTransform != null) {
                tk2dUIToggleControl cbToAsk = cbToAskTransform.GetComponent<tk2dUIToggleControl>();
                
                // Set checkbox state accordingly to the master checbox
                cbToAsk.IsOn = CheckBoxState;
            }
        }
    }

    /// <summary>
    /// Collects the FriendUID of every checked panel. RequestType is read from those panels, which
    /// all share one type within a single populate call, and then picks the send call. With nothing
    /// checked it stays 0, and none of the three calls runs.
    /// </summary>
    public void ButtonAskCheckedFriends() {
		Util.WriteLog ("ButtonAskCheckedFriends()");

        GameData gameData = GameData.getSingleton();

		Audio.PlaySoundClip ("SoundClick");

        List<string> listFriendToAskFB = new List<string>();

        int RequestType = 0;

        // Cycle throught all the child of FriendsFrmae
        foreach (Transform child in FriendsToAskQueue.transform) {
            GameObject GoFriendFrame = child.gameObject;

            // If there is checkbox then this is the friend frame, not the more friend frame

            Transform cbToAsk = GoFriendFrame.transform.FindChild("CheckboxControl");
            if(cbToAsk != null) {
                if(cbToAsk.GetComponent<tk2dUIToggleControl>().IsOn) {
                    // Get UID from friend
                    RequestData requestData = GoFriendFrame.GetComponent<RequestData>();
                    RequestType = requestData.Type;

                    listFriendToAskFB.Add(requestData.FriendUID);
                }
            }
        }

        string[] idsFriendToAskFB = listFriendToAskFB.ToArray();

		string[] requestUIDs = gameData.GetRequestOfTypeUIDs (RequestType, string.Empty);

        if (RequestType == 2) {
            SocialWrapper.getSingleton().askLife(idsFriendToAskFB);
        }
        if (RequestType == 4) {
            SocialWrapper.getSingleton().askEpisodeUnlock(idsFriendToAskFB);
        }
		if (RequestType == 7) {
			SocialWrapper.getSingleton().sendExtraMoves(idsFriendToAskFB);
		}

		// Analytics receives the type and the number of friends asked before the requests are
		// recorded locally.
		Analytics.getSingleton().LogShareIntent(RequestType, idsFriendToAskFB.Length);
        OnRequestsSent(idsFriendToAskFB, RequestType);
    }    

	/// <summary>
	/// Records one request per friend UID in GameData, using the same player UID, type and empty
	/// last argument that the populate methods pass to RequestExists. Synchronize runs once after
	/// all requests are recorded, and then the window hides.
	/// </summary>
	void OnRequestsSent(string[] data, int RequestType) {
		Util.WriteLog ("WinAskFriends.OnHelpSent() : " + data.ToString() + ", " + data.Length);

        GameData gameData = GameData.getSingleton();
		if (data != null) {
			foreach (string requestUid in data) {
				gameData.SendRequest(gameData.player_uid, requestUid, RequestType, string.Empty);
			}
		}

		gameData.Synchronize ();

		Hide ();
	}
}
