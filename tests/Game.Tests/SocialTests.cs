using System.Linq;
using SimpleJSON;
using UnityEngine;
using Xunit;

// Sign-in and the friends: the map's Facebook button, the friends on the map and in the level window, asking friends
// for lives and unlocks, and the messages window. The Facebook stand-in signs in Alex (100001) with the friends Anna
// (100002), Ben (100003) and Clara (100004); the server's seed data holds their scores, a life request from Ben and a
// life gift from Anna.
public class SocialTests : GameTest
{
	// The map, signed in with its Facebook button.
	void SignIn()
	{
		Start();
		Run("click BtnPlay# ButtonPlay", "wait 2", "click BtnConnectFB# ButtonConnectFB", "wait 2");
	}

	// Back on the map from a level, as the game scene hands it over (a score above 0 is a won level).
	void BackFromLevel(int level, int score)
	{
		GameData.getSingleton().ActualLevel = level;
		GameData.getSingleton().ActualLevelMaxScore = score;
		LoadingScript.PrevLevelName = "SceneGame";
		LoadingScript.LevelName = "SceneMap";
		((LoadingScreen)Object.FindObjectOfType(typeof(LoadingScreen))).Show();
		Run("wait 3");
	}

	// The map's messages button is shown (GameObject.Find finds only active objects).
	static bool MessagesButtonShown()
	{
		return GameObject.Find("BtnMessages#") != null;
	}

	// The requests the server holds from one player, as "friend:type".
	static string[] SentBy(string uid)
	{
		JSONNode requests = Sync.Server["requests"];
		// The requests are a JSON array read by position. Disabled entries are left out, so
		// requests already accepted or removed are not counted.
		return Enumerable.Range(0, requests.Count).Select(i => requests[i])
			.Where(r => (string)r["player_uid"] == uid && !r["disabled"].AsBool)
			.Select(r => (string)r["friend_uid"] + ":" + r["type"].AsInt).ToArray();
	}

	[Fact]
	public void SigningInWithTheMapsButtonKeepsTheGuestsWonLevelAndPlacesTheFriendsOnTheirLevels()
	{
		Start();
		Run("click BtnPlay# ButtonPlay", "wait 2");
		// A guest's two-star win, made before any sign-in.
		int score = LevelData.GetScoreForStars(1, 2);
		BackFromLevel(1, score);
		// A guest has no messages button.
		Assert.False(MessagesButtonShown());

		string map = Run("click BtnConnectFB# ButtonConnectFB", "wait 2", "show");
		GameData data = GameData.getSingleton();
		Assert.Equal("100001", data.player_uid);
		Assert.Contains("level: 2\n", map);
		Assert.Equal(score, data.GetLevelScore(1, "100001"));
		// The guest's score is uploaded under the new uid.
		Assert.Equal(score, Sync.Server["players"]["100001"]["scores"]["1"].AsInt);
		// Ben, Anna and Clara stand on the highest levels they played
		Assert.Equal(new[] { 3, 8, 12 }, Host.Live<FriendPopOut>()
			.Select(f => f.transform.parent.parent.GetComponent<WayPointAttribs>().TotalLevel).OrderBy(l => l));
		Assert.True(MessagesButtonShown());
	}

	[Fact]
	public void ARefusedSignInShowsTheConnectionErrorAndRetrySignsIn()
	{
		Start();
		Run("click BtnPlay# ButtonPlay", "wait 2");
		FB.RefuseLogin = true;
		string refused = Run("click BtnConnectFB# ButtonConnectFB", "show");
		Assert.Contains("windows: WinConnectionError#\n", refused);
		Assert.Contains("LblConnectionRetry#: " + Texts.getText(13) + "\n", refused);
		// The guest's uid stays after the refusal.
		Assert.Equal("1979", GameData.getSingleton().player_uid);

		// The first retry is still refused, because RefuseLogin is still set.
		Assert.Contains("windows: WinConnectionError#\n", Run("click BtnConnectionRetry", "show"));
		FB.RefuseLogin = false;
		Run("click BtnConnectionRetry", "wait 2");
		Assert.Equal("100001", GameData.getSingleton().player_uid);
		Assert.Equal(3, Host.Live<FriendPopOut>().Count());
	}

	[Fact]
	public void TheLevelWindowListsTheFriendsScoresFromTheServer()
	{
		SignIn();
		string level = Run("click PointActive#", "click BtnDialogContinue#", "show");
		Assert.Contains("windows: WinLevel#, WinLevelPlayers#\n", level);
		// The friends are listed by score, highest first.
		Assert.Contains("LblPlayer: 1. Clara\nLblScore:  5 600\nLblPlayer: 2. Anna\nLblScore:  4 200\nLblPlayer: 3. Ben\nLblScore:  3 100\n", level);
	}

	// Ben's box is unticked after "select all": only Anna and Clara are asked, and the window offers only Ben again.
	[Fact]
	public void AskingFriendsForLivesSendsTheRequestToTheCheckedFriendsOnly()
	{
		SignIn();
		// One level is lost first, so the player asks while short of lives.
		GameData.getSingleton().LevelFailed(1);
		Run("click BtnLives# ShowLivesWindow", "click BtnAskFriendsForLives# ShowAskFriendsForLifeWindow",
			"click CBCheckAllFriendsToAsk ButtonCheckAllFriendsToAsk");
		// The row is found by the friend's uid 100003 and its checkbox is clicked directly to
		// untick it.
		Host.Live<RequestData>().Single(r => r.FriendUID == "100003").transform.Find("CheckboxControl").GetComponent<tk2dUIItem>().SimulateClick();
		Run("click BtnAskFriends# ButtonAskCheckedFriends", "wait 1");

		Assert.Equal(new[] { "100002:2", "100004:2" }, SentBy("100001"));
		// One Facebook request is sent, addressed to both checked friends together.
		Assert.Equal("[\"100002\",\"100004\"]", FB.Requests.Single()["to"].ToString());
		string again = Run("click BtnAskFriendsForLives# ShowAskFriendsForLifeWindow", "show");
		Assert.Contains("LblName#: Ben Horvat\n", again);
		Assert.DoesNotContain("Anna", again);
	}

	[Fact]
	public void AskingFriendsToUnlockTheEpisodeSendsTheRequestsToTheServer()
	{
		SignIn();
		GameData data = GameData.getSingleton();
		// The first 20 levels are done with one star each. Coming back from level 20 with score 0
		// counts as a loss, and level 21 stays locked.
		for (int i = 1; i <= 20; i++) data.SetLevelScore(i, data.player_uid, LevelData.GetScoreForStars(i, 1));
		BackFromLevel(20, 0);
		// the locked waypoint of level 21, tapped
		Host.Controller.SendMessage("ButtonShowLevelWindow", Host.Live<WayPointAttribs>().Single(w => w.TotalLevel == 21).PointActive.GetComponent<tk2dUIItem>());
		Run("click BtnAskFriendsForUnlock# ButtonShowAskFriendsForUnlockWindow", "click CBCheckAllFriendsToAsk ButtonCheckAllFriendsToAsk",
			"click BtnAskFriends# ButtonAskCheckedFriends", "wait 1");

		Assert.Equal(new[] { "100002:4", "100003:4", "100004:4" }, SentBy("100001"));
		Assert.Equal("4", (string)FB.Requests.Single()["data"]);
	}

	// Ben asks for a life and Anna sent one: accepting both sends Ben a life, adds Anna's, and leaves no message.
	[Fact]
	public void AcceptingMessagesSendsALifeBackAddsTheGiftedLifeAndRemovesThem()
	{
		SignIn();
		// The lost level takes a life, so the gifted life brings the count back to 5.
		GameData.getSingleton().LevelFailed(1);
		string messages = Run("click BtnMessages# ShowMessagesWindow", "show");
		Assert.Contains("LblName#: Ben Horvat\nLblText#: " + Texts.getText(210) + "\nLblName#: Anna Kovac\nLblText#: " + Texts.getText(211) + "\n", messages);

		string accepted = Run("click CBCheckAllMessages# ButtonCheckAllMessages", "click BtnAcceptMessages# ButtonAcceptAllMessages", "wait 1", "show");
		Assert.Contains("lives: 5", accepted);
		Assert.Equal(new[] { "100003:3" }, SentBy("100001"));
		// Accepted requests are disabled on the server, so neither sender holds one any more.
		Assert.Empty(SentBy("100002").Concat(SentBy("100003")));
		Assert.Equal("[\"100003\"]", FB.Requests.Single()["to"].ToString());
		Assert.False(MessagesButtonShown());
	}

	// The server keeps its data in the save folder: after a new start, the player's gold and the gifts he accepted are
	// as he left them.
	[Fact]
	public void TheServerKeepsThePlayersGoldAndAcceptedGiftsAfterANewStart()
	{
		SignIn();
		GameData.getSingleton().UpdateGold(20);
		Run("click BtnMessages# ShowMessagesWindow", "click CBCheckAllMessages# ButtonCheckAllMessages", "click BtnAcceptMessages# ButtonAcceptAllMessages");
		// Signing in again starts the game anew, and the gold and gifts come back from the
		// server's saved data.
		SignIn();
		Assert.Contains("gold: 20\n", Run("show"));
		Assert.False(MessagesButtonShown());
	}

	// The requests a signed-in player had are kept in his saved game: the next start holds them before any sync (offline,
	// they are all it has).
	[Fact]
	public void TheSavedRequestsAreThereAtTheNextStart()
	{
		SignIn();
		// The engine and statics are reset without any sync, so only what the saved game holds is
		// there.
		EngineHost.Reset();
		Statics.Restore();
		Assert.Equal(new[] { "100003:2", "100002:3" }, GameData.getSingleton().PlayerRequests.Cast<RequestData>().Select(r => r.PlayerUID + ":" + r.Type));
	}

	// Logging out on the menu's options after a minute of play: the game's server time stays the clock's, not ahead by
	// the time played.
	[Fact]
	public void LoggingOutOnTheMenuKeepsTheServerTime()
	{
		SignIn();
		Run("wait 60", "back", "click BtnMainMenu# ButtonGotoMainMenu", "wait 2", "click BtnOptions# ShowOptionsWindow", "click BtnConnect# ButtonConnectFB");
		Assert.Equal("1979", GameData.getSingleton().player_uid);
		// A margin of 30 seconds either way. A clock a minute ahead, by the time played, would
		// fall outside it.
		Assert.InRange((GameData.getSingleton().GetServerTime() - System.DateTime.Now).TotalSeconds, -30, 30);
	}
}
