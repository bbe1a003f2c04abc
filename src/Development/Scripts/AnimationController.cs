using UnityEngine;

public class AnimationController : MonoBehaviour {
	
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

	
	private static string _animationWeb = "Web";
	
	
	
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
		}
		return _resultAnimationName;
	}
		
}
