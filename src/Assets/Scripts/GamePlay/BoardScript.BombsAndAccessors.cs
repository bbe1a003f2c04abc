/*
 * Runs the spectrum and "double" bomb effects on the fruit grid and gives other code access to the
 * board's arrays, size and on-screen position. The grid is held in two parallel [row, col] arrays:
 * agoFruit holds the GameObjects and balloonsAttribs holds their FruitAttribs. spectrumBomb fills
 * the shared lists spectrumBombList, spectrumBombAnimationList and spectrumFlameAnim, then hands
 * them to spectrumAnimation, which builds one SpectrumFlame per entry starting from
 * spectrumStartPos. The row, column and classic doubles do not destroy anything themselves; they
 * queue cells in alFruitsToDestroy. autoCorectionGameBoard recentres the board through
 * shiftGameBoard when the device orientation changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

public partial class BoardScript:MonoBehaviour
{
	/// <summary>
	/// Rebuilds the shared lists from every cell whose fruit has the target's _type, has
	/// localScale.x above 0.5 and has its balloon renderer on. The target matches itself if it is
	/// visible. The method returns the spectrumBombList field itself, so the next call clears the
	/// list the caller holds. A null target only empties that list and returns it, with no stats
	/// and no flames.
	/// </summary>
	public ArrayList spectrumBomb( 
		GameObject _targetBalloon, 
		FruitAttribs _spectrumAttribs = null)
	{
		// Reset first so a null target leaves no bonus behind for a later spectrumAnimation.
		_iSpectrumBonus = 0;
		
		if( _targetBalloon == null)
		{
			spectrumBombList.Clear();
			return spectrumBombList;
		}
		
		// Counted before the scan, so it is counted even when no cell matches.
		GameStat.incBombs(5, 1);
		FruitAttribs _ballonAttribs = _targetBalloon.GetComponent("FruitAttribs") as FruitAttribs;
		// bTrigger makes the combination stat count once per call, not once per matched cell.
		bool bTrigger = false;		
		spectrumBombList.Clear();
		spectrumBombAnimationList.Clear();
		spectrumFlameAnim.Clear();
		
		for( int i = 0; i < _TOTAL_ROWS; i++)
		{
			for( int j = 0; j < _TOTAL_COLS; j++)
			{
				if( agoFruit[i, j] != null)
				{
					if( agoFruit[i, j].transform.localScale.x > 0.5f && balloonsAttribs[i, j]._RendererBalloon.enabled && _ballonAttribs._type == balloonsAttribs[i, j]._type)
					{
						// The branch is chosen by the target's bonus, not by the matched cell's.
						// With bonus _NONE or 6, every match goes into both lists, so they stay
						// aligned index by index with the flames.
						if( _ballonAttribs._bonus == AnimationController._NONE || _ballonAttribs._bonus == 6)
						{
							spectrumBombList.Add(agoFruit[i, j]);
							spectrumBombAnimationList.Add(agoFruit[i, j]);
							spectrumFlameAnim.Add( Instantiate( _spectrumFlame, new Vector3(0, 0, 0), transform.rotation)as GameObject);
							_iSpectrumBonus = 0;
							if( !bTrigger)
							{
								GameStat.incBombsCombinatios(5, 0, 1);
								bTrigger = true;
							}
						}
						else if( _ballonAttribs._bonus == AnimationController._BOMB_H || _ballonAttribs._bonus == AnimationController._BOMB_V)
						{					
							// With a line-bomb target, only matches whose own bonus is 0 get an
							// end-position entry, but every match still gets a flame and a list
							// entry, so spectrumBombAnimationList can be shorter. Both line kinds
							// record _BOMB_H as the bonus.
							if( balloonsAttribs[i, j]._bonus == 0)
							{
								spectrumBombAnimationList.Add(agoFruit[i, j]);
							}
							
							spectrumFlameAnim.Add( Instantiate( _spectrumFlame, new Vector3(0, 0, 0), transform.rotation)as GameObject);
							spectrumBombList.Add(agoFruit[i, j]);
							_iSpectrumBonus = AnimationController._BOMB_H;
							if( !bTrigger)
							{
								GameStat.incBombsCombinatios(5, AnimationController._BOMB_H, 1);
								bTrigger = true;
							}
						}
						else if( _ballonAttribs._bonus == AnimationController._BOMB)
						{
							// Same rule as the line case, recording _BOMB as the bonus for the
							// flames.
							if( balloonsAttribs[i, j]._bonus == 0)
							{
								spectrumBombAnimationList.Add(agoFruit[i, j]);
							}
							
							spectrumFlameAnim.Add( Instantiate( _spectrumFlame, new Vector3(0, 0, 0), transform.rotation)as GameObject);
							spectrumBombList.Add(agoFruit[i, j]);
							_iSpectrumBonus = AnimationController._BOMB;
							if( !bTrigger)
							{
								GameStat.incBombsCombinatios(5, AnimationController._BOMB, 1);
								bTrigger = true;
							}			
						}
					}
				}
			}
		}
		
		// Only when a source balloon is passed (doubleSpectrum does this) is its cell cleared, by
		// three destroySpecialBalloon calls with different last arguments.
		if ( _spectrumAttribs != null)
		{
			destroySpecialBalloon( _spectrumAttribs._row, _spectrumAttribs._col, KeyParameters._K_BONUS_PAPER);
			destroySpecialBalloon( _spectrumAttribs._row, _spectrumAttribs._col, 9);
			destroySpecialBalloon( _spectrumAttribs._row, _spectrumAttribs._col, STATE_USE_BONUS);
		}
		
		spectrumAnimation( spectrumFlameAnim, spectrumBombList, spectrumBombAnimationList);
		// Set after the flames start; these flags are left for other board code to read.
		_bMicroPauseCheck = true;
		_bShakeNeeded = true;
		
		return spectrumBombList;
	}

	/// <summary>
	/// Reads each flame object from the spectrumFlameAnim field. spectrumBomb passes that same list
	/// as flames, so the counts match. Each flame gets a SpectrumFlame component with its start,
	/// end, bonus, grid cell and sound, and is then enabled. Returns false only when flames is
	/// empty.
	/// </summary>
	public bool spectrumAnimation( ArrayList flames, ArrayList _baloonsArray, ArrayList spectrumBombAnimationList)
	{
		int iSound = 0;
		bool bFinish = false;
		for( int i = 0; i < flames.Count; i++)
		{
			bFinish = true;
			// Begins as the flame and is replaced by the balloon at the same index. spectrumBomb
			// passes lists of equal length, so the replacement happens there.
			GameObject _tempBalloon = flames[i] as GameObject;
			if( i < _baloonsArray.Count && _baloonsArray.Count >= 0)
			{
				_tempBalloon = _baloonsArray[i] as GameObject;
			}
			
			GameObject _flame = spectrumFlameAnim[i] as GameObject;			
			SpectrumFlame _spectrumAnim = _flame.AddComponent<SpectrumFlame>();
			_spectrumAnim.startPos = spectrumStartPos;
			
			// Flames beyond the end of the possibly shorter animation list keep SpectrumFlame's
			// default endPos.
			if( i < spectrumBombAnimationList.Count)
			{
				// The target is the balloon's x,y with z fixed at 80.
				_spectrumAnim.endPos = new Vector3 ( ( spectrumBombAnimationList[i] as GameObject).transform.position.x, (spectrumBombAnimationList[i] as GameObject).transform.position.y, 80f);
			}
				
			if( _tempBalloon != null)
			{
				// For bomb bonuses the stat is counted again for every flame, on top of the single
				// count in spectrumBomb.
				_spectrumAnim._bonus = _iSpectrumBonus;
				if( _spectrumAnim._bonus == AnimationController._BOMB)
				{
					GameStat.incBombsCombinatios(5, AnimationController._BOMB, 1);
				}
				else if( _spectrumAnim._bonus == AnimationController._BOMB_V)
				{
					GameStat.incBombsCombinatios(5, AnimationController._BOMB_V, 1);
				}
				else if( _spectrumAnim._bonus == AnimationController._BOMB_H)
				{
					GameStat.incBombsCombinatios(5, AnimationController._BOMB_H, 1);
				}			
				
				// _x takes the column and _y the row.
				_spectrumAnim._x = _tempBalloon.GetComponent<FruitAttribs>()._col;
				_spectrumAnim._y = _tempBalloon.GetComponent<FruitAttribs>()._row;
			}
			
			// With fewer than 3 flames every flame gets sound 0, 1 and so on in turn. Otherwise
			// only some flames get a sound. For 5 flames: i=0 gets 0, i=1 is skipped (iSound=1),
			// i=2 gets 2, i=3 is skipped, and i=4 gets a random 1 or 2, because the int Range
			// excludes its maximum.
			if(flames.Count < 3)
			{
				setSpectrumSound(_spectrumAnim, iSound);
				iSound++;
			}
			else
			{
				if(iSound % 2 == 0)
				{
					iSound = i > 3 ? UnityEngine.Random.Range(1, 3): i;
					setSpectrumSound(_spectrumAnim, iSound);
				}
				iSound++;
			}
			
			_spectrumAnim.enable = true;
			
			// Only the last flame is flagged to start the explosion.
			if(i == (flames.Count - 1))
			{
				_spectrumAnim.startExplosion = true;
			}
		}
		
		return bFinish;
	}

	private void setSpectrumSound( SpectrumFlame flame, int sound)
	{
		flame.sound = sound;
	}

	/// <summary>
	/// Counts _fPauseTime down by the frame time on each call and returns true once it reaches zero
	/// or below. It never resets the timer.
	/// </summary>
	private bool pauseBetweenDestroy()
	{
		if( _fPauseTime > 0)
		{
			_fPauseTime -= Time.deltaTime;
			return false;
		}
		else
		{
			return true;
		}
	}
	
	/// <summary>
	/// Switches a cell's bonus visuals. It does nothing for an empty cell or an unchanged bonus.
	/// The time-number and line overlays are hidden and the plain sprite is restored before the new
	/// bonus is applied. New bonus values other than the four handled leave the cell plain.
	/// </summary>
	private void transformBomb( int _y, int _x, int _oldBonus, int _newBonus)
	{
		if( agoFruit[_y, _x] == null)
		{
			return;
		}
		if( _oldBonus == _newBonus)
		{
			return;
		}
		if( _oldBonus == 6)
		{
			// Leaving bonus 6 needs updateEscaperState before the visuals are reset.
			updateEscaperState( _y, _x);
		}
		
		balloonsAttribs[_y, _x]._RendererTimeNumber.enabled = false;
		balloonsAttribs[_y, _x]._RendererHorizontalBomb.enabled = false;
		balloonsAttribs[_y, _x]._RendererVerticalBomb.enabled = false;
		
		setBallonSprite( balloonsAttribs[_y, _x]._type, agoFruit[ _y, _x]);
		if( _newBonus == AnimationController._BOMB)
		{
			setClassicBomb( _y, _x, true, true, false);
		}
		else if( _newBonus == AnimationController._BOMB_H)
		{
			// The same setter serves both line bombs; the third argument is true for _BOMB_H and
			// false for _BOMB_V.
			setColRowBomb( _y, _x, true, true, true);
		}
		else if( _newBonus == AnimationController._BOMB_V)
		{
			setColRowBomb( _y, _x, false, true, true);
		}
		else if( _newBonus == 5)
		{
			// The bonus is cleared to _NONE before setSpectrumBomb runs.
			balloonsAttribs[_y, _x]._bonus = AnimationController._NONE;
			setSpectrumBomb( _y, _x, true);
		}
	}
	
	/// <summary>
	/// Picks the double effect from the balloon's bonus; any other value does nothing.
	/// </summary>
	private void doubleBomb( FruitAttribs balloon)
	{		
		switch( balloon._bonus)
		{
			case AnimationController._BOMB:
				boubleClassicBomb( balloon);
				break;
			case AnimationController._BOMB_V:
				doubleCol( balloon);
				break;
			case AnimationController._BOMB_H:
				doubleRow( balloon);
				break;
			case 5:				
				doubleSpectrum( balloon);
				break;
		}
	}
	
	/// <summary>
	/// Starts the flames at the source fruit and aims the spectrum at a random cell that holds a
	/// fruit, has a visible renderer and has none of the excluded bonuses. The draws are random, so
	/// a valid cell can be missed. On a 9x9 board it gives up after 81 redraws.
	/// </summary>
	private void doubleSpectrum( FruitAttribs balloon)
	{		
		int _x;
		int _y;
		
		spectrumStartPos = agoFruit[balloon._row, balloon._col].transform.position;		
		_y = UnityEngine.Random.Range( 0, _TOTAL_ROWS);			
		_x = UnityEngine.Random.Range( 0, _TOTAL_COLS);
		int _tries = 0;
		bool bDouble = true;
		
		while( agoFruit[_y, _x] == null
			|| balloonsAttribs[_y, _x]._bonus == 7
			|| balloonsAttribs[_y, _x]._bonus == 8
			|| balloonsAttribs[_y, _x]._bonus == 9
			|| balloonsAttribs[_y, _x]._bonus == KeyParameters._K_BONUS_PAPER
			|| balloonsAttribs[_y, _x]._bonus == STATE_USE_BONUS
			|| balloonsAttribs[_y, _x]._bonus == 5
			|| !balloonsAttribs[_y, _x]._RendererBalloon.enabled)
		{			
			_y = UnityEngine.Random.Range( 0, _TOTAL_ROWS);			
			_x = UnityEngine.Random.Range( 0, _TOTAL_COLS);
			_tries++;		
			if( _tries >= agoFruit.Length)
			{
				bDouble = false;
				break;
			}
		}		
		
		if( bDouble)
		{
			// The source balloon is passed along so spectrumBomb clears its cell.
			spectrumBomb( agoFruit[_y, _x], balloon);
		}
	}
	
	/// <summary>
	/// Scans both ways from the cell; the source cell itself is never queued.
	/// </summary>
	private void doubleRow( FruitAttribs balloon)
	{
		doubleDestroyBallonInRowRight( balloon._row, balloon._col);
		doubleDestroyBallonInRowLeft( balloon._row, balloon._col);
	}
	
	private void doubleCol( FruitAttribs balloon)
	{		
		doubleDestroyBallonInColDown( balloon._row, balloon._col);
		doubleDestroyBallonInColUp( balloon._row, balloon._col);
	}
	
	/// <summary>
	/// Walks right from the cell. Horizontal bombs without _extra 1 are cleared to _NONE before
	/// being queued. A STATE_USE_BONUS cell is queued and ends the scan, and then no explosion
	/// plays. Cells with bonus 5 are skipped but the scan goes on. At the last column nothing
	/// happens at all.
	/// </summary>
	private void doubleDestroyBallonInRowRight( int _y, int _x)
	{		
		if( _x == _TOTAL_COLS - 1)
		{
			return;
		}
		
		bool interuptScan = false;
		for( int i = _x + 1; i < _TOTAL_COLS; i++)
		{
			if( interuptScan)
			{
				return;
			}
			if( agoFruit[_y, i] != null && i != _x)
			{	
				if( balloonsAttribs[_y, i]._bonus == AnimationController._BOMB_H && balloonsAttribs[_y, i]._extra != 1)
				{
					balloonsAttribs[_y, i]._bonus = AnimationController._NONE;
				}
				
				if( balloonsAttribs[_y, i]._bonus == STATE_USE_BONUS)
				{
					alFruitsToDestroy.Add( agoFruit[_y, i]);
					interuptScan = true;
					return;
				}				
				else if( balloonsAttribs[_y,i]._bonus != 5)
				{
					alFruitsToDestroy.Add( agoFruit[_y, i]);
				}
			}
		}
		
		// Reached only when the scan runs to the board edge; row scans pass 1 as the first
		// argument and column scans pass 2.
		_xExplosionAir[_y, _x].playExplosion( 1, -1, AnimationController._NONE, true, _x, true);
	}
	
	/// <summary>
	/// Mirrors the right scan, walking left to column 0.
	/// </summary>
	private void doubleDestroyBallonInRowLeft( int _y, int _x)
	{
		if( _x == 0)
		{	
			return;
		}
		
		bool interuptScan = false;
		for( int i = _x - 1; i >= 0; i--)
		{
			if( interuptScan)
			{
				return;
			}
			if( agoFruit[_y, i] != null && i != _x)
			{	
				if( balloonsAttribs[_y, i]._bonus == AnimationController._BOMB_H && balloonsAttribs[_y, i]._extra != 1)
				{
					balloonsAttribs[_y, i]._bonus = AnimationController._NONE;
				}
				if( balloonsAttribs[_y, i]._bonus == STATE_USE_BONUS)
				{
					alFruitsToDestroy.Add( agoFruit[ _y, i]);
					interuptScan = true;
					return;
				}
				else if( balloonsAttribs[_y,i]._bonus != 5)
				{
					alFruitsToDestroy.Add( agoFruit[_y, i]);
				}
			}
		}
		
		_xExplosionAir[_y, _x].playExplosion( 1, -1, AnimationController._NONE, true, _x, true);
	}
	
	/// <summary>
	/// Walks down the column with the same rules, clearing vertical bombs instead of horizontal
	/// ones.
	/// </summary>
	private void doubleDestroyBallonInColDown( int _y, int _x)
	{
		if( _y == _TOTAL_ROWS - 1)
		{
			return;
		}
		
		bool interuptScan = false;
		for( int i = _y + 1; i < _TOTAL_ROWS; i++)
		{
			if( interuptScan)
			{
				return;
			}
			if( agoFruit[i, _x] != null && i != _y)
			{	
				if( balloonsAttribs[i, _x]._bonus == AnimationController._BOMB_V && balloonsAttribs[i, _x]._extra != 1)
				{
					balloonsAttribs[i, _x]._bonus = AnimationController._NONE;
				}
				if( balloonsAttribs[i, _x]._bonus == STATE_USE_BONUS)
				{
					alFruitsToDestroy.Add( agoFruit[i, _x]);
					interuptScan = true;
					return;
				}			
				else if( balloonsAttribs[i,_x]._bonus != 5)
				{
					alFruitsToDestroy.Add( agoFruit[i, _x]);
				}
			}
		}
		
		_xExplosionAir[_y, _x].playExplosion( 2, -1, AnimationController._NONE, true, _x, true);
	}
	
	/// <summary>
	/// Walks up the column, setting bonus 0 on matching vertical bombs.
	/// </summary>
	private void doubleDestroyBallonInColUp( int _y, int _x)
	{
		if( _y == 0)
		{
			return;
		}
		
		bool interuptScan = false;
		for( int i = _y - 1; i >= 0; i--)
		{
			if( interuptScan)
			{
				return;
			}
			
			if( agoFruit[i, _x] != null && i != _y)
			{	
				if( balloonsAttribs[i, _x]._bonus == AnimationController._BOMB_V && balloonsAttribs[i, _x]._extra != 1)
				{
					balloonsAttribs[i, _x]._bonus = 0;
				}
				
				if( balloonsAttribs[i, _x]._bonus == STATE_USE_BONUS)
				{
					alFruitsToDestroy.Add( agoFruit[i, _x]);
					interuptScan = true;
					return;
				}
				else if( balloonsAttribs[i,_x]._bonus != 5)
				{
					alFruitsToDestroy.Add( agoFruit[i, _x]);
				}
			}
		}
		
		_xExplosionAir[_y, _x].playExplosion( 2, -1, AnimationController._NONE, true, _x, true);
	}
	
	/// <summary>
	/// Queues up to eight neighbours, with bounds checks and skipping null attributes and bonus 5.
	/// At corner (0,0) only (0,1), (1,0) and (1,1) pass.
	/// </summary>
	private void boubleClassicBomb( FruitAttribs balloon)
	{
		if( balloon._row - 1 >= 0 && balloon._col - 1 >= 0 && balloonsAttribs[balloon._row - 1, balloon._col - 1] != null && balloonsAttribs[balloon._row - 1, balloon._col - 1]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row - 1, balloon._col - 1]);
		}
		if( balloon._row - 1 >= 0 && balloonsAttribs[balloon._row - 1, balloon._col] != null && balloonsAttribs[balloon._row - 1, balloon._col]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row - 1, balloon._col]);
		}
		if( balloon._row - 1 >= 0 && balloon._col + 1 < _TOTAL_COLS && balloonsAttribs[balloon._row - 1, balloon._col + 1] != null && balloonsAttribs[balloon._row - 1, balloon._col + 1]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row - 1, balloon._col + 1]);
		}
		if( balloon._row + 1 < _TOTAL_ROWS && balloon._col + 1 < _TOTAL_COLS && balloonsAttribs[balloon._row + 1, balloon._col + 1] != null && balloonsAttribs[balloon._row + 1, balloon._col + 1]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row + 1, balloon._col + 1]);
		}
		if( balloon._row + 1 < _TOTAL_ROWS && balloonsAttribs[balloon._row + 1, balloon._col] != null && balloonsAttribs[balloon._row + 1, balloon._col]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row + 1, balloon._col]);
		}
		if( balloon._row + 1 < _TOTAL_ROWS && balloon._col - 1 >= 0 && balloonsAttribs[balloon._row + 1, balloon._col - 1] != null && balloonsAttribs[balloon._row + 1, balloon._col - 1]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row + 1, balloon._col - 1]);
		}
		if( balloon._col + 1 < _TOTAL_COLS && balloonsAttribs[balloon._row, balloon._col + 1] != null && balloonsAttribs[balloon._row, balloon._col + 1]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row, balloon._col + 1]);
		}
		if( balloon._col - 1 >= 0 && balloonsAttribs[balloon._row, balloon._col - 1] != null && balloonsAttribs[balloon._row, balloon._col - 1]._bonus != 5)
		{
			alFruitsToDestroy.Add( agoFruit[balloon._row, balloon._col - 1]);
		}
	}	
	
	/// <summary>
	/// Returns false as soon as any fruit plays an animation other than the move animation;
	/// movement alone counts as idle.
	/// </summary>
	public bool noBalloonAnimated()
	{		
		for( int i = 0; i < _TOTAL_ROWS; i++)
		{
			for( int j = 0; j < _TOTAL_COLS; j++)
			{
				if( agoFruit[i, j] != null && agoFruit[i, j].animation.isPlaying && !agoFruit[i, j].animation.IsPlaying(AnimationController.getAnimationName(AnimationController._MOVE)))
				{	
					return false;   
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Looks only for the drop-down and drop-up animations.
	/// </summary>
	public bool noBalloonFalling()
	{		
		for( int i = 0; i < _TOTAL_ROWS; i++)
		{
			for( int j = 0; j < _TOTAL_COLS; j++)
			{
				if( agoFruit[i, j] != null)
				{
					if( agoFruit[i, j].animation.IsPlaying(AnimationController.getAnimationName(AnimationController._DROP_DOWN)) || agoFruit[i, j].animation.IsPlaying( AnimationController.getAnimationName(AnimationController._DROP_UP)))
					{
						return false;					
					}
				}
			}
		}
				
		return true;
	}

	/// <summary>
	/// Returns the first fruit in the last column, scanning from row 0, or null if that column is
	/// empty.
	/// </summary>
	private GameObject getLastBalloon()
	{
		for( int i = 0; i < _TOTAL_ROWS; i++)
		{
			if( agoFruit[i, _TOTAL_COLS - 1] != null)
			{
				return agoFruit[i, _TOTAL_COLS - 1];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Each edge getter uses a fixed corner cell and falls back to blankSpace when gameWorld has no
	/// object there.
	/// </summary>
	public Vector3 getTopPosition()
	{
		return (gameWorld[0, _TOTAL_COLS - 1] != null) ? gameWorld[0, _TOTAL_COLS - 1].transform.position : blankSpace[0, _TOTAL_COLS - 1].transform.position;
	}
	
	public Vector3 getBottomPosition()
	{
		return (gameWorld[0, 0] != null) ? gameWorld[0, 0].transform.position : blankSpace[0, 0].transform.position;
	}
	
	public Vector3 getLeftPosition()
	{
		return (gameWorld[_TOTAL_ROWS - 1, 0] != null) ? gameWorld[_TOTAL_ROWS - 1, 0].transform.position : blankSpace[_TOTAL_ROWS - 1, 0].transform.position;
	}
	
	public Vector3 getRightPosition()
	{
		return (gameWorld[0, 0] != null) ? gameWorld[0, 0].transform.position : blankSpace[0, 0].transform.position;
	}
	
	/// <summary>
	/// Returns null if either array is empty at the cell. Indices must be in range, or the array
	/// access throws.
	/// </summary>
	public FruitAttribs getBalloonComponent( int y, int x)
	{
		if( agoFruit[y, x] != null)
		{
			if( balloonsAttribs[y, x] != null)
			{
				return balloonsAttribs[y, x];
			}
			else
			{
				return null;
			}
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// These return the live arrays, so writes by callers change the board directly.
	/// </summary>
	public GameObject[,] getAllBalloon()
	{
		return agoFruit;
	}

	public FruitAttribs[,] getBalloonAtrribs()
	{
		return balloonsAttribs;
	}
	
	public GameObject[,] getGameWorld()
	{
		return gameWorld;
	}
	
	public xExplosionAir[,] getExplosionScripts()
	{
		return _xExplosionAir;
	}
	
	public int getColorCount()
	{
		return _iColor; 
	}

	public int getTotalRows()
	{
		return _TOTAL_ROWS;
	}

	public int getTotalCols()
	{
		return _TOTAL_COLS;
	}
	
	/// <summary>
	/// Keeps both arrays in step. A null balloon is ignored, so this cannot clear a cell.
	/// </summary>
	public void modifyBalloon( int _y, int _x, GameObject _balloon)
	{
		if( _balloon == null)
		{
			return;
		}
		agoFruit[_y, _x] = _balloon;
		balloonsAttribs[_y, _x] = agoFruit[_y, _x].GetComponent<FruitAttribs>();	
	}
		
	public bool getWrapMode()
	{
		return _bWrapMode;
	}
	
	public bool enablePropeller()
	{
		return _bAddProppeler;
	}
	
	public int _POSITION_UNATTAINABLE
	{
		get { return 1; }
	}
	
	public void setCheckCombo( bool combo)
	{
		_bComboCheckNeeded = combo;
	}

	public void setAddTimeBalloon( bool add)
	{
		this._bAddTimeBalloon = add;
	}
	
	public bool getAddTimeBalloon()
	{
		return this._bAddTimeBalloon;
	}
	
	public bool _DisableProtection
	{
		get { return _disableProtection; }
		set { _disableProtection = value; }
	}

	public bool isTutorialShow()
	{
		return isTutorial;
	}
	
	/// <summary>
	/// Acts only when the orientation differs from the last one stored. It finds the world position
	/// of the middle column and row; an odd count uses count/2 + 0.5, so 7 columns gives 3.5. The
	/// offset from the screen centre is divided by 400 and rounded to two decimals. For example, a
	/// width of 800 and a centre X of 300 gives (400 − 300) / 400 = 0.25.
	/// </summary>
	public void autoCorectionGameBoard()
	{
		float  _fPosX = 0;
		float _fPosY = 0;
		
		if( _defaultOrientation != Input.deviceOrientation)
		{
			if( _TOTAL_COLS % 2 == 0)
			{
				_fPosX = getWorldColPosXFloat( _TOTAL_COLS / 2);
			}
			else
			{
				_fPosX = getWorldColPosXFloat( _TOTAL_COLS / 2 + 0.5f);
			}
			
			if( _TOTAL_ROWS % 2 == 0)
			{
				_fPosY = getWorldRowPosYFloat( _TOTAL_ROWS / 2);
			}
			else
			{
				_fPosY = getWorldRowPosYFloat( _TOTAL_ROWS / 2 + 0.5f);
			}
			
			_fPosX = Mathf.Round(((Screen.width / 2) - _fPosX) / 400 * 100) / 100;
			_fPosY = Mathf.Round(((Screen.height / 2) - _fPosY)/ 400 * 100) / 100;
			
			shiftGameBoard( _fPosX, _fPosY);
			
			// Stored after the shift, so shiftGameBoard still sees the orientation as changed and
			// takes its subtracting branch.
			_defaultOrientation = Input.deviceOrientation;
		}
	}

	/// <summary>
	/// Sets the board's absolute x,y, keeping z, and stores the negated shift. The tutorial
	/// indicator moves only while it is visible (scale x &gt; 0) and the tutorial is in state 0
	/// without booster or in state 1. Non-zero offsets are subtracted when the orientation changed
	/// and added otherwise. Zero offsets apply the previous call's stored shift instead, using the
	/// same orientation test.
	/// </summary>
	public void shiftGameBoard( float _fPosX, float _fPosY)
	{		
		if(_tutorialInd != null)
		{
			if( ( _iActualTurorialState == 0 && !_btutorialBooster)
				|| ( _iActualTurorialState == 1 && !_btutorialBooster)
				|| ( _iActualTurorialState == 1 && _btutorialBooster)
				)
			{
				if(_tutorialInd.transform.localScale.x > 0)
				{
					if( _fPosX != 0 || _fPosY != 0)
					{
						if( _defaultOrientation != Input.deviceOrientation)
						{
							_tutorialInd.transform.position = new Vector3( _tutorialInd.transform.position.x - _fPosX, _tutorialInd.transform.position.y - _fPosY, _tutorialInd.transform.position.z);
						}
						else
						{
							_tutorialInd.transform.position = new Vector3( _tutorialInd.transform.position.x + _fPosX, _tutorialInd.transform.position.y + _fPosY, _tutorialInd.transform.position.z);
						}
					}
						else
					{
						if(_defaultOrientation != Input.deviceOrientation)
						{
							_tutorialInd.transform.position = new Vector3( _tutorialInd.transform.position.x + _fShiftX * (-1), _tutorialInd.transform.position.y + _fShiftY * (-1), _tutorialInd.transform.position.z);
						}
						else
						{
							_tutorialInd.transform.position = new Vector3( _tutorialInd.transform.position.x - _fShiftX * (-1), _tutorialInd.transform.position.y - _fShiftY * (-1), _tutorialInd.transform.position.z);
						}
					}
				}
			}
		}

		// Written after the indicator moves, so the zero-offset branch always uses the previous
		// call's shift.
		_fShiftX = _fPosX * (-1);
		_fShiftY = _fPosY * (-1);
		
		_boardGame.transform.position = new Vector3 ( _fPosX, _fPosY, _boardGame.transform.position.z);
	}
}
