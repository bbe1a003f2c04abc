using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;

public class UnityAds : MonoBehaviour {
	private static string _UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
	// Use this for initialization
	IEnumerator Start () {
		Advertisement.Initialize(_UNITY_ADS_GAME_ID, true);
		
		Debug.Log ("Advertisement.isReady(): "+Advertisement.isReady());
		while (!Advertisement.isReady()) yield return null;
		Advertisement.Show();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
