/*
 * Plays a "happy moment" pop-up. On creation it stops the music and plays the message sound
 * through the board's audio manager. It then runs three iTween animations: a spring spin, a
 * delayed rise and a delayed fade-out, and the object is destroyed after two seconds. During the
 * fade it asks the board for one random bomb once the alpha is low enough and the board reports no
 * balloon movement.
 */
using UnityEngine;
using System.Collections;

public class HappyMoments : MonoBehaviour
{

    private const int statePrichod = 0;
    private const int stateOdchod = 1;
    private const int statePause = 2;
    tk2dSprite sprite;
    public float radius;
    private bool check;
    private int actualState;
    private Color newColor;
    public GameObject board;
    public BoardScript _boardScript;
    public bool callBomb;
    public AudioEffects _audioEffectManager;

    private float timer = 0.01f;
    private float alpha = 1.0f;
    private float diff = 0.5f;

    // Use this for initialization
    void Start()
    {
        Audio.StopMusic();
        // The controller is looked up by name, so the scene must contain an object called
        // "_GameController#" or the next line throws.
        board = GameObject.Find("_GameController#");
        _boardScript = board.GetComponent<BoardScript>();
        _audioEffectManager = _boardScript._AudioEffectsManager;

        _audioEffectManager._playMessageSound(_audioEffectManager._SFX_MESSAGE_HAPPY_MOMENT);

        Hashtable hashtable = null;

        hashtable = new Hashtable();
        hashtable.Add("from", 0f);
        hashtable.Add("to", 360f);
        hashtable.Add("time", 0.7f);
        hashtable.Add("easetype", iTween.EaseType.spring);
        hashtable.Add("looptype", iTween.LoopType.none);
        // iTween calls the method named by this string with each tweened value, so renaming
        // OnUpdateRotation means changing the string too.
        hashtable.Add("onupdate", "OnUpdateRotation");
        iTween.ValueTo(this.gameObject, hashtable);


        hashtable = new Hashtable();
        hashtable.Add("amount", new Vector3(0f, 100f, 0f));
        hashtable.Add("delay", 0.6f);
        hashtable.Add("time", 1f);
        hashtable.Add("easetype", iTween.EaseType.easeOutSine);
        hashtable.Add("looptype", iTween.LoopType.none);

        iTween.MoveBy(this.gameObject, hashtable);


        // iTween.ValueTo() : Sets a from value and a to value to tween over.
        hashtable = new Hashtable();
        hashtable.Add("from", new Color(1f, 1f, 1f, 1f));
        hashtable.Add("to", new Color(1f, 1f, 1f, 0f));
        // The 0.6 s delay lets the 0.7 s spin nearly finish before the rise and fade begin; the
        // fade then ends at 1.5 s, before the 2 s Destroy.
        hashtable.Add("delay", 0.6f);
        hashtable.Add("time", 0.9f);
        hashtable.Add("easetype", iTween.EaseType.easeOutSine);
        hashtable.Add("looptype", iTween.LoopType.none);
        hashtable.Add("onupdate", "OnUpdateAlpha");
        iTween.ValueTo(this.gameObject, hashtable);

        Destroy(this.gameObject, 2f);


    }

    void OnUpdateRotation(float updatedValue)
    {
        this.gameObject.transform.eulerAngles = new Vector3(0f, 0f, updatedValue);
    }

    void OnUpdateAlpha(Color updatedColor)
    {
        this.transform.GetChild(0).GetComponent<tk2dSprite>().color = updatedColor;
        // callBomb lets this fire at most once; if updateBalloonsMovements() returns true on every
        // update below 0.35 alpha, no bomb is added at all.
        if (updatedColor.a < 0.35f && !callBomb && !_boardScript.updateBalloonsMovements())
        {

            _boardScript.addRandomBomb();
            callBomb = true;
        }
    }

}
