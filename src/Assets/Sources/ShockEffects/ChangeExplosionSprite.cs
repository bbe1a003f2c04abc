/*
 * Records the current explosion frame and shows the sprite SprSheetGameEffectBalloonExplosion/
 * followed by the given id.
 */
using UnityEngine;

public class ChangeExplosionSprite : MonoBehaviour 
{
	public int _actualSprite;
	
	void Start () 
	{
			
		_actualSprite = 0;

	}

	void Update () 
	{         
		
	}
	
	public void reset()
	{
		_actualSprite = 0;
	}
	
	public void setActualSprite(float _id)
	{
		// The id is truncated for _actualSprite but appended to the name as given, so 2.5 stores 2
		// and requests .../2.5.
		_actualSprite = (int)_id;
		GetComponent<tk2dSprite>().SetSprite("SprSheetGameEffectBalloonExplosion/" + _id);
	}
}
