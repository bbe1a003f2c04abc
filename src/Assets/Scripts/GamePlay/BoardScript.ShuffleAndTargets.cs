/*
 * Runs the per-frame board effects for the balloon grid: falling croissant and sandwich spawns in
 * mode 5, praise messages, the mexican wave, shuffles and bonus target markers. Several methods
 * wait on shared counters (updateCounter, explosionCounter, downfallAnimationIsPlaying,
 * createdLantern), which are changed through the inc* methods; a nonzero count means work is still
 * running, so callers return false and try again next frame. A shuffle builds a validArea mask of
 * cells that must not receive a balloon and sends each remaining visible balloon to a random free
 * cell through its BalloonsUpdateMove script. It then hands the new grid to reloadMatrix. Target
 * helpers fill four lists by bonus or extra value and tint their markers, and useBonusTarget
 * destroys one of those lists.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class BoardScript : MonoBehaviour 
{
	/// <summary>
	/// In mode 2, nothing happens while assessmentState returns true. Otherwise a pending
	/// swapEscape adds one escaper and clears its flag before the combo check, so a failing
	/// UpdateCombo ends this call without adding a second escaper. In mode 5, at most one croissant
	/// or sandwich is requested per call, and only while _bAddFallBalloon is set.
	/// </summary>
	private void UpdateSpecialBalloons()
	{
		if (_iGameMode == 2)
		{
			if (assessmentState(_iGameMode)) return;
			if (swapEscape)
            {
            	addEscaper();
            	swapEscape = false;

			    if (!UpdateCombo()) return;
            }
		}

		if (_iGameMode == 5)
		{
			// When _bFallObjectWasdefine is set, spawning depends only on _bAddFallBalloon;
			// otherwise the _iMoveCount test below must also pass.
			if (_bFallObjectWasdefine)
			{
				if (_bAddFallBalloon)
				{
					// If the level has any falling croissants, croissants come first until
					// generatedCroissant reaches the quota, and sandwiches are the fallback; with
					// no croissants, sandwiches come first. Example: quotas 2 croissants and 1
					// sandwich, with 2 and 0 generated: the croissant test fails and the sandwich
					// branch fires.
					if (LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
					{
						if (generatedCroissant < LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus))
						{
							setAddCroisant(true);
							// Clearing the flag queues only one item per request; if both quotas
							// are already met, the flag stays set and the check repeats on every
							// call.
							_bAddFallBalloon = false;
						}
						else if (generatedSandwich < LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) && LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
						{
							setAddSandwich(true);
							_bAddFallBalloon = false;
						}
					}
					else if (LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
					{
						if (generatedSandwich < LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus))
						{
							setAddSandwich(true);
							_bAddFallBalloon = false;
						}
						else if (generatedCroissant < LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) && LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
						{
							setAddCroisant(true);
							_bAddFallBalloon = false;
						}
					}
				}
			}
			else
			{
				// (_iMoveC-_iMoveCount)!=_iMoveC holds exactly when _iMoveCount is not zero, so
				// with _iMoveCount at 0 nothing is queued.
				if (_bAddFallBalloon && (_iMoveC-_iMoveCount)!=_iMoveC)
				{
					if (LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
					{
						if (generatedCroissant < LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus))
						{
							setAddCroisant(true);
							_bAddFallBalloon = false;
						}
						else if (generatedSandwich < LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) && LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
						{
							setAddSandwich(true);
							_bAddFallBalloon = false;
						}
					}
					else if (LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
					{
						if (generatedSandwich < LevelData.getFallSandwich(pGameData.ActualLevel, pGameData.ActualLevelIsBonus))
						{
							setAddSandwich(true);
							_bAddFallBalloon = false;
						}
						else if (generatedCroissant < LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus) && LevelData.getFallCroissant(pGameData.ActualLevel, pGameData.ActualLevelIsBonus)>0)
						{
							setAddCroisant(true);
							_bAddFallBalloon = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true only when no balloon is moving or falling, UpdateCombo has passed and the delay
	/// counter has reached 9. With _happyMomentsDelay starting at 0, the first nine qualifying
	/// calls return false and the tenth goes on. While balloons are still falling,
	/// _bComboCheckNeeded is set so the combo check runs again.
	/// </summary>
	public bool ShowHappyMomemt()
	{
		if (updateBalloonsMovements()) return false;
		
		if (!noBalloonFalling())
		{
			_bComboCheckNeeded = true;
			return false;
		}
		
		if (!UpdateCombo()) return false;
		
		if (_happyMomentsDelay < 9)
		{
			_happyMomentsDelay++;
			return false;
		}
		
		if (_bHappyMomentShow)
		{
			// The message is spawned at the board's position and destroyed after 3 seconds;
			// clearing _bHappyMomentShow shows it only once, even though later calls keep
			// returning true.
			Destroy((GameObject)Instantiate(_messageHappyMomemts,_boardGame.transform.position,transform.rotation),3);
			_bHappyMomentShow = false;
		}
		return true;
	}
	
	/// <summary>
	/// The message depends on _iShowMessageID: exactly 2, exactly 4, or above 6. Other values, such
	/// as 3, 5 or 6, show nothing. Each tier is guarded by its own flag, so it appears once per
	/// streak, and only while _bComboCheckNeeded is set.
	/// </summary>
	public void ShowMessage()
	{
		if (_iShowMessageID==2 && _bComboCheckNeeded)
		{
			if (!_bAwesomeShow)
			{
				// x and y follow the board while z is forced to 1.0; the spawned object destroys
				// itself after 3 seconds.
				Destroy((GameObject)Instantiate(_messageGreat,new Vector3(_boardGame.transform.position.x,_boardGame.transform.position.y,1.0f),transform.rotation),3);
				_audioEffectsManager._playMessageSound(_audioEffectsManager._SFX_MESSAGE_GREAT);
				_bAwesomeShow = true;
			}
		}
		else if (_iShowMessageID==4 && _bComboCheckNeeded)
		{
			if (!_bGreatShow)
			{
				Destroy((GameObject)Instantiate(_messageExcelent,new Vector3(_boardGame.transform.position.x,_boardGame.transform.position.y,1.0f),transform.rotation),3);
				_audioEffectsManager._playMessageSound(_audioEffectsManager._SFX_MESSAGE_EXCELENT);
				_bGreatShow = true;
			}
		}
		else if (_iShowMessageID>6 && _bComboCheckNeeded)
		{
			if (!_bPerfectShow)
			{
				Destroy((GameObject)Instantiate(_messagePerfect,new Vector3(_boardGame.transform.position.x,_boardGame.transform.position.y,1.0f),transform.rotation),3);
				_audioEffectsManager._playMessageSound(_audioEffectsManager._SFX_MESSAGE_PERFECT);
				_bPerfectShow = true;
			}
			
			// Only the top tier resets the streak: the ID, the combo multiplier and all three
			// shown flags, so the next streak can show every message again. IDs 2 and 4 leave this
			// state untouched.
			_iShowMessageID = 0; 
		    _iMultiplicatorCombo = 1;
		    _bAwesomeShow = false;
		    _bGreatShow = false;
		    _bPerfectShow = false;
		}
	}
	
	/// <summary>
	/// On the first call where any balloon is animated, the wave sound plays once unless autoplay
	/// returns true. After movement stops and the same delay of nine extra calls, columns are
	/// walked from _mexicanWaveCol onward. If spectrumTimer returns false, the method returns
	/// before _mexicanWaveCol is incremented, so the next call replays that same column.
	/// </summary>
	public bool UpdateMexicanWave()
	{
		if (!noBalloonAnimated() && !mexicanWasStart)
		{
			if (autoplay()) return false;
			_audioEffectsManager._playOtherSound(_audioEffectsManager._SFX_MEXICAN_WAVE);
			mexicanWasStart = true;
		}
		
		if (updateBalloonsMovements()) return false;
		
		if (_mexicanWaveDelay < 9)
		{
			_mexicanWaveDelay++;
			return false;
		}
		
		for (int col=_mexicanWaveCol; col<_TOTAL_COLS; col++)
		{
		    for (int row=_mexicanWaveRow; row<_TOTAL_ROWS; row++)
		    {
				if (updateBalloonsMovements()) return false;
		    	if (agoFruit[row, col] != null) 
		    	{
		    		// Balloons with bonus 9, the paper bonus, STATE_USE_BONUS, or extra 1 or 2 are
		    		// skipped and keep their current animation.
		    		if (balloonsAttribs[row,col]._bonus!=9 && balloonsAttribs[row,col]._bonus!=KeyParameters._K_BONUS_PAPER && 
		    		    balloonsAttribs[row,col]._bonus!=BoardScript.STATE_USE_BONUS && 
		    		    balloonsAttribs[row,col]._extra!=1 && balloonsAttribs[row,col]._extra!=2)
		    		{
						// WrapMode.Once plays the wave clip a single time and does not loop it.
						agoFruit[row, col].animation.wrapMode = WrapMode.Once;
						agoFruit[row, col].animation.Play(AnimationController.getAnimationName(AnimationController._MEXICAN_WAVE_ANIMATION));		    			
		    		}
					
					if (_mexicanWaveCol==_TOTAL_COLS && _mexicanWaveRow==0)
					{
						_bmexicanWaveCheck = true;
					}
		    	}
				
		    }
		    
		    if (!spectrumTimer()) return false;
		    _mexicanWaveCol++;
		}
		// Reaching this line means every column from _mexicanWaveCol on was processed and
		// spectrumTimer passed for each one, so the wave reports that it has finished.
		_bmexicanWaveCheck = true;
		return _bmexicanWaveCheck;		
	}
	
	/// <summary>
	/// Plays the wave animation along a stepped diagonal for each row i, starting at (i,0). Row 0
	/// plays only (0,0). The method always returns false.
	/// </summary>
	public bool mexicanWave()
	{
		int x = 0;
		int y = 0;
		
		for (int i=0; i<_TOTAL_ROWS; i++)
		{
			x = 0;
			y = 0;
			
			if (i<=0)
			{
				if (agoFruit[y,x] != null) agoFruit[y,x].animation.Play(AnimationController.getAnimationName(AnimationController._MEXICAN_WAVE_ANIMATION));
			}
			else
			{
				if (agoFruit[i,x] != null) agoFruit[i,x].animation.Play(AnimationController.getAnimationName(AnimationController._MEXICAN_WAVE_ANIMATION));
				
				x = 0;
				y = 0;
				y = i;
				y = i;
				
				// Steps one column right and then one row up until the row passes 0 or the last
				// column is reached. Trace for i=2: (2,0) was played above, then (2,1), (1,2) and
				// (0,3), and y becomes -1, which ends the loop.
				while (y>=0 && x<_TOTAL_COLS-1)
				{
					x++;
					
					if (y<0) 
					{
						y = 0;
						agoFruit[y, x].animation.Play(AnimationController.getAnimationName(AnimationController._MEXICAN_WAVE_ANIMATION));
						break;
					}
					
					if (agoFruit[y, x] != null) agoFruit[y, x].animation.Play(AnimationController.getAnimationName(AnimationController._MEXICAN_WAVE_ANIMATION));
					y--;
				}		
			}
		}
		return false;
	}
	
	/// <summary>
	/// Locks input, clears the selection, starts the shuffle animation timing and requests a combo
	/// check; shuffleBalloons re-enables the controls once the new layout is in place.
	/// </summary>
	private void startShuffle()
	{
		_disableControls = true;
		resetSelectedFruit();
		shuffleAnimTime();
		_bComboCheckNeeded = true;
	}
	
	/// <summary>
	/// Puts shuffleTime back to 1 second, re-arms checkShuff and clears the no-more-moves notice
	/// for the next shuffle check.
	/// </summary>
	private void resetShuffle()
	{
		shuffleTime = 1f;
		checkShuff = true;
		showNoMoreMoves = false;
	}	
	
	/// <summary>
	/// downfallAnimationIsPlaying counts running falls; updateDownfallAnim reports true while it is
	/// nonzero. The lantern, update and explosion counters below follow the same pattern.
	/// </summary>
	public void incDownfallAnim(int _count)
	{
		downfallAnimationIsPlaying += _count;
	}
	
	public bool updateDownfallAnim()
	{
		return (downfallAnimationIsPlaying==0) ? false : true;
	}
	
	public void incCreatedLantern(int _count)
	{
		createdLantern += _count;
	}
	
	public bool updateCreateLantern()
	{
		return (createdLantern==0) ? false : true;
	}
	
	public void incUpdateCounter(int c)
	{
		updateCounter += c;
	}
	
	public void incExplosionCounter(int c)
	{
		explosionCounter += c;
	}
	
	public int getUpdateCounter()
	{
		return updateCounter;
	}	
	
	/// <summary>
	/// Also copies the result into the update field, so code that reads update sees the result of
	/// the latest call. Many methods here return false early while this is true.
	/// </summary>
	public bool updateBalloonsMovements()
	{
		update = (updateCounter==0) ? false : true;
		return (updateCounter==0) ? false : true;
	}
	
	public bool updateBalloonExplosion()
	{
		return (explosionCounter==0) ? false : true;
	}	
	
	/// <summary>
	/// Returns the list object itself, so callers that change it change the board's list.
	/// </summary>
	public ArrayList AlFruitsToDestroy
	{
		get
		{
			return alFruitsToDestroy;
		}
	}

	/// <summary>
	/// Cells holding pinned balloons (see prepareSpecialObjectPosition) keep their balloon. Every
	/// other visible balloon is animated to a randomly drawn cell that has a world tile and a
	/// balloon and has not been claimed, and that cell is then marked as claimed. The grid arrays
	/// are rebuilt only at the end, through reloadMatrix.
	/// </summary>
	public void shuffleBalloons()
	{
		resetAutoHint();
		int[,] validArea = prepareSpecialObjectPosition();
		GameObject[,] newAgoBalloons = new GameObject[_TOTAL_ROWS, _TOTAL_COLS];
		FruitAttribs[,] newBalloonsAttribs = new FruitAttribs[_TOTAL_ROWS, _TOTAL_COLS];
		
		int xPos = 0;
		int yPos = 0;
		bool allowRandPosMove = false;
		
		//allow on reshufle the specific objects
		//!!! if dont't diserved balloon is in balloons them skip him position
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
				// This first pass also marks empty world cells and hidden balloons. It must finish
				// before the second pass so that no balloon is sent to such a cell, even one that
				// comes later in scan order.
				if (gameWorld[y,x] == null) validArea[y,x] = 1;
				else
				{
					if ((agoFruit[y,x]!=null) && !balloonsAttribs[y,x]._RendererBalloon.enabled) validArea[y,x] = 1;
				}
			}
		}		
		
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
				if (gameWorld[y,x] == null) validArea[y,x] = 1;
				else
				{
					if ((agoFruit[y,x]!=null) && !balloonsAttribs[y,x]._RendererBalloon.enabled) validArea[y,x] = 1;
					else
					{
					allowRandPosMove = false;
							
					// A random target is drawn before the pin checks; it is used only if this
					// balloon turns out to be movable.
					xPos = UnityEngine.Random.Range(0,_TOTAL_COLS);
					yPos = UnityEngine.Random.Range(0, _TOTAL_ROWS);
						
					// The checks from here down pin balloons with extra 1, the paper bonus, bonus
					// 9, STATE_USE_BONUS, bonus 7, 8 or 6, or a type above _iColor-1. Example:
					// with _iColor 5, types 5 and up stay put. prepareSpecialObjectPosition
					// already marked these cells, so earlier balloons could not claim them.
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._extra==1))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
						
					}
						
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==KeyParameters._K_BONUS_PAPER))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}
					
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==9))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}
					
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==BoardScript.STATE_USE_BONUS))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}
						
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==7))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}	
					
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==8))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}
					
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==6))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}		

				    if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._type>(_iColor-1)))
					{
						validArea[y,x] = 1;
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}						
					// A playable cell with no balloon also reaches this branch: it draws a target,
					// but the check below fails, so nothing is claimed.
					if (!allowRandPosMove)
					{
						//search random object position on matrix!
						while ((validArea[yPos, xPos]==1) || (gameWorld[yPos,xPos]==null|| agoFruit[yPos,xPos]==null))
						{
							xPos = UnityEngine.Random.Range(0,_TOTAL_COLS);
							yPos = UnityEngine.Random.Range(0, _TOTAL_ROWS);
						}
						
						if ((gameWorld[y,x]!=null) && 
						    (agoFruit[y,x]!=null) && 
						    (agoFruit[yPos, xPos]!=null) &&
						    balloonsAttribs[y,x]._RendererBalloon.enabled && 
						    balloonsAttribs[yPos,xPos]._RendererBalloon.enabled
						    )
						{
							validArea[yPos, xPos] = 1;
							
							//start move on new position
							BalloonsUpdateMove lScript = balloonsAttribs[y,x]._MoveScript;
							// Start and end use local positions, so the balloon glides into the
							// exact slot currently held by the target cell's balloon.
							lScript.startPos = agoFruit[y,x].transform.localPosition;
							lScript.endPos = agoFruit[yPos, xPos].transform.localPosition;
							lScript.startMove();
							lScript._enable = true;
							lScript._ActualBalloonAttribs = balloonsAttribs[y,x];
							balloonsAttribs[y,x]._MoveableComponent = true;
							newAgoBalloons[yPos, xPos] = agoFruit[y,x];
							
							// The component's row and column are switched to the target cell
							// straight away, before reloadMatrix rebuilds the arrays.
							FruitAttribs f = getBalloonComponent(y,x);
							f._row = yPos;
							f._col = xPos;
						}
					}
					}
				}
			}
		}
		// reloadMatrix receives newAgoBalloons, filled with pinned and moved balloons, together
		// with newBalloonsAttribs as created here. Afterwards the hint timer is set to 3 seconds,
		// controls and UI input come back, and one reshuffle is counted.
		reloadMatrix(newAgoBalloons, newBalloonsAttribs);
		resetAutoHint();
		_bComboCheckNeeded = true;
		hintTime = 3f;
		_disableControls = false;
		_controllerGame.EnableUIInput();
		_bShuffleInProgress = false;
		
		//GameStat
		GameStat.incReshuffles(1);
	}	
	
	/// <summary>
	/// Follows the same steps as shuffleBalloons, but builds its mask with
	/// prepareSpecialObjectPositionBonus and pins only extra 1, the paper bonus and bonus 9. It
	/// does not clear _bShuffleInProgress or count a reshuffle.
	/// </summary>
	public void bonusShuffle()
	{
		resetAutoHint();
		int[,] validArea = prepareSpecialObjectPositionBonus();
		GameObject[,] newAgoBalloons = new GameObject[_TOTAL_ROWS, _TOTAL_COLS];
		FruitAttribs[,] newBalloonsAttribs = new FruitAttribs[_TOTAL_ROWS, _TOTAL_COLS];
		
		int xPos = 0;
		int yPos = 0;
		bool allowRandPosMove = false;
		
		//allow on reshufle the specific objects
		//!!! if dont't diserved balloon is in balloons them skip him position
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
				if (gameWorld[y,x] == null) validArea[y,x] = 1;
				else
				{
					if ((agoFruit[y,x]!=null) && !balloonsAttribs[y,x]._RendererBalloon.enabled) validArea[y,x] = 1;
				}
			}
		}		
		
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
				if (gameWorld[y,x] == null) validArea[y,x] = 1;
				else
				{
					if ((agoFruit[y,x]!=null) && !balloonsAttribs[y,x]._RendererBalloon.enabled) validArea[y,x] = 1;
					else
					{
					allowRandPosMove = false;
							
					xPos = UnityEngine.Random.Range(0,_TOTAL_COLS);
					yPos = UnityEngine.Random.Range(0, _TOTAL_ROWS);
						
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._extra==1))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
						
					}
						
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==KeyParameters._K_BONUS_PAPER))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}
					
					if ((gameWorld[y,x]!=null) && (agoFruit[y,x]!=null) 
					    && (balloonsAttribs[y,x]._bonus==9))
					{
						validArea[y,x] = 1; 
						newAgoBalloons[y,x] = agoFruit[y,x];
						allowRandPosMove = true;
					}
						
					if (!allowRandPosMove)
					{
						//search random object position on matrix!
						while ((validArea[yPos, xPos]==1) || (gameWorld[yPos,xPos]==null|| agoFruit[yPos,xPos]==null))
						{
							xPos = UnityEngine.Random.Range(0,_TOTAL_COLS);
							yPos = UnityEngine.Random.Range(0, _TOTAL_ROWS);
						}
						
						if ((gameWorld[y,x]!=null) && 
						    (agoFruit[y,x]!=null) && 
						    (agoFruit[yPos, xPos]!=null) &&
						    balloonsAttribs[y,x]._RendererBalloon.enabled && 
						    balloonsAttribs[yPos,xPos]._RendererBalloon.enabled
						    )
						{
							validArea[yPos, xPos] = 1;
							
							//start move on new position
							BalloonsUpdateMove lScript = balloonsAttribs[y,x]._MoveScript;
							lScript.startPos = agoFruit[y,x].transform.localPosition;
							lScript.endPos = agoFruit[yPos, xPos].transform.localPosition;
							lScript.startMove();
							lScript._enable = true;
							lScript._ActualBalloonAttribs = balloonsAttribs[y,x];
							balloonsAttribs[y,x]._MoveableComponent = true;
							newAgoBalloons[yPos, xPos] = agoFruit[y,x];
							
							FruitAttribs f = getBalloonComponent(y,x);
							f._row = yPos;
							f._col = xPos;
						}
					}
					}
				}
			}
		}
		reloadMatrix(newAgoBalloons, newBalloonsAttribs);
		resetAutoHint();
		_bComboCheckNeeded = true;
		hintTime = 3f;
		_disableControls = false;
		_controllerGame.EnableUIInput();
	}	
	
	/// <summary>
	/// Swaps two balloons whose row and column each differ by at most 1, so diagonal neighbours
	/// count. Example: (3,3) with (4,4) is accepted, while (3,3) with (3,5) returns false. It also
	/// refuses while anything is moving, on an empty cell, with bonus 9, the paper bonus or extra
	/// 1, or when either balloon is hidden.
	/// </summary>
	private bool bonusSwap(int _iRow1, int _iCol1, int _iRow2, int _iCol2)
	{
		if (updateBalloonsMovements()) return false;
		
		if (agoFruit[_iRow1, _iCol1]==null || agoFruit[_iRow2, _iCol2]==null)
			return false;
		
		if (Mathf.Abs(_iRow1-_iRow2)>1 || Mathf.Abs(_iCol1-_iCol2)>1)
			return false;
			
		if (balloonsAttribs[_iRow1,_iCol1]._bonus==9 || balloonsAttribs[_iRow2,_iCol2]._bonus==9)
			return false;
		
		if (balloonsAttribs[_iRow1,_iCol1]._bonus==KeyParameters._K_BONUS_PAPER || balloonsAttribs[_iRow2,_iCol2]._bonus==KeyParameters._K_BONUS_PAPER)
			return false;			
		
		if (balloonsAttribs[_iRow1,_iCol1]._extra==1 || balloonsAttribs[_iRow2,_iCol2]._extra==1) 
			return false;
		
		if (!balloonsAttribs[_iRow1,_iCol1]._RendererBalloon.enabled) return false;
		if (!balloonsAttribs[_iRow2,_iCol2]._RendererBalloon.enabled) return false;
		
		BalloonsUpdateMove lObjMv1 = balloonsAttribs[_iRow1, _iCol1]._MoveScript;
		BalloonsUpdateMove lObjMv2 = balloonsAttribs[_iRow2, _iCol2]._MoveScript;
		
		// Each mover is switched off while its start and end are reset, and switched back on only
		// after startMove.
		lObjMv1._enable = false;
		lObjMv2._enable = false;
		
		lObjMv1.startPos = agoFruit[_iRow1, _iCol1].transform.position;
		lObjMv2.startPos = agoFruit[_iRow2, _iCol2].transform.position;
		
		// End points are computed from grid coordinates at the balloon Z position, while start
		// points use the current world positions.
		lObjMv1.endPos = new Vector3(getWorldColPosX(_iCol2, true), getWorldRowPosY(_iRow2, true), KeyParameters._K_BALLOON_Z_POSITION);
		lObjMv2.endPos = new Vector3(getWorldColPosX(_iCol1, true), getWorldRowPosY(_iRow1, true), KeyParameters._K_BALLOON_Z_POSITION);
		
		lObjMv1.startMove();
		lObjMv2.startMove();
		
		lObjMv1._enable = true;
		lObjMv2._enable = true;
		
		lObjMv1._ActualBalloonAttribs = balloonsAttribs[_iRow1, _iCol1];
		balloonsAttribs[_iRow1, _iCol1]._MoveableComponent = true;

		lObjMv2._ActualBalloonAttribs = balloonsAttribs[_iRow2, _iCol2];
		balloonsAttribs[_iRow2, _iCol2]._MoveableComponent = true;

		// Unlike a shuffle, the grid entries are swapped at once. Each FruitAttribs is then read
		// back from its GameObject and given its new row and column, which keeps balloonsAttribs
		// matching agoFruit.
		GameObject gameObj				  	  = agoFruit[_iRow1, _iCol1];
		agoFruit[_iRow1, _iCol1] = agoFruit[_iRow2, _iCol2];
		agoFruit[_iRow2, _iCol2] = gameObj;

		FruitAttribs fa1 			= null;
		FruitAttribs fa2 			= null;
		fa1 = agoFruit[_iRow1, _iCol1].GetComponent<FruitAttribs>();
		fa1._col 	= _iCol1;
		fa1._row 	= _iRow1;
		balloonsAttribs[_iRow1, _iCol1] = null;
		balloonsAttribs[_iRow1, _iCol1] = fa1;
				
		fa2 = agoFruit[_iRow2, _iCol2].GetComponent<FruitAttribs>();
		fa2._col 	= _iCol2;
		fa2._row 	= _iRow2;
		balloonsAttribs[_iRow2, _iCol2] = null;
		balloonsAttribs[_iRow2, _iCol2] = fa2;
		
		_bComboCheckNeeded = true;
		
		return true;
	}	
	
	/// <summary>
	/// Empties the four lists, then adds each balloon whose marker is not yet shown. The first
	/// match wins, in this order: paper, bonus 9, STATE_USE_BONUS, extra 1. Balloons whose marker
	/// is already visible are not added to the freshly cleared lists.
	/// </summary>
	private void showBonusTarget()
	{
		clearAllTargetArrays();
		
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
				if (agoFruit[y, x] != null)
				{
					if (!agoFruit[y, x].transform.FindChild("target").transform.FindChild("_targetBackground").GetComponent<MeshRenderer>().enabled)
					{ 
						if (balloonsAttribs[y,x]._bonus==KeyParameters._K_BONUS_PAPER)
						{
							_targetPaper.Add(agoFruit[y, x]);
							showTarget(agoFruit[y, x], KeyParameters._K_BONUS_PAPER);
						}
						else if (balloonsAttribs[y,x]._bonus==9)
						{
							_targetBox.Add(agoFruit[y, x]);
							showTarget(agoFruit[y, x], 9);
						}
						else if (balloonsAttribs[y,x]._bonus==BoardScript.STATE_USE_BONUS)
						{
							_targetPropeller.Add(agoFruit[y, x]);
							showTarget(agoFruit[y, x], BoardScript.STATE_USE_BONUS);
						}
						else if (balloonsAttribs[y,x]._extra==1)
						{
							_targetGrid.Add(agoFruit[y, x]);
							showTarget(agoFruit[y, x], 1);
						}
					}
				}
			}
		}
	}
	
	private void clearAllTargetArrays()
	{
		_targetBox.Clear();
		_targetGrid.Clear();
		_targetPaper.Clear();
		_targetPropeller.Clear();
	}
	
	/// <summary>
	/// Turns on both marker renderers under the "target" child and tints the foreground by type.
	/// </summary>
	private void showTarget(GameObject _balloon, int _type)
	{
 		_balloon.transform.FindChild("target").transform.FindChild("_targetBackground").GetComponent<MeshRenderer>().enabled = true;
		_balloon.transform.FindChild("target").transform.FindChild("_targetForeground").GetComponent<MeshRenderer>().enabled = true;
		_balloon.transform.FindChild("target").transform.FindChild("_targetForeground").GetComponent<tk2dSprite>().color = getTargetColor(_type);
	}		
	
	/// <summary>
	/// Extra 1 is yellow, STATE_USE_BONUS and bonus 9 are red, and the paper bonus and any other
	/// type are white.
	/// </summary>
	private Color getTargetColor(int _type)
	{
		switch (_type)
		{
			case 1 :  return new Color(1.0f, 1.0f, 0.0f); //denided fo moveable, yellow
			case BoardScript.STATE_USE_BONUS : return new Color(1.0f, 0.0f, 0.0f); //red
			case 9 :  return new Color(1.0f, 0.0f, 0.0f); //red
			case KeyParameters._K_BONUS_PAPER : return new Color(1.0f, 1.0f, 1.0f); //white
			default : return new Color(1.0f, 1.0f, 1.0f); //white
		}		
	}
	
	/// <summary>
	/// Hides the markers of every balloon that shows one, then empties all target lists.
	/// </summary>
	public void hideTarget()
	{
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
				if (agoFruit[y, x] != null)
				if (agoFruit[y, x].transform.FindChild("target").transform.FindChild("_targetBackground").GetComponent<MeshRenderer>().enabled)
				{
					agoFruit[y, x].transform.FindChild("target").transform.FindChild("_targetBackground").GetComponent<MeshRenderer>().enabled = false;
					agoFruit[y, x].transform.FindChild("target").transform.FindChild("_targetForeground").GetComponent<MeshRenderer>().enabled = false;
				}
			}
		}	
		
		clearAllTargetArrays();
	}	
	
	/// <summary>
	/// Destroys every balloon in the list that matches the tapped cell's kind, checked in the same
	/// order as showBonusTarget; if the cell matches none, the markers are only hidden.
	/// </summary>
	private void useBonusTarget(int _y, int _x)
	{
		if (balloonsAttribs[_y, _x]._bonus==9)
		{
			destroyGroupedBalloons(_targetBox);
			clearAllTargetArrays();
		}
		else if (balloonsAttribs[_y, _x]._bonus==KeyParameters._K_BONUS_PAPER)
		{
			destroyGroupedBalloons(_targetPaper);
			clearAllTargetArrays();
		}
		else if (balloonsAttribs[_y, _x]._bonus==BoardScript.STATE_USE_BONUS)
		{
			destroyGroupedBalloons(_targetPropeller);
			clearAllTargetArrays();
		}
		else if (balloonsAttribs[_y, _x]._extra==1)
		{
			destroyGroupedBalloons(_targetGrid);
			clearAllTargetArrays();
		}		
		
		hideTarget();
	}
	
	/// <summary>
	/// When fewer than 6 colours are in play, each present balloon's edit_TOTAL_COLORS is raised by
	/// one with a 50% chance, since Random.Range(0,2) returns 0 or 1.
	/// </summary>
	private void editTotalColors()
	{
		if (_iColor>=6) return;
		
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
				if (agoFruit[y, x]!=null && balloonsAttribs[y, x]!=null)
				{
					if (UnityEngine.Random.Range(0,2)%2==0)
					{
						balloonsAttribs[y, x].edit_TOTAL_COLORS++;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns a grid the size of the board with 1 where a pinned balloon sits and 0 elsewhere.
	/// These are the same kinds that shuffleBalloons keeps in place, so its random targets never
	/// land on them.
	/// </summary>
	private int[,] prepareSpecialObjectPosition()
	{
		int[,] _tempObjectPos = new int[_TOTAL_ROWS,_TOTAL_COLS];
		
		//allow on reshufle the specific objects
		for (int y=0; y<_TOTAL_ROWS; y++)
		{
			for (int x=0; x<_TOTAL_COLS; x++)
			{
		    	if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._extra==1))
				{
						_tempObjectPos[y,x] = 1;
				}
				
		    	if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._bonus==KeyParameters._K_BONUS_PAPER))
				{
						_tempObjectPos[y,x] = 1;
				}
				
		    	if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._bonus==9))
				{
						_tempObjectPos[y,x] = 1;
				}
				
				if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._bonus==BoardScript.STATE_USE_BONUS))
				{
						_tempObjectPos[y,x] = 1;
				}
					
		    	if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._bonus==7))
				{
						_tempObjectPos[y,x] = 1;
				}			
				
		    	if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._bonus==8))
				{
						_tempObjectPos[y,x] = 1;
				}
				
		    	if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._bonus==6))
				{
						_tempObjectPos[y,x] = 1;
				}
						
		    	if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._bonus==6))
				{
						_tempObjectPos[y,x] = 1;
				}
				
		    	
			    if ((gameWorld[y,x]!=null) && 
				    (agoFruit[y,x]!=null) 
				    && (balloonsAttribs[y,x]._type>(_iColor-1)))
				{
						_tempObjectPos[y,x] = 1;
				}						
			}
		}
		
		return _tempObjectPos;
	}
}
