/*
 * Keeps per-game counters for balloons, bombs, bomb combinations, goal items, obstacles and
 * reshuffles in one int array, and passes some events on to the achievements singleton. Each
 * counter has a fixed slot index held in a private field, and the name table built in Start lists
 * one key per slot in the same order. Start must run before any inc method, because Start
 * allocates the counter array. Each inc method adds its amount to one slot, chosen by a switch or
 * a pair test, and a type that matches no case changes no counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStatistics : MonoBehaviour {


	/// <summary>
	/// Balloon type codes passed to incBalloon are not slot indexes, so green (3) goes to slot 1
	/// and red (1) goes to slot 4.
	/// </summary>
	public const int _TYPE_BALLOON_BLUE = 0;
	public const int _TYPE_BALLOON_RED = 1;
	public const int _TYPE_BALLOON_PURPLE = 2;
	public const int _TYPE_BALLOON_GREEN = 3;
	public const int _TYPE_BALLOON_PINK = 4;
	public const int _TYPE_BALLOON_YELLOW = 5;

	public const int _DEFAULT_VALUE = 1;

	/// <summary>
	/// Slot indexes into _iValues and _sName run from 0 to 26; blue takes the default of 0.
	/// </summary>
	private int _iBalloonsBlue;
	private int _iBalloonsGreen = 1;
	private int _iBalloonsPink = 2;
	private int _iBalloonsPurpple = 3;
	private int _iBalloonsRed = 4;
	private int _iBalloonsYellow = 5;
	private int _iBombsRow = 6;
	private int _iBombsCol = 7;
	private int _iBombsClassic = 8;
	private int _iBombsSpectrum = 9;
	private int _iBalloonsTimed = 10;
	private int _iBombCombRowCol = 11;
	private int _iBombCombClassicCol = 12;
	private int _iBombCombClassicRow = 13;
	private int _iBombCombClassicClassic = 14;
	private int _iBombCombSpectrumBalloons = 15;
	private int _iBombCombSpectrumBombRowCol = 16;
	private int _iBombCombSpectrumBombClassic = 17;
	private int _iBombCombSpectrumBombSpectrum = 18;
	private int _iBlocks = 19;
	private int _iLanterns = 20;
	private int _iFallObjects = 21;
	private int _iBoxes = 22;
	private int _iGrids = 23;
	private int _iPapers = 24;
	private int _iPropellers = 25;
	private int _iReshuffles = 26;
	/// <summary>
	/// This is both the slot count and the array length, so a new counter needs a slot below it,
	/// this value raised by one, and a name added at the matching position in _sName.
	/// </summary>
	private int _iTotalRecords = 27;

	private Dictionary<string, int> _dStatiscticsResult;
	private int[] _iValues;
	private string[] _sName;
	// Use this for initialization
	void Start () {
		reset ();
		// A new array starts every counter at zero, and nothing can be counted until this runs,
		// since every inc method indexes into it.
		_iValues = new int[_iTotalRecords];
		_sName = new string[] { "stat_col_blue",  "stat_col_green",  "stat_col_pink",  "stat_col_purpple",  "stat_col_red",  "stat_col_yellow",  "stat_bomb_hor",  "stat_bomb_ver",  "stat_bomb_rnd",  "stat_bomb_spec",  "stat_othr_time",  "stat_comb_hor_ver",  "stat_comb_rnd_ver",  "stat_comb_rnd_hor",  "stat_comb_rnd_rnd",  "stat_comb_spec_ball",  "stat_comb_spec_hor_ver",  "stat_comb_spec_rnd",  "stat_comb_spec_spec",  "stat_goal_blck",  "stat_goal_lant",  "stat_goal_dwnfall",  "stat_obst_crat",  "stat_obst_rope",  "stat_obst_papr",  "stat_obst_prop",  "stat_othr_shuf",};
	}


	private void init()
	{
	}



	// Update is called once per frame
	void Update () {
	
	}

	public void reset()
	{
		// The first call creates the dictionary and later calls empty it; the counter array is
		// left as it is.
		if (_dStatiscticsResult == null) {
			_dStatiscticsResult = new Dictionary<string, int> ();
		} else {
			_dStatiscticsResult.Clear();
		}
	}

	public Dictionary<string, int> getGameStatistics()
	{
		return null;
	}

	public void incBalloon(int _iType, int _iCount)
	{
		// The count is added exactly as given, so a zero or negative amount is applied unchanged.
		switch (_iType) {
		case _TYPE_BALLOON_BLUE:
			_iValues[_iBalloonsBlue]+=_iCount;
			break;
		case _TYPE_BALLOON_GREEN:
			_iValues[_iBalloonsGreen]+=_iCount;
			break;
		case _TYPE_BALLOON_PINK:
			_iValues[_iBalloonsPink]+=_iCount;
				break;
		case _TYPE_BALLOON_PURPLE:
			_iValues[_iBalloonsPurpple]+=_iCount;
			break;
		case _TYPE_BALLOON_RED:
			_iValues[_iBalloonsRed]+=_iCount;
			break;
		case _TYPE_BALLOON_YELLOW:
			_iValues[_iBalloonsYellow]+=_iCount;
			break;
		}
		// This runs once per call, whatever the type or count, even when no case matched.
		AchievementsData.getSingleton ().incrementAtchievement (AchievementsData.getSingleton ().getAtchievementsID(3), 1);
	}

	public void incBombs(int _iType, int _iValue)
	{
		switch (_iType) {
		case AnimationController._BOMB:
			_iValues[_iBombsClassic]+=_iValue;
			break;
		case AnimationController._BOMB_V:
			_iValues[_iBombsCol]+=_iValue;
			break;
		case AnimationController._BOMB_H:
			_iValues[_iBombsRow]+=_iValue;
			break;
		case 5:
			_iValues[_iBombsSpectrum]+=_iValue;
			// Only this bomb case also moves an achievement, and it moves by 1 per call regardless
			// of _iValue.
			AchievementsData.getSingleton ().incrementAtchievement (AchievementsData.getSingleton ().getAtchievementsID(27), 1);
			break;
		}
	}

	public void incBombsCombinatios(int _iType1, int _iType2, int _iValue)
	{
		// Each pair is tested in both orders, so (3,1) and (1,3) add to the same slot. The first
		// match returns, and a pair that matches no test is ignored.
		if (_iType1 == 1 && _iType2 == 1) {
			_iValues[_iBombCombClassicClassic]+=_iValue;
			return;
		}
		if (_iType1 == 1 && _iType2 == 3) {
			_iValues[_iBombCombClassicCol]+=_iValue;
			return;
		}
		if (_iType1 == 3 && _iType2 == 1) {
			_iValues[_iBombCombClassicCol]+=_iValue;
			return;
		}
		if (_iType1 == 1 && _iType2 == 2) {
			_iValues[_iBombCombClassicRow]+=_iValue;
			return;
		}
		if (_iType1 == 2 && _iType2 == 1) {
			_iValues[_iBombCombClassicRow]+=_iValue;
			return;
		}
		if (_iType1 == 2 && _iType2 == 3) {
			_iValues[_iBombCombRowCol]+=_iValue;
			return;
		}
		if (_iType1 == 3 && _iType2 == 2) {
			_iValues[_iBombCombRowCol]+=_iValue;
			return;
		}
		if (_iType1 == 5 && _iType2 == 5) {
			_iValues[_iBombCombSpectrumBombSpectrum]+=_iValue;
			return;
		}
		if (_iType1 == 5 && _iType2 == 1) {
			_iValues[_iBombCombSpectrumBombClassic]+=_iValue;
			return;
		}
		if (_iType1 == 1 && _iType2 == 5) {
			_iValues[_iBombCombSpectrumBombClassic]+=_iValue;
			return;
		}
		if (_iType1 == 5 && _iType2 == 2) {
			_iValues[_iBombCombSpectrumBombRowCol]+=_iValue;
			return;
		}
		if (_iType1 == 2 && _iType2 == 5) {
			_iValues[_iBombCombSpectrumBombRowCol]+=_iValue;
			return;
		}
		if (_iType1 == 5 && _iType2 == 3) {
			_iValues[_iBombCombSpectrumBombRowCol]+=_iValue;
			return;
		}
		if (_iType1 == 3 && _iType2 == 5) {
			_iValues[_iBombCombSpectrumBombRowCol]+=_iValue;
			return;
		}
		// _TYPE_BALLOON_BLUE is 0, so this matches the pair (5,0).
		if (_iType1 == 5 && _iType2 == GameStatistics._TYPE_BALLOON_BLUE) {
			_iValues[_iBombCombSpectrumBalloons]+=_iValue;
			return;
		}
		if (_iType1 == GameStatistics._TYPE_BALLOON_BLUE && _iType2 == 5) {
			_iValues[_iBombCombSpectrumBalloons]+=_iValue;
			return;
		}
		if (_iType1 == 5 && _iType2 == 6) {
			_iValues[_iBombCombSpectrumBalloons]+=_iValue;
			return;
		}
		if (_iType1 == 6 && _iType2 == 5) {
			_iValues[_iBombCombSpectrumBalloons]+=_iValue;
			return;
		}
	}

	public void incTimedBalloons(int _iValue)
	{
		_iValues[_iBalloonsTimed]+=_iValue;
		// As in incBalloon, the achievement moves by 1 per call while the counter moves by
		// _iValue.
		AchievementsData.getSingleton ().incrementAtchievement (AchievementsData.getSingleton ().getAtchievementsID(15), 1);
	}

	public void incBlocks(int _iValue)
	{
		_iValues [_iBlocks] += _iValue;
		AchievementsData.getSingleton ().incrementAtchievement (AchievementsData.getSingleton ().getAtchievementsID(24), 1);
	}

	public void incLanterns(int _iValue)
	{
		_iValues [_iLanterns] += _iValue;
	}

	public void incFallObjects(int _iValue, int _iType)
	{
		_iValues [_iFallObjects] += _iValue;
		// The counter grows on every call, but only the two bonus types named here also move an
		// achievement.
		if (_iType == KeyParameters._K_BONUS_CROISSANT) {
			AchievementsData.getSingleton ().incrementAtchievement (AchievementsData.getSingleton ().getAtchievementsID (21), 1);
		} else if (_iType == KeyParameters._K_BONUS_SANDUWITCH) {
			AchievementsData.getSingleton ().incrementAtchievement (AchievementsData.getSingleton ().getAtchievementsID (18), 1);
		}
	}

	public void incBoxes(int _iValue)
	{
		_iValues [_iBoxes] += _iValue;
	}

	public void incGrids(int _iValue)
	{
		_iValues [_iGrids] += _iValue;
	}

	public void incPapers(int _iValue)
	{
		_iValues [_iPapers] += _iValue;
	}

	public void incPropeller(int _iValue)
	{
		_iValues [_iPropellers] += _iValue;
	}

	public void incReshuffles(int _iValue)
	{
		_iValues [_iReshuffles] += _iValue;
	}
}
