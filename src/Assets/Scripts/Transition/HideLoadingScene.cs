/*
 * Makes sure one loading screen exists when a scene starts: an existing one is reused and hidden,
 * or the prefab is spawned far along x.
 */
using UnityEngine;

public class HideLoadingScene : MonoBehaviour {

	public GameObject LoadingScreenPrefab;

	private LoadingScreen _LoadingScreen;
	
	void Awake()
	{
		_LoadingScreen = (LoadingScreen)FindObjectOfType(typeof(LoadingScreen));
		if(_LoadingScreen == null)
		{
			GameObject go = Instantiate(LoadingScreenPrefab) as GameObject;
			go.transform.localPosition = new Vector3(3000,0,-100);
			_LoadingScreen = go.GetComponent<LoadingScreen>();
		}
		else
		{
			_LoadingScreen.Hide();
		}
	}
}
