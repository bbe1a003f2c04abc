/*
 * Runs the match-three board each frame. It converts grid rows and columns to world positions,
 * turns mouse or touch input into balloon selection and sliding, and swaps balloons with animated
 * moves. The grid is held in two parallel arrays: agoFruit holds the game objects and
 * balloonsAttribs holds each cell's attributes, and swapBalloons keeps the two aligned. Update
 * dispatches on _iActualState. In state 0 it chains UpdateStartGame, updateTutorial and
 * UpdateGamePlay, and each one returns false to end the frame's work, so later steps run only once
 * earlier ones report the board has settled. Movement, explosions, combos and micro-pauses are
 * polled again and again so that no step proceeds while balloons are still moving.
 */
using UnityEngine;
using System;
using System.Collections;
using omniata_plugin;
using Random = UnityEngine.Random;
#region vkontakte
using com.facebook.unity.sdk.VK;
using com.facebook.unity.sdk.VK.ApiResponseParams;
#endregion

/// <summary>
/// BoardScript.
/// </summary>
public partial class BoardScript : MonoBehaviour
{
	#region function
	/// <summary>
	/// Reduces to boardX + (iCol - _TOTAL_COLS/2) * WORLD_BLOCK_SIZE_X, using integer division,
	/// plus WORLD_BLOCK_SIZE_X/3 + 10 when the column count is even. For 7 columns, column 3 lands
	/// exactly on the board's x. For 8 columns, column 4 lands at boardX + W/3 + 10. _bOffset adds
	/// the _fShiftX shift.
	/// </summary>
	public float getWorldColPosXTutorial( int iCol, bool _bOffset = true )
	{
		if ( _TOTAL_COLS % 2 == 0 )
		{
			if ( _bOffset )
				return _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X / 3.0f + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X + 10.0f ) + _fShiftX;
			else
				return ( _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X / 3.0f + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X + 10.0f ) );
		}
		else
		{
			if ( _bOffset )
				return _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X ) + _fShiftX;
			else
				return _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X );
		}
	}

	/// <summary>
	/// Both branches reduce to boardY + (_TOTAL_ROWS/2 - iRow) * WORLD_BLOCK_SIZE_Y, so row index
	/// grows downward. For 9 rows, row 4 sits on the board's y and row 0 is 4 blocks above it.
	/// _bOffset adds _fShiftY.
	/// </summary>
	public float getWorldRowPosYTutorial( int iRow, bool _bOffset = true )
	{
		if ( _TOTAL_ROWS % 2 == 0 )
		{
			if ( _bOffset )
				return _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) + BoardScript.WORLD_BLOCK_SIZE_Y ) + _fShiftY;
			else
				return _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) + BoardScript.WORLD_BLOCK_SIZE_Y );
		}
		else
		{
			if ( _bOffset )
				return _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) ) + _fShiftY;
			else
				return _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) );
		}
	}

	/// <summary>
	/// Uses the same column formula as the unshifted tutorial variant, but multiplies the whole
	/// sum, board position included, by 0.9. The result is therefore scaled toward the world
	/// origin, not toward the board.
	/// </summary>
	public float getWorldColPosXBalloon( int iCol )
	{
		if ( _TOTAL_COLS % 2 == 0 )
			return ( _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X / 3.0f + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X + 10.0f ) ) * 0.9f;
		else
			return ( _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X ) ) * 0.9f;
	}

	/// <summary>
	/// Uses the unshifted row formula scaled by 0.9 around the world origin, in the same way as
	/// getWorldColPosXBalloon.
	/// </summary>
	public float getWorldRowPosYBalloon( int iRow )
	{
		if ( _TOTAL_ROWS % 2 == 0 )
			return ( _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) + BoardScript.WORLD_BLOCK_SIZE_Y ) ) * 0.9f;
		else
			return ( _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) ) ) * 0.9f;
	}

	/// <summary>
	/// Takes a fractional column, so a position between two cells can be computed. It always adds
	/// _fShiftX.
	/// </summary>
	public float getWorldColPosXFloat( float iCol )
	{
		if ( _TOTAL_COLS % 2 == 0 )
			return _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X / 3.0f + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X + 10.0f ) + _fShiftX;
		else
			return _boardGame.transform.position.x + ( iCol * BoardScript.WORLD_BLOCK_SIZE_X + BoardScript.WORLD_BLOCK_SIZE_X - ( _TOTAL_COLS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_X - BoardScript.WORLD_BLOCK_SIZE_X ) + _fShiftX;
	}

	/// <summary>
	/// Fractional-row version of the row formula. It always adds _fShiftY.
	/// </summary>
	public float getWorldRowPosYFloat( float iRow )
	{
		if ( _TOTAL_ROWS % 2 == 0 )
			return _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) + BoardScript.WORLD_BLOCK_SIZE_Y ) + _fShiftY;
		else
			return _boardGame.transform.position.y + ( ( _TOTAL_ROWS / 2 ) * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y - ( iRow * BoardScript.WORLD_BLOCK_SIZE_Y + BoardScript.WORLD_BLOCK_SIZE_Y ) ) + _fShiftY;
	}

	/// <summary>
	/// On the first frame of a press, the balloon under the pointer is selected and the combo state
	/// is reset. On later held frames the pointer position goes to handleSelectedFruitSlide.
	/// Releasing clears _bSelectorPressed, so the next press selects again.
	/// </summary>
	private void HandleMouse()
	{
		if ( Input.GetButton( "Fire1" ) )
		{
			// The hint countdown is restarted on every held frame, so no auto hint appears while
			// the player is interacting.
			hintTime = 3f;
			if ( _bSelectorPressed == false )
			{
				resetAutoHint();
				_bSelectorPressed = true;
				selectBalloonAtPos( Input.mousePosition );
				resetInput();
			}
			else
			{
				testPossibleMove.Clear();
				resetAutoHint();
				hintTime = 3f;
				handleSelectedFruitSlide( Input.mousePosition );
			}
		}
		else
		{
			_bSelectorPressed = false;
		}
	}

	/// <summary>
	/// Only the first touch is read. Like HandleMouse, it selects on the first frame and slides on
	/// later ones.
	/// </summary>
	private void HandleTouches()
	{
		if ( Input.touchCount > 0 )
		{
			hintTime = 3f;
			Touch touch = Input.GetTouch( 0 );
			if ( _bSelectorPressed == false )
			{
				alTestGroup.Clear();
				resetAutoHint();
				_bSelectorPressed = true;
				selectBalloonAtPos( touch.position );
				resetInput();
			}
			else
			{
				resetAutoHint();
				handleSelectedFruitSlide( touch.position );
				// Clears the input axes after each slide step so stale axis values do not carry
				// into the next frame.
				Input.ResetInputAxes();
				hintTime = 3f;
			}
		}
		else
		{
			_bSelectorPressed = false;
		}
	}

	/// <summary>
	/// Called right after a new selection: the combo multiplier goes back to 1 and the
	/// praise-message flags are cleared, so each new move starts its own combo chain.
	/// </summary>
	private void resetInput()
	{
		hintTime = 3f;
		_iShowMessageID = 0;
		_iMultiplicatorCombo = 1;
		_bAwesomeShow = false;
		_bGreatShow = false;
		_bPerfectShow = false;
		downAnim = true;
	}

	/// <summary>
	/// Returns without doing anything if either cell holds bonus 9, has _extra set to 1, or holds
	/// the paper bonus, so those balloons cannot be swapped.
	/// </summary>
	public void swapBalloons( int iRow1, int iCol1, int iRow2, int iCol2,int _speed)
	{
		if ( balloonsAttribs[iRow1, iCol1]._bonus == 9 )
			return;
		if ( balloonsAttribs[iRow2, iCol2]._bonus == 9 )
			return;
		if ( balloonsAttribs[iRow1, iCol1]._extra == 1 )
			return;

		if ( balloonsAttribs[iRow2, iCol2]._extra == 1 )
			return;
		if ( balloonsAttribs[iRow1, iCol1]._bonus == KeyParameters._K_BONUS_PAPER )
			return;
		if ( balloonsAttribs[iRow2, iCol2]._bonus == KeyParameters._K_BONUS_PAPER )
			return;
		bool bFlag = false;
		if ( iRow2 < 0 )
			return;
		if ( iRow2 >= _TOTAL_ROWS )
			return;
		if ( iCol2 < 0 )
			return;
		if ( iCol2 >= _TOTAL_COLS )
			return;
		
		// Records the swap as [row1, row2, col1, col2]. SwapBack reads it in that order to undo
		// the move.
		backSwap[0] = iRow1;
		backSwap[1] = iRow2;
		backSwap[2] = iCol1;
		backSwap[3] = iCol2;
		if ( agoFruit[iRow1, iCol1] != null )
		{
			// Only balloons scaled above 0.5 are animated. A balloon that has shrunk, for example
			// while being destroyed, is left in place.
			if ( agoFruit[iRow1, iCol1].transform.localScale.x > 0.5f )
			{
				// Cancels a move already in progress, so the new one starts from the balloon's
				// current local position rather than a stale start point.
				if ( balloonsAttribs[iRow1, iCol1]._MoveableComponent )
					 balloonsAttribs[iRow1, iCol1]._MoveScript.resetMove();

				BalloonsUpdateMove moveScript = balloonsAttribs[iRow1, iCol1]._MoveScript;
				moveScript._enable = false;
				moveScript.startPos = agoFruit[iRow1, iCol1].transform.localPosition;
				moveScript.endPos = new Vector3( getWorldColPosX( iCol2 ), getWorldRowPosY( iRow2 ), KeyParameters._K_BALLOON_Z_POSITION );
				balloonsAttribs[iRow1, iCol1]._MoveableComponent = true;
				moveScript._ActualBalloonAttribs = balloonsAttribs[iRow1, iCol1];
				
				// A positive _speed forces speed 1250. A _speed of 0, as passed by SwapBack, keeps
				// whatever speed the move script already had.
				if (_speed > 0){
					moveScript.speed = 1250f;
				}
				moveScript.startMove();
				moveScript._enable = true;
				bFlag = true;
			}
		}
		if ( agoFruit[iRow2, iCol2] != null )
		{
			if ( agoFruit[iRow2, iCol2].transform.localScale.x > 0.5f )
			{
				if (balloonsAttribs[iRow2, iCol2]._MoveableComponent)
					balloonsAttribs[iRow2, iCol2]._MoveScript.resetMove();

				BalloonsUpdateMove moveScript = balloonsAttribs[iRow2, iCol2]._MoveScript;
				moveScript._enable = false;
				moveScript.startPos = agoFruit[iRow2, iCol2].transform.localPosition;
				moveScript.endPos = new Vector3( getWorldColPosX( iCol1 ), getWorldRowPosY( iRow1 ), KeyParameters._K_BALLOON_Z_POSITION );
				balloonsAttribs[iRow2, iCol2]._MoveableComponent = true;
				moveScript._ActualBalloonAttribs = balloonsAttribs[iRow2, iCol2];
				if (_speed > 0){
					moveScript.speed = 1250f;
				}
				moveScript._enable = true;
				moveScript.startMove();
				bFlag = true;
			}
		}
		// The game objects trade cells only if at least one of them was animated. Without this,
		// the grid and the visuals would disagree.
		if ( bFlag == true )
		{
			GameObject go = agoFruit[iRow1, iCol1];
			agoFruit[iRow1, iCol1] = agoFruit[iRow2, iCol2];
			agoFruit[iRow2, iCol2] = go;
			bFlag = false;
		}
		// Each attribute object follows its game object and is given its new row and column, but
		// only when the target cell now holds an object.
		FruitAttribs attribs1 = balloonsAttribs[iRow1, iCol1];
		FruitAttribs attribs2 = balloonsAttribs[iRow2, iCol2];
		FruitAttribs attribs3 = null;
		if ( agoFruit[iRow1, iCol1] != null )
		{
			attribs3 = attribs2;
			attribs3._col = iCol1;
			attribs3._row = iRow1;
			balloonsAttribs[iRow1, iCol1] = null;
			balloonsAttribs[iRow1, iCol1] = attribs3;
		}
		FruitAttribs attribs4 = null;
		if ( agoFruit[iRow2, iCol2] != null )
		{
			attribs4 = attribs1;
			attribs4._col = iCol2;
			attribs4._row = iRow2;
			balloonsAttribs[iRow2, iCol2] = null;
			balloonsAttribs[iRow2, iCol2] = attribs4;
			// goSwapedFruit remembers the object that ended up in the second cell.
			goSwapedFruit = agoFruit[iRow2, iCol2];
		}
		// The board layout has changed, so cached hint and possible-move lists are dropped.
		hintBallons.Clear();
		testPossibleMove.Clear();
	}

	/// <summary>
	/// Undoes the swap recorded in backSwap, passing speed 0 so the default move speed is used. It
	/// returns true only when a reverse swap was actually started. Every path clears swapBack, so a
	/// request is handled once. When this returns false, UpdateSwapBack ends the frame.
	/// </summary>
	public bool SwapBack()
	{
		resetSelectedFruit();
		if ( backSwap[0] == backSwap[1] && backSwap[2] == backSwap[3] )
		{
			swapBack = false;
			downAnim = true;
			return false;//balloon 1 and 2 are the same and have not to be swapped
		}
		if ( agoFruit[backSwap[0], backSwap[2]] != null && agoFruit[backSwap[1], backSwap[3]] != null )
		{
			// The reverse swap runs only if neither balloon is still moving. Otherwise the request
			// is dropped.
			if ( ( !balloonsAttribs[backSwap[0], backSwap[2]]._MoveableComponent && !balloonsAttribs[backSwap[1], backSwap[3]]._MoveableComponent ) )
			{
				swapBalloons( backSwap[1], backSwap[3], backSwap[0], backSwap[2], 0);
				swapBack = false;
				downAnim = true;
				_audioEffectsManager._playSwapSound( _audioEffectsManager._SFX_SWAP_BACK );
				return true;
			}
			else
			{
				swapBack = false;
				downAnim = true;
			}
		}
		swapBack = false;
		hintBallons.Clear();
		testPossibleMove.Clear();
		return false;
	}


	/// <summary>
	/// Walks left from (iRow, iCol) without counting the start cell. Each neighbour with the same
	/// _type is added and counted until the board edge, an empty cell, a balloon scaled below 0.5,
	/// or a null attribute stops the walk. Example: with types A A A in columns 0 to 2 and a start
	/// at column 2, columns 1 and 0 are added and 2 is returned.
	/// </summary>
	int markFruitsOnLeft( ArrayList alMarkedFruits, int iRow, int iCol, int iType )
	{
		if ( iCol == 0 )
			return 0;
		
		if( agoFruit[iRow, iCol-1 ] == null )
			return 0;
		
		if( agoFruit[iRow, iCol-1 ].transform.localScale.x < 0.5f )
			return 0;
		
		GameObject goSquare = agoFruit[iRow, iCol-1];
		
		if( goSquare == null )
			return 0;
		
		FruitAttribs attribs = balloonsAttribs[iRow, iCol-1];
		
		if( attribs == null )
			return 0;
		
		if ( iType != attribs._type )
			return 0;
		
		alMarkedFruits.Add( agoFruit[iRow, iCol-1] );
		return ( 1 + markFruitsOnLeft( alMarkedFruits, iRow, iCol-1, iType ) );
	}

	/// <summary>
	/// Mirror of markFruitsOnLeft moving right. It stops at the last column.
	/// </summary>
	int markFruitsOnRight( ArrayList alMarkedFruits, int iRow, int iCol, int iType )
	{
		if ( iCol == _TOTAL_COLS - 1 )
			return 0;
		if( agoFruit[iRow, iCol+1 ] == null )
			return 0;
		
		if( agoFruit[iRow, iCol+1 ].transform.localScale.x < 0.5f )
			return 0;
		
		GameObject goSquare = agoFruit[iRow, iCol+1];
		
		if( goSquare == null )
			return 0;
		
		FruitAttribs attribs = balloonsAttribs[iRow, iCol+1];
		
		if( attribs == null )
			return 0;
		
		if ( iType != attribs._type )
			return 0;
		
		alMarkedFruits.Add( agoFruit[iRow, iCol+1] );
		return ( 1 + markFruitsOnRight( alMarkedFruits, iRow, iCol+1, iType ) );
	}

	/// <summary>
	/// Vertical counterpart, moving up toward row 0.
	/// </summary>
	int markFruitsOnTop( ArrayList alMarkedFruits, int iRow, int iCol, int iType )
	{
		if ( iRow == 0 )
			return 0;
		
		if( agoFruit[iRow-1, iCol ] == null )
			return 0;
		
		if( agoFruit[iRow-1, iCol ].transform.localScale.x < 0.5f )
			return 0;
		
		GameObject goSquare = agoFruit[iRow-1, iCol];
		
		if( goSquare == null )
			return 0;
		
		FruitAttribs attribs = balloonsAttribs[iRow-1, iCol];
		
		if( attribs == null )
			return 0;
		
		if ( iType != attribs._type )
			return 0;
		
		alMarkedFruits.Add( agoFruit[iRow-1, iCol] );
		return ( 1 + markFruitsOnTop( alMarkedFruits, iRow-1, iCol, iType ) );;
	}

	/// <summary>
	/// Vertical counterpart, moving down. It stops at the last row.
	/// </summary>
	int markFruitsOnBottom( ArrayList alMarkedFruits, int iRow, int iCol, int iType )
	{
		if ( iRow == _TOTAL_ROWS - 1 )
			return 0;		

		if( agoFruit[iRow+1, iCol ] == null )
			return 0;
		
		if( agoFruit[iRow+1, iCol ].transform.localScale.x < 0.5f )
			return 0;
		
		GameObject goSquare = agoFruit[iRow+1, iCol];
		
		if( goSquare == null )
			return 0;
		
		FruitAttribs attribs = balloonsAttribs[iRow+1, iCol];
		
		if( attribs == null )
			return 0;
		
		if ( iType != attribs._type )
			return 0;
		
		alMarkedFruits.Add( agoFruit[iRow+1, iCol] );
		return ( 1 + markFruitsOnBottom( alMarkedFruits, iRow+1, iCol, iType ) );
	}

	public int _DestroyedBalloons
	{
		set
		{
			_destroyedBalloons = value;
		}
		get
		{
			return _destroyedBalloons;
		}
	}

	/// <summary>
	/// True when _destroyedBalloons plus _ActualUnattainablePositions is negative, whatever
	/// _bWrapMode is. Callers treat true as a request for a combo check and end the frame.
	/// </summary>
	public bool destroyedBalloonCount()
	{
		if ( _bWrapMode )
			return _destroyedBalloons + _WorldMappingScript._ActualUnattainablePositions < 0;
		else
			return _destroyedBalloons + _WorldMappingScript._ActualUnattainablePositions < 0;
	}

	/// <summary>
	/// Clears possible moves even for a null balloon. For a real balloon it stores the explosion
	/// position before resetting the attributes, so later effects can read where it happened.
	/// </summary>
	public void resetBalloonInMatrix( GameObject _balloon, FruitAttribs _balloonsAttribs, bool _incBalloonConut = true )
	{
		
		testPossibleMove.Clear();
		if( _balloon == null )
			return;
		
		_lastExplosionPosition = _balloon.transform.position;
		_balloon.animation.Stop();
		_balloonsAttribs.reset( true, _incBalloonConut );
	}

	
	private void resetBlackScreen()
	{
		for ( int i = 0; i < blackTilesList.Count; i++ )
		{
			Destroy( blackTilesList[i] as GameObject );
		}
	}


	private void resetSelectedFruit()
	{
		goSelectedFruit		= null;
	}

	/// <summary>
	/// Finds the spectrum flame object by its scene name. True means the effect is still alive.
	/// </summary>
	private bool chceckSpectrum()
	{
		GameObject obj = GameObject.Find( "_balloonSpectrumFlame#(Clone)" );
		if ( obj != null )
			return true;
		else
			return false;
	}

	/// <summary>
	/// Countdown timer. It returns false and subtracts deltaTime while _fSpectrumTime is at or
	/// above 0. Once the value goes negative, it resets to 0.1 and returns true, so it fires
	/// roughly every 0.1 s plus a frame.
	/// </summary>
	private bool spectrumTimer()
	{
		if ( _fSpectrumTime >= 0 )
		{
			_fSpectrumTime -= Time.deltaTime;
			return false;
		}
		else
		{
			_fSpectrumTime = 0.1f;
			return true;
		}
	}
	#endregion

	private void screenShot()
	{
	}

	/// <summary>
	/// Each state method returns false while something is still animating, which ends the frame
	/// before the state advances.
	/// </summary>
	private void Update()
	{
		if(play){
			mexicanWave();
		}
		autoCorrectTutorialIndicator();
		switch ( _iActualState )
		{
			case 0: //game stated
				if ( !UpdateStartGame() )
					return;
				if ( !updateTutorial() )
					return;
				if ( _btutorialBooster )
					updateTutorialBooster();
				if ( !UpdateGamePlay() )
					return;
				showShuffle();
				
				break;
			
			case STATE_HAPPY_MOMENTS: //Happy Moment
				if ( updateBalloonsMovements() )
					return;
				if ( !UpdateHappyMoment() )
					return;
				
				// After a happy moment with no new random bomb pending, the method waits until
				// levelDoneDelay exceeds 5. It counts one per frame on which the happy-moment
				// checks pass, then collects statistics and moves to state 3.
				if ( _iNewRandomBomb == 0 )
				{
					if ( levelDoneDelay > 5 )
					{
						GameStat.getGameStatistics();
						_iActualState = 3;
					}
					levelDoneDelay++;
				}
				break;

			case STATE_USE_BONUS: //pause
				if ( updateBalloonsMovements() )
					return;
				if ( _btutorialBooster )
					updateTutorialBooster();
				UpdateControls();
				break;

			case 3: //level done
				levelDoneDelay = 0;
				if ( updateBalloonsMovements() )
					return;
				if ( !updateLeveldone() )
					return;
				// The win screen waits until the mexican wave has finished and the last balloon's
				// animation has stopped.
				if ( !UpdateMexicanWave() || getLastBalloon().animation.isPlaying == true )
					return;
				_controllerGame.EnableUIInput();
				// State -1 has no case, so Update stops driving the board after the win or
				// last-chance screen is shown.
				_iActualState = -1;
				
				_controllerGame.ShowLevelWin();
				break;

			case 4: //game over
				levelDoneDelay = 0;
				_controllerGame.EnableUIInput();
				_iActualState = -1;
				_controllerGame.ShowLevelLastChance( false );
				pGameData = GameData.getSingleton(); 
				break;
		}
	}

	/// <summary>
	/// Returns false while _disableQuad exists, while paused, or until the board intro is done.
	/// Only the regular tutorial disables UI input; the booster tutorial does not.
	/// </summary>
	private bool UpdateStartGame()
	{
		if ( _disableQuad != null )
			return false;
		if ( _bPaused )
			return false;
		if ( !UpdateShowBoard() )
			return false;
		if ( _bTutorial || _btutorialBooster )
		{
			if ( _bTutorial )
				_controllerGame.DisableUIInput();
			UpdateShowTutorial();
		}
		return true;
	}

	/// <summary>
	/// The first call activates the board and starts a 0.5 s scale-up from zero to BoardScale, then
	/// returns false. Later calls wait while the board's animation plays.
	/// </summary>
	private bool UpdateShowBoard()
	{
		if ( showBoard == true )
		{
			_boardGame.SetActive( true );
			_controllerGame.UpdateSceneOrientation( true );
			_controllerGame.UpdateSceneOrientation( true );
			Util.StartScaleTween( _boardGame.gameObject, new Vector3( 0, 0, 1 ), BoardScale, 0.5f, 0, iTween.EaseType.easeOutBack );
			showBoard = false;
			return false;
		}
		if ( _boardGame.animation.isPlaying )
			return false;

		return true;
	}

	/// <summary>
	/// Moving _iTutorialShow from 0 to 1 shows the first tutorial step once. updateTutorial and
	/// updateTutorialBooster later move it from 1 to 2 for the second step.
	/// </summary>
	private void UpdateShowTutorial()
	{
		if ( _bTutorial == true && _iTutorialShow == 0 )
		{
			isTutorial = true;
			showTutorial();
			_iTutorialShow = 1;
		}

		if ( _btutorialBooster == true && _iTutorialShow == 0 )
		{
			isTutorial = true;
			showTutorialBooster();
			_iTutorialShow = 1;
		}

	}

	private bool UpdateGamePlay()
	{
		if ( !UpdateSpectrum() )
			return false;
		
		// In game mode 2, lantern creation and the downfall animation each hold the frame while
		// they run.
		if ( _iGameMode == 2 && updateCreateLantern() )
			return false;
		
		if ( _iGameMode == 2 && updateDownfallAnim() )
			return false;
		
		UpdateHint();
		UpdateMessages();
		if ( !UpdateSwapBack() )
			return false;

		// Micro-pause branch, entered after a group was destroyed. It waits for movement and
		// explosions to end, runs the pending swap through grouping again, then clears the flag
		// and ends this frame.
		if ( _bMicroPauseCheck )
		{
			if ( updateBalloonsMovements() )
				return false;
			if ( updateBalloonExplosion() )
				return false;
			if ( !UpdateGameField() )
				return false;
			_bMicroPauseCheck = false;
			return false;
		}

		if ( !UpdateGameField() )
			return false;
		if ( updateBalloonsMovements() )
			return false;
		if ( updateBalloonExplosion() )
			return false;
		
			// _DisableProtection stays true only while destroyGroupedBalloons runs.
			_DisableProtection = true;
		// If anything was destroyed, the next frame goes through the micro-pause branch above.
		if ( destroyGroupedBalloons( alFruitsToDestroy ) )
		{
			_bMicroPauseCheck = true;
			return false;
		}
		enableMoves = true;
		
			_DisableProtection = false;
			
		// Once balloons have stopped: a running explosion unpauses _WorldMappingScript, a negative
		// destroyed count asks for a combo check, and otherwise the combo pass runs before
		// _WorldMappingScript is paused again.
		if ( !updateBalloonsMovements() )
		{
			if ( updateBalloonExplosion() )
			{
				_WorldMappingScript._Pause = false;
				return false;
			}
			if ( destroyedBalloonCount() )
			{
				_bComboCheckNeeded = true;
				return false;
			}
			if ( !UpdateCombo() )
				return false;
			_WorldMappingScript._Pause = true;
		}

		if ( _bMicroPauseCheck && !UpdateGameMicropause() )
			return false;

		if ( _bShakeNeeded )
		{
			shakeFruits();
			return false;
		}
		
		if ( updateBalloonsMovements() )
			return false;
		if ( updateBalloonExplosion() )
			return false;
		UpdateSpecialBalloons();
		UpdateControls();
		UpdateGameModeObjects();

		// Game mode 5 settles movement, explosions and the destroyed count again before the final
		// combo pass.
		if ( _iGameMode == 5 )
		{
			if ( updateBalloonsMovements() )
				return false;
			if ( updateBalloonExplosion() )
				return false;
			if ( destroyedBalloonCount() )
			{
				_bComboCheckNeeded = true;
				return false;
			}
		}

		if ( !updateBalloonsMovements() && !updateBalloonExplosion() && !updateBalloonsMovements() )
		{
			if ( updateBalloonExplosion() )
			{
				_WorldMappingScript._Pause = false;
				return false;
			}
			if ( destroyedBalloonCount() )
			{
				_bComboCheckNeeded = true;
				return false;
			}
			if ( !UpdateCombo() )
				return false;
			_WorldMappingScript._Pause = true;
		}
		assessmentState(_iGameMode);
		// The paper flag is cleared whatever addPaper returns, so each request gets a single
		// attempt.
		if ( _bAddNewPaperIsAvailable && !updateBalloonsMovements() )
		{
			
			if ( addPaper(0))
				_bAddNewPaperIsAvailable = false;
			else
			{
				_bAddNewPaperIsAvailable = false;

			}
		}

		return true;
	}
	
	void disableAutoHint(){
		resetAutoHint();
		hintTime = 3f;
	}

	/// <summary>
	/// Follows the same settle-then-combo pattern as UpdateGamePlay. It returns true only once the
	/// happy moment is closed, nothing is moving and autoplay is off. While _autoPlay is set, it
	/// returns false after calling autoplay(), whatever autoplay() returns.
	/// </summary>
	private bool UpdateHappyMoment()
	{
		if ( !UpdateSpectrum() )
			return false;
		if ( !updateBalloonsMovements() )
		{
			if ( !updateBalloonsMovements() )
			{
				if ( updateBalloonExplosion() )
				{
					_WorldMappingScript._Pause = false;
					return false;
				}
				if ( destroyedBalloonCount() )
				{
					_bComboCheckNeeded = true;
					return false;
				}
				if ( !UpdateCombo() )
					return false;
				_WorldMappingScript._Pause = true;
			}
			if ( !UpdateCombo() )
				return false;
		}
		else
			return false;

		
		if ( !ShowHappyMomemt() )
			return false;
		if ( !UpdateSpectrum() )
			return false;

		
		if ( !_bMicroPauseCheck )
		{
			if ( updateBalloonsMovements() )
				return false;
			UpdateGameField();
		}

		if ( !updateBalloonsMovements() && !UpdateCombo() )
			return false;

		if ( destroyGroupedBalloons( alFruitsToDestroy ) )
		{
			_bMicroPauseCheck = true;
			return false;
		}
		enableMoves = true;
		if ( _bMicroPauseCheck && !UpdateGameMicropause() )
			return false;
		
		
		if ( _bShakeNeeded )
		{
			shakeFruits();
			return false;
		}
		
		if ( updateBalloonsMovements() )
			return false;
		if ( _bHappyMomentClose != true )
			return false;
		if(_autoPlay)
		{
			if(autoplay())
			{
				return false;
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Finishes the level's leftover chain reactions. It returns true only after grouping,
	/// destruction, the micro-pause, movement and shaking have all finished.
	/// </summary>
	private bool updateLeveldone()
	{
		if ( !UpdateSpectrum() )
			return false;

		if ( !_bMicroPauseCheck )
		{
			if ( updateBalloonsMovements() )
				return false;
			UpdateGameField();
		}

		if ( !updateBalloonsMovements() )
		{
			if ( !UpdateCombo() )
				return false;
			if ( updateBalloonsMovements() )
				return false;
		}

		if ( destroyGroupedBalloons( alFruitsToDestroy ) )
		{
			_bMicroPauseCheck = true;
			return false;
		}
		enableMoves = true;

		if ( updateBalloonsMovements() )
			return false;
		
		if ( _bMicroPauseCheck && !UpdateGameMicropause() )
			return false;
		
		if ( updateBalloonsMovements() )
			return false;
		
		if ( _bShakeNeeded )
		{
			shakeFruits();
			return false;
		}
		return true;
	}

	/// <summary>
	/// On the first move the tutorial hides if its hand animation has fewer than two steps;
	/// otherwise the second step is shown once, moving _iTutorialShow from 1 to 2. The tutorial
	/// hides after the second move.
	/// </summary>
	private bool updateTutorial()
	{
		if ( _bTutorial && _iMoveCount == 1 )
		{
			_iActualTurorialState = 1;
			if (level.tutorialHandAnimation.Length < 2)
			{
				_iActualTurorialState = 0;
				hideTutorial();
				return false;
			}

			if (_iTutorialShow == 1)
			{
				showTutorial();
				_iTutorialShow = 2;
				return false;
			}
		}
		if ( _bTutorial && _iActualTurorialState == 1 && _iMoveCount == 2 )
		{
			hideTutorial();
		}

		return true;
	}
	
	/// <summary>
	/// Advances the booster tutorial once a bonus is selected and hides it when the tutorial state
	/// reaches 2. Update ignores its return value.
	/// </summary>
	private bool updateTutorialBooster()
	{
		if ( _btutorialBooster && _bonusWasSelected )
		{
			if ( _iActualTurorialState == 0 )
			{
				_iActualTurorialState = 1;
			}
			if (level.tutorialHandAnimation.Length < 2)
			{
				_iActualTurorialState = 0;
				hideTutorial();
				return false;
			}
			if (_iTutorialShow == 1)
			{
				showTutorialBooster();
				_iTutorialShow = 2;
			}
		}
		if ( _btutorialBooster && _iActualTurorialState == 2 )
		{
			hideTutorial();
		}
		return true;
	}
	
	/// <summary>
	/// Returns early when _tutBoosterWasShow equals STATE_HAPPY_MOMENTS. Otherwise, if the booster
	/// tutorial has started, it rewinds every flag and shows the tutorial from the beginning.
	/// </summary>
	public void resetBosterTutorial()
	{
		if ( _tutBoosterWasShow == STATE_HAPPY_MOMENTS )
			return;
		if ( _btutorialBooster && _iActualTurorialState != 0 )
		{
			_tutBoosterWasShow = 0;
			_iActualTurorialState = 0;
			_bonusWasSelected = false;
			_iTutorialShow = 1;
			_btutorialBooster = true;
			showTutorialBooster();
		}
	}

	/// <summary>
	/// While a spectrum effect is active, this returns false. When the effect object disappears,
	/// the bombs in spectrumBombList are destroyed and normal play resumes on the next frame.
	/// </summary>
	private bool UpdateSpectrum()
	{
		if ( _bSpectrumWasStart )
		{
			if ( !chceckSpectrum() )
			{
				destroyGroupedBalloons( spectrumBombList );
				_bSpectrumWasStart = false;
			}
			return false;
		}
	
		return true;
	}

	/// <summary>
	/// Mouse and touch handling are independent, so both run in the same frame when both devices
	/// are present.
	/// </summary>
	private void UpdateControls()
	{
		if ( _disableControls == true )
			return;
		if ( _bMousePresent )
			HandleMouse();
		if ( _bTouchesPresent )
			HandleTouches();
	}

	/// <summary>
	/// Remaining moves are _iMoveC - _iMoveCount. In mode 5 a falling object is requested when the
	/// remaining count is a multiple of addFallObjectEvery, or after the first move if none has
	/// been defined yet. Example: 20 moves with addFallObjectEvery 5 triggers at 15, 10, 5 and 0,
	/// and at 19 if no object was defined.
	/// </summary>
	private void UpdateMoves()
	{
		if ( _iGameMode != 1 )
		{
			pGameData.ActualMoves = _iMoveC - _iMoveCount;
			_controllerGame.UpdateMovesText( _iMoveC - _iMoveCount );
			if ( _iGameMode == 5 )
			{
				
				addFallObjectAfterMoves = _iMoveC - _iMoveCount;

				if ( ( addFallObjectAfterMoves % addFallObjectEvery ) == 0 || ( ( addFallObjectAfterMoves == _iMoveC - 1 ) && !_bFallObjectWasdefine ) )
				{
					if ( !_bAddFallBalloon )
						_bAddFallBalloon = true;
				}
			}
		}
		else
		{
			// In mode 1 a time balloon is requested whenever the counted value is a multiple of 10
			// and none is already pending.
			_iTimeBalloonCheck = _iMoveC - _iMoveCount;
			if ( ( _iTimeBalloonCheck ) % 10 == 0 && !_bAddTimeBalloon )
			{
				 _bAddTimeBalloon = true;
			}
			
		}
		// The expression reduces to _iMoveCount, the number of moves used.
		if ( _iActualState == 0 )
			_controllerGame.UsedMoves = _iMoveC - ( _iMoveC - _iMoveCount );
	}

	private void UpdateGameModeObjects()
	{
		if ( destroyGroupedBalloons( alFruitsToDestroy ) )
			return;
		enableMoves = true;
		if ( updateBalloonsMovements() )
			return;
	}

	private bool UpdateGameField()
	{
		if ( updateBalloonsMovements() )
			return false;
		if ( updateBalloonsMovements() )
			return false;
		// balloon1 and balloon2 hold the [row, col] of the last swapped pair. Once both are in
		// range they are grouped and destroyed, and setting the rows to 99 keeps the same pair
		// from passing the range check on later frames.
		if ( balloon1[0] < _TOTAL_ROWS && balloon1[1] < _TOTAL_COLS && balloon1[0] >= 0 && balloon1[1] >= 0
		&& balloon2[0] < _TOTAL_ROWS && balloon2[1] < _TOTAL_COLS && balloon2[0] >= 0 && balloon2[1] >= 0 )
		{
			groupAndDestroyFruits( balloon1[0], balloon1[1], balloon2[0], balloon2[1] );
			balloon1[0] = 99;
			balloon2[0] = 99;
		}
		return true;
	}

	private bool UpdateSwapBack()
	{
		if ( swapBack && !updateBalloonsMovements() && !SwapBack() )
			return false;
		return true;
	}

	/// <summary>
	/// Returns false until pauseBetweenDestroy finishes. It then restores the 0.25 s pause for next
	/// time and leaves micro-pause mode.
	/// </summary>
	private bool UpdateGameMicropause()
	{
		if ( !pauseBetweenDestroy() )
			return false;
		_fPauseTime = 0.25f;
		_bMicroPauseCheck = false;
		return true;
	}

	/// <summary>
	/// Outside mode 1, no hint is shown when zero moves remain. Hints are also suppressed during
	/// the tutorial and while balloons move.
	/// </summary>
	private void UpdateHint()
	{
		if ( _iGameMode != 1 )
		{
			if ( autoHint() && !_bTutorial && !updateBalloonsMovements() && _iMoveC - _iMoveCount != 0 )
				showHint();
		}
		else
			if ( autoHint() && !_bTutorial && !updateBalloonsMovements() )
				showHint();
	}

	private void UpdateMessages()
	{
		if ( _bMicroPauseCheck )
			ShowMessage();
	}

	/// <summary>
	/// Returns false on the frame checkForCombos runs. Otherwise it puts _bComboCheckNeeded back to
	/// its value at entry, undoing any change made by the polling calls in the condition, and
	/// returns true.
	/// </summary>
	private bool UpdateCombo()
	{
		bool bTemp = _bComboCheckNeeded;
		if ( !updateBalloonsMovements() && _bComboCheckNeeded && !updateBalloonsMovements() && !updateBalloonExplosion() && noBalloonFalling() )
		{
			checkForCombos();
			return false;
		}
		_bComboCheckNeeded = bTemp;
		return true;
	}

#region getter and setter
	/// <summary>
	/// Plain accessors for the croissant and sandwich flags.
	/// </summary>
	public bool getAddCroisant(){
		return addCroisant;
	}
	
	public bool getAddSandwich(){
		return addSandwich;
	}

	public void setAddCroisant( bool croisant ){
		addCroisant = croisant;
	}
	
	public void setAddSandwich( bool sandwich ){
		addSandwich = sandwich;
	}
#endregion
}
