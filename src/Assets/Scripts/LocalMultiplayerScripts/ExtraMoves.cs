/*
 * Swaps the status bar between the girl circle and the bonus circle with two iTween scale tweens.
 * The visible circle collapses to zero width over 0.2 s, and the other grows back to full size
 * over the next 0.2 s.
 */
using UnityEngine;
using System.Collections;

public class ExtraMoves : MonoBehaviour {

    public GameObject StatuBarCircleGirl;
    public GameObject StatuBarCircleBonus;

    public void TurnOn()
    {
        // If either circle is unassigned nothing animates, so neither circle moves on its own.
        if (StatuBarCircleGirl == null)
        {
            return;
        }

        if (StatuBarCircleBonus == null)
        {
            return;
        }

        Hashtable options = null;

        //girl scale out
        options = new Hashtable();
        options.Add("scale"       , new Vector3(0f, 1f, 1f));
        options.Add("time"        , 0.200f);
        options.Add("looptype"    , iTween.LoopType.none);
        options.Add("easetype"    , iTween.EaseType.linear);
        iTween.ScaleTo(StatuBarCircleGirl, options);
        
        //bonus scale in
        options = new Hashtable();
        options.Add("scale", new Vector3(1f, 1f, 1f));
        options.Add("time", 0.200f);
        // The 0.2 s delay equals the first tween's time, so the bonus grows only after the girl
        // has collapsed.
        options.Add("delay", 0.200f);
        options.Add("looptype", iTween.LoopType.none);
        options.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(StatuBarCircleBonus, options);
    }

    public void TurnOff()
    {
        // TurnOff mirrors TurnOn with the roles reversed: the bonus goes out first, and the girl
        // comes back in after the delay.
        if (StatuBarCircleGirl == null )
        {
            return;
        }

        if (StatuBarCircleBonus == null)
        {
            return;
        }

        Hashtable options = null;

        //bonus scale out
        options = new Hashtable();
        options.Add("scale", new Vector3(0f, 1f, 1f));
        options.Add("time", 0.200f);
        options.Add("looptype", iTween.LoopType.none);
        options.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(StatuBarCircleBonus, options);

        //girl scale in
        options = new Hashtable();
        options.Add("scale", new Vector3(1f, 1f, 1f));
        options.Add("time", 0.200f);
        options.Add("delay", 0.200f);
        options.Add("looptype", iTween.LoopType.none);
        options.Add("easetype", iTween.EaseType.linear);
        iTween.ScaleTo(StatuBarCircleGirl, options);
    }
}
