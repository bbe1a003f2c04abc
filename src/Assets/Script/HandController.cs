/*
 * Places and animates a hand sprite over one of three bonus buttons that Start finds in the scene
 * by name. playHandAnimation stores the requested code in actualAnim first, because
 * setHandPosition reads that field to choose a button. Codes 0–8 form three groups (pin, spectrum,
 * slingshot), each with mark, move and use steps. Only the mark steps move the hand, and
 * destroyHand removes the whole object.
 */
using UnityEngine;

public class HandController : MonoBehaviour {

    public const int ANIMATION_PIN_MARK = 0;
    public const int ANIMATION_PIN_MOVE = 1;
    public const int ANIMATION_PIN_USE = 2;

    public const int ANIMATION_SPECTRUM_MARK = 3;
    public const int ANIMATION_SPECTRUM_MOVE = 4;
    public const int ANIMATION_SPECTRUM_USE = 5;

    public const int ANIMATION_SLINGSHOT_MARK = 6;
    public const int ANIMATION_SLINGSHOT_MOVE = 7;
    public const int ANIMATION_SLINGSHOT_USE = 8;

    private GameObject _Bonus1;
    private GameObject _Bonus2;
    private GameObject _Bonus3;

    /// <summary>
    /// Last code passed to playHandAnimation. setHandPosition branches on it, so it has to be set
    /// before that call.
    /// </summary>
    public int actualAnim;

	void Start () {
        _Bonus1 = GameObject.Find("BtnBonus1");
        _Bonus2 = GameObject.Find("BtnBonus2");
        _Bonus3 = GameObject.Find("BtnBonus3");

        actualAnim = ANIMATION_PIN_MARK;
    }
	
	

	void Update () {
        
	}

    public void playHandAnimation(int Animations){
        actualAnim =  Animations;
        switch (Animations) {
            case ANIMATION_PIN_MARK:
                setHandPosition();
                GetComponent<Animation>().Play("ruckaSpendlik"); break;
            case ANIMATION_PIN_MOVE:
                
                GetComponent<Animation>().Play("ruckaSpendlikMove"); break;
            case ANIMATION_PIN_USE:
                
                GetComponent<Animation>().Play("ruckaSpendlikUse"); break;
            case ANIMATION_SPECTRUM_MARK:
                setHandPosition();
                break;
            case ANIMATION_SPECTRUM_MOVE:
                

                GetComponent<Animation>().Play(string.Empty); break;
            case ANIMATION_SPECTRUM_USE:
              
                GetComponent<Animation>().Play(string.Empty); break;
            case ANIMATION_SLINGSHOT_MARK:
                setHandPosition();
                GetComponent<Animation>().Play(string.Empty); break;
            case ANIMATION_SLINGSHOT_MOVE:
               
                GetComponent<Animation>().Play(string.Empty); break;
            case ANIMATION_SLINGSHOT_USE:
                
                GetComponent<Animation>().Play(string.Empty); break;
        }
    }

    public void destroyHand() {
        Destroy(this.transform.gameObject);
    }

    /// <summary>
    /// Moves the hand onto the bonus button that matches actualAnim, then adds a fixed offset. Pin
    /// uses the first button shifted by (-12, -17). Spectrum and slingshot use the second and third
    /// buttons shifted by (24, 17). Any code other than a mark code leaves the position unchanged.
    /// </summary>
    void setHandPosition() {
        if ( actualAnim == ANIMATION_PIN_MARK) {
            this.transform.position = _Bonus1.transform.position;
            this.transform.position += new Vector3(-12, -17, 0);
        }
        else if (actualAnim == ANIMATION_SPECTRUM_MARK) {
            this.transform.position = _Bonus2.transform.position;
            this.transform.position += new Vector3(24, 17, 0);
        }
        else if (actualAnim == ANIMATION_SLINGSHOT_MARK) {
            this.transform.position = _Bonus3.transform.position;
            this.transform.position += new Vector3(24, 17, 0);
        }
    }
}
