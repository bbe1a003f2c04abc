/*
 * Spins the sprite and pulses its scale for 0.9 seconds after start() is called, then hides its
 * renderer. start only enables the effect when Start found a MeshRenderer.
 */
using UnityEngine;

public class CreateBombEffect : MonoBehaviour 
{	
	private tk2dSprite Spr;
	private Renderer _renderer;
	public float Speed = -110.0f;
	
	public float DeltaAngle;
	
	private bool _enable;
	private float _time;	

	void Start () 
	{
		Spr = gameObject.GetComponent<tk2dSprite>();		
		_renderer = gameObject.GetComponent<MeshRenderer>();		
	}
	
	
	void Update () 
	{
		if(_enable)
		{
			gameObject.transform.Rotate(gameObject.transform.forward, Time.deltaTime * Speed);
			// s ranges from 0.5 to 1: it is 1 at 0 or 180 degrees (including DeltaAngle) and 0.5
			// at 90 degrees; at 45 degrees it is 0.75.
			float s = 0.5f + (Mathf.Abs((gameObject.transform.localRotation.eulerAngles.z + DeltaAngle) % 180.0f - 90.0f) / 180.0f);
			gameObject.transform.localScale = new Vector3(s, s, 1.0f);
			
			if(!getTime())
			{
				reset();
			}
		}
		
	}
	
	public void start()
	{
		_time = 0.9f;
		
		if(_renderer != null)
		{
			_renderer.enabled = true;
			_enable = true;
		}
	}
	
	public void reset()
	{
		if(_renderer != null)
		{
			_renderer.enabled = false;
		}
		
		_enable = false;
	}
	
	/// <summary>
	/// Subtracts this frame's time and returns false once the 0.9 seconds set by start have run
	/// out.
	/// </summary>
	private bool getTime()
	{
		_time = _time - Time.deltaTime;
		if(_time <= 0.0f)
		{
			return false;
		}
		
		return true;
	}
}
