/*
 * Loops a squash animation on the child tk2dSprite: it lowers the sprite's Y scale by shift each
 * frame down to -0.40, raises it back to -0.35, then waits about two seconds before repeating.
 * actualState switches between the pause and animation phases, and check tells whether the scale
 * is going down (true) or coming back up (false).
 */
using UnityEngine;

public class ClassiBombAnim : MonoBehaviour 
{
	private tk2dSprite sprite;
	private const int statePause = 0;
	private const int stateAnim = 1;
	private int count;
	private int actualState;
	/// <summary>
	/// Y scale change per frame; it is not scaled by deltaTime, so one dip of 0.05 takes 10 frames
	/// each way.
	/// </summary>
	private float shift = 0.005f;
	public float time = 2;
	private bool check = true;
	

	void Start () 
	{
		sprite = transform.GetComponentInChildren<tk2dSprite>();
		actualState = stateAnim;
		time = 2;
		count = 0;
		shift = 0.005f;
	}
	
	void Update () 
	{
		if(actualState == statePause)
		{
			pauseTime();
		}
		else if(actualState == stateAnim)
		{
			if(sprite.transform.localScale.y > -0.40f  && check == true)
			{
				sprite.transform.localScale = sprite.transform.localScale - new Vector3(0, shift, 0);
			}
			else if(sprite.transform.localScale.y <= -0.40f && check == true)
			{
				check = false;
			}
			else if(sprite.transform.localScale.y >= -0.35f && check == false)
			{
			    check = true;
				actualState = statePause;
			}
			else if(sprite.transform.localScale.y <= -0.35f && check == false)
			{
				sprite.transform.localScale = sprite.transform.localScale + new Vector3(0, shift, 0);
			}
			count++;
		}
	}
	
	void pauseTime()
	{
		// Counts the remaining seconds down; once time drops below zero, the animation restarts
		// and the timer is refilled to 2.
		if(time >= 0)
		{
			time = time - Time.deltaTime;
		}
		else
		{
			actualState = stateAnim;
			time = 2;
		}
	}
}
