// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class Sync : MonoBehaviour
{
	public void Init(bool disconnected) { throw new System.NotImplementedException(); }
	public void Synchronize(Sync.CallbackFunction onSuccess, CallbackFunction onFailure) { throw new System.NotImplementedException(); }
	public bool IsSyncing() { throw new System.NotImplementedException(); }
	public void SetNumberOfSynchronizeAttempts(int attempts) { throw new System.NotImplementedException(); }
	public void GetServerTime() { throw new System.NotImplementedException(); }
	public void GetItemsIAB() { throw new System.NotImplementedException(); }
	public void GetPlayer(string playerUID) { throw new System.NotImplementedException(); }
	public void GetRequests(string playerUID) { throw new System.NotImplementedException(); }
	public void GetScores(string playersUIDs, bool forced) { throw new System.NotImplementedException(); }
	public void GetStuckPlayers(string playersUIDs) { throw new System.NotImplementedException(); }
	public void LevelDone(string playerUID, int level, int score) { throw new System.NotImplementedException(); }
	public void LevelFailed(string playerUID, int level, DateTime lifeLostTime) { throw new System.NotImplementedException(); }
	public void SendRequest(string playerUID, string friendUID, int type, string reserved) { throw new System.NotImplementedException(); }
	public void DisableRequest(string playerUID, string friendUID, int type, string reserved) { throw new System.NotImplementedException(); }
	public void SetDailyBonusDays(string playerUID, int days) { throw new System.NotImplementedException(); }
	public void SetMaxLives(string playerUID, int maxLives) { throw new System.NotImplementedException(); }
	public void UpdateActiveObjects(string playerUID, Dictionary<string, DateTime> activeObjects) { throw new System.NotImplementedException(); }
	public void UpdateLastPlayTime(string playerUID, DateTime time) { throw new System.NotImplementedException(); }
	public void UpdatePlayerGold(string playerUID, int gold) { throw new System.NotImplementedException(); }
	public void UpdatePlayerInventory(string playerUID, Dictionary<string, int> inventory) { throw new System.NotImplementedException(); }
	public void UpdatePlayerLives(string playerUID, int lives, DateTime lifeLostTime) { throw new System.NotImplementedException(); }
	public void UpdateRemoteSettings(string playerUID, Dictionary<string, double> settings) { throw new System.NotImplementedException(); }
	public void RemoveGetOperation(object a, string id, object b, object c, object d) { throw new System.NotImplementedException(); }
	public void RemovePostOperation(object a, string id, object b, object c, object d) { throw new System.NotImplementedException(); }
	public delegate void CallbackFunction(string data);
}
