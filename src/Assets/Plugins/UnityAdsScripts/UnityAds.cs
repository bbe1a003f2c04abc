using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {
	private static string _UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	// Use this for initialization
	void Start () {
		Advertisement.Initialize(_UNITY_ADS_GAME_ID, true);
		
		Debug.Log ("Advertisement.isReady(): "+Advertisement.isReady());
		if (Advertisement.isReady()) {
			Advertisement.Show();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
