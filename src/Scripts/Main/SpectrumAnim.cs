/*
 * After init, rocks a balloon's sprite back and forth. The angle climbs from 180 by 0.15 per frame
 * to 190, then swings between 185 and 190, and is applied as a negative z rotation. stop puts the
 * sprite back at 180 degrees and drops the balloon reference.
 */
using UnityEngine;

public class SpectrumAnim : MonoBehaviour {
	
	private bool _enable;
	private float _radius;
	private bool _leftMove = true;
		
	FruitAttribs _balloon;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(_enable){
			if(_radius <190 && _leftMove)
			{
				_radius += 0.15f;
			}
			else if(_radius >= 190 && _leftMove)
			{
				// The turning frames only flip the direction, so the angle holds still for one
				// frame at each end.
				_leftMove = false;
			}
			else if(_radius <= 185 && !_leftMove)
			{
				_leftMove = true;
			}
			else
			{
				_radius -= 0.15f;
			}
			
			_balloon._Sprite.transform.eulerAngles = new Vector3(0,0,-_radius);
			
			
			
			
		}
	}
	
	public void init(FruitAttribs _balloon){
		this._balloon = _balloon;
		_radius = 180;
		_enable = true;
	}
	
	public void stop(){
		
		_balloon._Sprite.transform.eulerAngles = new Vector3(0,0,180);
		
		_balloon = null;
		_radius = 0;
		_enable = false;
	}
}
