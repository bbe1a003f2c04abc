/*
 * Builds a scrollable list of requests that other players have sent, one row per supported
 * request, from GameData.PlayerRequests. Each row gets a RequestData component with the request's
 * PlayerUID, FriendUID and Type, so the button handlers read from the rows and never index the
 * source list. Show must run first, because it resolves BtnMessages, MessagesQueue and the scroll
 * area that every later method uses. Accepting walks the checked rows twice: once to grant rewards
 * and batch the outgoing sends, then in OnRequestsSent to reply, disable each request,
 * synchronise, hide the window and refresh the messages button.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class WinMessagesController : WinControllerBase
{
    /// <summary>
    /// These three fields are filled by GameObject.Find in Show and stay null until Show has run.
    /// </summary>
    private GameObject BtnMessages;
    private GameObject MessagesQueue;
    private tk2dUIScrollableArea MessagesQueueScrollableArea;

	/// <summary>
	/// Row prefab. It must contain children named LblName#, LblText#, SprIcon#, MessageFrame# (with
	/// DefaultPicture#) and CheckboxControl#, which are looked up by name when rows are built and
	/// when the buttons are handled.
	/// </summary>
	public GameObject PnlMessage;

	public WinMessagesController()
	{
		
	}
	
    public void Show(tk2dUIMyBaseController _WindowsController)
    {
		Audio.PlaySoundClip ("SoundClick");
		
		this.WindowsController = _WindowsController;
        this.WindowsController.AnimateShowWindow(this.transform, 35f, 0.3f, 800f);

        SetLocalisedLabels();

        this.ShowAnimated = true;

        // Resolved before PopulateMessagesQueue because that method clears and fills MessagesQueue
        // and resizes its scroll area.
        this.BtnMessages = GameObject.Find("BtnMessages#");
        this.MessagesQueue = GameObject.Find("MessagesQueue#");
        this.MessagesQueueScrollableArea = GameObject.Find("MessagesQueueScrollableArea#").GetComponent("tk2dUIScrollableArea") as tk2dUIScrollableArea;

        GameObject.Find("DogWithEnvelope#").GetComponent<PopOutCharacter>().Show(this.transform, -61f, -5f);

        PopulateMessagesQueue();

        Analytics.getSingleton().LogShareViewNotifications();
    }

    private void SetLocalisedLabels()
    {
        EasyFontTextMesh LblMessagesTitle = Util.FindChildRecursively(this.transform, "LblMessagesTitle#").GetComponent<EasyFontTextMesh>();
        EasyFontTextMesh LblAcceptMessages = Util.FindChildRecursively(this.transform, "LblAcceptMessages#").GetComponent<EasyFontTextMesh>();
        EasyFontTextMesh LblCheckAllMessages = Util.FindChildRecursively(this.transform, "LblCheckAllMessages#").GetComponent<EasyFontTextMesh>();

        Texts.useLocalisedStringInEasyFontTextMesh(LblMessagesTitle, 53, 18, 0);
        Util.SetEasyFontText(LblAcceptMessages, Texts.getText(18), 30, 70);
        Util.SetEasyFontText(LblCheckAllMessages, Texts.getText(17), 26, 55);
    }

	/// <summary>
	/// Rebuilds the list from scratch on each Show. Old rows are destroyed first so that showing
	/// the window again does not stack duplicate rows.
	/// </summary>
	private void PopulateMessagesQueue()
	{
        foreach (Transform child in this.MessagesQueue.transform)
		{
			// Object.Destroy is deferred to the end of the frame, so the old children are not
			// removed from the transform while this loop iterates it.
			UnityEngine.Object.Destroy(child.gameObject);
		}

        GameData gameData = GameData.getSingleton();
        
        float RowHeight = 90f;
        float RowWidth = 270f;
        float StartY = 166f;
        float StartX = 0f;
        int Identificator = 1;

        // The content length starts at -4 rows and grows by one row height per added row. With
        // 90-unit rows, 4 rows give 0 and 6 rows give 180, so the area only gets scrollable length
        // beyond four rows.
        this.MessagesQueueScrollableArea.ContentLength = -4f * RowHeight;
        for (int i = 0; i < gameData.PlayerRequests.Count; i++)
        {
            RequestData sourceItem = (gameData.PlayerRequests[i]) as RequestData;

            // Requests of type 6 and 5 are dropped here, before the supported-type check.
            if (sourceItem.Type == 6)
                continue;

            if (sourceItem.Type == 5)
                continue;

            // Requests whose PlayerUID is the local player's own id are not listed.
            if (sourceItem.PlayerUID == gameData.player_uid)
                continue;

           if (!SupportedRequestType(sourceItem.Type))
                continue;

            // The new row is created at the origin and then reparented. Assigning the parent keeps
            // world coordinates, so local position and scale are set afterwards to place the row
            // in the column at StartX, StartY and to undo any scale inherited from the parent.
            GameObject newRowItem = Instantiate(this.PnlMessage, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
            newRowItem.transform.parent = this.MessagesQueue.transform;
            newRowItem.transform.localPosition = new Vector3(StartX, StartY, 0f);
            newRowItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            // Copies the request's identity onto the row itself, and the accept and check-all
            // handlers find it there later with GetComponent.
            RequestData newRowItemPlayerData = newRowItem.AddComponent<RequestData>();
            newRowItemPlayerData.PlayerUID = sourceItem.PlayerUID;
            newRowItemPlayerData.FriendUID = sourceItem.FriendUID;
            newRowItemPlayerData.Type = sourceItem.Type;

            // Rows step down from y 166 by 90 each, so the third row sits at -14.
            StartY -= RowHeight;
            this.MessagesQueueScrollableArea.ContentLength += RowHeight;

            // A missing first or last name stays empty, so the combined name can be a lone space
            // or have a trailing space before it is shortened to 15 characters.
            string PlayerFirstName = string.Empty;
            string PlayerLastName = string.Empty;
            if (gameData.PlayersFirstNames.ContainsKey(sourceItem.PlayerUID))
                PlayerFirstName = gameData.PlayersFirstNames[sourceItem.PlayerUID];
            if (gameData.PlayersLastNames.ContainsKey(sourceItem.PlayerUID))
                PlayerLastName = gameData.PlayersLastNames[sourceItem.PlayerUID];

            EasyFontTextMesh LblName = newRowItem.transform.FindChild("LblName#").gameObject.GetComponent<EasyFontTextMesh>();
            LblName.Text = Texts.getShortenedText(PlayerFirstName + " " + PlayerLastName, 15);
            EasyFontTextMesh LblText = newRowItem.transform.FindChild("LblText#").gameObject.GetComponent<EasyFontTextMesh>();
            tk2dSprite sprMessageIcon = newRowItem.transform.FindChild("SprIcon#").gameObject.GetComponent<tk2dSprite>();

            int maxCharPerLineSmall = 25;
            // The request type chooses both the localised message text id and the icon sprite for
            // the row.
            switch (sourceItem.Type)
            {
                case 2:
                    Texts.useLocalisedStringInEasyFontTextMesh(LblText, 210, 15, maxCharPerLineSmall);
                    sprMessageIcon.SetSprite("SprMsgAskLife");
                    break;
                case 3:
                    Texts.useLocalisedStringInEasyFontTextMesh(LblText, 211, 15, maxCharPerLineSmall);
                    sprMessageIcon.SetSprite("SprMsgLife");
                    break;
                case 4:
                    Texts.useLocalisedStringInEasyFontTextMesh(LblText, 212, 15, maxCharPerLineSmall);
                    sprMessageIcon.SetSprite("SprMsgAskUnlock");
                    break;
                case 5:
                    Texts.useLocalisedStringInEasyFontTextMesh(LblText, 213, 15, maxCharPerLineSmall);
                    sprMessageIcon.SetSprite("icon-msg-unlock");
                    break;
                case 7:
                    Texts.useLocalisedStringInEasyFontTextMesh(LblText, 214, 15, maxCharPerLineSmall);
                    sprMessageIcon.SetSprite("SprSendExtraMoves");
                    break;
            }

            GameObject messageFrame = newRowItem.transform.FindChild("MessageFrame#").gameObject;
            tk2dSprite messageFrameBorder = messageFrame.transform.FindChild("DefaultPicture#").gameObject.GetComponent<tk2dSprite>();
            // The frame first gets the player's default picture sprite, then CreatePlayerSprite
            // places the player's own picture inside the frame at a fixed offset and scale.
            messageFrameBorder.SetSprite(gameData.GetPlayerDefaultPictureName(sourceItem.PlayerUID));
            GameObject newPlayerSprite = gameData.CreatePlayerSprite(messageFrame, sourceItem.PlayerUID, new Vector3(3f, -53.3f, 0.1f), new Vector3(0.79f, 0.79f, 1));
        }
	}

    /// <summary>
    /// Returns true only for types 2, 3, 4, 5 and 7, the types that have a case in the row switch.
    /// </summary>
    private bool SupportedRequestType(int Type)
    {
        switch (Type)
        {
            case 2:
            case 3:
            case 4:
            case 5:
            case 7:
                return true;
        }

        return false;
    }

	/// <summary>
	/// Closes the window and reports the key as handled.
	/// </summary>
	public override bool HandleBackKey()
	{
        Hide();
		
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip ("SoundClick");
		
        // The pop-out character shown in Show is hidden before the window animates out.
        GameObject.Find("DogWithEnvelope#").GetComponent<PopOutCharacter>().Hide();
        this.WindowsController.AnimateHideWindow(this.transform, 0.3f);
		
       this.ShowAnimated = false;
	}

    /// <summary>
    /// Reads the master toggle after it has flipped and copies that state to every row's checkbox.
    /// </summary>
    public void ButtonCheckAllMessages()
    {
        bool IsOn = GameObject.Find("CBCheckAllMessages#").GetComponent<tk2dUIToggleControl>().IsOn;

        foreach (Transform child in this.MessagesQueue.transform)
        {
            GameObject messageQueueElement = child.gameObject;
            tk2dUIToggleControl articleCheckBox = messageQueueElement.transform.FindChild("CheckboxControl#").GetComponent<tk2dUIToggleControl>();
            articleCheckBox.IsOn = IsOn;
        }
    }

    /// <summary>
    /// For each checked row, type 2 queues the sender for a life, type 4 queues them for an episode
    /// unlock, type 3 adds one life at once, and type 7 adds one Compass item at once. The queued
    /// ids then go out in at most one sendLife call and one sendEpisodeUnlock call, each made only
    /// when its list is not empty.
    /// </summary>
    public void ButtonAcceptAllMessages()
    {
        List<string> listOfRequestsToSend = new List<string>();
        List<string> listOfEpisodeUnlocksToSend = new List<string>();
        bool atLeastOneRequestSent = false;

        foreach (Transform child in this.MessagesQueue.transform)
        {
            GameObject messageQueueElement = child.gameObject;
            tk2dUIToggleControl articleCheckBox = messageQueueElement.transform.FindChild("CheckboxControl#").GetComponent<tk2dUIToggleControl>();

            if (articleCheckBox.IsOn)
            {
                atLeastOneRequestSent = true;
                RequestData requestData = messageQueueElement.GetComponent<RequestData>();
                if (requestData.Type == 2)
                {
                    listOfRequestsToSend.Add(requestData.PlayerUID);
                }
                if (requestData.Type == 4)
                {
                    listOfEpisodeUnlocksToSend.Add(requestData.PlayerUID);
                }
                if (requestData.Type == 3)
                {
                    GameData.getSingleton().IncreaseLives(1);
                }
                if (requestData.Type == 7)
                {
                    GameData.getSingleton().UpdateInventoryItemCount(GameData.inventoryItemTypes.Compass, 1);
                }
            }
        }

        if (listOfRequestsToSend.Count > 0)
        {
            string[] listLifeRequests = listOfRequestsToSend.ToArray();
            SocialWrapper.getSingleton().sendLife(listLifeRequests);
        }
        if (listOfEpisodeUnlocksToSend.Count > 0)
        {
            string[] listEpisodeUnlocks = listOfEpisodeUnlocksToSend.ToArray();
            SocialWrapper.getSingleton().sendEpisodeUnlock(listEpisodeUnlocks);
        }

        // OnRequestsSent runs directly here with null, whenever any row was checked, including
        // rows of type 3 or 7 that queued no send.
        if (atLeastOneRequestSent)
        {
            OnRequestsSent(null);
        }


    }

    /// <summary>
    /// Walks the rows again using the same checkbox state. A type 2 row adds 1 to the first
    /// achievement, sends a type 3 request back to the sender and logs the reply. A type 4 row
    /// sends a type 5 request back. The data argument is not read.
    /// </summary>
    private void OnRequestsSent(string[] data)
    {
        GameData gameData = GameData.getSingleton();

        int countTargetCelebrationAnswered = 0;
        int countUnlockEpisodeAnswered = 0;

        foreach (Transform child in this.MessagesQueue.transform)
        {
            GameObject messageQueueElement = child.gameObject;
            tk2dUIToggleControl articleCheckBox = messageQueueElement.transform.FindChild("CheckboxControl#").GetComponent<tk2dUIToggleControl>();

            if (articleCheckBox.IsOn)
            {
                RequestData requestData = messageQueueElement.GetComponent<RequestData>();
                if (requestData.Type == 2)
                {
                    AchievementsData.getSingleton().incrementAtchievement(AchievementsData.getSingleton().getAtchievementsID(0), 1);
                    gameData.SendRequest(gameData.player_uid, requestData.PlayerUID, 3, string.Empty);
                    Analytics.getSingleton().LogShareResponded(2, requestData.PlayerUID);
                    countTargetCelebrationAnswered++;
                }
                if (requestData.Type == 4)
                {
                    gameData.SendRequest(gameData.player_uid, requestData.PlayerUID, 5, string.Empty);
                    Analytics.getSingleton().LogShareResponded(4, requestData.PlayerUID);
                    countUnlockEpisodeAnswered++;
                }

                // Every checked row is disabled, whatever its type, so rewards from type 3 and
                // type 7 rows are not granted again on the next Show.
                gameData.DisableRequest(requestData.PlayerUID, requestData.FriendUID, requestData.Type, string.Empty);
            }
        }

        // Synchronize runs once, after all replies and disables for the batch have been recorded.
        gameData.Synchronize();

        Hide();

        // The messages button stays visible only while GameData still reports pending requests.
        this.BtnMessages.SetActive(gameData.PlayerGotRequests());
    }
}
