/*
 * Gives the object a quick vertical squash-and-stretch with two chained iTween scale tweens: a
 * linear stretch to 1.8 times its height, then a spring ease back to normal once the stretch ends.
 */
using UnityEngine;
using System.Collections;

public class GirlSliding : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // iTween.Init prepares the tween component on this object ahead of the first slide.
        iTween.Init(this.gameObject);
	}

    public void SlideDown()
    {
        // Starting from scale 1 makes each SlideDown begin from the same height even if an earlier
        // tween was cut short.
        transform.localScale = new Vector3(1.0f,1.0f,1.0f);

        Hashtable _hastableGirlSliding = null;

        //Slide Down Effect...
        _hastableGirlSliding = new Hashtable();
        _hastableGirlSliding.Add("scale", new Vector3(1.0f, 1.8f, 1.0f));
        _hastableGirlSliding.Add("time", 0.100f);
        _hastableGirlSliding.Add("looptype", iTween.LoopType.none);
        _hastableGirlSliding.Add("easetype", iTween.EaseType.linear);        
        iTween.ScaleTo(gameObject, _hastableGirlSliding);
        //----------------------
        
        _hastableGirlSliding = new Hashtable();
        _hastableGirlSliding.Add("scale", new Vector3(1.0f,1.0f,1.0f));
        _hastableGirlSliding.Add("time", 0.200f);
        // The 0.1 s delay matches the stretch time, so the whole slide down takes 0.3 s.
        _hastableGirlSliding.Add("delay",0.100f);
        _hastableGirlSliding.Add("looptype", iTween.LoopType.none);
        _hastableGirlSliding.Add("easetype", iTween.EaseType.spring);       
        iTween.ScaleTo(gameObject, _hastableGirlSliding);
    }

    public void SlideUp()
    {
        Hashtable _hastableGirlSliding = null;

        //Slide Up Effect...
        _hastableGirlSliding = new Hashtable();
        // SlideUp stretches over 0.2 s and springs back after a 0.2 s delay, 0.4 s in all, and
        // does not reset the scale first.
        _hastableGirlSliding.Add("scale", new Vector3(1.0f, 1.8f, 1.0f)); 
        _hastableGirlSliding.Add("time", 0.200f);
        _hastableGirlSliding.Add("looptype", iTween.LoopType.none);
        _hastableGirlSliding.Add("easetype", iTween.EaseType.linear);        
        iTween.ScaleTo(gameObject, _hastableGirlSliding);
        //----------------------

        _hastableGirlSliding = new Hashtable();
        _hastableGirlSliding.Add("scale", new Vector3(1.0f, 1.0f, 1.0f));
        _hastableGirlSliding.Add("time", 0.200f);
        _hastableGirlSliding.Add("delay", 0.200f);
        _hastableGirlSliding.Add("looptype", iTween.LoopType.none);
        _hastableGirlSliding.Add("easetype", iTween.EaseType.spring);                
        iTween.ScaleTo(gameObject, _hastableGirlSliding);
    }

} //</GirlSliding...>
