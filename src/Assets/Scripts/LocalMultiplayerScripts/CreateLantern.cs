/*
 * Turns a balloon into its escaper sprite with a flip. The sprite starts with a negative x scale
 * and grows by _localScale while spinning 15 degrees per frame until x reaches zero; it then swaps
 * to the escaper frame and shrinks back toward a negative scale while still spinning. init hands
 * in the balloon and board, raises the board's lantern count and arms Update. The final branch
 * resets the rotation, starts the balloon's spectrum animation, lowers the count again and
 * disarms.
 */
using UnityEngine;

public class CreateLantern : MonoBehaviour {

    public const int _TYPE_BALLOON_BLUE     =   0;
    public const int _TYPE_BALLOON_RED      =   1;
    public const int _TYPE_BALLOON_PURPLE   =   2;
    public const int _TYPE_BALLOON_GREEN    =   3;
    public const int _TYPE_BALLOON_PINK     =   4;
    public const int _TYPE_BALLOON_YELLOW   =   5;

    /// <summary>
    /// _check is true in the growing half of the flip and false in the shrinking half.
    /// </summary>
    private bool _check;
    private bool _enable;
    private bool _lantertWasSet;

    private BoardScript _boardScript;
    private FruitAttribs _balloon;
    
    private float _localScale;
    private float _localRadius;

    // Use this for initialization
	void Start ()
	{
        // 0.175 is the per-frame scale step and 15 is the per-frame turn in degrees.
        _localScale = 0.175f;
        _localRadius = 15.0f;
	}
	
	// Update is called once per frame
	void Update () {
        if (_enable)
        {
            if (_balloon._Sprite.transform.localScale.x < 0.0f && _check)
            {
                _balloon._Sprite.transform.localScale += new Vector3(_localScale, _localScale, 0.0f);
                _balloon._Sprite.transform.localEulerAngles -= new Vector3(0.0f, 0.0f, _localRadius);
            }
            else if (_balloon._Sprite.transform.localScale.x >= 0.0f && _check)
            {
                if (!_lantertWasSet)
                {
                    setBalloonEscaperSprite();
                    // This is cleared even when the type matches no case, so the shrinking half
                    // still runs with the old sprite.
                    _check = false;
                }
            }
            else if (_balloon._Sprite.transform.localScale.x > -0.35f && !_check)
            {
                _balloon._Sprite.transform.localScale -= new Vector3(_localScale, _localScale, 0.0f);
                _balloon._Sprite.transform.localEulerAngles -= new Vector3(0.0f, 0.0f, _localRadius);
            }
            else if (_balloon._Sprite.transform.localScale.x >= -0.35f && !_check)
            {
                _balloon._Sprite.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);

                // Rotation is zeroed before the balloon is handed to its spectrum animation.
                _balloon._SpectrumAnimScript.init(_balloon);

                _boardScript.incCreatedLantern(-1);

                _enable = false;
            }
        }
	}

    // Init variables to class functionality.
    public void init(FruitAttribs _balloon, BoardScript _script)
    {
        _check = true;
        _enable = true;
        _lantertWasSet = false;

        this._balloon = _balloon;
        _boardScript = _script;

        _boardScript.incCreatedLantern(1);
    }

    private void setBalloonEscaperSprite()
    {
        // Any type outside the six constants sets no sprite and leaves _lantertWasSet false.
        switch (_balloon._type)
        {
            case _TYPE_BALLOON_BLUE:
			_balloon._Sprite.SetSprite("SprSheetGameObjectEscaper/2");
                _lantertWasSet = true;
                break;
            case _TYPE_BALLOON_RED:
			_balloon._Sprite.SetSprite("SprSheetGameObjectEscaper/0");
                _lantertWasSet = true;
                break;
            case _TYPE_BALLOON_PURPLE:
			_balloon._Sprite.SetSprite("SprSheetGameObjectEscaper/1");
                _lantertWasSet = true;
                break;
            case _TYPE_BALLOON_GREEN:
			_balloon._Sprite.SetSprite("SprSheetGameObjectEscaper/4");
                _lantertWasSet = true;
                break;
            case _TYPE_BALLOON_PINK:
			_balloon._Sprite.SetSprite("SprSheetGameObjectEscaper/3");
                _lantertWasSet = true;
                break;
            case _TYPE_BALLOON_YELLOW:
			_balloon._Sprite.SetSprite("SprSheetGameObjectEscaper/5");
                _lantertWasSet = true;
                break;
        }
    }
}
