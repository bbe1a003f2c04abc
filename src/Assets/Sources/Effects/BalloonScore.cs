/*
 * Shows a floating score popup built from up to five digit sprites (children number1 to number5),
 * coloured by balloon type, which rises, fades and then hides. Start finds the board, lays out the
 * digits for _score, offsets the position by the board shift and records startPos. init is the
 * per-use entry: it resets, rebuilds the digits, reapplies the shifts and starts the animation.
 * While enable is set, Update moves the popup up until alpha - diff reaches zero, and then reset
 * hides the digits and puts the popup back at prewPos. The three ArrayLists hold the objects,
 * sprites and renderers of the digits the current score uses.
 */
using UnityEngine;
using System.Collections;

public class BalloonScore : MonoBehaviour {
	
	BoardScript _board;
	
	public bool enable;
	public bool _shitUp;
	public int type;
	public int _score;
	/// <summary>
	/// Fade budget: alpha - diff starts at 0.4 and falls 0.005 per frame.
	/// </summary>
	float alpha = 0.90f;
	float diff = 0.5f;
	/// <summary>
	/// Extra height added in init when _shitUp is set and removed again in reset.
	/// </summary>
	float _shift = 20.0f;
	
	public GameObject _number1;
	public GameObject _number2;
	public GameObject _number3;
	public GameObject _number4;
	public GameObject _number5;
	public tk2dSprite _spriteNumber1;
	public tk2dSprite _spriteNumber2;
	public tk2dSprite _spriteNumber3;
	public tk2dSprite _spriteNumber4;
	public tk2dSprite _spriteNumber5;
	public MeshRenderer _rendererNumber1;
	public MeshRenderer _rendererNumber2;
	public MeshRenderer _rendererNumber3;
	public MeshRenderer _rendererNumber4;
	public MeshRenderer _rendererNumber5;

	tk2dSprite number1;
	tk2dSprite number2;
	MeshRenderer renderer1;
	MeshRenderer renderer2;
	Color newColor;
	Color oldColor;
	
	/// <summary>
	/// Base position that reset returns to; init records it after applying the optional lift.
	/// </summary>
	public Vector3 prewPos;
	public Vector3 startPos;
	
	private ArrayList numbersObject = new ArrayList();
	private ArrayList numbersRenderer = new ArrayList();
	private ArrayList numbersSprite = new ArrayList();
	
	/// <summary>
	/// Last board shift seen by setScoreShift, compared against BoardScript._fShiftX and _fShiftY.
	/// </summary>
	private float _fShiftX;
	private float _fShiftY;
	
	void Start () {
		_board = GameObject.Find("_GameController#").GetComponent<BoardScript>();
		numbersObject.Clear();
		numbersRenderer.Clear();
		numbersSprite.Clear();
		prepareNumber(_score, type);
		// startPos therefore includes the board shift present at Start; for example, x 10 with
		// shift 2 is stored as 12.
		transform.position = new Vector3(transform.position.x + _board._fShiftX, transform.position.y + _board._fShiftY, transform.position.z);
		prewPos = startPos = transform.position;
		
		newColor = new Color(1,1,1,0.3f);
		
		initNumbersGameObject();
		initNumbersSprite();
		initNumbersRenderer();
		
		diff = 0.5f;
	}
	
	private bool _bWasChanged;
	public void setScoreShift()
	{
		// Acts only when the cached shift differs from the board's and the board's shift is
		// nonzero. On alternate calls it either moves to the old cached shift and clears the flag,
		// or caches the new shift and moves to it. For example, with cache (0,0) and board (2,3),
		// it caches (2,3), moves to (-2,-3) and sets the flag.
		if(_fShiftX != _board._fShiftX || _fShiftY != _board._fShiftY)
		{
			if(_board._fShiftX != 0 || _board._fShiftY != 0)
			{
				if(_bWasChanged)
				{
					// Replaces x and y outright with the negated cached shift instead of
					// offsetting the current position.
					transform.position = new Vector3(_fShiftX * -1, _fShiftY * -1, transform.position.z);
					_bWasChanged = false;
				}
				else
				{
					_fShiftX = _board._fShiftX;
					_fShiftY = _board._fShiftY;
					transform.position = new Vector3(_fShiftX * -1, _fShiftY * -1, transform.position.z);
					_bWasChanged = true;
				}
			}
		}
	}
	
	private void initNumbersGameObject()
	{
		_number1 = transform.FindChild("number1").transform.gameObject;
		_number2 = transform.FindChild("number2").transform.gameObject;
		_number3 = transform.FindChild("number3").transform.gameObject;
		_number4 = transform.FindChild("number4").transform.gameObject;
		_number5 = transform.FindChild("number5").transform.gameObject;
	}
	
	private void initNumbersSprite()
	{
		_spriteNumber1 = _number1.GetComponent<tk2dSprite>();
		_spriteNumber2 = _number2.GetComponent<tk2dSprite>();
		_spriteNumber3 = _number3.GetComponent<tk2dSprite>();
		_spriteNumber4 = _number4.GetComponent<tk2dSprite>();
		_spriteNumber5 = _number5.GetComponent<tk2dSprite>();
	}
	
	private void initNumbersRenderer()
	{
		_rendererNumber1 = _number1.GetComponent<MeshRenderer>();
		_rendererNumber2 = _number2.GetComponent<MeshRenderer>();
		_rendererNumber3 = _number3.GetComponent<MeshRenderer>();
		_rendererNumber4 = _number4.GetComponent<MeshRenderer>();
		_rendererNumber5 = _number5.GetComponent<MeshRenderer>();
	}

	public void init(bool _up)
	{
		reset();
		prepareNumber(_score, type);
		_shitUp = _up;
		
		setScoreShift();
		
		// This overwrites the x and y that setScoreShift set, so inside init that call only
		// updates the cache and the flag. With startPos x 12 and a board shift of 2, the popup
		// starts at x 10.
		transform.position = new Vector3(startPos.x + _board._fShiftX * -1, startPos.y + _board._fShiftY * -1, transform.position.z);
		if(_shitUp) {
			transform.position = transform.position + new Vector3(0, _shift, 0);
		}
		
		// Saved after the lift, so reset must subtract _shift to get back to the unlifted base.
		prewPos = transform.position;
		
		enable = true;
		transform.animation.Play();
	}
	
	private void reset()
	{
		alpha = 0.9f;
		diff = 0.5f;
		enable = false;
		// Hides only the digits the previous score used, before the lists are cleared for the next
		// prepareNumber.
		for(int i  = 0 ; i < numbersObject.Count ; i++)
		{
			(numbersRenderer[i] as MeshRenderer).enabled = false;
		}
		transform.animation.Stop();
		if(_shitUp) {
			_shitUp = false;
			prewPos = prewPos - new Vector3(0, _shift, 0);
		}
		transform.position = prewPos;
		numbersObject.Clear();
		numbersRenderer.Clear();
		numbersSprite.Clear();
	}

	private void Update () {
		if(enable)
		{
			// The popup rises 0.4 units per frame. Fading from the initial 0.4 down to 0 takes 80
			// frames, which is 32 units of travel in total.
			transform.position = transform.position + new Vector3(0, 0.4f, 0);
			diff = diff + 0.005f;
			for(int i = 0 ; i < numbersObject.Count ; i++)
			{
			}
			if((alpha - diff) <= 0.0f)
			{
				reset();
			}
			else if((alpha - diff) <= 0.15f)
			{
				if(!transform.animation.IsPlaying("balloonScoreHide")){
					if(transform.localScale.x > 0) {
						transform.animation.Play("balloonScoreHide");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Turns the score into decimal digits, left to right, from number1 onward; for example, 350
	/// puts 3, 5 and 0 on the first three digits. Only lengths 2 to 5 are handled, so single-digit
	/// or six-digit scores add nothing and show no digits.
	/// </summary>
	private void prepareNumber(int _score,int type){
		string sc = string.Empty + _score;
		char[] chars = sc.ToCharArray();
		switch(sc.Length){
			case 2:
				numbersObject.Add(_number1);
				numbersObject.Add(_number2);
				numbersSprite.Add(_spriteNumber1);
				numbersSprite.Add(_spriteNumber2);
				numbersRenderer.Add(_rendererNumber1);
				numbersRenderer.Add(_rendererNumber2);
				setNumberSprite(_spriteNumber1,_rendererNumber1,type,chars[0]);
				setNumberSprite(_spriteNumber2,_rendererNumber2,type,chars[1]);
				break;
			case 3:
				numbersObject.Add(_number1);
				numbersObject.Add(_number2);
				numbersObject.Add(_number3);
				numbersSprite.Add(_spriteNumber1);
				numbersSprite.Add(_spriteNumber2);
				numbersSprite.Add(_spriteNumber3);
				numbersRenderer.Add(_rendererNumber1);
				numbersRenderer.Add(_rendererNumber2);
				numbersRenderer.Add(_rendererNumber3);
				setNumberSprite(_spriteNumber1,_rendererNumber1,type,chars[0]);
				setNumberSprite(_spriteNumber2,_rendererNumber2,type,chars[1]);
				setNumberSprite(_spriteNumber3,_rendererNumber3,type,chars[2]);
				break;
			case 4:
				numbersObject.Add(_number1);
				numbersObject.Add(_number2);
				numbersObject.Add(_number3);
				numbersObject.Add(_number4);
				numbersSprite.Add(_spriteNumber1);
				numbersSprite.Add(_spriteNumber2);
				numbersSprite.Add(_spriteNumber3);
				numbersSprite.Add(_spriteNumber4);
				numbersRenderer.Add(_rendererNumber1);
				numbersRenderer.Add(_rendererNumber2);
				numbersRenderer.Add(_rendererNumber3);
				numbersRenderer.Add(_rendererNumber4);
				setNumberSprite(_spriteNumber1,_rendererNumber1,type,chars[0]);
				setNumberSprite(_spriteNumber2,_rendererNumber2,type,chars[1]);
				setNumberSprite(_spriteNumber3,_rendererNumber3,type,chars[2]);
				setNumberSprite(_spriteNumber4,_rendererNumber4,type,chars[3]);
				break;
			case 5:
				numbersObject.Add(_number1);
				numbersObject.Add(_number2);
				numbersObject.Add(_number3);
				numbersObject.Add(_number4);
				numbersObject.Add(_number5);
				numbersSprite.Add(_spriteNumber1);
				numbersSprite.Add(_spriteNumber2);
				numbersSprite.Add(_spriteNumber3);
				numbersSprite.Add(_spriteNumber4);
				numbersSprite.Add(_spriteNumber5);
				numbersRenderer.Add(_rendererNumber1);
				numbersRenderer.Add(_rendererNumber2);
				numbersRenderer.Add(_rendererNumber3);
				numbersRenderer.Add(_rendererNumber4);
				numbersRenderer.Add(_rendererNumber5);
				setNumberSprite(_spriteNumber1,_rendererNumber1,type,chars[0]);
				setNumberSprite(_spriteNumber2,_rendererNumber2,type,chars[1]);
				setNumberSprite(_spriteNumber3,_rendererNumber3,type,chars[2]);
				setNumberSprite(_spriteNumber4,_rendererNumber4,type,chars[3]);
				setNumberSprite(_spriteNumber5,_rendererNumber5,type,chars[4]);
				break;
		}
	}
	
	private void setNumberSprite(tk2dSprite _spriteNumber, MeshRenderer _rendererNumber ,int type, char value)
	{
		// The sprite name is the colour prefix followed by the digit: blue 2, purple 1, pink 3,
		// green 4, yellow 5 and red no prefix. A blue 7 becomes SptTextScoreNumbers/27 and a red 7
		// becomes SptTextScoreNumbers/7. Unknown types leave the renderer and the sprite
		// unchanged.
		if(type == FruitAttribs._TYPE_BALLOON_BLUE) {
			_rendererNumber.enabled = true;
			_spriteNumber.SetSprite("SptTextScoreNumbers/2"+int.Parse(value.ToString()));
		}
		else if(type == FruitAttribs._TYPE_BALLOON_RED) {
			_rendererNumber.enabled = true;
			_spriteNumber.SetSprite("SptTextScoreNumbers/"+int.Parse(value.ToString()));
		}
		else if(type == FruitAttribs._TYPE_BALLOON_PURPLE) {
			_rendererNumber.enabled = true;
			_spriteNumber.SetSprite("SptTextScoreNumbers/1"+int.Parse(value.ToString()));
		}
		else if(type == FruitAttribs._TYPE_BALLOON_GREEN) {
			_rendererNumber.enabled = true;
			_spriteNumber.SetSprite("SptTextScoreNumbers/4"+int.Parse(value.ToString()));
		}
		else if(type == FruitAttribs._TYPE_BALLOON_PINK) {
			_rendererNumber.enabled = true;
			_spriteNumber.SetSprite("SptTextScoreNumbers/3"+int.Parse(value.ToString()));
		}
		else if(type == FruitAttribs._TYPE_BALLOON_YELLOW) {
			_rendererNumber.enabled = true;
			_spriteNumber.SetSprite("SptTextScoreNumbers/5"+int.Parse(value.ToString()));
		}
	} 
}
