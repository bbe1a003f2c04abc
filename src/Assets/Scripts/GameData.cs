/*
 * Keeps the player's persistent state (lives, gold, inventory, level scores, friends, requests,
 * remote settings and purchasable items) in one component that getSingleton creates on first use
 * and that survives scene loads. Most mutators change memory, write save.data, or scores.data for
 * scores, under Application.persistentDataPath, and then queue the change on the Sync component
 * unless the uid is the guest sentinel. Server replies come back through OnSyncSuccess, which
 * merges each reply section into the same state and saves again. Init must run before any other
 * member, because it builds the collections and the Sync object and then loads both files. Server
 * time is held as a timestamp plus the real time elapsed since that timestamp was set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class GameData : MonoBehaviour {
	
	/// <summary>
	/// Callback signature taking the raw response string.
	/// </summary>
	public delegate void CallbackFunction(string data);

	// Booster ids (extra time: the extra moves of a timed level; coins: no booster), STOP: the timed level, friends send extra moves
	public enum ItemType {
		EXTRAMOVES = BoosterData.D_EXTRA_MOVE,
		/// <summary>
		/// EXTRATIME has the same underlying value as EXTRAMOVES, so the two members compare equal
		/// and a switch cannot have a separate case for each.
		/// </summary>
		EXTRATIME = BoosterData.D_EXTRA_MOVE,
		UNLOCK = 19,
		LIFE = 20,
		COINS = 21
	}
	public enum GameMode {
		STOP = LevelData.MODE_TIME
	}
	public static class inventoryItemTypes {
		public const int Compass = BoosterData.D_EXTRA_MOVE;
	}
	
	public const int VersionMajor = 1;
	public const int VersionMinor = 19;
	public const int VersionBuild = 1508111430;
	
	/// <summary>
	/// Also sets the starting lives; Init stores its negative as player_maxlives.
	/// </summary>
	public const int InitialMaxLives = 5;				// Number used for initial lives count
	
	/// <summary>
	/// Level currently being played; ActualMaxLevel is raised by SetLevelScoreInternal whenever the
	/// local player records a better score on a higher level.
	/// </summary>
	public int ActualLevel = 1;
	public int ActualMaxLevel = 1;
	
	public int ActualScore = 0;
	public int ActualMoves = 50;
	public int ActualTime = 60;
	
	public int ActualBlocks = 0;
	public int ActualEscaper = 0;

	public int ActualFall = 0;
	public int ActualFallCroissant = 0;
	public int ActualFallSandwich = 0;

	public int ActualLevelMaxScore;
	public bool ActualLevelIsBonus;
	public BonusLevel ActualBonusLevelData;
	public string ActualBonusLevelActiveObjectName;
	
	public bool Loaded;
	public bool InApPurchasesReady;
	public string player_uid_prev;
	public string player_uid;
	/// <summary>
	/// Time of the last unforced FullSynchronization. It starts a day in the past, so the first
	/// unforced call always passes the five-minute throttle.
	/// </summary>
	private System.DateTime dtSyncTime = System.DateTime.Today.AddDays(-1);
	
	public string player_first_name;
	public string player_gender;
	public System.DateTime player_birthday;
	public System.DateTime player_lifelosttime;
	public System.DateTime player_firstplaytime;
	public System.DateTime player_lastplaytime;
	
	/// <summary>
	/// Lives left, kept between 0 and Math.Abs(player_maxlives) by LevelFailed, IncreaseLives and
	/// UpdatePlayerLives.
	/// </summary>
	private int player_lives;
	/// <summary>
	/// The sign is ignored wherever lives are capped (Math.Abs), so Init's negative default caps
	/// lives at 5, the same as a positive 5 would.
	/// </summary>
	private int player_maxlives;
	private int player_dailybonusdays;
	private int player_gold;
	/// <summary>
	/// Gold earned while disconnected, moved here by ResetUnconnectedPlayerProgress and added back
	/// through UpdateGold once the server's gold figure arrives in OnSyncSuccess.
	/// </summary>
	private int player_gold_prev;
	private int player_tapjoy_gold;
	/// <summary>
	/// Set by SetPlayerFirstSync and cleared by a successful player sync. While it is set,
	/// OnSyncFailure logs the Facebook session out.
	/// </summary>
	private bool player_firstsync;
	private bool player_synced;

    private bool sound_enabled;
    private bool music_enabled;
    private bool rating_enabled;
	private bool google_play_services_autologin;
	
	/// <summary>
	/// Last known server timestamp. GetServerTime adds the real time elapsed since servertime_delta
	/// was captured.
	/// </summary>
	public DateTime servertime;
	/// <summary>
	/// Value of Time.realtimeSinceStartup at the moment servertime was set.
	/// </summary>
	private float servertime_delta;
	
	/// <summary>
	/// Keys are "b" plus a booster id holding a count, and "lfa" holding the life-for-ad cooldown
	/// as a Unix timestamp.
	/// </summary>
	private Dictionary<string, int> PlayerInventory;
	/// <summary>
	/// Remote tuning values by name. Reset seeds defaults, and Load, OnSyncSuccess and
	/// ProcessRemoteSettingsJSON overwrite them.
	/// </summary>
	private Dictionary<string, double> RemoteSettings;
	/// <summary>
	/// Holds RequestData components, each on its own GameObject under GORequests; removing an entry
	/// also means destroying its GameObject.
	/// </summary>
	public ArrayList PlayerRequests;
	public Dictionary<string, string> PlayersFirstNames;
	public Dictionary<string, string> PlayersLastNames;
	public Dictionary<string, string> FriendsNames;
	/// <summary>
	/// Level number to per-player scores, sorted so SaveScores writes levels in ascending order.
	/// </summary>
	public SortedDictionary<int, List<ScoreItem>> LevelsData;
	/// <summary>
	/// Object id to the time it was activated, persisted and synced as one whole dictionary.
	/// </summary>
	public Dictionary<string, DateTime> ActiveObjects;
	/// <summary>
	/// Friends reported by the server as stuck for more than seven days with no type-7 request from
	/// this player yet.
	/// </summary>
	public Dictionary<string, int> StuckedFriends;

	/// <summary>
	/// 64x64 player pictures by uid, packed into PlayersSpriteCollection by
	/// GeneratePlayersSpriteCollection.
	/// </summary>
	private Dictionary<string, Texture2D> PlayersTextures;
	public tk2dSpriteCollectionData PlayersSpriteCollection;
    private GameObject SyncObject;
    private Sync SyncScript;
	
	private Texture2D AtlasPlayers;
	
    public static event System.Action<string> EventSyncSuccess;
    public static event System.Action<string> EventSyncFailure;
    public static System.Action<string> EventPictureLoaded = null;
	public static System.Action<tk2dSpriteCollectionData> EventPlayerPicturesChanged = null;
	public Dictionary<string, ItemIAB> ItemsIAB;
	
    /// <summary>
    /// GameObject that carries the single GameData instance, built by getSingleton.
    /// </summary>
    private static GameObject pSingleton = null;
	
	public string AnalyticsStoreAccess;
	public string AnalyticsPowerUpAccess;
	public string AnalyticsFacebookAccess;
	public bool AnalyticsBoughtGoldToActivate;
	
	private GameObject GOItemsIAB;
	private GameObject GORequests;
	private GameObject GOActualBonusLevelData;
	private GameObject GOUIManager;
	
	public bool FirstPlay;
	
	private bool device_is_rooted;
	
	/// <summary>
	/// Wall-clock time when the app was paused; OnApplicationPause adds the pause length to
	/// servertime.
	/// </summary>
	private DateTime gamepaused_time;

    // TAPJOY
	private GameObject TapjoyGO;
	
	#region SoundsEnabled
	/// <summary>
	/// Each of these four setters writes the whole save file straight away.
	/// </summary>
	public bool SoundsEnabled {
		get {
			return sound_enabled;
		}
		set {
			sound_enabled = value;
			Save();
		}
	}
	#endregion
	
	#region MusicEnabled
	public bool MusicEnabled {
		get {
			return music_enabled;
		}
		set {
			music_enabled = value;
			Save();
		}
	}
	#endregion
	
	#region GooglePlayServicesAutologin
	public bool GooglePlayServicesAutologin {
		get {
			return google_play_services_autologin;
		}
		set {
			google_play_services_autologin = value;
			Save();
		}
	}
	#endregion
	
	#region RatingEnabled
	public bool RatingEnabled {
		get {
			return rating_enabled;
		}
		set {
			rating_enabled = value;
			Save();
		}
	}
	#endregion

	#region getSingleton
	/// <summary>
	/// Builds the GameObject on first call and runs Init on it before returning, so callers always
	/// receive a loaded instance. The Analytics, Notifications and GooglePlayServices singletons
	/// are created afterwards, once GameData exists.
	/// </summary>
	public static GameData getSingleton()
	{
		if (pSingleton == null) {
	        pSingleton = new GameObject("GameData");
	        pSingleton.AddComponent<GameData>();
	        pSingleton.GetComponent<GameData>().Init();
	        
	        Analytics.getSingleton();
	        Notifications.getSingleton();
			GooglePlayServices.getSingleton();
		}
		return pSingleton.GetComponent<GameData>();
	}
	#endregion
	
	#region Start
	private void Start()
	{
		
	}
	#endregion
	
	#region Init
	/// <summary>
	/// Sets every field to its guest default, then loads the saved files over those defaults. When
	/// Disconnected is true (called from Disconnect), it first deletes both save files, so Load and
	/// LoadScores find nothing, and it skips the Unibiller subscriptions so the handlers are not
	/// added twice. Sound, music and rating flags are then kept at their current values.
	/// </summary>
	private void Init(bool Disconnected = false)
	{
		Util.WriteLog("GameData.Init() ");
		
		// Keeps the component alive across scene loads; it holds state every scene reads.
		DontDestroyOnLoad(this);
	
        // Guest sentinel uid; playerIsGuest compares against this exact string.
        player_uid_prev = "1979";
		player_uid = "1979";
		player_first_name = "Player";
		player_gender = string.Empty;
		player_birthday = System.DateTime.MinValue;
		
		player_lives = GameData.InitialMaxLives;
		// Stored negative; every cap uses Math.Abs, so this still means five lives.
		player_maxlives = -GameData.InitialMaxLives;
		player_dailybonusdays = 1;
		player_lifelosttime = System.DateTime.Today;
		player_gold = 0;
		player_gold_prev = 0;
		player_tapjoy_gold = 0;
		player_firstsync = false;
		player_synced = false;
		
		ActualLevel = 1;
		ActualMaxLevel = 1;
		ActualScore = 0;
		ActualMoves = 50;
		ActualTime = 60;
		
		ActualBlocks = 0;
		ActualEscaper = 0;
		ActualFall = 0;
		ActualFallCroissant = 0;
		ActualFallSandwich = 0;
		
		ActualLevelMaxScore = 0;
		
        if (Disconnected == false) {
    		sound_enabled = true;
    		music_enabled = true;
    		rating_enabled = true;
    			
    		Unibiller.onBillerReady += Unibill_onBillerReady;
    		Unibiller.onPurchaseComplete += Unibill_onPurchaseComplete;
    		Unibiller.onPurchaseFailed += Unibill_onPurchaseFailed;
    		Unibiller.onTransactionsRestored += Unibill_onTransactionsRestored;
        }
		
		rating_enabled = true;
        servertime = DateTime.Now;
        servertime_delta = Time.realtimeSinceStartup;
        gamepaused_time = servertime;
        
		// Reset must come before Load, because Load fills the dictionaries Reset creates and
		// SetRemoteParam writes into RemoteSettings.
		Reset();
		
		if (Disconnected == true) {
			DeleteSave();
			DeleteScores();
		}
		
		// Replacing the Sync object drops any operations queued for the previous player.
		if (SyncObject != null) {
			Destroy(SyncObject);
		}
		SyncObject = new GameObject();
        SyncObject.name = "SyncObject";
        SyncScript = SyncObject.AddComponent<Sync>();
        SyncScript.Init(Disconnected);
        
		CreateTapjoyObject();
        
        InApPurchasesReady = false;
        // Load reads save.data first and LoadScores then reads scores.data. A file that does not
        // exist leaves the defaults in place, and Loaded is false only when save.data is missing.
        Loaded = this.Load();
        this.LoadScores();
        this.SetLevelScoreInternal(1, player_uid, 0, false);
        // AutoCorrectScoreValues needs the scores loaded before it runs. FirstPlay then reads
        // level 1's score after any correction.
        this.AutoCorrectScoreValues();
        FirstPlay = this.GetLevelScore(1, player_uid) == 0;
        
        device_is_rooted = CheckRoot.getSingleton().DeviceIsRooted();
    }
    #endregion

	#region DeviceIsRooted
	/// <summary>
	/// Value cached by Init from CheckRoot; it is not checked again later.
	/// </summary>
	public bool DeviceIsRooted()
	{
		return device_is_rooted;
	}
	#endregion

	#region SetPlayerFirstSync
	public void SetPlayerFirstSync()
	{
		player_firstsync = true;
	}
	#endregion

	#region playerIsGuest
	public bool playerIsGuest()
	{
		return (player_uid == "1979");
	}
	#endregion
	
	#region Reset
	/// <summary>
	/// Recreates every collection, the bonus-level holder and the IAB and request containers, then
	/// seeds remote-setting defaults. DoNotSave stops those seeds from writing the save file
	/// halfway through a reset.
	/// </summary>
	private void Reset()
	{
		Util.WriteLog("GameData.Reset()");
		
		PlayerInventory = new Dictionary<string, int>();
		RemoteSettings = new Dictionary<string, double>();
		
		PlayersFirstNames = new Dictionary<string, string>();
		PlayersLastNames = new Dictionary<string, string>();
		FriendsNames = new Dictionary<string, string>();
		
		LevelsData = new SortedDictionary<int, List<ScoreItem>>();
		
		ActiveObjects = new Dictionary<string, DateTime>();
		StuckedFriends = new Dictionary<string, int>();
		
		// Destroys the previous holder so that repeated resets do not pile up BonusLevel objects
		// under GameData.
		if (GOActualBonusLevelData != null) {
			Destroy(GOActualBonusLevelData);
		}
		
		GOActualBonusLevelData = new GameObject("ActualBonusLevelData");
		GOActualBonusLevelData.transform.parent = this.gameObject.transform;
		ActualBonusLevelData = GOActualBonusLevelData.AddComponent<BonusLevel>();
		
		PlayersTextures = new Dictionary<string, Texture2D>();
		
		ResetItemsIAB();
		ResetPlayerRequests();
		
		SetRemoteParam("EpisodeUnlockStars", 40, true);
		SetRemoteParam("LivesRefillTime", 15, true);
		SetRemoteParam("InviteWindowLevel", 10, true);
		SetRemoteParam("GetMoreLivesB", 1, true);
		SetRemoteParam("UnlockB", 1, true);
		SetRemoteParam("LevelLastChanceB", 1, true);
		SetRemoteParam("LifeForAdCooldownTime", 60, true);
		SetRemoteParam("LevelsToRateApp", 10, true);
		SetRemoteParam("FirstLevelForLastChance", 7, true);
		SetRemoteParam("ChartboostAds", 1, true);
		SetRemoteParam("ChartboostStartLevel", 3, true);
		SetRemoteParam("ChartboostEventsSkip", 3, true);
		SetRemoteParam("ChartboostTimeSkip", 120, true);
	}
	#endregion

	#region ResetItemsIAB
	/// <summary>
	/// On the first call it creates the parent container. Later calls destroy every existing
	/// ItemIAB GameObject before the dictionary is replaced, so none is left under the container.
	/// </summary>
	private void ResetItemsIAB()
	{
		if (GOItemsIAB == null) {
			GOItemsIAB = new GameObject("ItemsIAB#");
			DontDestroyOnLoad(GOItemsIAB);
			GOItemsIAB.transform.parent = this.transform;
		} else {
			// Enumerates the old ItemsIAB; this requires that an earlier call has already assigned
			// the dictionary.
			foreach (KeyValuePair<string, ItemIAB> ITMiterator in ItemsIAB) {
				Destroy(ITMiterator.Value.gameObject);
			}
		}
		ItemsIAB = new Dictionary<string, ItemIAB>();

		GameObject GOItemIAB = new GameObject("ItemIAB");
		DontDestroyOnLoad(GOItemIAB);
		GOItemIAB.transform.parent = GOItemsIAB.transform;
	}
	#endregion
	
	#region ResetPlayerRequests
	/// <summary>
	/// Same pattern as ResetItemsIAB: the first call creates the container, and later calls destroy
	/// the old request objects before the list is replaced.
	/// </summary>
	private void ResetPlayerRequests()
	{
		if (GORequests == null) {
			GORequests = new GameObject("Requests#");
			DontDestroyOnLoad(GORequests);
			GORequests.transform.parent = this.transform;
		} else {
			foreach (RequestData REQiterator in PlayerRequests) {
				Destroy(REQiterator.gameObject);
			}
		}
		PlayerRequests = new ArrayList();
	}
	#endregion
	
	#region SetRemoteParam
	/// <summary>
	/// Every call also reports the value to Analytics under the name prefixed with "RS_", even when
	/// the value has not changed. An existing key is overwritten; a new key is added.
	/// </summary>
	public void SetRemoteParam(string ParamName, double ParamVal, bool DoNotSave = false)
	{
		Analytics.getSingleton().ModifyProfileProperty("set", "RS_" + ParamName, ParamVal);
		Analytics.getSingleton().SetSuperProperty("RS_" + ParamName, ParamVal);
		
		if (RemoteSettings.ContainsKey(ParamName) == false) {
			RemoteSettings.Add(ParamName, ParamVal);
			if (! DoNotSave) {
				Save();
			}
		} else {
			RemoteSettings[ParamName] = ParamVal;
			if (! DoNotSave) {
				Save();
			}
		}
	}
	#endregion

	#region GetRemoteParam
	/// <summary>
	/// Returns DefaultVal only when the key was never set. A stored value wins even if it is 0.
	/// </summary>
	public double GetRemoteParam(string ParamName, double DefaultVal)
	{
		if (RemoteSettings.ContainsKey(ParamName) == false) {
			return DefaultVal;
		} else {
			return RemoteSettings[ParamName];
		}
	}
	#endregion
	
	#region ProcessRemoteSettingsJSON
	/// <summary>
	/// Expects a flat JSON object of name to number. For example, {"LivesRefillTime":20} sets
	/// LivesRefillTime to 20 and passes {LivesRefillTime:20} to UpdateRemoteSettings.
	/// </summary>
	public void ProcessRemoteSettingsJSON(string sData)
	{
		Dictionary<string, double> rsettings = new Dictionary<string, double>();
		try {
			JSONNode N_Data = JSONNode.Parse(sData);
			for (int i = 0; i < N_Data.Count; i++) {
				SetRemoteParam(N_Data[i].Key, N_Data[i].AsDouble, true);
				// Dictionary.Add throws on a repeated key, and the catch then returns without
				// saving. Values applied before that point stay in memory.
				rsettings.Add(N_Data[i].Key, N_Data[i].AsDouble);
			}
			UpdateRemoteSettings(rsettings);
		} catch {
			return;
		}
		Save();
	}
	#endregion

	#region Disconnect
	/// <summary>
	/// Deletes each cached picture file on disk, then reinitialises as a guest with both save files
	/// removed.
	/// </summary>
	public void Disconnect()
	{
        foreach (KeyValuePair<string, Texture2D> texitem in PlayersTextures) {
    		Util.DeleteTexture(texitem.Key);
        }
        Init(true);
	}
	#endregion

	#region PlayerSynced
	public bool PlayerSynced()
	{
		return player_synced;
	}
	#endregion
	
	#region SetLevelScoreInternal
	/// <summary>
	/// Only raises scores. An equal or lower score, including 0 for a level with no entry, returns
	/// false and changes nothing. For example, a stored 500 followed by a call with 400 leaves 500
	/// and returns false. A raise updates the existing ScoreItem or appends one, and saves
	/// scores.data unless DoNotSave is set.
	/// </summary>
	private bool SetLevelScoreInternal(int Level, string PlayerID, int Score, bool DoNotSave = false)
	{
		if (this.GetLevelScore(Level, PlayerID) >= Score) {
			return false;
		}
		if (LevelsData.ContainsKey(Level) == false) {
			LevelsData[Level] = new List<ScoreItem>();
		}
		// The local player's max level only grows, and only on an actual raise.
		if (PlayerID == player_uid) {
			if (ActualMaxLevel < Level) {
				ActualMaxLevel = Level;
			}
		}
	
		List<ScoreItem> LevelScores = LevelsData[Level];
		foreach (ScoreItem Score_Player in LevelScores) {
			if (Score_Player.PlayerID == PlayerID) {
				Score_Player.Score = Score;
				if (DoNotSave == false) {
					this.SaveScores();
				}
				return true;
			}
		}
		{
			ScoreItem SI = new ScoreItem();
			SI.PlayerID = PlayerID;
			SI.Score = Score;
			LevelScores.Add(SI);
		}
		if (DoNotSave == false) {
			this.SaveScores();
		}
		return true;
	}
	#endregion

	#region GetPlayerLives
	public int GetPlayerLives()
	{
		return player_lives;	
	}
	#endregion
	
	#region GetMaxLives
	/// <summary>
	/// Returns the stored value with its sign, which can be negative (see Init). Code that caps
	/// lives compares against its absolute value.
	/// </summary>
	public int GetMaxLives()
	{
		return player_maxlives;	
	}
	#endregion
	
	#region SetMaxLives
	public void SetMaxLives(int MaxLives)
	{
		this.player_maxlives = MaxLives;
		this.Save();
		
		if (playerIsGuest())
			return;
		
		// Non-guests also push the new maximum to the server.
		SyncScript.SetMaxLives(this.player_uid, this.player_maxlives);
	}
	#endregion

	#region SetLevelScore
	/// <summary>
	/// Syncs the score only when it was a raise and the player is not a guest; DoNotSave only skips
	/// writing scores.data.
	/// </summary>
	public void SetLevelScore(int Level, string PlayerID, int Score, bool DoNotSave = false)
	{
	    if (SetLevelScoreInternal(Level, PlayerID, Score, DoNotSave) == false) {
	        return;
	    }
	    
		if (playerIsGuest()) {
			return;
		}
			
		SyncScript.LevelDone(this.player_uid, Level, Score);
	}
	#endregion

	#region GetLevelScore
	/// <summary>
	/// Returns 0 both for an unknown level and for a player with no score on a known level.
	/// </summary>
	public int GetLevelScore(int Level, string PlayerID)
	{
		if (LevelsData.ContainsKey(Level) == false) {
			return 0;
		}
		List<ScoreItem> LevelScores = LevelsData[Level];
		foreach (ScoreItem Score_Player in LevelScores) {
			if (Score_Player.PlayerID == PlayerID) {
				return Score_Player.Score;
			}
		}

		return 0;
	}
	#endregion

	#region OnApplicationPause
	/// <summary>
	/// On resume, the wall-clock pause length is added to servertime. For example, a 120-second
	/// pause moves GetServerTime forward 120 s on top of the real-time term.
	/// </summary>
	public void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
			gamepaused_time = DateTime.Now;
		} else {
			double TotalSeconds = DateTime.Now.Subtract(gamepaused_time).TotalSeconds;
			this.servertime = this.servertime.AddSeconds(TotalSeconds);
			Util.WriteLog("OnApplicationPause : " + TotalSeconds);
		}
	}
	#endregion

	#region RefillLives
	/// <summary>
	/// Fills lives to the absolute max and restarts the refill clock at now, then cancels
	/// notification 0 and counts one life booster as used in analytics.
	/// </summary>
	public void RefillLives()
	{
		Notifications.getSingleton().CancelNotification(0);
		this.player_lifelosttime = DateTime.Now;
		this.player_lives = Math.Abs(this.player_maxlives);
		Save();
		
		// ANALYTICS
		string boostertypeprefix = BoosterData.GetBoosterTypeName((int) BoosterData.BoosterEnum.D_LIFE);
		Analytics.getSingleton().ModifyProfileProperties(
			"add",
			new Dictionary<string, object>{
				{"PowersUsed", 1},
				{"Powers[" + boostertypeprefix + "]Used", 1},
				{"PlayerCurrent[" + boostertypeprefix + "]", -1},
				{"PlayerUsed[" + boostertypeprefix + "]", 1},
				{"PlayerPowerUsed", 1}
			}
		);
		
		if (playerIsGuest())
			return;
		
		SyncScript.UpdatePlayerLives(this.player_uid, this.player_lives, this.player_lifelosttime);
	}
	#endregion
	
	#region LevelFailed
	/// <summary>
	/// Starts the refill clock only if lives were full. A loss with lives already below full leaves
	/// the running timer as it is, so the next life still arrives on schedule.
	/// </summary>
	public void LevelFailed(int Level)
	{
		if (this.player_lives == Math.Abs(this.player_maxlives)) {
			this.player_lifelosttime = DateTime.Now;
		}
		this.player_lives--;
		if (player_lives < 0) {
			player_lives = 0;
		}
		// Credits any lives the elapsed time has earned; DoNotSave is true because Save runs a few
		// steps below.
		this.UpdatePlayerLives(true);
		
		// EXTRA MOVE
		if (GetInventoryItemCount(BoosterData.D_EXTRA_MOVE) > 0) {
			UpdateInventoryItemCount(BoosterData.D_EXTRA_MOVE, -1);
		}
		
		Save();
		
		// Guests skip both the server call and the analytics counters below.
		if (playerIsGuest()) {
			return;
		}
		
		SyncScript.LevelFailed(this.player_uid, Level, this.player_lifelosttime);
		
		Analytics.getSingleton().SetSuperProperty("PlayerCurrentLives", player_lives);
		Analytics.getSingleton().ModifyProfileProperty("add", "PlayerLossCounter", 1);
		
		if (player_lives == 0) {
			Analytics.getSingleton().ModifyProfileProperty("add", "PlayerZeroLivesCounter", 1);
		}
	}
	#endregion
	
	#region UpdateActiveObject
	/// <summary>
	/// Adds or overwrites the time, saves, and for non-guests sends the whole ActiveObjects
	/// dictionary rather than just the changed entry.
	/// </summary>
	public void UpdateActiveObject(string ID, DateTime activeObjectTime)
	{
		if (ActiveObjects.ContainsKey(ID) == false) {
			ActiveObjects.Add(ID, activeObjectTime);
		} else {
			ActiveObjects[ID] = activeObjectTime;
		}
		Save();
		
		if (playerIsGuest()) {
			return;
		}
		
		SyncScript.UpdateActiveObjects(this.player_uid, this.ActiveObjects);
	}
	#endregion

	#region UpdateRemoteSettings
	public void UpdateRemoteSettings(Dictionary<string, double> rsettings)
	{
		if (playerIsGuest()) {
			return;
		}
		
		SyncScript.UpdateRemoteSettings(this.player_uid, rsettings);
	}
	#endregion

	#region GetActiveObjectsTime
	/// <summary>
	/// An unknown id is registered with the current server time, which is saved and synced, so the
	/// first lookup both starts the timer and returns it.
	/// </summary>
	public DateTime GetActiveObjectsTime(string ID)
	{
		if (ActiveObjects.ContainsKey(ID) == false) {
			DateTime actualTime = this.GetServerTime();
			UpdateActiveObject(ID, actualTime);
			return actualTime;
		}
		return ActiveObjects[ID];
	}
	#endregion

    #region LoadNewRequests
	public void LoadNewRequests()
	{
		if (playerIsGuest()) {
			return;
		}
		
		SyncScript.GetRequests(this.player_uid);
	}
	#endregion
	
	#region AddRequestInternal
	/// <summary>
	/// Returns false without adding anything when the Facebook session is not logged in or an
	/// identical player/friend/type/reserved request already exists. Type 1 is never stored: it is
	/// disabled on the server straight away, and logged as a share response when it is addressed to
	/// this player. Other types are kept in PlayerRequests.
	/// </summary>
	private bool AddRequestInternal(string PlayerUID, string FriendUID, int Type, string Reserved = "")
	{
		if (!FB.IsLoggedIn) {
			return false;
		}
		
		foreach (RequestData REQiterator in PlayerRequests) {
			if (REQiterator.PlayerUID == PlayerUID && REQiterator.FriendUID == FriendUID
				&& REQiterator.Type == Type && REQiterator.Reserved == Reserved) {
				return false;
			}
		}
	    GameObject pRequest = new GameObject("Request");
        pRequest.transform.parent = GORequests.transform;
	    DontDestroyOnLoad(pRequest);
	    RequestData RD = pRequest.AddComponent<RequestData>();
	    RD.PlayerUID = PlayerUID;
	    RD.FriendUID = FriendUID;
	    RD.Type = Type;
	    RD.Reserved = Reserved;
	    if (Type == 1) {
	        // directly apply request
	        SyncScript.DisableRequest(PlayerUID, FriendUID, Type, Reserved);
	        if (RD.FriendUID == player_uid) {
				Analytics.getSingleton().LogShareResponded(1, PlayerUID);
	        }
	    } else {
	        PlayerRequests.Add(RD);
	    }
		return true;
	}
	#endregion

	#region Inventories
	
	#region GetLiveForAdCooldownTime
	/// <summary>
	/// With no stored cooldown it returns one second ago, so the ad reward is treated as already
	/// available.
	/// </summary>
	public System.DateTime GetLiveForAdCooldownTime()
	{
		string InvKey = "lfa";
		if (PlayerInventory.ContainsKey(InvKey)) {
			return Util.ConvertFromUnixTimestamp(PlayerInventory[InvKey]);
		}
		
		return System.DateTime.Now.AddSeconds(-1);
	}
	#endregion

	#region SetLiveForAdCooldownTime
	/// <summary>
	/// Cooldown ends LifeForAdCooldownTime minutes (default 60) after server time. The end is
	/// stored as a Unix timestamp truncated to int in the inventory under "lfa", so it is saved and
	/// synced along with the booster counts.
	/// </summary>
	public System.DateTime SetLiveForAdCooldownTime()
	{
		string InvKey = "lfa";
		DateTime LiveForAdCooldownTime = GetServerTime().AddMinutes(GetRemoteParam("LifeForAdCooldownTime", 60));
		double UTStime = Util.ConvertToUnixTimestamp(LiveForAdCooldownTime);
		if (PlayerInventory.ContainsKey(InvKey)) {
			PlayerInventory[InvKey] = (int) UTStime;
		} else {
			PlayerInventory.Add(InvKey, (int) UTStime);
		}
		Save();
		
		if (playerIsGuest()) {
			return LiveForAdCooldownTime;
		}
		
		SyncScript.UpdatePlayerInventory(this.player_uid, this.PlayerInventory);
		
		return LiveForAdCooldownTime;
	}
	#endregion

	#region GetInventoryItemCount
	/// <summary>
	/// For example, ItemID 7 reads key "b7"; a missing key gives 0.
	/// </summary>
	public int GetInventoryItemCount(int ItemID)
	{
		string InvKey = "b" + ItemID;
		if (PlayerInventory.ContainsKey(InvKey)) {
			return PlayerInventory[InvKey];
		}
		return 0;
	}
	#endregion

	#region UpdateInventoryItemCount
	/// <summary>
	/// CountInc may be negative and nothing clamps the result. A missing key starts at CountInc
	/// itself.
	/// </summary>
	public void UpdateInventoryItemCount(int ItemID, int CountInc)
	{
		string InvKey = "b" + ItemID;
		if (PlayerInventory.ContainsKey(InvKey) == false) {
			PlayerInventory.Add(InvKey, CountInc);
		} else {
			PlayerInventory[InvKey] += CountInc;
		}
		this.Save();
		
		if (playerIsGuest()) {
			return;
		}
		
		SyncScript.UpdatePlayerInventory(this.player_uid, this.PlayerInventory);
	}
	#endregion
	
	#endregion
	
	#region GetGold
	public int GetGold()
	{
		return player_gold;
	}
	#endregion
	
	#region GoldValueChanged
	/// <summary>
	/// Signature of the scene controllers' gold-change handlers.
	/// </summary>
	public delegate void OnGoldChangedFunc(int Inc);
	
	/// <summary>
	/// Finds whichever scene controllers are loaded and calls one of them with the change. If both
	/// the map and the game controller exist, the game controller is called, because it is assigned
	/// last.
	/// </summary>
	public void GoldValueChanged(int Inc)
	{
		OnGoldChangedFunc OnGoldChangedMethod = null;
		
		SceneControllerMap SceneCMap = (SceneControllerMap) FindObjectOfType(typeof(SceneControllerMap));
		if (SceneCMap != null) {
			OnGoldChangedMethod = SceneCMap.OnGameDataGoldChanged;
		}
		
		SceneControllerGame SceneCGame = (SceneControllerGame) FindObjectOfType(typeof(SceneControllerGame));
		if (SceneCGame != null) {
			OnGoldChangedMethod = SceneCGame.OnGameDataGoldChanged;
		}
		
		if (OnGoldChangedMethod != null) {
			OnGoldChangedMethod(Inc);
		}
	}
	#endregion

	#region UpdateGold
	/// <summary>
	/// Gold is clamped at 0, but the analytics spent figure still uses the full Inc. For example,
	/// 30 gold with Inc -50 ends at 0 and reports 50 spent.
	/// </summary>
	public void UpdateGold(int Inc)
	{
		this.player_gold+=Inc;
		if (player_gold < 0) {
			player_gold = 0;
		}
		Save();
		
		GoldValueChanged(Inc);
		
		// ANALYTICS
		if (Inc > 0) {
			Analytics.getSingleton().ModifyProfileProperty("add", "PlayerTotalGoldAccumulated", Inc);
		} else {
			Analytics.getSingleton().ModifyProfileProperty("add", "PlayerTotalGoldSpent", Math.Abs(Inc));
		}
		Analytics.getSingleton().ModifyProfileProperty("set", "PlayerCurrentGold", player_gold);
		
		if (playerIsGuest()) {
			return;
		}
		
		SyncScript.UpdatePlayerGold(this.player_uid, this.player_gold);
	}
	#endregion
	
	#region GetExtraMoves
	/// <summary>
	/// Holding any number of extra-move boosters gives a flat 3 extra moves; the count itself does
	/// not scale the bonus.
	/// </summary>
	public int GetExtraMoves()
	{
		return GetInventoryItemCount((int)BoosterData.BoosterEnum.D_EXTRA_MOVE) > 0 ? 3 : 0;
	}
	#endregion

	#region SendRequest
	/// <summary>
	/// Sends nothing and saves nothing when AddRequestInternal refuses, that is, when logged out or
	/// for a duplicate. Unlike most mutators it does not check for a guest.
	/// </summary>
	public void SendRequest(string PlayerUID, string FriendUID, int Type, string Reserved = "")
	{
		if (! AddRequestInternal(PlayerUID, FriendUID, Type, Reserved)) {
			return;
		}
		
		Save();

		SyncScript.SendRequest(PlayerUID, FriendUID, Type, Reserved);
	}
	#endregion

	#region DisableRequest
	/// <summary>
	/// Does nothing unless the exact object is in the list. The server call passes an empty
	/// Reserved no matter what the request holds.
	/// </summary>
	public void DisableRequest(RequestData Request)
	{
		if (! PlayerRequests.Contains(Request)) {
			return;
		}
		SyncScript.DisableRequest(Request.PlayerUID, Request.FriendUID, Request.Type, string.Empty);
		
		PlayerRequests.Remove(Request);
		
		Destroy(Request.gameObject);

		Save();
	}
	#endregion

	#region DisableRequest
	/// <summary>
	/// An empty Reserved acts as a wildcard and removes every request with the same player, friend
	/// and type. The loop runs backwards so RemoveAt does not skip the element that slides into the
	/// freed index. The server is told even when nothing matched locally.
	/// </summary>
	public void DisableRequest(string PlayerUID, string FriendUID, int Type, string Reserved = "")
	{
		for (int REQiterator = PlayerRequests.Count - 1; REQiterator >= 0; REQiterator--) {
			RequestData Request = (RequestData) PlayerRequests[REQiterator];
			if (Request.PlayerUID != PlayerUID) {
				continue;
			}
			if (Request.FriendUID != FriendUID) {
				continue;
			}
			if (Request.Type != Type) {
				continue;
			}
			if (Reserved.Length > 0 && Request.Reserved != Reserved) {
				continue;
			}
			PlayerRequests.RemoveAt(REQiterator);
			Destroy(Request.gameObject);
		}
		
		Save();
		
		SyncScript.DisableRequest(PlayerUID, FriendUID, Type, Reserved);
	}
	#endregion
	
	#region RequestExists
	/// <summary>
	/// Uses the same matching as DisableRequest, including the empty-Reserved wildcard.
	/// </summary>
	public bool RequestExists(string PlayerUID, string FriendUID, int Type, string Reserved = "")
	{
		for (int REQiterator = PlayerRequests.Count - 1; REQiterator >= 0; REQiterator--) {
			RequestData Request = (RequestData) PlayerRequests[REQiterator];
			if (Request.PlayerUID != PlayerUID) {
				continue;
			}
			if (Request.FriendUID != FriendUID) {
				continue;
			}
			if (Request.Type != Type) {
				continue;
			}
			if (Reserved.Length > 0 && Request.Reserved != Reserved) {
				continue;
			}
			return true;
		}
		return false;
	}
	#endregion
	
	#region PlayerGotRequests
	/// <summary>
	/// True when any request other than types 5 and 6 is addressed to this player. It is always
	/// false while Facebook is logged out.
	/// </summary>
	public bool PlayerGotRequests()
	{
		Util.WriteLog("PlayerGotRequests()");
		if (!FB.IsLoggedIn) {
			return false;
		}
		for (int REQiterator = PlayerRequests.Count - 1; REQiterator >= 0; REQiterator--) {
			RequestData Request = (RequestData) PlayerRequests[REQiterator];
			if (Request.Type == 6) {
				continue;
			}
			if (Request.Type == 5) {
				continue;
			}
			if (Request.FriendUID == player_uid) {
				// REQUEST IS PENDING
				return true;
			}
		}
		return false;
	}
	#endregion
	
	#region ListRequests
	public void ListRequests()
	{
		Util.WriteLog("ListRequests()");
		for (int REQiterator = PlayerRequests.Count - 1; REQiterator >= 0; REQiterator--) {
			RequestData Request = (RequestData) PlayerRequests[REQiterator];
			Util.WriteLog(Request.PlayerUID + ", " + Request.FriendUID + ", " + Request.Type);
		} 
	}
	#endregion

	#region GetRequestsOfTypeAddressedToMe
	/// <summary>
	/// Returns matches newest-first, because the loop walks the list backwards.
	/// </summary>
	public List<RequestData> GetRequestsOfTypeAddressedToMe(int Type, string Reserved = "")
	{
		List<RequestData> ReturnList = new List<RequestData>();
		
		for (int REQiterator = PlayerRequests.Count - 1; REQiterator >= 0; REQiterator--) {
			RequestData Request = (RequestData) PlayerRequests[REQiterator];
			if (Request.FriendUID != player_uid) {
				continue;
			}
			if (Request.Type != Type) {
				continue;
			}
			if (Reserved.Length > 0 && Request.Reserved != Reserved) {
				continue;
			}
			ReturnList.Add(Request);
 		}
		
		return ReturnList;
	}
	#endregion

	#region GetRequestOfTypeUIDs
	/// <summary>
	/// Collects the FriendUID of every matching request, whoever sent it, not just requests
	/// addressed to this player.
	/// </summary>
	public string[] GetRequestOfTypeUIDs(int Type, string Reserved = "")
	{
		List<string> ReturnList = new List<string>();
		
		for (int REQiterator = PlayerRequests.Count - 1; REQiterator >= 0; REQiterator--) {
			RequestData Request = (RequestData) PlayerRequests[REQiterator];
			if (Request.Type != Type) {
				continue;
			}
			if (Reserved.Length > 0 && Request.Reserved != Reserved) {
				continue;
			}
			ReturnList.Add(Request.FriendUID);
 		}
		
		return ReturnList.ToArray();
	}
	#endregion

	#region GetPlayerIndex
	/// <summary>
	/// Position of UID in PlayersLastNames' key order, or -1 when absent. The order is whatever the
	/// dictionary enumerates and is not a sorted rank.
	/// </summary>
	public int GetPlayerIndex(string UID)
	{
		return (new List<string>(PlayersLastNames.Keys)).IndexOf(UID);
	}
	#endregion

	#region GetPlayerDefaultPictureName
	/// <summary>
	/// Rotates friends across three blank pictures by index. For example, index 4 gives 4 % 3 + 1 =
	/// 2, so "SprFriend2Blank".
	/// </summary>
	public string GetPlayerDefaultPictureName(string UID)
	{
		if (playerIsGuest() || (UID == player_uid)) {
			return "SprPlayerBlank";
		}

		int index = GetPlayerIndex(UID) % 3 + 1;
		// An unknown UID has index -1, and -1 % 3 + 1 is 0, so it falls back to picture 1.
		if (index == 0) {
			index = 1;
		}

		return "SprFriend" + index + "Blank";
	}
	#endregion

    #region GetPlayersUIDs
    /// <summary>
    /// Builds a list of quoted uids separated by commas, such as 'a','b'. It includes the player's
    /// own uid, because Load adds it to PlayersFirstNames.
    /// </summary>
    public string GetPlayersUIDs()
	{
	    string ReturnValue = string.Empty;
		foreach (KeyValuePair<string, string> diterator in PlayersFirstNames)
		{
			if (ReturnValue.Length > 0) {
				ReturnValue += ",";
			}
			ReturnValue += "'" + diterator.Key + "'";
		}
		Util.WriteLog("GetPlayersUIDs() : " + ReturnValue);
		return ReturnValue;
	}
	#endregion

    #region GetPlayerFirstName
    /// <summary>
    /// Both the guest uid and an unknown uid get the same text entry 9.
    /// </summary>
    public string GetPlayerFirstName(string uid)
	{
	    if (uid == "1979") {
		    return Texts.getText(9);
	    }
	    if (PlayersFirstNames.ContainsKey(uid)) {
    		return PlayersFirstNames[uid];
	    }
	    return Texts.getText(9);
	}
	#endregion

    #region LoadPlayersPictures
    /// <summary>
    /// Tries the picture cached on disk first and downloads from Facebook only when no cached
    /// texture exists.
    /// </summary>
    public void LoadPlayersPictures()
	{
		foreach (KeyValuePair<string, string> diterator in PlayersFirstNames)
		{
			Texture2D PlayerTexture = Util.loadTexture(diterator.Key);
			if (PlayerTexture != null) {
				this.AddPlayerTexture(diterator.Key, PlayerTexture);
				continue;
			}
			this.LoadFacebookPicture(diterator.Key);
		}
	}
	#endregion
	
    #region LoadFacebookPicture
	/// <summary>
	/// Stops if logged out or the texture is already held. On an error it retries until Attempts
	/// reaches 3, so at most three requests go out per uid. On success the picture is stored in
	/// memory, cached to disk and announced through EventPictureLoaded.
	/// </summary>
	public void LoadFacebookPicture(string UID, int Attempts = 1)
	{
		Util.WriteLog("GameData.LoadFacebookPicture(" + UID + ")");
		
		if (!FB.IsLoggedIn) {
			return;
		}
			
		if (PlayerTextureExists(UID)) {
			return;
		}
		
        FB.API(
			Util.GetPictureURL(UID, 64, 64, null), 
			Facebook.HttpMethod.GET, 
			delegate(FBResult pictureResult) {
				if (pictureResult.Error != null) {
					Debug.LogError(pictureResult.Error);
                    Debug.LogError(pictureResult.ToString());
					if (Attempts < 3) {
						this.LoadFacebookPicture(UID, Attempts + 1);
					}
				} else {
					this.AddPlayerTexture(UID, pictureResult.Texture);
	                Util.saveTexture(pictureResult.Texture, UID);
	                if (EventPictureLoaded != null) {
	                    EventPictureLoaded(UID);
	                }
				}
				return;
            },
			null
		);       
	}
	#endregion

    #region LoadFacebookPictureWebplayer
	/// <summary>
	/// Two-step load: fetch the picture's JSON metadata, read data.url, then download that image.
	/// If the first request fails, it falls back to LoadFacebookPicture.
	/// </summary>
	private IEnumerator LoadFacebookPictureWebplayer(string UID)
	{
		Util.WriteLog("GameData.LoadFacebookPictureWebplayer(" + UID + ")");
		
		WWW loader = new WWW(string.Format("https://graph.facebook.com/{0}/picture?width=64&height=64&redirect=false", UID));
		yield return loader;
		
		if (loader.error != null) {
			Debug.LogError(loader.error);
			this.LoadFacebookPicture(UID);
			yield break;
		}
		
        Dictionary<string, object>obj = Util.FacebookDeserialize(loader.text);
        Dictionary<string, object>data = obj["data"] as Dictionary<string, object>;
        string url = data["url"] as string;
        
        WWW pictureResult = new WWW(url);
        yield return pictureResult;
        
        this.AddPlayerTexture(UID, pictureResult.texture);
        Util.saveTexture(pictureResult.texture, UID);
        if (EventPictureLoaded != null) {
            EventPictureLoaded(UID);
        }
	}
	#endregion

	#region PlayerTextureExists
	public bool PlayerTextureExists(string sID)
	{
		return PlayersTextures.ContainsKey(sID);
	}
	#endregion

	#region AddPlayerTexture
	/// <summary>
	/// The first texture for an id wins, and later ones are ignored. Any other size is resampled by
	/// nearest pixel to 64x64 RGB24. For example, a 128x128 source fills pixel (x, y) from (2x,
	/// 2y).
	/// </summary>
	public void AddPlayerTexture(string sID, Texture2D PlayerTexture)
	{
		if (PlayerTextureExists(sID) == false) {
			if (PlayerTexture.width != 64 || PlayerTexture.height != 64) {
				Texture2D Scaled = new Texture2D(64, 64, TextureFormat.RGB24, false);
				for (int y = 0; y < 64; y++) {
					for (int x = 0; x < 64; x++) {
						Scaled.SetPixel(x, y, PlayerTexture.GetPixel(x * PlayerTexture.width / 64, y * PlayerTexture.height / 64));
					}
				}
				Scaled.Apply();
				PlayerTexture = Scaled;
			}
			PlayersTextures.Add(sID, PlayerTexture);
		}
	}
	#endregion

	#region GeneratePlayersSpriteCollection
	/// <summary>
	/// Packs every player picture into one atlas and builds a tk2d collection in which each sprite
	/// is named by uid. Keys and Values come from the same dictionary enumeration, so textures[i]
	/// and spriteNames[i] belong to the same player.
	/// </summary>
	public void GeneratePlayersSpriteCollection()
	{
		Util.WriteLog("GameData.GeneratePlayersSpriteCollection()");
		  
		int Count = PlayersTextures.Count;
		if (Count == 0) {
			return;
		}
		Texture2D[] textures = new Texture2D[Count];
		this.PlayersTextures.Values.CopyTo(textures, 0);

		// Starts as a single row and folds it until it is at most 2048 wide. For example, 40
		// pictures give 2560x64, which becomes 1280x128.
		int width = 64*textures.Length;
		int height = 64;
		while (width > 2048) {
			width /= 2;
			height *= 2;
		}

		Rect[] UVRects = new Rect[Count];
		Texture2D largeTexture = new Texture2D(width, height, TextureFormat.RGB24, false);
		UVRects = largeTexture.PackTextures(textures, 0, width);
	        
		string[] spriteNames = new string[PlayersTextures.Count];
        PlayersTextures.Keys.CopyTo(spriteNames, 0);

        Vector2[] anchors = new Vector2[Count];
		for (int i = 0; i < anchors.Length; i++) {
			anchors[i] = new Vector2(0, 0);
		}
		        
		// Turns PackTextures' normalised rects (bottom-left origin) into pixel rects measured from
		// the top, with a negative height, for CreateFromTexture.
		for (int i = 0; i < UVRects.Length; i++) {
			UVRects[i].y = 1 - UVRects[i].y;
			UVRects[i].x *= largeTexture.width;
			UVRects[i].y *= largeTexture.height;
			UVRects[i].width *= largeTexture.width;
			UVRects[i].height *= -largeTexture.height;
		}
		        
		PlayersSpriteCollection = tk2dSpriteCollectionData.CreateFromTexture(
			largeTexture,
			tk2dSpriteCollectionSize.ForTk2dCamera(),
			spriteNames,
			UVRects,
			anchors
		);
		
		// Named with a leading underscore while GameObject.Find looks up the previous collection,
		// so the search cannot return the object just built. Listeners receive the new collection
		// before the old one is destroyed.
		PlayersSpriteCollection.name = "_PlayersSpriteCollection";
			
		GameObject pPlayersSC = GameObject.Find("PlayersSpriteCollection");
		if (pPlayersSC != null) {
			if (EventPlayerPicturesChanged != null) {
				EventPlayerPicturesChanged(PlayersSpriteCollection);
			}
			Destroy(pPlayersSC);
		}
		PlayersSpriteCollection.name = "PlayersSpriteCollection";
	}
	#endregion
	
    #region CreatePlayerSprite
	/// <summary>
	/// Builds the atlas on first use and rebuilds it when this uid has a texture but no sprite yet.
	/// Returns null when no atlas can be built or the uid has no texture.
	/// </summary>
	public GameObject CreatePlayerSprite(GameObject ParentObject, string sPlayerID, Vector3 Position, Vector3 Scale)
	{
		if (PlayersSpriteCollection == null) {
			this.GeneratePlayersSpriteCollection();
            if (PlayersSpriteCollection == null) {
				return null;
            }
		}
		if (PlayersSpriteCollection.GetSpriteIdByName(sPlayerID, -1) == -1) {
			if (!PlayersTextures.ContainsKey(sPlayerID)) {
				return null;
            }
            this.GeneratePlayersSpriteCollection();
		}
	
		GameObject pPlayerSprite = new GameObject();
		tk2dSprite.AddComponent(pPlayerSprite, PlayersSpriteCollection, sPlayerID);
		pPlayerSprite.name = sPlayerID;
		pPlayerSprite.tag = "FriendPicture";
		pPlayerSprite.transform.parent = ParentObject.transform;
		pPlayerSprite.transform.localPosition = Position;
		pPlayerSprite.transform.localScale = Scale;
		return pPlayerSprite;
	}
	#endregion
	
	#region GetDaysFromLastPlay
	/// <summary>
	/// Whole days only, since TimeSpan.Days drops the remainder; 47 hours gives 1.
	/// </summary>
	public int GetDaysFromLastPlay()
	{
		return this.GetServerTime().Subtract(player_lastplaytime).Days;
	}
	#endregion
	
	#region GetDailyBonusDays
	public int GetDailyBonusDays()
	{
		return player_dailybonusdays;
	}
	#endregion
	
	#region IncreaseDailyBonusDays
	/// <summary>
	/// Cycles through 1 to 24: incrementing 24 gives 25, which wraps to 1. Also stamps the last
	/// play time with server time, and syncs both even for a guest.
	/// </summary>
	public void IncreaseDailyBonusDays()
	{
		player_dailybonusdays++;
		if (player_dailybonusdays >= 25) {
			player_dailybonusdays = 1;
		}
		player_lastplaytime = GetServerTime();
		Save();
		SyncScript.SetDailyBonusDays(player_uid, player_dailybonusdays);
		SyncScript.UpdateLastPlayTime(player_uid, GetServerTime());
	}
	#endregion
	
	#region GetLivesRefillTime
	/// <summary>
	/// Minutes per life. The remote value (default 15) is halved while a life-refill item is held,
	/// so 15 becomes 7.5.
	/// </summary>
	public float GetLivesRefillTime()
	{
		return (float) (GetRemoteParam("LivesRefillTime", 15f) / (
			GetInventoryItemCount((int) BoosterData.BoosterEnum.D_LIFE_REFILL) > 0 ? 2f : 1f));
	}
	#endregion

	#region UpdatePlayerLives
	/// <summary>
	/// player_lifelosttime marks the start of the current refill period, and each whole period that
	/// has passed adds one life. For example, with 15 minutes, lost at 10:00 and now 10:40: Seconds
	/// is 1500, giving 1500/900 + 1 = 2 lives, and the clock moves to 10:30. Wall-clock
	/// DateTime.Now is used here, not server time.
	/// </summary>
	public void UpdatePlayerLives(bool DoNotSave = false)
	{
		float lives_refill_time = GetLivesRefillTime();
		DateTime actual_time = DateTime.Now;
		TimeSpan RefillTime = actual_time.Subtract(this.player_lifelosttime.AddMinutes(lives_refill_time));
		double Seconds = RefillTime.TotalSeconds;
		
		// The clock is more than one period in the future. For example, lost time 40 minutes ahead
		// gives Seconds -3300, so 3 periods (45 min) are moved back and the clock lands 5 minutes
		// in the past. Lives are left unchanged.
		if (Seconds < -(lives_refill_time*60)) {
			Int32 RefillLives = (Int32) (Seconds/(-(lives_refill_time*60)));
			player_lifelosttime = player_lifelosttime.AddMinutes(-RefillLives*lives_refill_time);
			if (DoNotSave == false) {
				Save();
			}
			if (playerIsGuest()) {
				return;
			}
			SyncScript.UpdatePlayerLives(this.player_uid, this.player_lives, this.player_lifelosttime);
			return;
		}

		if (Seconds > 0) {
			Int32 RefillLives = (Int32) (Seconds/(lives_refill_time*60))+1;
			if (RefillLives <= 0) {
				return;
			}
			player_lives += RefillLives;
			// Overflow above the cap is removed from RefillLives too, so the clock only advances
			// for lives actually granted. For example, 4 of 5 lives with 2 earned gives 5 lives
			// and the clock moves one period.
			if (player_lives > Math.Abs(player_maxlives)) {
				RefillLives-=player_lives-Math.Abs(player_maxlives);
				player_lives = Math.Abs(player_maxlives);
			}
			player_lifelosttime = player_lifelosttime.AddSeconds((RefillLives * lives_refill_time * 60));
			if (DoNotSave == false) {
				Save();
				// The sound plays only on the saving path, so silent refreshes from Load,
				// LevelFailed and sync make no sound.
				Audio.PlaySoundClip("SoundNewLife");
			}
			if (playerIsGuest()) {
				return;
			}
			SyncScript.UpdatePlayerLives(this.player_uid, this.player_lives, this.player_lifelosttime);
		}
	}
	#endregion

	#region IncreaseLives
	/// <summary>
	/// Caps at the absolute maximum but leaves the refill clock as it is.
	/// </summary>
	public void IncreaseLives(int Increment = 1)
	{
		player_lives += Increment;
		if (player_lives > Math.Abs(player_maxlives)) {
			player_lives = Math.Abs(player_maxlives);
		}
		Save();
		
		if (playerIsGuest()) {
			return;
		}
		
		SyncScript.UpdatePlayerLives(this.player_uid, this.player_lives, this.player_lifelosttime);
	}
	#endregion

    #region DeleteSave
    private void DeleteSave()
	{
        string filePath = Application.persistentDataPath + "/save.data";
        if (System.IO.File.Exists(filePath) == false) {
            return;
        }
        System.IO.File.Delete(filePath);
    }
    #endregion

    #region DeleteScores
    private void DeleteScores()
	{
        string filePath = Application.persistentDataPath + "/scores.data";
        if (System.IO.File.Exists(filePath) == false) {
            return;
        }
        System.IO.File.Delete(filePath);
    }
    #endregion

    #region SaveScores
    /// <summary>
    /// Writes {"levels":[{"num":N,"scores":[{"uid":..,"score":..}]}]}, rebuilt in full from
    /// LevelsData on every call.
    /// </summary>
    private void SaveScores()
	{
        // Open file for writing
        string filePath = Application.persistentDataPath + "/scores.data";
		JSONClass N_Root = new JSONClass();
		
		int idx = 0;
		foreach (KeyValuePair<int, List<ScoreItem>> LevelData in LevelsData) {
			int LevelNumber = LevelData.Key;
			JSONClass N_Level = N_Root["levels"][idx].AsObject;
			N_Level["num"].AsInt = LevelNumber;
        	
        	int idx2 = 0;
			foreach (ScoreItem Score_Player in LevelData.Value) {
				N_Level["scores"][idx2]["uid"] = Score_Player.PlayerID;
				N_Level["scores"][idx2]["score"].AsInt = Score_Player.Score;
				idx2++;
			}
			idx++;
		}
		
        System.IO.File.WriteAllText(filePath, N_Root.ToString());
    }
    #endregion

    #region LoadScores
    /// <summary>
    /// Merges the file through SetLevelScoreInternal, so a stored score can only raise a score
    /// already in memory. If AutoCorrectScoreValues changes anything, the corrected scores are
    /// written straight back.
    /// </summary>
    private bool LoadScores()
	{
        string filePath = Application.persistentDataPath + "/scores.data";
        if (System.IO.File.Exists(filePath) == false) {
        	return false;
        }
        
        string sScores = System.IO.File.ReadAllText(filePath);
        JSONNode N_Root = SimpleJSON.JSONNode.Parse(sScores);
		
        if (N_Root["levels"] != null) {
			for (int idx = 0; idx < N_Root["levels"].Count; idx++) {
				int LevelNumber = N_Root["levels"][idx]["num"].AsInt;
				if (N_Root["levels"][idx]["scores"] != null) {
					for (int idx2 = 0; idx2 < N_Root["levels"][idx]["scores"].Count; idx2++) {
						string PlayerID = (string) N_Root["levels"][idx]["scores"][idx2]["uid"];
						int Score = N_Root["levels"][idx]["scores"][idx2]["score"].AsInt;
						this.SetLevelScoreInternal(LevelNumber, PlayerID, Score, true);
					}
				}
			}
		}
	    if (AutoCorrectScoreValues()) {
	        this.SaveScores();
	    }
        return true;
    }
    #endregion

    #region Save
    /// <summary>
    /// Rewrites the whole save file from memory on every call. Dates are written with
    /// DateTime.ToString() and read back by Convert.ToDateTime, both in the current culture. Gender
    /// and birthday are left out while they hold their empty defaults.
    /// </summary>
    private void Save()
	{
        // Open file for writing
        string filePath = Application.persistentDataPath + "/save.data";
		JSONClass N_Root = new JSONClass();
		
		N_Root["player"]["uid"] = this.player_uid;
		N_Root["player"]["uid_prev"] = this.player_uid_prev;
		N_Root["player"]["first_name"] = this.player_first_name;
		N_Root["player"]["lives"].AsInt = this.player_lives;
		N_Root["player"]["maxlives"].AsInt = this.player_maxlives;
		N_Root["player"]["dailybonusdays"].AsInt = this.player_dailybonusdays;
		N_Root["player"]["lifelosttime"] = this.player_lifelosttime.ToString();
		N_Root["player"]["firstplaytime"] = this.player_firstplaytime.ToString();
		N_Root["player"]["lastplaytime"] = this.player_lastplaytime.ToString();
		N_Root["player"]["gold"].AsInt = this.player_gold;
		N_Root["player"]["tapjoy_gold"].AsInt = this.player_tapjoy_gold;
		
		if (this.player_gender.Length > 0) {
			N_Root["player"]["gender"] = this.player_gender;
		}
		if (this.player_birthday != System.DateTime.MinValue) {
			N_Root["player"]["birthday"] = this.player_birthday.ToString();
		}
		
		int idx = 0;
        foreach (KeyValuePair<string, int> INViterator in PlayerInventory) {
			// Inventory is written as a JSON object keyed by inventory key, not as an array; Load
			// reads it back by position together with each node's Key.
			N_Root["player"]["inventory"][INViterator.Key].AsInt = INViterator.Value;
			idx++;	
        }

		N_Root["sounds"]["enabled"].AsBool = this.sound_enabled;
		N_Root["music"]["enabled"].AsBool = this.music_enabled;
		N_Root["rating"]["enabled"].AsBool = this.rating_enabled;
		N_Root["google_play_services_autologin"]["enabled"].AsBool = this.google_play_services_autologin;
        
        idx = 0;
        foreach (KeyValuePair<string, string> PFNiterator in PlayersFirstNames) {
			N_Root["friends"][idx]["uid"] = PFNiterator.Key;
			N_Root["friends"][idx]["first_name"] = PFNiterator.Value;
			if (PlayersLastNames.ContainsKey(PFNiterator.Key)) {
				N_Root["friends"][idx]["last_name"] = PlayersLastNames[PFNiterator.Key];
			}
			idx++;	
        }
        
        idx = 0;
        foreach (RequestData Request in PlayerRequests) {
			N_Root["requests"][idx]["player_uid"] = Request.PlayerUID;
			N_Root["requests"][idx]["friend_uid"] = Request.FriendUID;
			N_Root["requests"][idx]["type"].AsInt = Request.Type;
			N_Root["requests"][idx]["reserved"] = Request.Reserved;
			idx++;	
		}

        idx = 0;
		foreach (KeyValuePair<string, ItemIAB> ITMiterator in ItemsIAB) {
			ItemIAB Item = ITMiterator.Value;
			N_Root["skus"][idx]["sku"] = Item.SKU;
			N_Root["skus"][idx]["count"].AsInt = Item.Count;
			if (Item.BestValue) {
				N_Root["skus"][idx]["bv"].AsInt = 1;
			}
			idx++;
		}

		idx = 0;
        foreach (KeyValuePair<string, DateTime> AOBJSiterator in ActiveObjects) {
			N_Root["aobjs"][idx]["id"] = AOBJSiterator.Key;
			N_Root["aobjs"][idx]["time"] = AOBJSiterator.Value.ToString();
			idx++;	
        }
        
		idx = 0;
        foreach (KeyValuePair<string, double> RSTiterator in this.RemoteSettings) {
			N_Root["rsettings"][idx]["key"] = RSTiterator.Key;
			N_Root["rsettings"][idx]["val"].AsDouble = RSTiterator.Value;
			idx++;	
        }

        System.IO.File.WriteAllText(filePath, N_Root.ToString());
    }
    #endregion

    #region Load
    /// <summary>
    /// Returns false only when save.data is missing. Each field overwrites a default only if its
    /// key is present, so older files that lack newer keys still load.
    /// </summary>
    private bool Load()
	{
        // Open file for reading
        string filePath = Application.persistentDataPath + "/save.data";
        if (System.IO.File.Exists(filePath) == false) {
        	return false;
        }
        
        string sData = System.IO.File.ReadAllText(filePath);
        JSONNode N_Root = SimpleJSON.JSONNode.Parse(sData);
        
        if (N_Root["player"]["uid"] != null) {
        	this.player_uid = (string) N_Root["player"]["uid"];
        }
        
        if (N_Root["player"]["uid_prev"] != null) {
        	this.player_uid_prev = (string) N_Root["player"]["uid_prev"];
        }
        
        if (N_Root["player"]["uid"] != null) {
        	this.player_uid = (string) N_Root["player"]["uid"];
        }
        if (N_Root["player"]["first_name"] != null) {
            this.player_first_name = (string) N_Root["player"]["first_name"];
        }
        if (N_Root["player"]["gender"] != null) {
        	this.player_gender = (string) N_Root["player"]["gender"];
        }
        if (N_Root["player"]["birthday"] != null) {
        	this.player_birthday = System.Convert.ToDateTime((string)N_Root["player"]["birthday"]);
        }
        if (N_Root["player"]["lives"] != null) {
        	this.player_lives = N_Root["player"]["lives"].AsInt;
        }
        if (N_Root["player"]["maxlives"] != null) {
        	this.player_maxlives = N_Root["player"]["maxlives"].AsInt;
        }
        if (N_Root["player"]["dailybonusdays"] != null) {
        	this.player_dailybonusdays = N_Root["player"]["dailybonusdays"].AsInt;
        }
        if (N_Root["player"]["lifelosttime"] != null) {
        	System.DateTime LLT = System.Convert.ToDateTime((string)N_Root["player"]["lifelosttime"]);
        	// The saved time is used only if it is later than the current value, which Init sets
        	// to today's midnight, so a saved time from an earlier day is replaced by midnight.
        	if (LLT.Subtract(player_lifelosttime).TotalMilliseconds > 0) {
	        	this.player_lifelosttime = LLT;
        	}
        }
        if (N_Root["player"]["firstplaytime"] != null) {
        	this.player_firstplaytime = System.Convert.ToDateTime((string)N_Root["player"]["firstplaytime"]);
        }
        if (N_Root["player"]["lastplaytime"] != null) {
        	this.player_lastplaytime = System.Convert.ToDateTime((string)N_Root["player"]["lastplaytime"]);
        }        
        if (N_Root["player"]["gold"] != null) {
        	this.player_gold = N_Root["player"]["gold"].AsInt;
        	// Passes 0 so open scene controllers redraw the balance without treating it as a
        	// change.
        	GoldValueChanged(0);
        }
        if (N_Root["player"]["tapjoy_gold"] != null) {
        	this.player_tapjoy_gold = N_Root["player"]["tapjoy_gold"].AsInt;
        }
		if (N_Root["player"]["inventory"] != null) {
			// A present inventory replaces the defaults wholesale instead of merging with them.
			PlayerInventory = new Dictionary<string, int>();
			for (int idx = 0; idx < N_Root["player"]["inventory"].Count; idx++) {
				JSONNode N_Item = N_Root["player"]["inventory"][idx];
				PlayerInventory.Add(N_Item.Key, N_Item.AsInt);
			}
		}

		if (N_Root["sounds"]["enabled"] != null) {
			this.sound_enabled = N_Root["sounds"]["enabled"].AsBool;
		}
		if (N_Root["music"]["enabled"] != null) {
			this.music_enabled = N_Root["music"]["enabled"].AsBool;
		}
		if (N_Root["rating"]["enabled"] != null) {
			this.rating_enabled = N_Root["rating"]["enabled"].AsBool;
		}
		if (N_Root["google_play_services_autologin"]["enabled"] != null) {
			this.google_play_services_autologin = N_Root["google_play_services_autologin"]["enabled"].AsBool;
		}
		
		// Credits lives earned while the app was closed, using the loaded lives and clock. Saving
		// is skipped because the file was only just read.
		this.UpdatePlayerLives(true);
		
        // The local player is added to the name list, so GetPlayersUIDs and LoadPlayersPictures
        // cover the player too.
        PlayersFirstNames[player_uid] = player_first_name;
        
        if (N_Root["friends"] != null) {
			for (int idx = 0; idx < N_Root["friends"].Count; idx++) {
				string PlayerID = (string) N_Root["friends"][idx]["uid"];
				string FirstName = (string) N_Root["friends"][idx]["first_name"];
				PlayersFirstNames[PlayerID] = FirstName;
				if (N_Root["friends"][idx]["last_name"] != null) {
					PlayersLastNames[PlayerID] = (string) N_Root["friends"][idx]["last_name"];
				}
			}
		}
		
		if (N_Root["requests"] != null) {
			// Rebuilds requests directly from the file, without the login and dedupe checks in
			// AddRequestInternal.
			this.ResetPlayerRequests();
			for (int idx = 0; idx < N_Root["requests"].Count; idx++)
			{
				string PlayerUID = (string) N_Root["requests"][idx]["player_uid"];
				string FriendUID = (string) N_Root["requests"][idx]["friend_uid"];
				int Type = N_Root["requests"][idx]["type"].AsInt;
				string Reserved = string.Empty;
				if (N_Root["requests"][idx]["reserved"] != null) {
					Reserved = (string) N_Root["requests"][idx]["reserved"]; 
				}

			    GameObject pRequest = new GameObject("Request");
                pRequest.transform.parent = GORequests.transform;
			    DontDestroyOnLoad(pRequest);
			    RequestData RD = pRequest.AddComponent<RequestData>();
			    RD.PlayerUID = PlayerUID;
			    RD.FriendUID = FriendUID;
			    RD.Type = Type;
			    RD.Reserved = Reserved;
			    PlayerRequests.Add(RD);
			}
		}

		if (N_Root["levels"] != null) {
			for (int idx = 0; idx < N_Root["levels"].Count; idx++) {
				int LevelNumber = N_Root["levels"][idx]["num"].AsInt;
				if (N_Root["levels"][idx]["scores"] != null) {
					for (int idx2 = 0; idx2 < N_Root["levels"][idx]["scores"].Count; idx2++) {
						string PlayerID = (string) N_Root["levels"][idx]["scores"][idx2]["uid"];
						int Score = N_Root["levels"][idx]["scores"][idx2]["score"].AsInt;
						this.SetLevelScoreInternal(LevelNumber, PlayerID, Score, true);
					}
				}
			}
		}

		if (N_Root["aobjs"] != null) {
			ActiveObjects = new Dictionary<string, System.DateTime>();
			for (int idx = 0; idx < N_Root["aobjs"].Count; idx++) {
				string ObjID = (string) N_Root["aobjs"][idx]["id"];
				System.DateTime Time = System.Convert.ToDateTime((string)N_Root["aobjs"][idx]["time"]);
				ActiveObjects.Add(ObjID, Time);
			}
		}


		if (N_Root["rsettings"] != null) {
			for (int idx = 0; idx < N_Root["rsettings"].Count; idx++) {
				string RSTKey = (string) N_Root["rsettings"][idx]["key"];
				double RSTVal = N_Root["rsettings"][idx]["val"].AsDouble;
				SetRemoteParam(RSTKey, RSTVal, true);
			}
		}
		
		// Starts loading pictures for every known name, from disk or from Facebook.
		this.LoadPlayersPictures();

        return true;
    }
    #endregion
    
    #region GetServerTime
    /// <summary>
    /// For example, servertime 12:00:00 set at realtime 100 s returns 12:01:00 when realtime is 160
    /// s.
    /// </summary>
    public DateTime GetServerTime()
    {
    	return servertime.AddSeconds(Time.realtimeSinceStartup).AddSeconds(-servertime_delta);
    }
    #endregion

    #region OnSyncSuccess
    /// <summary>
    /// Applies a server reply section by section. GST sets server time, GP sets the profile, GSS
    /// adds friends' scores, GRS replaces requests, GSP lists stuck friends, LD adds level scores,
    /// GIAB sets purchasable items and UPG sets gold. Absent sections leave their state untouched.
    /// A reply that does not parse is passed straight to EventSyncSuccess.
    /// </summary>
    private void OnSyncSuccess(string data)
    {
    	Util.WriteLog("GameData.OnSyncSuccess()");
        JSONNode N_Data = JSONNode.Parse(data);
        if (N_Data == null) {
        	if (EventSyncSuccess != null) {
        		EventSyncSuccess(data);
        	}
        	return;
        }
        
        if (N_Data["GST"] != null && N_Data["GST"]["val"] != null) {
        	this.servertime = System.DateTime.Parse((string)N_Data["GST"]["val"]);
        	this.servertime_delta = Time.realtimeSinceStartup;
	        // Resets the pause mark too, so a later resume adds only pause time measured after
	        // this new timestamp.
	        this.gamepaused_time = this.servertime;
        }
        
        if (N_Data["GP"] != null) {
        	if (N_Data["GP"]["uid"] != null) {
        		this.player_uid = (string) N_Data["GP"]["uid"];
        	}
        	if (N_Data["GP"]["maxlives"] != null) {
        		this.player_maxlives = N_Data["GP"]["maxlives"].AsInt;
        	}
        	if (N_Data["GP"]["dailybonusdays"] != null) {
        		this.player_dailybonusdays = N_Data["GP"]["dailybonusdays"].AsInt;
        	}
        	if (N_Data["GP"]["firstplaytime"] != null) {
        		this.player_firstplaytime = System.DateTime.Parse((string)N_Data["GP"]["firstplaytime"]);
        	}
        	if (N_Data["GP"]["lastplaytime"] != null) {
        		System.DateTime ST = System.DateTime.Parse((string)N_Data["GP"]["lastplaytime"]);
        		// Last play time only moves forward; an older server value is ignored.
        		if (ST > this.player_lastplaytime) {
		        	this.player_lastplaytime = ST;
				}
        	}
        	if (N_Data["GP"]["gold"] != null) {
        		// The server's gold replaces the local figure. Any balance earned offline is then
        		// added on top through UpdateGold, which also saves and syncs the sum.
        		this.player_gold = N_Data["GP"]["gold"].AsInt;
        		if (player_gold_prev > 0) {
        			UpdateGold(player_gold_prev);					// processes balance from disconnected state
        			player_gold_prev = 0;
        		}
				GoldValueChanged(player_gold_prev);
        	}
			if (N_Data["GP"]["inventory"] != null) {
				PlayerInventory = new Dictionary<string, int>();
				for (int idx = 0; idx < N_Data["GP"]["inventory"].Count; idx++) {
					JSONNode N_Item = N_Data["GP"]["inventory"][idx];
					PlayerInventory.Add(N_Item.Key, N_Item.AsInt);
				}
			}
        	if (N_Data["GP"]["activeobjects"] != null) {
				ActiveObjects = new Dictionary<string, System.DateTime>();
				for (int idx = 0; idx < N_Data["GP"]["activeobjects"].Count; idx++) {
					JSONNode N_Item = N_Data["GP"]["activeobjects"][idx];
					// Each entry's key is the object id and its value a date string.
					ActiveObjects.Add(N_Item.Key, System.DateTime.Parse(N_Item));
				}
			}
			if (N_Data["GP"]["rsettings"] != null) {
				for (int idx = 0; idx < N_Data["GP"]["rsettings"].Count; idx++) {
					JSONNode N_RST = N_Data["GP"]["rsettings"][idx];
					SetRemoteParam(N_RST.Key, N_RST.AsDouble, true);
				}
			}
			
			// Lives are recomputed against the new max and refill time, and the first sync counts
			// as done, so later failures no longer log out.
			this.UpdatePlayerLives(true);
			player_synced = true;
		    player_firstsync = false;
        }
            
        if (N_Data["GSS"] != null) {
        	for (int idx = 0; idx < N_Data["GSS"].Count; idx++) {
        		string PlayerUID = string.Empty;
          		if (N_Data["GSS"][idx]["player_uid"] != null) {
        			PlayerUID = (string) N_Data["GSS"][idx]["player_uid"];
        		}
          		if (N_Data["GSS"][idx]["scores"] != null) {
		        	for (int idx2 = 0; idx2 < N_Data["GSS"][idx]["scores"].Count; idx2++) {
		                JSONNode N_Score = N_Data["GSS"][idx]["scores"][idx2];
		                // Score keys are level numbers as text. A key that is not numeric or does
		                // not fit in Int16 throws out of this method.
		                int Level = System.Convert.ToInt16(N_Score.Key);
		                int Score = N_Score.AsInt;
		                if (Level > 0 && Score > 0 && PlayerUID.Length > 0) {
		                    this.SetLevelScoreInternal(Level, PlayerUID, Score, true);
		                }
		            }
		        }
	        }
	        
	        this.AutoCorrectScoreValues();
	        this.SaveScores();
	        FirstPlay = this.GetLevelScore(1, player_uid) == 0;
        }
        
		if (N_Data["GRS"] != null) {
			// The request list is replaced. Because AddRequestInternal refuses while logged out,
			// this leaves the list empty when Facebook is not logged in.
			this.ResetPlayerRequests();
			for (int idx = 0; idx < N_Data["GRS"].Count; idx++) {
				string PlayerUID = string.Empty;
				string FriendUID = string.Empty;
				int Type = -1;
				string Reserved = string.Empty;
				JSONNode N_Data_GRS = N_Data["GRS"][idx];
				if (N_Data["GRS"][idx]["player_uid"] != null) {
        			PlayerUID = (string) N_Data["GRS"][idx]["player_uid"];
        		}
				if (N_Data["GRS"][idx]["friend_uid"] != null) {
        			FriendUID = (string) N_Data["GRS"][idx]["friend_uid"];
        		}
				if (N_Data["GRS"][idx]["type"] != null) {
        			Type = N_Data["GRS"][idx]["type"].AsInt;
        		}
				if (N_Data["GRS"][idx]["reserved"] != null) {
        			Reserved = (string) N_Data["GRS"][idx]["reserved"];
        		}
				if (Type>=0 && PlayerUID.Length > 0 && FriendUID.Length > 0) {
					this.AddRequestInternal(PlayerUID, FriendUID, Type, Reserved);
				}
			}
		}
		
        if (N_Data["GSP"] != null) {
			StuckedFriends = new Dictionary<string, int>();
       		for (int idx = 0; idx < N_Data["GSP"].Count; idx++) {
       			string UID = string.Empty;
       			int Days = 0;
          		if (N_Data["GSP"][idx]["uid"] != null) {
        			UID = (string) N_Data["GSP"][idx]["uid"];
        		}
          		if (N_Data["GSP"][idx]["days"] != null) {
        			Days = N_Data["GSP"][idx]["days"].AsInt;
        		}
				// Dictionary.Add throws if the same uid appears twice in this section.
				if (UID.Length > 0 && Days > 7 && !RequestExists(player_uid, UID, 7)) {
					StuckedFriends.Add(UID, Days);
				}
			}
		}
		
        if (N_Data["LD"] != null) {
       		for (int idx = 0; idx < N_Data["LD"].Count; idx++) {
				int Level = 0;
				string PlayerUID = string.Empty;
				int Score = 0;
          		if (N_Data["LD"][idx]["level"] != null) {
        			Level = N_Data["LD"][idx]["level"].AsInt;
        		}
          		if (N_Data["LD"][idx]["player_uid"] != null) {
        			PlayerUID = (string) N_Data["LD"][idx]["player_uid"];
        		}
          		if (N_Data["LD"][idx]["score"] != null) {
        			Score = N_Data["LD"][idx]["score"].AsInt;
        		}
				if (Level > 0 && Score > 0 && PlayerUID.Length > 0) {
					this.SetLevelScoreInternal(Level, PlayerUID, Score, true);
				}
			}
		}

        // Items are rebuilt only until the billing library reports ready. Unibiller.Initialise
        // then leads to Unibill_onBillerReady, which sets InApPurchasesReady and stops later GIAB
        // handling.
        if (N_Data["GIAB"] != null && InApPurchasesReady == false) {
        	this.ResetItemsIAB();
       		for (int idx = 0; idx < N_Data["GIAB"].Count; idx++) {
       		
				GameObject pItemIAB = new GameObject("ItemIAB");
				DontDestroyOnLoad(pItemIAB);
				pItemIAB.transform.parent = GOItemsIAB.transform;
				ItemIAB IAB = pItemIAB.AddComponent<ItemIAB>();
       		
       			IAB.SKU = (string) N_Data["GIAB"][idx]["sku"];
       			IAB.Count = N_Data["GIAB"][idx]["count"].AsInt;
        		if (N_Data["GIAB"][idx]["bv"].AsInt > 0) {
        			IAB.BestValue = true;
        		}
       			ItemsIAB.Add(IAB.SKU, IAB);
       		}
       		if (InApPurchasesReady == false) {
       			Unibiller.Initialise(null);
			}
		}
		
		if (N_Data["UPG"] != null) {
			string uid = (string) N_Data["UPG"]["uid"];
			this.player_gold = N_Data["UPG"]["gold"].AsInt;
		}
		
        // The merged state is saved once, after every section has been applied.
        this.Save();
        
        if (EventSyncSuccess != null) {
        	EventSyncSuccess(data);
        }
    	Util.WriteLog("Done");
    }
    #endregion
	
    #region AutoCorrectScoreValues
    /// <summary>
    /// Walks levels from MaxLevel down. The first level with a score of at least 10 marks the
    /// furthest level reached, and from there downward every level scoring under one star is raised
    /// to the one-star minimum. For example, a score only on level 4 gives levels 1 to 3 one-star
    /// scores. Returns true if any level was changed.
    /// </summary>
    private bool AutoCorrectScoreValues()
    {
        bool SetInternalScoreFlag = false;
        int MaxSureScore = 0;
		for (int i = LevelData.MaxLevel; i >= 1; i--)
		{
			int LevelScore = GetLevelScore(i, player_uid);
			if (LevelScore < 10 && MaxSureScore < i) {
				continue;
			}

			int LevelStars = LevelData.GetLevelStars(i, LevelScore, false);
			if (LevelStars < 1) {
				int LevelMinScore = LevelData.GetScoreForStars(i, 1, false);
				// Goes through SetLevelScore, so non-guests also send each corrected score to the
				// server; DoNotSave only skips writing scores.data.
				SetLevelScore(i, player_uid, LevelMinScore, true);
				SetInternalScoreFlag = true;
			}
			
			if (MaxSureScore < i) {
				MaxSureScore = i;
			}
		}

		return SetInternalScoreFlag;
	}
	#endregion

    #region PurchaseViaFacebook
	/// <summary>
	/// Facebook canvas payment for one unit of SKU. Gold is credited only for SKUs starting with
	/// "gold"; other SKUs get no grant on this path. An error response returns early.
	/// </summary>
	public void PurchaseViaFacebook(string SKU)
	{
        FB.Canvas.Pay("https://gamecenter.example/balloons/products/" + SKU + ".html", 
        	"purchaseitem", 
        	1, 
        	null, 
        	null, 
        	null,
        	null,
        	null,
            delegate(FBResult response) 
            {
				Util.WriteLog(response.Text);
        		if (response.Error != null && response.Error.Length > 0) {
		        	return;
        		}
				
		        // The SKU must already be in ItemsIAB, which GIAB sync fills.
		        ItemIAB Item = ItemsIAB[SKU];
			    
				if (Item.SKU.StartsWith("gold")) {
			        UpdateGold(Item.Count);
			        
			        // ANALYTICS
			        Analytics.getSingleton().ModifyProfileProperties(
				        "add",
					    new Dictionary<string, object>{
					    	{"Store[" + Item.SKU + "]PurchaseCompleted", 1},
			        		{"StorePurchaseCompletions", 1},
			        		{"StoreCumulateUSDSpent", Analytics.getSingleton().GetIngameItemPrice(Item.SKU)}
						}
					);
					
					Analytics.getSingleton().StoreCumulateUSDSpent += 
						Analytics.getSingleton().GetIngameItemPrice(Item.SKU);
					
					Analytics.getSingleton().Save();
					Analytics.getSingleton().LogStorePurchaseCompletions(
							SKU,
							AnalyticsStoreAccess,
							Analytics.getSingleton().GetIngameItemPrice(Item.SKU)
					);
					
					AnalyticsBoughtGoldToActivate = true;
				}
            }
        );
	}
	#endregion
	
    #region Unibill_onBillerReady
    /// <summary>
    /// Stores billing details only for SKUs the server listed, then marks purchases ready, which
    /// also stops SynchronizeIAP and GIAB rebuilds.
    /// </summary>
    void Unibill_onBillerReady(UnibillState state) 
    {
		if (state == UnibillState.SUCCESS) {
			Util.WriteLog("Unibiller.onBillerReady");
			ItemIAB.Details = new Dictionary<string, PurchasableItem>();
			foreach (PurchasableItem Item in Unibiller.AllPurchasableItems) {
				if (ItemsIAB.ContainsKey(Item.Id)) {
					ItemIAB.Details.Add(Item.Id, Item);
				}
			}
			InApPurchasesReady = true;
		}
	}
	#endregion

    #region Unibill_onPurchaseCancelled
    void Unibill_onPurchaseCancelled(PurchasableItem item) 
    {
		Util.WriteLog("Unibill_onPurchaseCancelled");
	}
	#endregion

    #region Unibill_onPurchaseComplete
    /// <summary>
    /// Grants the purchased content by SKU, closes any open gold window and records analytics. The
    /// SKU checks ignore case, except the "gold" prefix, which is case-sensitive.
    /// </summary>
    void Unibill_onPurchaseComplete(PurchasableItem item)
    {
		Util.WriteLog("Unibill_onPurchaseComplete");
        ItemIAB Item = ItemsIAB[item.Id];
        if (Item.SKU.StartsWith("gold")) {
            UpdateGold(Item.Count);
            AnalyticsBoughtGoldToActivate = true;
        }
        if (Item.SKU.ToLower() == "lives_refill") {
            RefillLives();
            WinLivesController WLC = (WinLivesController) FindObjectOfType(typeof(WinLivesController));
            if (WLC != null) {
            	WLC.Hide();
            }
        }
        if (Item.SKU.ToLower() == "extra_moves") {
            SceneControllerGame SCG = (SceneControllerGame) FindObjectOfType(typeof(SceneControllerGame));
            if (SCG != null) {
            	SCG.ExtraMovesPurchased();
            }
        }
        if (Item.SKU.ToLower() == "episode_unlock") {
            SceneControllerMap SCM = (SceneControllerMap) FindObjectOfType(typeof(SceneControllerMap));
            if (SCM != null) {
            	SCM.UnlockActualLevelNowViaPurchase();
            }
        }
        // BOOSTER PACK1
        if (Item.SKU.ToLower() == "booster_pack1") {
			UpdateInventoryItemCount(BoosterData.D_CANDY_BOMB, 3);
			UpdateInventoryItemCount(BoosterData.D_SPRAY_BOTTLE, 3);
			UpdateInventoryItemCount(BoosterData.D_MEGA_BALLOONS, 3);
        }
        // BOOSTER PACK2
        if (Item.SKU.ToLower() == "booster_pack2") {
			UpdateInventoryItemCount(BoosterData.D_SYRINGE, 6);
			UpdateInventoryItemCount(BoosterData.D_COLOR_CHANGE, 6);
        }
        // BOOSTER PACK3
        if (Item.SKU.ToLower() == "booster_pack3") {
			UpdateInventoryItemCount(BoosterData.D_HAMMER, 6);
			UpdateInventoryItemCount(BoosterData.D_BALLOON_BIRD, 6);
        }
        // EXTRA PACK1
        if (Item.SKU.ToLower() == "extra_pack1") {
			UpdateInventoryItemCount(BoosterData.D_UNLIMITED_LIVES, 1);
			// This pack raises the life cap to 8 before refilling, so the refill fills to the new
			// cap.
			this.SetMaxLives(8);
			this.RefillLives();
        }
        // EXTRA PACK2
        if (Item.SKU.ToLower() == "extra_pack2") {
			UpdateInventoryItemCount(BoosterData.D_LIFE_REFILL, 1);
        }
        // EXTRA PACK3
        if (Item.SKU.ToLower() == "extra_pack3") {
			UpdateInventoryItemCount(BoosterData.D_DOUBLE_GOLD, 1);
        }
        // NO ADS
        if (Item.SKU.ToLower() == "remove_ads") {
			UpdateInventoryItemCount(BoosterData.D_NO_ADS, 1);
        }
        
		WinGoldController WGC = (WinGoldController) FindObjectOfType(typeof(WinGoldController));
		if (WGC != null) {
			WGC.Hide();
		}
		
        // ANALYTICS
		Analytics.getSingleton().ModifyProfileProperties(
			"add",
		    new Dictionary<string, object>{
		    	{"Store[" + Item.SKU + "]PurchaseCompleted", 1},
        		{"StorePurchaseCompletions", 1},
        		{"StoreCumulateUSDSpent", Analytics.getSingleton().GetIngameItemPrice(Item.SKU)}
			}
		);
        
		Analytics.getSingleton().StoreCumulateUSDSpent += 
			Analytics.getSingleton().GetIngameItemPrice(Item.SKU);
		
		Analytics.getSingleton().Save();
		Analytics.getSingleton().LogStorePurchaseCompletions(
				Item.SKU,
				AnalyticsStoreAccess,
				Analytics.getSingleton().GetIngameItemPrice(Item.SKU)
		);
	}
    #endregion

    #region Unibill_onPurchaseFailed
    void Unibill_onPurchaseFailed(Unibill.PurchaseFailedEvent failedEvent) 
    {
		Util.WriteLog("Unibill_onPurchaseFailed");
	}
	#endregion

    #region Unibill_onTransactionsRestored
    /// <summary>
    /// Grants restorable packs after a successful restore. Only extra_pack1 checks whether it is
    /// already held; each successful restore adds one more of the other three items.
    /// </summary>
    void Unibill_onTransactionsRestored(bool success) 
	{
		Util.WriteLog("Unibill_onTransactionsRestored : " + success);
		if (! success) {
			return;
		}
		
		// IF PACKAGES ARE RESTORED
		bool HasItem15 = GetInventoryItemCount(BoosterData.D_UNLIMITED_LIVES) > 0;
		bool HasItem16 = GetInventoryItemCount(BoosterData.D_LIFE_REFILL) > 0;
		bool HasItem17 = GetInventoryItemCount(BoosterData.D_DOUBLE_GOLD) > 0;
		bool HasItem18 = GetInventoryItemCount(BoosterData.D_NO_ADS) > 0;
		
		if (Unibiller.GetPurchaseCount("extra_pack1") > 0 && ! HasItem15) {
			UpdateInventoryItemCount(BoosterData.D_UNLIMITED_LIVES, 1);
			this.SetMaxLives(8);
			this.RefillLives();
		}
		
		if (Unibiller.GetPurchaseCount("extra_pack2") > 0) {
			UpdateInventoryItemCount(BoosterData.D_LIFE_REFILL, 1);
		}
		
		if (Unibiller.GetPurchaseCount("extra_pack3") > 0) {
			UpdateInventoryItemCount(BoosterData.D_DOUBLE_GOLD, 1);
		}
		
		if (Unibiller.GetPurchaseCount("remove_ads") > 0) {
			UpdateInventoryItemCount(BoosterData.D_NO_ADS, 1);
		}
	}
	#endregion

    #region OnSyncFailure
    /// <summary>
    /// A failure during the first sync after login logs Facebook out, then the failure is passed on
    /// to listeners.
    /// </summary>
    private void OnSyncFailure(string data)
    {
    	Util.WriteLog("GameData.OnSyncFailure() : " + data);
    	
    	if (this.player_firstsync) {
			FB.Logout();
		}
		
        if (EventSyncFailure != null) {
        	EventSyncFailure(data);
        }
    }
    #endregion

    #region SynchronizeIAP
    /// <summary>
    /// Queues only the item fetch and runs a sync. Does nothing once purchases are ready.
    /// </summary>
    public void SynchronizeIAP()
    {
		Util.WriteLog("GameData.SynchronizeIAP()");
		if (this.InApPurchasesReady) {
			return;
		}
        this.SyncScript.GetItemsIAB();
        this.SyncScript.Synchronize(new Sync.CallbackFunction(OnSyncSuccess), new Sync.CallbackFunction(OnSyncFailure));
    }
    #endregion

    #region IsSyncing
    public bool IsSyncing()
    {
    	return this.SyncScript.IsSyncing();
    }
    #endregion

	#region ResyncRestart
	/// <summary>
	/// Unsubscribes itself from both events before forcing a new sync, so it runs once for the sync
	/// that was in progress.
	/// </summary>
	private void ResyncRestart(string data)
	{
		EventSyncSuccess -= ResyncRestart;
		EventSyncFailure -= ResyncRestart;
		
		this.FullSynchronization(true);
	}
	#endregion	

    #region FullSynchronization
    /// <summary>
    /// Queues server time, purchasable items (until billing is ready) and, for non-guests, the
    /// player, requests, scores and stuck friends, then runs them all in one Synchronize. Unforced
    /// calls within 5 minutes of the last one are ignored. A forced call made while a sync is
    /// running is replayed when that sync ends.
    /// </summary>
    public void FullSynchronization(bool bForced = false)
    {
		Util.WriteLog("GameData.FullSynchronization()");
        if (this.SyncScript.IsSyncing()) {
			if (bForced) {
		        EventSyncSuccess += ResyncRestart;
		        EventSyncFailure += ResyncRestart;
		    }
        	return;
        }
        
        if (bForced == false) {
	        if (DateTime.Now.Subtract(dtSyncTime).TotalMinutes < 5) {
	        	return;
	        }
	        dtSyncTime = DateTime.Now;
        }
        
        this.SyncScript.SetNumberOfSynchronizeAttempts(3);
        
		this.SyncScript.GetServerTime();

		if (InApPurchasesReady == false) {
			SyncScript.GetItemsIAB();
		}
		
		if (playerIsGuest() == false) {
	        this.SyncScript.GetPlayer(this.player_uid);
			this.SyncScript.GetRequests(this.player_uid);									// LoadNewRequests()
			this.SyncScript.GetScores(this.GetPlayersUIDs(), bForced);
			this.SyncScript.GetStuckPlayers(GetPlayersUIDs());
		}
			
        this.SyncScript.Synchronize(new Sync.CallbackFunction(OnSyncSuccess), new Sync.CallbackFunction(OnSyncFailure));
    }
    #endregion

    #region Synchronize
    public void Synchronize()
    {
		Util.WriteLog("GameData.Synchronize()");
        if (this.SyncScript.IsSyncing()) {
        	return;
        }
        this.SyncScript.Synchronize(new Sync.CallbackFunction(OnSyncSuccess), new Sync.CallbackFunction(OnSyncFailure));
    }
    #endregion

    #region SynchronizeUnconnectedPlayerProgress
	/// <summary>
	/// Uploads each positive guest score under the current uid, then drops any operations still
	/// queued for the guest uid.
	/// </summary>
	public void SynchronizeUnconnectedPlayerProgress()
	{
		Util.WriteLog("GameData.SynchronizeUnconnectedPlayerProgress()");
		for (int i = LevelData.MaxLevel; i >= 0; i--) {
			int iScore = this.GetLevelScore(i, "1979");
			if (iScore <= 0) {
				continue;
			}
			SyncScript.LevelDone(player_uid, i, iScore);
		}
        this.SyncScript.RemovePostOperation(null, "1979", null, null, null);
        this.SyncScript.RemoveGetOperation(null, "1979", null, null, null);
	}
	#endregion

    #region ResetUnconnectedPlayerProgress
	/// <summary>
	/// Moves every score recorded under the previous uid to the current one and stashes the current
	/// gold in player_gold_prev, which OnSyncSuccess adds to the server balance. Does nothing when
	/// the two uids already match.
	/// </summary>
	public void ResetUnconnectedPlayerProgress()
	{
		if (player_uid == player_uid_prev) {
			return;
		}
		
		for (int i = LevelData.MaxLevel; i >= 0; i--) {
			if (!LevelsData.ContainsKey(i)) {
		        continue;
			}
			List<ScoreItem> Scores = LevelsData[i];
			for (int j = Scores.Count - 1; j >= 0; j--) {
				ScoreItem SC = Scores[j];
				if (SC.PlayerID == player_uid_prev) {
					SC.PlayerID = player_uid;
				}
			}
		}

		// Resets the previous uid to the guest sentinel once its scores have been moved.
		player_uid_prev = "1979";
		player_gold_prev = player_gold;
	}
	#endregion

    #region ToggleConsole
	public void ToggleConsole()
	{
        // Only in debug builds; this expects a GameObject named "Console#" to be present.
        if (Debug.isDebugBuild) {
	        GameObject.Find("Console#").GetComponent<Console>().ToggleShow();
        }
	}
	#endregion

	#region CreateTapjoyObject
	/// <summary>
	/// Replaces any earlier Tapjoy object, so a reinit leaves exactly one, parented under GameData.
	/// </summary>
	public void CreateTapjoyObject()
	{
		Util.WriteLog("C# createTapjoyObject");
		if (TapjoyGO != null) {
			Destroy(TapjoyGO);
		}
		TapjoyGO = new GameObject();
		TapjoyGO.name = "TapJoyGO";
		TapjoyGO.AddComponent<TapjoyPlugin>(); 
		TapjoyGO.AddComponent<Tapjoy>();
		TapjoyGO.transform.parent = this.transform;
	}
	#endregion

	#region ReloadTapjoyRewards
	public void ReloadTapjoyRewards()
	{
		if (TapjoyGO == null) {
			return;
		}
		Util.WriteLog("C# ReloadTapjoyRewards");
		TapjoyGO.GetComponent<Tapjoy>().ReloadTapPoints();
	}
	#endregion
	
	#region ShowTapjoyOffers
	public void ShowTapjoyOffers()
	{
		if (TapjoyGO == null) {
			return;
		}
		Util.WriteLog("C# ShowTapJoyOffers");
		TapjoyGO.GetComponent<Tapjoy>().ShowSpecialOffers();
		Analytics.getSingleton().LogTapjoyInterest();
	}
	#endregion
	
	#region ShowTapjoyFullScreenAd
	public void ShowTapjoyFullScreenAd()
	{
		if (TapjoyGO == null) {
			return;
		}
		TapjoyGO.GetComponent<Tapjoy>().GetFullScreenAd();
	}
	#endregion
	
	#region ShowTapjoyDailyReward
	public void ShowTapjoyDailyReward()
	{
		if (TapjoyGO == null) {
			return;
		}
		TapjoyGO.GetComponent<Tapjoy>().GetDailyReward();
	}
	#endregion
	
	#region ShowTapjoyDisplayAd
	public void ShowTapjoyDisplayAd()
	{
		if (TapjoyGO == null) {
			return;
		}
		TapjoyGO.GetComponent<Tapjoy>().GetDisplayAd();
	}
	#endregion
	
	#region GetTapjoyGold
	public int GetTapjoyGold()
	{
		return player_tapjoy_gold;
	}
	#endregion
	
	#region UpdateTapjoyGold
	/// <summary>
	/// Replaces the stored Tapjoy balance rather than adding to it, and saves without syncing.
	/// </summary>
	public void UpdateTapjoyGold(int Value)
	{
		player_tapjoy_gold = Value;
		Save();
	}
	#endregion

	#region TapjoyConnected
	public bool TapjoyConnected()
	{
		if (TapjoyGO == null) {
			return false;
		}
		return TapjoyGO.GetComponent<Tapjoy>().IsConnected();
	}
	#endregion

	#region LoadStats
	/// <summary>
	/// Always returns false; nothing is loaded.
	/// </summary>
	public bool LoadStats()
	{
		return false;
	}
	#endregion

	#region SaveStats
	public void SaveStats(Dictionary<string, int> gameStats)
	{
	}
	#endregion
}
