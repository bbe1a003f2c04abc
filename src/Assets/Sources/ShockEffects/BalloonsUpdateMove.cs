/*
 * Slides a balloon's local position from startPos to endPos at a constant speed and keeps
 * BoardScript's update counter in line with the moves in flight. startMove records the start time
 * and distance and increments the counter, but it does not set _enable; the caller does that. A
 * move ends either when Update reaches endPos or when resetMove runs. check stops resetMove from
 * decrementing a second time after Update already has, and both paths clear _MoveableComponent.
 */
using UnityEngine;

public class BalloonsUpdateMove : MonoBehaviour {
	
	public Vector3 startPos;
	public Vector3 endPos;
	public float speed = 1050f;
	public bool _enable;
	public bool _enableAnimation = true;
	private bool check;
	public BoardScript _boardScript;
	public FruitAttribs _actualBalloonAttribs;
	
	float startTime;
	float journeyLength;
	
	//audio
	private bool playMusic = true;
	
	void Start () {
		journeyLength = Vector3.Distance(startPos, endPos);
		startTime = Time.time;
		_boardScript = GameObject.Find("_GameController#").GetComponent<BoardScript>();
	}

	void Update () {
		// Overwritten from KeyParameters every frame, so the inspector value has no effect once
		// Update runs.
		speed = KeyParameters._BALLOON_SPEED;
		if(_enable)
		{
			// Whenever the creation animation is not playing, the travel animation is played
			// instead.
			if(!transform.animation.IsPlaying(AnimationController.getAnimationName(AnimationController._CREATE_BALLOON_ANIMATION)))
			{
				transform.animation.Play(AnimationController.getAnimationName(AnimationController._BLUE_BAL_ANIMATION_2));
			}

			// ratio is elapsed seconds × speed ÷ distance; with a distance of 100 and a speed of
			// 1000 it reaches 1 after 0.1 s. Lerp clamps ratio at 1, so the last frame lands
			// exactly on endPos.
			float time = (Time.time - startTime) * speed;
			float ratio = time / journeyLength;
			transform.localPosition = Vector3.Lerp(startPos, endPos, ratio);

			if(ratio >= 1.0f)
			{
				_enable = false;
				if(_actualBalloonAttribs != null)
				{
					_actualBalloonAttribs._MoveableComponent = false;					
				}

				if(_boardScript.getUpdateCounter() > 0)
				{
					_boardScript.incUpdateCounter(-1);
					check = true;
				}
				
				if(_enableAnimation)
				{
					transform.animation.Play(AnimationController.getAnimationName(AnimationController._BLUE_BAL_ANIMATION));
				
					if(playMusic)
					{
						playMusic = false;
					}
				}
			}
		}
	}
	
	public void resetMove()
	{
		_enable = false;
		_enableAnimation = true;
		// resetMove can be called before Start has run, so it looks up the board itself.
		if(_boardScript == null) {
			_boardScript = GameObject.Find("_GameController#").GetComponent<BoardScript>();
		}
		if(!check && _boardScript.getUpdateCounter() > 0)
		{
			_boardScript.incUpdateCounter(-1);
			check = true;
			if(_actualBalloonAttribs != null)
			{
				_actualBalloonAttribs._MoveableComponent = false;
			}
		}
	}
	
	public void startMove()
	{
		journeyLength = Vector3.Distance(startPos, endPos);
		startTime = Time.time;
		_boardScript.incUpdateCounter(1);
		check = false;
		playMusic = true;
	}

	public FruitAttribs _ActualBalloonAttribs 
	{ 		
		get { return this._actualBalloonAttribs; } 
		
		set { this._actualBalloonAttribs = value; }
	}

}
