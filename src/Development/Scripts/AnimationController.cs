/*
 * Maps integer animation identifiers to the clip name strings returned by getAnimationName. The
 * first block of constants (0 to 18) lists the accepted identifiers. The second block reuses the
 * values 0 to 3 as a separate code space for a balloon's bonus kind.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {
	
	/// <summary>
	/// Identifiers run consecutively from 0 to 18, and each one has exactly one case in
	/// getAnimationName, so a new animation needs both a constant and a case.
	/// </summary>
	public const int _AUTO_HINT_ANIMATION = 0;
	public const int _BLUE_BAL_ANIMATION = 1;
	public const int _BLUE_BAL_ANIMATION_1 = 2;
	public const int _BLUE_BAL_ANIMATION_2 = 3;
	public const int _CREATE_BALLOON_ANIMATION = 4;
	public const int _CREATE_BOMB_ANIMATION = 5;
	public const int _GROW_PAPER_ANIMATION = 6;
	public const int _SELECT_BALLOON_ANIMATION = 7;
	public const int _SPECTRUM_ANIMATION = 8;
	public const int _MEXICAN_WAVE_ANIMATION = 9;
	public const int _TARGET_ICON_ANIMATION = 10;
	public const int IDLE_ANIM = 11;
	public const int BUILD_ANIM = 12;
	public const int BOMB_ANIM = 13;
	public const int BOMB_SPECTRUM_ANIM = 14;
	public const int PAPER_ANIM = 15;
	public const int _MOVE = 16;
	public const int _DROP_DOWN = 17;
	public const int _DROP_UP = 18;

	//Tipos de bonus de un globo (FruitAttribs._bonus)
	public const int _NONE = 0;
	/// <summary>
	/// These values overlap the animation identifiers, and the switch sees only the integer:
	/// passing _BOMB (1) to getAnimationName yields "blueBalAnimation".
	/// </summary>
	public const int _BOMB = 1;
	public const int _BOMB_H = 2;
	public const int _BOMB_V = 3;

	
	private static string _animationWeb = "Web";
	
	
	
	/// <summary>
	/// Looks the identifier up in a switch, for example BUILD_ANIM (12) gives "buildBalloon". Any
	/// value without a case, such as 19 or -1, falls through and returns string.Empty, so callers
	/// get an empty name rather than an exception.
	/// </summary>
	public static string getAnimationName(int _animation){
		string _resultAnimationName=string.Empty;
		switch(_animation){
			case _AUTO_HINT_ANIMATION: _resultAnimationName="jumpBalloon"; break;
			case _BLUE_BAL_ANIMATION: _resultAnimationName="blueBalAnimation"; break;
			case _BLUE_BAL_ANIMATION_1: _resultAnimationName="blueBalAnimation1"; break;
			case _BLUE_BAL_ANIMATION_2: _resultAnimationName="blueBalAnimation2"; break;
			case _CREATE_BALLOON_ANIMATION: _resultAnimationName="createNewBalloon"; break;
			case _CREATE_BOMB_ANIMATION: _resultAnimationName="createBomb"; break;
			case _GROW_PAPER_ANIMATION: _resultAnimationName="growPaper"; break;
			case _SELECT_BALLOON_ANIMATION: _resultAnimationName="selectBalloon"; break;
			case _SPECTRUM_ANIMATION: _resultAnimationName="spectrumAnim"; break;
			case _MEXICAN_WAVE_ANIMATION: _resultAnimationName="mexicanWave"; break;
			case _TARGET_ICON_ANIMATION: _resultAnimationName="jumpTarget"; break;
			case IDLE_ANIM: _resultAnimationName="idle"; break;
			case BUILD_ANIM: _resultAnimationName="buildBalloon"; break;
			case BOMB_ANIM: _resultAnimationName="bombAnim"; break;
			case BOMB_SPECTRUM_ANIM: _resultAnimationName="bombSpectrumAnim"; break;
			case PAPER_ANIM: _resultAnimationName="paperAnim"; break;
			case _MOVE: _resultAnimationName="move"; break;
			case _DROP_DOWN: _resultAnimationName="dropDown"; break;
			case _DROP_UP: _resultAnimationName="dropUp"; break;
		}
		return _resultAnimationName;
	}
		
}
