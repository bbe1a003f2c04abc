/*
 * Signs the player in with Facebook, turns the signed-in account into the game's current player,
 * and reports the outcome through the static callbacks. Login chains three asynchronous steps
 * (sign in, read /me, read /me/friends), and LoginStepFailed guards each one. The /me answer waits
 * in N_Me until the friends step writes both answers into GameData. That step then starts a full
 * sync and subscribes to GameData's sync events, and only the end of that sync raises
 * LoggedInCallback or LoginFailedCallback. The class also sends app requests and Open Graph
 * stories, each skipped while nobody is signed in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class SocialWrapper : MonoBehaviour {

	public delegate void CallbackFunctionVoid();

	public static CallbackFunctionVoid LoggedInCallback;
	public static CallbackFunctionVoid LoginFailedCallback;
	public static CallbackFunctionVoid LoggedOutCallback;

	private const string OpenGraphNamespace = "popvoyage";

	private static SocialWrapper pSingleton = null;

	private JSONNode N_Me;

	#region getSingleton
	/// <summary>
	/// Creates the component lazily on the first call; DontDestroyOnLoad keeps that same instance,
	/// and the Facebook callbacks aimed at it, across scene loads.
	/// </summary>
	public static SocialWrapper getSingleton()
	{
		if (pSingleton == null) {
			GameObject GOSocialWrapper = new GameObject("SocialWrapper");
			DontDestroyOnLoad(GOSocialWrapper);
			pSingleton = GOSocialWrapper.AddComponent<SocialWrapper>();
		}
		return pSingleton;
	}
	#endregion

	#region IsLoggedIn
	public bool IsLoggedIn()
	{
		return FB.IsLoggedIn;
	}
	#endregion

	#region Login
	public void Login()
	{
		Util.WriteLog("SocialWrapper.Login()");
		FB.Login("public_profile,user_friends", OnLogin);
	}

	private void OnLogin(FBResult result)
	{
		if (LoginStepFailed(result, "OnLogin")) {
			return;
		}
		FB.API("/me?fields=id,first_name,last_name", Facebook.HttpMethod.GET, OnMe);
	}

	private void OnMe(FBResult result)
	{
		if (LoginStepFailed(result, "OnMe")) {
			return;
		}
		// Kept in a field because OnFriends needs it after the second Graph call has answered.
		N_Me = JSONNode.Parse(result.Text);
		FB.API("/me/friends?fields=id,first_name,last_name,installed", Facebook.HttpMethod.GET, OnFriends);
	}

	private void OnFriends(FBResult result)
	{
		if (LoginStepFailed(result, "OnFriends")) {
			return;
		}
		GameData pGameData = GameData.getSingleton();

		// Must run before player_uid is overwritten below, because that field is the only key to
		// the old entry.
		pGameData.PlayersFirstNames.Remove(pGameData.player_uid);				// the previous player's entry
		pGameData.player_uid_prev = pGameData.player_uid;
		pGameData.player_uid = (string) N_Me["id"];
		pGameData.player_first_name = (string) N_Me["first_name"];
		AddPlayer(pGameData, N_Me);
		Util.WriteLog("SocialWrapper.OnFriends() : " + pGameData.player_uid_prev + " -> " + pGameData.player_uid);

		// friends who play are shown with their scores, the others can be invited
		JSONNode N_Friends = JSONNode.Parse(result.Text)["data"];
		// Installed friends get name entries like the player's own; a friend who doesn't play goes
		// only into FriendsNames, as first and last name joined by one space, keyed by id.
		for (int i = 0; i < N_Friends.Count; i++) {
			if (N_Friends[i]["installed"].AsBool) {
				AddPlayer(pGameData, N_Friends[i]);
			} else {
				pGameData.FriendsNames[(string) N_Friends[i]["id"]] = (string) N_Friends[i]["first_name"] + " " + (string) N_Friends[i]["last_name"];
			}
		}

		// the guest's scores go to the server under the new uid, then become the player's, with the guest's gold
		pGameData.SynchronizeUnconnectedPlayerProgress();
		pGameData.ResetUnconnectedPlayerProgress();
		pGameData.SetPlayerFirstSync();
		pGameData.LoadPlayersPictures();

		// The handlers are removed before they are added, so each stays subscribed once even when
		// a login repeats before its sync has ended.
		pGameData.FullSynchronization(true);
		StopWaitingForFirstSync();
		GameData.EventSyncSuccess += OnFirstSync;
		GameData.EventSyncFailure += OnFirstSyncFailed;
	}

	/// <summary>
	/// last_name is optional; when it is absent, any earlier PlayersLastNames entry for that uid
	/// stays as it was.
	/// </summary>
	private void AddPlayer(GameData pGameData, JSONNode N_Player)
	{
		string UID = (string) N_Player["id"];
		pGameData.PlayersFirstNames[UID] = (string) N_Player["first_name"];
		if (N_Player["last_name"] != null) {
			pGameData.PlayersLastNames[UID] = (string) N_Player["last_name"];
		}
	}

	private void OnFirstSync(string data)
	{
		// a sync that was running before the login answers first; the login's own sync follows it
		if (GameData.getSingleton().IsSyncing()) {
			return;
		}
		// Unsubscribing before the callback means LoggedInCallback fires once per login.
		StopWaitingForFirstSync();
		Util.WriteLog("SocialWrapper.OnFirstSync()");
		if (LoggedInCallback != null) {
			LoggedInCallback();
		}
	}

	/// <summary>
	/// The login counts as failed even though Facebook still reports the player as signed in.
	/// </summary>
	private void OnFirstSyncFailed(string data)
	{
		StopWaitingForFirstSync();
		LoginFailed();
	}

	private void StopWaitingForFirstSync()
	{
		GameData.EventSyncSuccess -= OnFirstSync;
		GameData.EventSyncFailure -= OnFirstSyncFailed;
	}

	/// <summary>
	/// A step fails on a Facebook error or when the session is no longer signed in, even with no
	/// error text; LoginFailedCallback then runs and the chain stops.
	/// </summary>
	private bool LoginStepFailed(FBResult result, string Step)
	{
		if (result.Error == null && FB.IsLoggedIn) {
			return false;
		}
		Util.WriteLog("SocialWrapper." + Step + "() failed : " + result.Error);
		LoginFailed();
		return true;
	}

	private void LoginFailed()
	{
		if (LoginFailedCallback != null) {
			LoginFailedCallback();
		}
	}
	#endregion

	#region Logout
	// back to the guest: the game's data of the signed-in player go with him (his records stay on the server)
	public void Logout()
	{
		Util.WriteLog("SocialWrapper.Logout()");
		FB.Logout();
		GameData.getSingleton().Disconnect();
		if (LoggedOutCallback != null) {
			LoggedOutCallback();
		}
	}
	#endregion

	#region InviteFriends
	// Facebook's friend selector picks the friends; they get the invite (type 1)
	public void InviteFriends(string title, string message)
	{
		if (!FB.IsLoggedIn) {
			return;
		}
		// Without recipients, Facebook chooses; OnInvitesSent then records whom the invite
		// reached.
		FB.AppRequest(message, null, null, null, null, "1", title, OnInvitesSent);
	}

	/// <summary>
	/// Unlike the overload above, this one has no callback, so nothing is recorded in GameData; an
	/// empty to returns before any dialog.
	/// </summary>
	public void InviteFriends(string title, string message, string[] to, string[] exclude)
	{
		if (!FB.IsLoggedIn || to.Length == 0) {
			return;
		}
		FB.AppRequest(message, to, null, exclude, null, "1", title, null);
	}

	private void OnInvitesSent(FBResult result)
	{
		if (result.Error != null) {
			Util.WriteLog("SocialWrapper.OnInvitesSent() failed : " + result.Error);
			return;
		}
		GameData pGameData = GameData.getSingleton();
		// Each recipient listed in the answer's "to" array becomes a type-1 request from the
		// player, and the single Synchronize then sends them all together.
		JSONNode N_To = JSONNode.Parse(result.Text)["to"];
		for (int i = 0; i < N_To.Count; i++) {
			pGameData.SendRequest(pGameData.player_uid, (string) N_To[i], 1);
		}
		pGameData.Synchronize();
	}
	#endregion

	#region Requests
	// The callers add these requests to GameData themselves, without waiting for Facebook.
	public void askLife(string[] friendUIDs)
	{
		SendFacebookRequest(friendUIDs, 2, 210);
	}

	public void sendLife(string[] friendUIDs)
	{
		SendFacebookRequest(friendUIDs, 3, 211);
	}

	public void askEpisodeUnlock(string[] friendUIDs)
	{
		SendFacebookRequest(friendUIDs, 4, 212);
	}

	public void sendEpisodeUnlock(string[] friendUIDs)
	{
		SendFacebookRequest(friendUIDs, 5, 213);
	}

	public void sendExtraMoves(string[] friendUIDs)
	{
		SendFacebookRequest(friendUIDs, 7, 214);
	}

	/// <summary>
	/// Type becomes the request's data string: sendLife, for example, sends "3" with the message of
	/// text 211. No answer is awaited.
	/// </summary>
	private void SendFacebookRequest(string[] friendUIDs, int Type, int TextID)
	{
		if (!FB.IsLoggedIn || friendUIDs.Length == 0) {
			return;
		}
		Util.WriteLog("SocialWrapper.SendFacebookRequest(" + Type + ") : " + string.Join(",", friendUIDs));
		FB.AppRequest(Texts.getText(TextID), friendUIDs, null, null, null, "" + Type, string.Empty, null);
	}
	#endregion

	#region Open Graph stories
	public void postOGS_completedLevel(int level)
	{
		PostStory("complete", "level", "" + level);
	}

	public void postOGS_usedBooster(int boosterID)
	{
		PostStory("use", "booster", "" + boosterID);
	}

	/// <summary>
	/// Posts one form field named after the object type to /me/popvoyage:&lt;Action&gt;;
	/// postOGS_completedLevel(12), for example, posts level=12 to /me/popvoyage:complete.
	/// </summary>
	private void PostStory(string Action, string ObjectType, string ObjectID)
	{
		if (!FB.IsLoggedIn) {
			return;
		}
		Dictionary<string, string> FormData = new Dictionary<string, string>();
		FormData[ObjectType] = ObjectID;
		FB.API("/me/" + OpenGraphNamespace + ":" + Action, Facebook.HttpMethod.POST, OnStoryPosted, FormData);
	}

	private void OnStoryPosted(FBResult result)
	{
		// A failure is only logged; no caller is told.
		if (result.Error != null) {
			Util.WriteLog("SocialWrapper.OnStoryPosted() failed : " + result.Error);
		}
	}
	#endregion
}
