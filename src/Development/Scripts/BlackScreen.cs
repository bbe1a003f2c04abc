using UnityEngine;

/// <summary>
/// Start, Update and createBlackScreen have empty bodies, so this component does nothing at
/// runtime.
/// </summary>
public class BlackScreen : MonoBehaviour 
{
	
	// Use this for initialization
	void Start () 
	{
	}
	// Update is called once per frame
	void Update () 
	{
	}
	
	private void createBlackScreen()
	{
	}
}
