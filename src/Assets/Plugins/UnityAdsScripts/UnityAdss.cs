/*
 * Plays rewarded video through Unity Ads, falling back to Chartboost for the given event name.
 * Start runs init with test mode off. When Unity Ads is ready, the caller's callback goes straight
 * to it through ShowOptions; otherwise it is stored and Chartboost is asked to play. OnV4VCResult
 * and OnVideoFinished map a success flag to Finished or Skipped and invoke the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdss : MonoBehaviour
{
	private static string _UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	private static string _UNITY_ADS_PLACEMENT_ID = "rewardedVideoZone";
	//adcolony ads
	private static string _ADCOLONY_APP_ID = "YOUR_ADCOLONY_APP_ID";
	private static string _ADCOLONY_ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";
	public bool _play = false;
	public bool _finish = false;
	ShowResult _showResult;
	public delegate void UnityAdsCallbackFunction(ShowResult _resultCallback);
	System.Action<ShowResult> _resultCallback;
	void Start()
	{
		init ();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	public void init(bool _testMode = false){	
        
		Advertisement.Initialize (_UNITY_ADS_GAME_ID, _testMode);

		string _storeName = "NAN";
		_storeName = "google";
		
	}
	public void showUnityAds(System.Action<ShowResult> _resultCallback,string EventName="")
	{
		if (Advertisement.isReady()) {
			// pause asks Unity Ads to pause the game while the video plays.
			Advertisement.Show(_UNITY_ADS_PLACEMENT_ID, new ShowOptions()
			                   {
				pause = true,
				resultCallback = _resultCallback
			});
			
		} else if(ChartboostAds.AviableVideoAd(EventName))
		{
			// Stored only on this path, since Unity Ads reports its result through ShowOptions
			// instead.
			this._resultCallback=_resultCallback;
			Util.WriteLog("Play Chartboost Video");

			ChartboostAds.ShowVideoAd(EventName);

		}
	}
	public void OnV4VCResult(bool success,               //tells you if viewing completed successfully
	                         string currencyName,         //currency name from your AdColony.com control panel
	                         int currencyAwarded)         //amount of virtual currency awarded to your user
	{
		// Currency name and amount are ignored; only success decides the result.
		ShowResult _ShowResult = success ? ShowResult.Finished : ShowResult.Skipped;
		_resultCallback (_ShowResult);
		
		
	}
	private void OnVideoFinished(bool success)
	{
		ShowResult _ShowResult = success ? ShowResult.Finished : ShowResult.Skipped;
		
		_resultCallback(_ShowResult);
	}
	public bool isAdsReady()
	{
		// True when either Unity Ads or the AdColony zone can play.
		return Advertisement.isReady ()||AdColony.IsVideoAvailable(_ADCOLONY_ZONE_ID);
	}
	public bool isAdsShowing()
	{
		return Advertisement.isShowing;
	}
	public bool isSupported()
	{
		return Advertisement.isSupported;
	}
	public ShowResult ShowResult
	{
		get { return _showResult; }
		set { _showResult = value; }
	}
}
