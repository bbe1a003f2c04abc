/*
 * Chooses a sound GameObject from one of several inspector arrays and plays it through
 * Audio.PlaySoundClip, using the GameObject's name. Each _play… method sets _selectedSound and
 * then calls _playSound, which plays the sound if one is set and then clears it. Pop sounds are
 * grouped three per balloon colour in _popBalloons, create-bomb sounds cycle in order, and fall
 * sounds are picked at random.
 */
using UnityEngine;

public class AudioEffects : MonoBehaviour 
{
	public GameObject[] _swapBalloons;
	public GameObject[] _popBalloons;
	public GameObject[] _fallBalloons;
	public GameObject[] _createBombs;
	public GameObject[] _bombExplosion;
	public GameObject[] _spectrumFlame;
	public GameObject[] _messages;
	public GameObject[] _other;

	public GameObject _selectedSound;

	/// <summary>
	/// No initializer, so blue is type 0; together with red to yellow (1 to 5) this gives the six
	/// types 0 to 5 used by _playPopSound.
	/// </summary>
	private int _BALLOON_TYPE_BLUE;
	private int _totalColor;
	private int _popSfxOneColor;
	private int _actualBombSfx;

	//SWAP BALLOONS
	public int _SFX_SWAP;
	/// <summary>
	/// Index of the swap-back clip in _swapBalloons; _SFX_SWAP defaults to index 0.
	/// </summary>
	public int _SFX_SWAP_BACK = 1;
	
	//POP BALLOONS
	public int _SFX_POP = 2;
	
	//FALL BALLOONS
	public int _SFX_FALL = 3;
	
	//CREATE BOMBS
	public int _SFX_CREATE_BOMB = 4;
	
	//BOMB EXPLOSION
	public int _SFX_BOMB_EXPLOSION;
	
	//SPECTRUM FLAME
	public int _SFX_SPECTRUM = 5;
	
	//MESSAGES
	public int _SFX_MESSAGE_EXCELENT;
	/// <summary>
	/// Indices into _messages for _playMessageSound; excellent defaults to 0.
	/// </summary>
	public int _SFX_MESSAGE_GREAT  = 1;
	public int _SFX_MESSAGE_PERFECT = 2;
	public int _SFX_MESSAGE_HAPPY_MOMENT = 3;
	
	//OTHER
	public int _SFX_TUTORIAL_BUBBLE = 1;
	public int _SFX_MEXICAN_WAVE;
	public int _SFX_TIME_10_SEC = 1;

	private int _BALLOON_TYPE_RED = 1;
	private int _BALLOON_TYPE_PURPPLE = 2;
	private int _BALLOON_TYPE_GREEN = 3;
	private int _BALLOON_TYPE_PINK = 4;
	private int _BALLOON_TYPE_YELLOW = 5;

	private void Start () 
	{	
		_totalColor = 6;
		// With 18 pop clips this gives 6.
		_popSfxOneColor = _popBalloons.Length/3;
	}
	
	private void Update () 
	{
	}

	public void _playSound()
	{
		if(_selectedSound != null)
			Audio.PlaySoundClip(_selectedSound.name);
		
		_selectedSound = null;

	}

	public void _playSwapSound(int _sfx)
	{
		// Any value other than _SFX_SWAP plays the swap-back clip.
		if(_sfx == _SFX_SWAP)
		{
			_selectedSound = _swapBalloons[_SFX_SWAP];
		}
		else
		{
			_selectedSound = _swapBalloons[_SFX_SWAP_BACK];
		}
		_playSound();
	}

	public void _playPopSound(int _type)
	{
		// The integer Random.Range excludes its upper bound, so each colour has three clips: blue
		// 0 to 2, red 3 to 5, and up to yellow 15 to 17. This needs at least 18 entries. An
		// unknown type keeps whatever _selectedSound held, which each _playSound call leaves null.
		if(_type == _BALLOON_TYPE_BLUE) //BLUE		
		{
			_selectedSound = _popBalloons[UnityEngine.Random.Range(0, 3)];
		}
		else if(_type == _BALLOON_TYPE_RED) //RED
		{
			_selectedSound = _popBalloons[UnityEngine.Random.Range(3, 6)];
		}
		else if(_type == _BALLOON_TYPE_PURPPLE) //PURPLE 
		{
			_selectedSound = _popBalloons[UnityEngine.Random.Range(6, 9)];
		}
		else if(_type == _BALLOON_TYPE_GREEN) //GREEN
		{
			_selectedSound = _popBalloons[UnityEngine.Random.Range(9, 12)];
		}
		else if(_type == _BALLOON_TYPE_PINK) //PINK
		{
			_selectedSound = _popBalloons[UnityEngine.Random.Range(12, 15)];
		}
		else if(_type == _BALLOON_TYPE_YELLOW) //YELLOW
		{
			_selectedSound = _popBalloons[UnityEngine.Random.Range(15, 18)];
		}
		_playSound();
	}

	public void _playFallSound()
	{
		// Picks any entry of _fallBalloons with equal chance.
		_selectedSound = _fallBalloons[UnityEngine.Random.Range(0, _fallBalloons.Length)];
		_playSound();
	}

	public void _playMessageSound(int _sfx)
	{
		_selectedSound = _messages[_sfx];
		_playSound();
	}

	public void _playCreateBombSound()
	{
		// Plays the clips in turn and wraps around; with three clips the order is 0, 1, 2, 0 and
		// so on.
		_selectedSound = _createBombs[_actualBombSfx];
		_playSound();	
		_actualBombSfx++;
		if(_actualBombSfx >= _createBombs.Length)
		{
			_actualBombSfx = 0;
		}
	}

	public void _playExplosionBombSound(int _sfx)
	{
		_selectedSound = _bombExplosion[_sfx];
		_playSound();
	}

	public void _playSpectrumFlameSound(int _sfx)
	{
		_selectedSound = _spectrumFlame[_sfx];
		_playSound();
	}

	public void _playOtherSound(int _sfx)
	{
		_selectedSound = _other[_sfx];
		_playSound();
	}

	public void _Stop()
	{
		// Stops the AudioSource on the third entry of _other directly, rather than going through
		// Audio.
		_other[2].GetComponent<AudioSource>().Stop();
	}
}
