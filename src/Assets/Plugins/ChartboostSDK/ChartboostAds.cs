/*
 * Gates Chartboost interstitials behind a remove-ads purchase, a remote on/off flag, a minimum
 * level and a skip-count-plus-cooldown throttle. Static entry points fetch one lazily created
 * component and forward to instance methods. Each displayed interstitial arms a timer in seconds
 * and a count of calls to skip, both read from remote params, and Update counts the timer down.
 */
using UnityEngine;
using ChartboostSDK;
	

public class ChartboostAds : MonoBehaviour {
	static GameObject pSingleton;
	GameObject ChartboostObj;
	GameData pGameData;
	int EventsCounter;
	double EventsTimer;
	string LastEventName;
	
	/// <summary>
	/// Creates the holder object and runs Init on first call, so pGameData is set before any
	/// instance method reads it.
	/// </summary>
	public static ChartboostAds getSingleton(){
		if(pSingleton==null)
		{
			pSingleton=new GameObject("ChartboostAds");
			pSingleton.AddComponent<ChartboostAds>();
			pSingleton.GetComponent<ChartboostAds>().Init();
		}
		
		
		return  pSingleton.GetComponent<ChartboostAds>();
	}

	void Init()
	{
		Util.WriteLog("ChartboostAds.Init()");
	
		ChartboostObj=new GameObject("Chartboost");
		ChartboostObj.transform.parent=transform;
		ChartboostObj.AddComponent<Chartboost>();
		
		

		
		Chartboost.didDisplayInterstitial+=ChartboostInterstitialDisplayed;
		
		// Keeps the holder and its Chartboost child across scene loads, so the static reference
		// stays valid.
		DontDestroyOnLoad(this);
		pGameData=GameData.getSingleton();
		EventsTimer=0;
		EventsCounter=0;
		LastEventName=string.Empty;
	}

	void ChartboostInterstitialDisplayed(CBLocation Location)
	{
		
		// With fallbacks of 120 and 3, the next three same-event calls are swallowed and nothing
		// shows until 120 seconds pass.
		EventsTimer=pGameData.GetRemoteParam("ChartboostTimeSkip",120);
		EventsCounter=(int)pGameData.GetRemoteParam("ChartboostEventsSkip",3);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(EventsTimer>0)
			EventsTimer-=Time.deltaTime;
	}
	void _ShowAd(string EventName)
	{
		if(pGameData.GetInventoryItemCount((int)E_INVENTORY_ITEMS.I_REMOVE_ADS)>0)
			return;
		
		if(pGameData.GetRemoteParam("ChartboostAds",0)==0)
			return ;
		
		if(pGameData.ActualMaxLevel<pGameData.GetRemoteParam("ChartboostStartLevel",10))
			return ;
		
		// Changing event name clears the skip count but not the timer.
		if(LastEventName!=EventName)
		{
			EventsCounter=0;
			LastEventName=EventName;
		}
		
		// Counter 3: calls one to three decrement it to 0 and return; the fourth reaches the timer
		// check.
		if(EventsCounter>0)
		{
			EventsCounter--;
			return ;
		}
		if(EventsTimer>0)
		{
			return;
		}

		Chartboost.showInterstitial(CBLocation.locationFromName(EventName));
		
	}

	void _ShowVideoAd(string EventName)
	{
		if(Chartboost.hasRewardedVideo(CBLocation.locationFromName(EventName)))
		{
			Chartboost.showRewardedVideo(CBLocation.locationFromName(EventName));
		}
	}
	/// <summary>
	/// Requests caching, then reports availability; a video cached by this call may not show as
	/// available yet.
	/// </summary>
	bool _AviableVideoAd(string EventName)
	{
		Chartboost.cacheRewardedVideo(CBLocation.locationFromName(EventName));
		return Chartboost.hasRewardedVideo(CBLocation.locationFromName(EventName));
	}
	public static void ShowAd(string EventName)
	{
		Util.WriteLog("#ChartboostAds : showAd : " + EventName);

		ChartboostAds A =getSingleton();
		
		A._ShowAd(EventName);

		
	}
	public static void ShowVideoAd(string EventName)
	{
		Util.WriteLog("#ChartboostAds : showVideoAd : " + EventName);


		ChartboostAds A =getSingleton();
		A._ShowVideoAd(EventName);
	}
	public static bool AviableVideoAd(string EventName)
	{
		Util.WriteLog("#ChartboostAds : AviableVideoAd : " + EventName);

		ChartboostAds A =getSingleton();
		Debug.Log("#ChartboostAds : AviableVideoAd : " + A._AviableVideoAd(EventName));
		return A._AviableVideoAd(EventName);
	}
	
}
