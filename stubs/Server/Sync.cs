// Stand-in for the game's server and its client `Sync` (the server's address is not in the code; none is opened).
// The server lives in memory, in `Server`, and keeps its data in server.json in the save folder
// (Application.persistentDataPath), written after each answer and read at the next start; where the folder has none,
// it is seeded from server.json beside this file (copied to the output):
//   "players":  uid -> record, the keys of GameData's "GP" (uid, maxlives, dailybonusdays, firstplaytime, lastplaytime,
//               gold, inventory {key: count}, activeobjects {id: time}, rsettings {name: number}) plus "lives",
//               "lifelosttime", "scores" {"<level>": score} and "levelup_time" (when the player last reached a new level);
//   "requests": [{player_uid, friend_uid, type, reserved}], a disabled one marked "disabled": true;
//   "items":    the shop, [{sku, count, bv}].
// Times are "yyyy-MM-ddTHH:mm:ss". The game queues writes (posts) and reads (gets); `Synchronize` applies them one
// frame later, posts first, and answers the reads as GameData.OnSyncSuccess reads them (GST, GP, GSS, GRS, GSP, GIAB,
// and UPG for a gold write). The in-memory server never fails.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SimpleJSON;
using UnityEngine;

public class Sync : MonoBehaviour
{
	public delegate void CallbackFunction(string data);

	private static JSONNode server;

	// The server's data (see above). Tests may read it; setting it to null reads it again from the files.
	public static JSONNode Server {
		get {
			if (server == null) {
				string seed = File.Exists(SavedPath) ? SavedPath : Path.Combine(AppContext.BaseDirectory, "Server", "server.json");
				server = JSONNode.Parse(File.ReadAllText(seed));
			}
			return server;
		}
		set { server = value; }
	}

	private static string SavedPath {
		get { return Path.Combine(Application.persistentDataPath, "server.json"); }
	}

	// A queued operation: what names it (operation, player uid and, for requests, friend uid, type, reserved)
	// and what it does to the server and the reply.
	private class Operation
	{
		public string[] Key;
		public Action<JSONNode> Run;
	}

	private readonly List<Operation> posts = new List<Operation>();
	private readonly List<Operation> gets = new List<Operation>();
	private int answersPending;

	public void Init(bool disconnected)
	{
		// a new component has nothing queued; it must outlive scene loads to answer
		DontDestroyOnLoad(gameObject);
	}

	public bool IsSyncing()
	{
		return answersPending > 0;
	}

	// The in-memory server answers every time: there is nothing to retry.
	public void SetNumberOfSynchronizeAttempts(int attempts) { }

	public void Synchronize(CallbackFunction onSuccess, CallbackFunction onFailure)
	{
		List<Operation> batch = new List<Operation>(posts);
		batch.AddRange(gets);
		posts.Clear();
		gets.Clear();
		answersPending++;
		StartCoroutine(Answer(batch, onSuccess));
	}

	private IEnumerator Answer(List<Operation> batch, CallbackFunction onSuccess)
	{
		yield return null;
		JSONNode reply = new JSONClass();
		foreach (Operation operation in batch) {
			operation.Run(reply);
		}
		File.WriteAllText(SavedPath, Server.ToString());
		answersPending--;
		onSuccess(reply.Count > 0 ? reply.ToString() : string.Empty);
	}

	public void RemovePostOperation(string operation, string playerUID, string friendUID, string type, string reserved)
	{
		Remove(posts, operation, playerUID, friendUID, type, reserved);
	}

	public void RemoveGetOperation(string operation, string playerUID, string friendUID, string type, string reserved)
	{
		Remove(gets, operation, playerUID, friendUID, type, reserved);
	}

	// drops the queued operations whose names equal every filter that is not null
	private static void Remove(List<Operation> operations, params string[] filter)
	{
		operations.RemoveAll(delegate(Operation operation) {
			for (int i = 0; i < filter.Length; i++) {
				if (filter[i] != null && (i >= operation.Key.Length || operation.Key[i] != filter[i])) {
					return false;
				}
			}
			return true;
		});
	}

	private void Get(Action<JSONNode> run, params string[] key)
	{
		gets.Add(new Operation { Key = key, Run = run });
	}

	private void Post(Action<JSONNode> run, params string[] key)
	{
		posts.Add(new Operation { Key = key, Run = run });
	}

	// ---- reads ----

	public void GetServerTime()
	{
		Get(reply => reply["GST"]["val"] = TimeText(DateTime.Now), "GetServerTime");
	}

	public void GetItemsIAB()
	{
		Get(delegate(JSONNode reply) {
			if (Server["items"] != null) {
				reply["GIAB"] = Server["items"];
			}
		}, "GetItemsIAB");
	}

	public void GetPlayer(string playerUID)
	{
		Get(delegate(JSONNode reply) {
			JSONNode player = Player(playerUID);
			foreach (string key in new string[] { "uid", "maxlives", "dailybonusdays", "firstplaytime", "lastplaytime", "gold", "inventory", "activeobjects", "rsettings" }) {
				if (player[key] != null) {
					reply["GP"][key] = player[key];
				}
			}
		}, "GetPlayer", playerUID);
	}

	// the player's requests, sent and received, that are not disabled
	public void GetRequests(string playerUID)
	{
		Get(delegate(JSONNode reply) {
			JSONNode list = reply["GRS"] = JSONNode.Parse("[]");
			for (int i = 0; i < Server["requests"].Count; i++) {
				JSONNode request = Server["requests"][i];
				if (!request["disabled"].AsBool && ((string) request["player_uid"] == playerUID || (string) request["friend_uid"] == playerUID)) {
					list[list.Count] = request;
				}
			}
		}, "GetRequests", playerUID);
	}

	// playersUIDs: the quoted list GameData.GetPlayersUIDs makes ('uid1','uid2'); every score is sent each time
	public void GetScores(string playersUIDs, bool forced)
	{
		Get(delegate(JSONNode reply) {
			JSONNode list = reply["GSS"] = JSONNode.Parse("[]");
			foreach (string uid in UIDs(playersUIDs)) {
				if (Server["players"][uid]["scores"] != null) {
					JSONNode entry = new JSONClass();
					entry["player_uid"] = uid;
					entry["scores"] = Server["players"][uid]["scores"];
					list[list.Count] = entry;
				}
			}
		}, "GetScores");
	}

	// the days each listed player has spent since reaching his highest level
	public void GetStuckPlayers(string playersUIDs)
	{
		Get(delegate(JSONNode reply) {
			JSONNode list = reply["GSP"] = JSONNode.Parse("[]");
			foreach (string uid in UIDs(playersUIDs)) {
				if (Server["players"][uid]["levelup_time"] != null) {
					JSONNode entry = new JSONClass();
					entry["uid"] = uid;
					entry["days"].AsInt = DateTime.Now.Subtract(ParseTime(Server["players"][uid]["levelup_time"])).Days;
					list[list.Count] = entry;
				}
			}
		}, "GetStuckPlayers");
	}

	// ---- writes ----

	public void LevelDone(string playerUID, int level, int score)
	{
		Post(delegate(JSONNode reply) {
			JSONNode scores = Player(playerUID)["scores"];
			int topLevel = 0;
			for (int i = 0; i < scores.Count; i++) {
				topLevel = Math.Max(topLevel, int.Parse(scores[i].Key));
			}
			if (level > topLevel) {
				Player(playerUID)["levelup_time"] = TimeText(DateTime.Now);
			}
			if (score > Player(playerUID)["scores"]["" + level].AsInt) {
				Player(playerUID)["scores"]["" + level].AsInt = score;
			}
		}, "LevelDone", playerUID);
	}

	public void LevelFailed(string playerUID, int level, DateTime lifeLostTime)
	{
		Post(delegate(JSONNode reply) {
			JSONNode player = Player(playerUID);
			if (player["lives"] != null) {
				player["lives"].AsInt = Math.Max(0, player["lives"].AsInt - 1);
			}
			player["lifelosttime"] = TimeText(lifeLostTime);
		}, "LevelFailed", playerUID);
	}

	public void UpdatePlayerLives(string playerUID, int lives, DateTime lifeLostTime)
	{
		Post(delegate(JSONNode reply) {
			Player(playerUID)["lives"].AsInt = lives;
			Player(playerUID)["lifelosttime"] = TimeText(lifeLostTime);
		}, "UpdatePlayerLives", playerUID);
	}

	public void SetMaxLives(string playerUID, int maxLives)
	{
		Post(reply => Player(playerUID)["maxlives"].AsInt = maxLives, "SetMaxLives", playerUID);
	}

	public void SetDailyBonusDays(string playerUID, int days)
	{
		Post(reply => Player(playerUID)["dailybonusdays"].AsInt = days, "SetDailyBonusDays", playerUID);
	}

	public void UpdateLastPlayTime(string playerUID, DateTime time)
	{
		Post(reply => Player(playerUID)["lastplaytime"] = TimeText(time), "UpdateLastPlayTime", playerUID);
	}

	// the server confirms the gold it holds
	public void UpdatePlayerGold(string playerUID, int gold)
	{
		Post(delegate(JSONNode reply) {
			Player(playerUID)["gold"].AsInt = gold;
			reply["UPG"]["uid"] = playerUID;
			reply["UPG"]["gold"].AsInt = gold;
		}, "UpdatePlayerGold", playerUID);
	}

	public void UpdatePlayerInventory(string playerUID, Dictionary<string, int> inventory)
	{
		JSONNode items = new JSONClass();
		foreach (KeyValuePair<string, int> item in inventory) {
			items[item.Key].AsInt = item.Value;
		}
		Post(reply => Player(playerUID)["inventory"] = items, "UpdatePlayerInventory", playerUID);
	}

	public void UpdateActiveObjects(string playerUID, Dictionary<string, DateTime> activeObjects)
	{
		JSONNode objects = new JSONClass();
		foreach (KeyValuePair<string, DateTime> activeObject in activeObjects) {
			objects[activeObject.Key] = TimeText(activeObject.Value);
		}
		Post(reply => Player(playerUID)["activeobjects"] = objects, "UpdateActiveObjects", playerUID);
	}

	public void UpdateRemoteSettings(string playerUID, Dictionary<string, double> settings)
	{
		Dictionary<string, double> changed = new Dictionary<string, double>(settings);
		Post(delegate(JSONNode reply) {
			foreach (KeyValuePair<string, double> setting in changed) {
				Player(playerUID)["rsettings"][setting.Key].AsDouble = setting.Value;
			}
		}, "UpdateRemoteSettings", playerUID);
	}

	public void SendRequest(string playerUID, string friendUID, int type, string reserved)
	{
		Post(delegate(JSONNode reply) {
			if (FindRequests(playerUID, friendUID, type, reserved).Count > 0) {
				return;
			}
			JSONNode request = new JSONClass();
			request["player_uid"] = playerUID;
			request["friend_uid"] = friendUID;
			request["type"].AsInt = type;
			request["reserved"] = reserved ?? string.Empty;
			Server["requests"][Server["requests"].Count] = request;
		}, "SendRequest", playerUID, friendUID, "" + type, reserved);
	}

	// an empty reserved disables the request whatever its reserved value, as GameData does
	public void DisableRequest(string playerUID, string friendUID, int type, string reserved)
	{
		Post(delegate(JSONNode reply) {
			foreach (JSONNode request in FindRequests(playerUID, friendUID, type, reserved)) {
				request["disabled"].AsBool = true;
			}
		}, "DisableRequest", playerUID, friendUID, "" + type, reserved);
	}

	// ---- the server's records ----

	// the player's record, made at his first call
	private static JSONNode Player(string playerUID)
	{
		if (Server["players"][playerUID] == null) {
			Server["players"][playerUID]["uid"] = playerUID;
			Server["players"][playerUID]["gold"].AsInt = 0;
			Server["players"][playerUID]["firstplaytime"] = TimeText(DateTime.Now);
		}
		return Server["players"][playerUID];
	}

	private static List<JSONNode> FindRequests(string playerUID, string friendUID, int type, string reserved)
	{
		List<JSONNode> found = new List<JSONNode>();
		for (int i = 0; i < Server["requests"].Count; i++) {
			JSONNode request = Server["requests"][i];
			if (!request["disabled"].AsBool && (string) request["player_uid"] == playerUID && (string) request["friend_uid"] == friendUID
				&& request["type"].AsInt == type && (string.IsNullOrEmpty(reserved) || (string) request["reserved"] == reserved)) {
				found.Add(request);
			}
		}
		return found;
	}

	private static string[] UIDs(string playersUIDs)
	{
		string[] uids = playersUIDs.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < uids.Length; i++) {
			uids[i] = uids[i].Trim(' ', '\'');
		}
		return uids;
	}

	private static string TimeText(DateTime time)
	{
		return time.ToString("s", CultureInfo.InvariantCulture);
	}

	private static DateTime ParseTime(string time)
	{
		return DateTime.Parse(time, CultureInfo.InvariantCulture);
	}
}
