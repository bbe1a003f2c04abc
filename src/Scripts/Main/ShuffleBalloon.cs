/*
 * Slides this object in a straight line from startPos to endPos at 650 units per second while
 * enable is set.
 */
using UnityEngine;

public class ShuffleBalloon : MonoBehaviour {
	
	public Vector3 startPos;
	public Vector3 endPos;
	private float startTime;
	private float journeyLength;
	public bool enable;
	
	public float speed = 650f;
	
	// Use this for initialization
	void Start () {
		// Distance and start time are taken in Start, so time that passes before enable is set
		// still counts toward the fraction.
		journeyLength = Vector3.Distance(startPos, endPos);
		
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (enable){
			
			
			float distCovered = (Time.time - startTime) * speed;
			float fracJourney = distCovered / journeyLength;
			
			this.transform.position = Vector3.Lerp(startPos, endPos, fracJourney);
			
			if(fracJourney >= 1.1){
				// Lerp clamps at endPos. At 1.1 this removes only this component and leaves the
				// object resting at endPos.
				Destroy(this, 0.00001f);
			}



		}
	}


}
