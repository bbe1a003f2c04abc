/*
 * Shows a window of up to 49 of the player's friends, picked at random and laid out in two-column
 * rows with checkboxes, and sends an invite request to each checked friend. Show returns false
 * without opening when FB reports no login or GameData holds no friend names, so the caller can
 * skip the window. PopulateFriendsToInviteQueue builds the rows and caches the queue objects,
 * which both buttons later walk, so the buttons depend on Show having run. Friends placed in the
 * window are removed from GameData.FriendsNames, so each later Show draws only from those left.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class WinInviteFriendsController : WinControllerBase
{
	public GameObject PnlInviteFriends;
	public GameObject PnlFriendToAsk;
	public GameObject PnlFriendToInviteSmall;
	
	/// <summary>
	/// Set by PopulateFriendsToInviteQueue. Its children are the friend rows read by both button
	/// handlers.
	/// </summary>
	private GameObject FriendsToAskQueue;
	private tk2dUIScrollableArea FriendsToAskQueueScrollableArea;
	
	
	public bool Show( tk2dUIMyBaseController _WindowsController )
	{
		if( FB.IsLoggedIn == false )
			return false;
		
		if( GameData.getSingleton().FriendsNames.Count == 0  )
			return false;
		
		Audio.PlaySoundClip( "SoundClick" );
		
		WindowsController = _WindowsController;
		WindowsController.AnimateShowWindow( transform, 0f, 0.3f, 800f );
		SetLocalisedLabels();
		
		PopulateFriendsToInviteQueue( 46 );
		// Turning the master checkbox on and then applying it marks every new row as checked, so
		// inviting straight away targets all shown friends.
		GameObject.Find("CBCheckAllFriendsToInvite#").GetComponent<tk2dUIToggleControl>().IsOn = true;
		ButtonCheckAllFriendsToAsk();
		
		GameObject.Find("DogWithEnvelope#").GetComponent<PopOutCharacter>().Show( transform, -61f, -5f );
		return true;
	}
	
	// update localised labels in the windows
	void SetLocalisedLabels()
	{
		EasyFontTextMesh LblInviteFriendsTitle = Util.FindChildRecursively( transform, "LblInviteFriendsTitle#").GetComponent<EasyFontTextMesh>();
		Texts.useLocalisedStringInEasyFontTextMesh( LblInviteFriendsTitle, 130, 15f, 0 );
		
		EasyFontTextMesh LblInviteFriends = Util.FindChildRecursively( transform, "LblInviteFriends#").GetComponent<EasyFontTextMesh>();
		EasyFontTextMesh LblCheckAllFriends = Util.FindChildRecursively( transform, "LblCheckAllFriends#").GetComponent<EasyFontTextMesh>();		
		Util.SetEasyFontText( LblInviteFriends, Texts.getText( 75 ), 26f, 70f );
		Util.SetEasyFontText( LblCheckAllFriends, Texts.getText( 17 ), 26f, 55f );
	}
	
	public override bool HandleBackKey()
	{
		Hide();
		return true;
	}
	
	public void Hide()
	{
		Audio.PlaySoundClip( "SoundClick" );
		WindowsController.AnimateHideWindow( transform, 0.3f );
		GameObject.Find("DogWithEnvelope#").GetComponent<PopOutCharacter>().Hide();
	}
	
	void PopulateFriendsToInviteQueue( int LabelID )
	{
		Util.WriteLog("PopulateFriendsToInviteQueue()");
		FriendsToAskQueue = GameObject.Find("FriendsToInviteQueue#");
		FriendsToAskQueueScrollableArea = GameObject.Find("FriendsToInviteQueueScrollableArea#").GetComponent("tk2dUIScrollableArea") as tk2dUIScrollableArea;
		GameData Data = GameData.getSingleton();
		
		// destroy friendds from previous queues
		foreach( Transform T in FriendsToAskQueue.transform )
		{
			UnityEngine.Object.Destroy(T.gameObject);
		}
		
		// Content length starts six row heights below zero (-270), and each completed row adds 45.
		// For example, 49 friends complete 24 rows, giving 24*45-270 = 810.
		float ContentLength = -6f * 45f;
		
		// add friends to the invite friends window
		float FriendHeight = 45f;
		float FriendWidth = 195f;
		float YPos = 166f;
		float XPos = 0f;
		int NumberOfFriendsInTheInviteQueue = 1;
		
		FriendsToAskQueueScrollableArea.ContentLength = ContentLength;
		
		// set random friends to ask
		Dictionary<string, string> FriendsNamesToInvite = new Dictionary<string, string>();
		// Picks friends at random without repeats, because each chosen friend is removed from the
		// source dictionary. It stops at 49 or when the source runs out.
		while( Data.FriendsNames.Count > 0 && FriendsNamesToInvite.Count < 49 )
		{
			// The keys are copied afresh on each pass because Dictionary keys can't be indexed and
			// the dictionary shrinks every loop.
			string[] keys = new string[ Data.FriendsNames.Count ];
			Data.FriendsNames.Keys.CopyTo( keys , 0);
			
			int RandomIdx = UnityEngine.Random.Range( 0, Data.FriendsNames.Count );
			string FriendUID = keys[RandomIdx];
			string FriendName = Data.FriendsNames[ FriendUID ];
			FriendsNamesToInvite.Add( FriendUID, FriendName );
			
			Data.FriendsNames.Remove( FriendUID );
		}
		
		foreach( KeyValuePair<string, string> FriendToInvite in FriendsNamesToInvite )
		{
			string FriendUID = FriendToInvite.Key;
			string FriendName = FriendToInvite.Value;
			
			GameObject Block = Instantiate(PnlFriendToInviteSmall,
						     new Vector3(0f, 0f, 0f),
						     Quaternion.identity) as GameObject;
			
			Block.transform.parent = FriendsToAskQueue.transform;
			Block.transform.localPosition = new Vector3( XPos, YPos, 0f );
			Block.transform.localScale = new Vector3( 1f, 1f, 1f );
			// Tags the row with the friend's UID and type 1. ButtonInviteCheckedFriends reads
			// these back from the checked rows.
			RequestData RequestData_Scr = Block.AddComponent<RequestData>();
			RequestData_Scr.PlayerUID = Data.player_uid;
			RequestData_Scr.FriendUID = FriendUID;
			RequestData_Scr.Type = 1;
			
			// Each row holds two friends. An odd position moves X right by 195, and an even
			// position ends the row, resets X to 0 and moves Y down 45. For example, friend 1 sits
			// at (0,166), friend 2 at (195,166) and friend 3 at (0,121).
			if( NumberOfFriendsInTheInviteQueue % 2 == 0 )
			{
				YPos -= FriendHeight;
				XPos = 0f;
				
				FriendsToAskQueueScrollableArea.ContentLength += FriendHeight;
			}
			else
			{
				XPos += FriendWidth;
			}
			
			++NumberOfFriendsInTheInviteQueue;
			
			// set the friend's name
			EasyFontTextMesh LblName = Block.transform.FindChild("LblName#").gameObject.GetComponent<EasyFontTextMesh>();
			LblName.Text = Texts.getShortenedText( FriendName, 15 );
		}
	}
	
	/// <summary>
	/// Records, through GameData, one type-1 request from the player for each UID in data, then
	/// calls Synchronize and closes the window.
	/// </summary>
	void OnInvitesSent( string[] data )
	{
		Util.WriteLog("OnInvitesSent() : " + data.ToString() + ", " + data.Length);
		
		GameData Data = GameData.getSingleton();
		
		if( data != null )
		{
			for( int i = 0; i < data.Length; ++i )
			{
				string SelectedFriendUID = data[i];
				Data.SendRequest( Data.player_uid, SelectedFriendUID, 1, string.Empty );
			}
		}
		
		Data.Synchronize();
		
		Hide(); 
	}
	
	// toggles checkbox value for all friends
	public void ButtonCheckAllFriendsToAsk()
	{
		Audio.PlaySoundClip( "SoundClick" );
		
		// Every row copies the master checkbox state. Children without a CheckboxControl child are
		// skipped.
		bool SelectAll = GameObject.Find("CBCheckAllFriendsToInvite#").GetComponent<tk2dUIToggleControl>().IsOn;
		
		foreach( Transform T in FriendsToAskQueue.transform )
		{
			GameObject FriendToAsk = T.gameObject;
			Transform CBControl = FriendToAsk.transform.FindChild("CheckboxControl");
			if( CBControl != null )
			{
				tk2dUIToggleControl ToggleControl = CBControl.GetComponent<tk2dUIToggleControl>();
				ToggleControl.IsOn = SelectAll;
			}
		}
	}
	
	// invite all friends that are checked
	public void ButtonInviteCheckedFriends()
	{
		Util.WriteLog("ButtonInviteCheckedFriends()");
		
		GameData Data = GameData.getSingleton();
		
		Audio.PlaySoundClip( "SoundClick" );
		List<string> FriendsThatWereInvited = new List<string>();		
		// Stays 0 if nothing is checked. Otherwise it takes the Type of the last checked row,
		// which is 1 for every row built by PopulateFriendsToInviteQueue.
		int RequestType = 0;
		
		foreach( Transform T in FriendsToAskQueue.transform )
		{
			GameObject FriendToAsk = T.gameObject;
			Transform CBControl = FriendToAsk.transform.FindChild("CheckboxControl");
			if( CBControl != null )
			{
				tk2dUIToggleControl ToggleControl = CBControl.GetComponent<tk2dUIToggleControl>();
				if( ToggleControl.IsOn == true )
				{
					RequestData RequestData_Script = FriendToAsk.GetComponent<RequestData>();
					RequestType = RequestData_Script.Type;
					FriendsThatWereInvited.Add( RequestData_Script.FriendUID );
				}
			}
		}
		
		string[] FriendsUIDs = FriendsThatWereInvited.ToArray();
		
		// Passes the UIDs that GameData returns for this request type to InviteFriends, alongside
		// the checked friends' UIDs.
		string[] DirectRequestsUIDs = Data.GetRequestOfTypeUIDs( RequestType, string.Empty );
		SocialWrapper.getSingleton().InviteFriends( Texts.getText( 223 ), Texts.getText( 222 ), FriendsUIDs ,DirectRequestsUIDs );
		Analytics.getSingleton().LogShareIntent(RequestType, FriendsUIDs.Length);

		// dont wait for the response from Facebook, just set the requests as sent
		OnInvitesSent( FriendsUIDs );
	}
			
}
