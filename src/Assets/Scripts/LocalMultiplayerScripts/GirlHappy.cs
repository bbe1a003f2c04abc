/*
 * Plays the happy-girl celebration with iTween. Awake looks up the girl sprite and four sparkles
 * by name. Show lines the group up with its parent, queues a jump, a squash and a slow drift for
 * the girl, and queues staggered sparkle pop-ins. Hide moves the group aside and zeroes the
 * sparkles. Awake must have found all five objects before Show or Hide is called.
 */
using UnityEngine;
using System.Collections;

public class GirlHappy : MonoBehaviour {

    GameObject SprGirlHappy, SprSparkle1, SprSparkle2, SprSparkle3, SprSparkle4;

    void Awake()
    {
        //GirlHappy
        SprGirlHappy = GameObject.Find("SprGirlHappy#");
        SprSparkle1 = GameObject.Find("SprSparkle1#");
        SprSparkle2 = GameObject.Find("SprSparkle2#");
        SprSparkle3 = GameObject.Find("SprSparkle3#");
        SprSparkle4 = GameObject.Find("SprSparkle4#");
    }

    public void Show(Transform ParentObject)
    {
        //Hashtable
        Hashtable _htGirlHappy = null;

        //Location
        transform.localPosition = new Vector3(0f, 0f, 0f);
        // Zeroing the local position first puts x and y on the parent's origin; z is then set 2
        // units below the parent's z.
        transform.position = new Vector3(transform.position.x, transform.position.y, ParentObject.position.z - 2);

        //Initializations
        SprGirlHappy.transform.localPosition = new Vector3(150, 290, 0);
        SprSparkle1.transform.localScale = new Vector3(0f, 0f, 0f);
        SprSparkle2.transform.localScale = new Vector3(0f, 0f, 0f);
        SprSparkle3.transform.localScale = new Vector3(0f, 0f, 0f);
        SprSparkle4.transform.localScale = new Vector3(0f, 0f, 0f);

        // Animations

        //Girl jump from the left
        _htGirlHappy = new Hashtable();
        // MoveBy is relative, so starting from local (150, 290) the girl ends 250 world units to
        // the left of it.
        _htGirlHappy.Add("amount", new Vector3(-250, 0, 0));
        _htGirlHappy.Add("time", 0.700f);
        _htGirlHappy.Add("space", Space.World);
        _htGirlHappy.Add("easetype", iTween.EaseType.easeInBounce);
        iTween.MoveBy(SprGirlHappy, _htGirlHappy);

        //GirlHappy sprite scaling
        _htGirlHappy = new Hashtable();
        // The squash to 1.2 width runs from 0.3 s to 0.7 s, and the return to 1.0 starts at 0.6 s,
        // so the two tweens overlap by 0.1 s.
        _htGirlHappy.Add("scale", new Vector3(1.2f, 1.0f, 1.0f));
        _htGirlHappy.Add("time", 0.400f);
        _htGirlHappy.Add("delay", 0.300f);
        _htGirlHappy.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(SprGirlHappy, _htGirlHappy);

        _htGirlHappy = new Hashtable();
        _htGirlHappy.Add("scale", new Vector3(1.0f, 1.0f, 1.0f));
        _htGirlHappy.Add("time", 0.300f);
        _htGirlHappy.Add("delay", 0.600f);
        _htGirlHappy.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(SprGirlHappy, _htGirlHappy);

        //Girl sliding effect 
        _htGirlHappy = new Hashtable();
        _htGirlHappy.Add("amount", new Vector3(-30, 15, 0));
        _htGirlHappy.Add("time", 7f);
        // The drift of 30 left and 15 up starts at 0.7 s, when the jump ends, and lasts 7 s.
        _htGirlHappy.Add("delay", 0.700f);
        _htGirlHappy.Add("space", Space.World);
        _htGirlHappy.Add("easetype", iTween.EaseType.linear);
        iTween.MoveBy(SprGirlHappy, _htGirlHappy);

        //Sparkle effect

        //sparkles enlarging
        _htGirlHappy = new Hashtable();         
        // Sparkles grow to full size over 0.5 s at delays of 0, 0.4, 0.8 and 0.8 s, so the third
        // and fourth appear together.
        _htGirlHappy.Add("scale", new Vector3(1f, 1f, 1f));
        _htGirlHappy.Add("time", 0.500f);
        _htGirlHappy.Add("easetype", iTween.EaseType.linear);        
        iTween.ScaleTo(SprSparkle1, _htGirlHappy);

        _htGirlHappy = new Hashtable();         
        _htGirlHappy.Add("scale", new Vector3(1f, 1f, 1f));
        _htGirlHappy.Add("time", 0.5f);
        _htGirlHappy.Add("delay", 0.4f);
        _htGirlHappy.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(SprSparkle2, _htGirlHappy);

        _htGirlHappy = new Hashtable();
        _htGirlHappy.Add("scale", new Vector3(1f, 1f, 1f));
        _htGirlHappy.Add("time", 0.5f);
        _htGirlHappy.Add("delay", 0.8f);
        _htGirlHappy.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(SprSparkle3, _htGirlHappy);

        _htGirlHappy = new Hashtable();
        _htGirlHappy.Add("scale", new Vector3(1f, 1f, 1f));
        _htGirlHappy.Add("time", 0.5f);
        _htGirlHappy.Add("delay", 0.8f);
        _htGirlHappy.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(SprSparkle4, _htGirlHappy);
    }

    public void Hide()
    {
        // Hide stops no tweens, so a drift that is still running keeps moving the girl after this.
        transform.localPosition = new Vector3(100f, 0f, 0f);

        SprSparkle1.transform.localScale = new Vector3(0f, 0f, 0f);
        SprSparkle2.transform.localScale = new Vector3(0f, 0f, 0f);
        SprSparkle3.transform.localScale = new Vector3(0f, 0f, 0f);
        SprSparkle4.transform.localScale = new Vector3(0f, 0f, 0f);
    }

}
