/*
 * Resolves what a swap of two neighbouring balloons does and what happens once the board settles.
 * slideBalloon plays the swap effect, then either hands both cells to the swap bonus or swaps
 * them. groupAndDestroyFruits then handles special-bonus pairs, or runs groupFruits on both cells,
 * queuing matched objects in alFruitsToDestroy and setting swapBack or _bShakeNeeded.
 * checkForCombos rescans the board with groupComboBalloons, removes duplicates from the queue,
 * assigns _multiplicator values and keeps _bComboCheckNeeded set while matches are found. Both
 * grouping methods share the alMarkedFruitsH and alMarkedFruitsV scratch lists, so their results
 * must be copied out before the next grouping call clears them.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class BoardScript : MonoBehaviour
{
	/// <summary>
	/// Starts the visual swap between two cells. It returns true only when the balloons were
	/// actually swapped; false means the swap bonus consumed the gesture instead.
	/// </summary>
	private bool slideBalloon(int iRow, int iCol, int iRow2, int iCol2)
    {
		GameObject wave1 = (GameObject)Instantiate(_balloonSwapWave, gameWorld[iRow, iCol].transform.position, transform.rotation);
		GameObject wave2 = (GameObject)Instantiate(_balloonSwapWave, gameWorld[iRow2, iCol2].transform.position, transform.rotation);
		// The effects are shifted one unit along negative z from each balloon's position, so they
		// sit off the balloons' own z plane.
		wave1.transform.position += new Vector3(0f,0f,-1f);
		wave2.transform.position += new Vector3(0f,0f,-1f);
		
		// The 0.3 second lifetime removes both effects without any further bookkeeping.
		Destroy(wave1, 0.3f);
		Destroy(wave2, 0.3f);
		
		/////////////////////////   SWAP BOOSTERA   /////////////////////////
		
		if (_iActualState == STATE_USE_BONUS)
		{
			// While a bonus is being applied, both cells are stored in _swapBoosterPosition in
			// row, column, row, column order. useBonus receives only the first pair as arguments,
			// with 5 as its first argument.
			_swapBoosterPosition[0] = -1;
			_swapBoosterPosition[1] = -1;
			_swapBoosterPosition[2] = -1;
			_swapBoosterPosition[3] = -1;
			
			_swapBoosterPosition[0] = iRow;
			_swapBoosterPosition[1] = iCol;
			_swapBoosterPosition[2] = iRow2;
			_swapBoosterPosition[3] = iCol2;
			
			useBonus(5, _swapBoosterPosition[0], _swapBoosterPosition[1]);
			// Input axes are reset and false is returned, so on this path no swap happens and no
			// swap sound plays.
			Input.ResetInputAxes();
			
			return false;
		}
		
		//////////////////////////////////////////////////////////////////////
		
		swapBalloons(iRow,iCol,iRow2,iCol2,0);
        // Normal path: swapBalloons gets a final argument of 0, then the swap sound plays.
        _audioEffectsManager._playSwapSound(_audioEffectsManager._SFX_SWAP);
		return true;
	}
    
    /// <summary>
    /// Decides what a completed swap between (iRow1,iCol1) and (iRow2,iCol2) does. Bonus pairs are
    /// tested first, in a fixed order, and each one returns early. The final flags come from
    /// alFruitsToDestroy, which this method adds to but never clears, so objects already queued
    /// also count.
    /// </summary>
    private void groupAndDestroyFruits(int iRow1, int iCol1, int iRow2, int iCol2)
    {
		// Both result lists are emptied first, because groupFruits only appends to them.
		alMarkedFruitsSelected.Clear();
        alMarkedFruitsSwapped.Clear();
		
		// If either cell is empty, both lists stay empty. swapBack is then set only if nothing
		// else is already queued.
		if (agoFruit[iRow1,iCol1] != null && agoFruit[iRow2, iCol2] != null)
		{	
		//Spectrum zaczyna!
			if( (balloonsAttribs[iRow2, iCol2]._bonus == 5) && (balloonsAttribs[iRow1, iCol1]._bonus == 5) )
			{
				// Two bonus-5 objects swapped together go to prepareSpectrumExplosion instead of
				// any matching.
				prepareSpectrumExplosion();
				_bShakeNeeded = true;
				_iMoveCount++;
				UpdateMoves();
			} else {
			
				// A bonus-5 object swapped with a bonus-7 or bonus-8 object, in either order, is
				// rejected. swapBack is set and the method returns without counting a move.
				if( (balloonsAttribs[iRow2, iCol2]._bonus == 5) && ( (balloonsAttribs[iRow1, iCol1]._bonus == 7 )|| (balloonsAttribs[iRow1, iCol1]._bonus == 8)) )
				{
					swapBack = true;
					return;
				}
				if( (balloonsAttribs[iRow1, iCol1]._bonus == 5) && ( (balloonsAttribs[iRow2, iCol2]._bonus == 7 ) || (balloonsAttribs[iRow2, iCol2]._bonus == 8)) )
				{
					swapBack = true;
					return;
				}
				
				// Bonus 5 in the second cell: spectrumBomb receives the first cell's object
				// together with the bonus-5 attributes. Both objects are queued for destruction
				// before returning.
				if( (balloonsAttribs[iRow2, iCol2]._bonus == 5))
				{
					_bSpectrumWasStart = true;
					spectrumStartPos = agoFruit[iRow2, iCol2].transform.position;
					spectrumBomb(agoFruit[iRow1, iCol1], balloonsAttribs[iRow2, iCol2]);
					destroyBlock(iRow1, iCol1);
					if(balloonsAttribs[iRow1, iCol1]._bonus == 5)
					{
						resetBalloonInMatrix(agoFruit[iRow1, iCol1], balloonsAttribs[iRow1, iCol1], true);
					}
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					alFruitsToDestroy.Add(agoFruit[iRow1, iCol1]);
					alFruitsToDestroy.Add(agoFruit[iRow2, iCol2]);
					return;
				}
				
				// Mirror case with bonus 5 in the first cell. Here nothing is added to
				// alFruitsToDestroy, and the first cell is reset in the matrix after the move is
				// counted.
				if( (balloonsAttribs[iRow1, iCol1]._bonus == 5) )
				{
					spectrumStartPos = agoFruit[iRow1, iCol1].transform.position;
					_bSpectrumWasStart = true;
					spectrumBomb(agoFruit[iRow2, iCol2], balloonsAttribs[iRow1, iCol1]);
					destroyBlock(iRow1, iCol1);
					if(balloonsAttribs[iRow2, iCol2]._bonus == 5)
					{
						resetBalloonInMatrix(agoFruit[iRow2, iCol2], balloonsAttribs[iRow2, iCol2], true);
					}
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					resetBalloonInMatrix(agoFruit[iRow1, iCol1], balloonsAttribs[iRow1, iCol1], true);	
					return;
				}
				
		//Koła i rzędy/kolumny
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 1) && (balloonsAttribs[iRow2, iCol2]._bonus == 1) )
					{
						// Two bonus-1 objects: the combined explosion is centred on the first cell
						// only.
						preparCyrcleBombExplosion(iRow1, iCol1);
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					// Two bonus-2 objects: when they share a column, the second cell is passed
					// first; otherwise the first cell is. The true flag is passed here and for a
					// bonus-3 pair in the same row; every other call passes false.
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 2) && (balloonsAttribs[iRow2, iCol2]._bonus == 2) )
					{
						if(iCol1 == iCol2)
						{
						prepareCrossExplosion(iRow2, iCol2, iRow1, iCol1, true);
						}
						else
						{
						prepareCrossExplosion(iRow1, iCol1, iRow2, iCol2, true);
						}
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 3) && (balloonsAttribs[iRow2, iCol2]._bonus == 3) )
					{
						if(iRow1 == iRow2)
						{
						prepareCrossExplosion(iRow2, iCol2, iRow1, iCol1, true);
						}
						else
						{
						// Two bonus-3 objects in different rows are rewritten to 2 and 3 before
						// the call. The pair is then handled like the mixed case below.
						balloonsAttribs[iRow1, iCol1]._bonus = 2;
						balloonsAttribs[iRow2, iCol2]._bonus = 3;
						prepareCrossExplosion(iRow1, iCol1, iRow2, iCol2, false);
						}
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					// In every call that passes false, the bonus-2 cell comes first and the
					// bonus-3 cell second. Where the cells are not already in that order, their
					// bonuses are rewritten or the arguments reversed to achieve it. Example:
					// bonus 2 at cell 1 and bonus 3 at cell 2 in different columns become 3 and 2,
					// and cell 2 is passed first.
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 2) && (balloonsAttribs[iRow2, iCol2]._bonus == 3) )
					{
						if(iCol1 == iCol2)
						{
						prepareCrossExplosion(iRow1, iCol1, iRow2, iCol2, false);
						}
						else
						{
						balloonsAttribs[iRow1, iCol1]._bonus = 3;
						balloonsAttribs[iRow2, iCol2]._bonus = 2;
						prepareCrossExplosion(iRow2, iCol2, iRow1, iCol1, false);
						}
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 3) && (balloonsAttribs[iRow2, iCol2]._bonus == 2) )
					{
						if(iCol1 == iCol2)
						{
						balloonsAttribs[iRow1, iCol1]._bonus = 2;
						balloonsAttribs[iRow2, iCol2]._bonus = 3;
						prepareCrossExplosion(iRow1, iCol1, iRow2, iCol2, false);
						}
						else
						{
						balloonsAttribs[iRow1, iCol1]._bonus = 3;
						balloonsAttribs[iRow2, iCol2]._bonus = 2;
						prepareCrossExplosion(iRow2, iCol2, iRow1, iCol1, false);
						}
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					// Bonus 1 paired with 3 or 2: prepareMoreRowColWxplosion is always centred on
					// the first cell, with true for the pairs with 3 and false for the pairs with
					// 2. Afterwards, whichever cell held bonus 1 is relabelled with the other
					// cell's bonus.
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 3) && (balloonsAttribs[iRow2, iCol2]._bonus == 1) )
					{
						prepareMoreRowColWxplosion(iRow1, iCol1, true);
						balloonsAttribs[iRow2, iCol2]._bonus = 3;
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 1) && (balloonsAttribs[iRow2, iCol2]._bonus == 3) )
					{
						prepareMoreRowColWxplosion(iRow1, iCol1, true);
						balloonsAttribs[iRow1, iCol1]._bonus = 3;
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 2) && (balloonsAttribs[iRow2, iCol2]._bonus == 1) )
					{
						prepareMoreRowColWxplosion(iRow1, iCol1, false);
						balloonsAttribs[iRow2, iCol2]._bonus = 2;
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
					
					if( (balloonsAttribs[iRow1, iCol1]._bonus == 1) && (balloonsAttribs[iRow2, iCol2]._bonus == 2) )
					{
						prepareMoreRowColWxplosion(iRow1, iCol1, false);
						balloonsAttribs[iRow1, iCol1]._bonus = 2;
					_bShakeNeeded = true;
					_iMoveCount++;
					UpdateMoves();
					return;
					}
			
            // No bonus pair applied, so each cell is grouped on its own type into its own list.
            FruitAttribs attribs1 = null;
            if (agoFruit[iRow1, iCol1] != null)
            {
                attribs1 = balloonsAttribs[iRow1, iCol1];
                groupFruits(alMarkedFruitsSelected, iRow1, iCol1, attribs1._type);
				// When grouping yields exactly two objects, the cell's own object is appended so
				// the group reaches three.
				if(alMarkedFruitsSelected.Count == 2)
				{
					alMarkedFruitsSelected.Add(agoFruit[iRow1, iCol1]);
				}
            }
            FruitAttribs attribs2 = null;
            if (agoFruit[iRow2, iCol2] != null)
            {
                attribs2 = balloonsAttribs[iRow2, iCol2];
                groupFruits(alMarkedFruitsSwapped, iRow2, iCol2, attribs2._type);
				if(alMarkedFruitsSwapped.Count == 2)
				{
					alMarkedFruitsSwapped.Add(agoFruit[iRow2, iCol2]);
				}
            }
			
			// Both cells matched, so the second cell, both multiplier counters and all but the
			// last object of the swapped list each gain one step. Example: a swapped list of three
			// gives the second cell +1 and the objects at indexes 0 and 1 +1 each.
			if( (alMarkedFruitsSwapped.Count >= 2) && (alMarkedFruitsSelected.Count >= 2) )
			{
				balloonsAttribs[iRow2, iCol2]._multiplicator++;
				_iMultiplicator++;
				_iNewMultiplicator++;
				for (int j = 0; j < alMarkedFruitsSwapped.Count - 1; j++)
				{
					balloonsAttribs[((GameObject)alMarkedFruitsSwapped[j]).GetComponent<FruitAttribs>()._row, ((GameObject)alMarkedFruitsSwapped[j]).GetComponent<FruitAttribs>()._col]._multiplicator++;
				}
			}
			}
			
		}
		

            // Reached after plain grouping, or directly when a cell was empty. Both lists are
            // added even when they are empty.
            alFruitsToDestroy.AddRange(alMarkedFruitsSelected);
            alFruitsToDestroy.AddRange(alMarkedFruitsSwapped);
        
        // A move is counted only when something is queued. The bonus branches above count their
        // own move before returning, except the rejected bonus-5 swaps.
        if (alFruitsToDestroy.Count > 0)
        {
            _iMoveCount++;
			_bAddNewPaperIsAvailable = true;
            UpdateMoves();
        }
        _bShakeNeeded = alMarkedFruitsSelected.Count > 0 || alMarkedFruitsSwapped.Count > 0;
        swapBack = alMarkedFruitsSelected.Count == 0 && alMarkedFruitsSwapped.Count == 0;
		
		// These last two assignments decide the flags: shake when anything is queued, swap back
		// when the queue is empty.
		_bShakeNeeded = alFruitsToDestroy.Count > 0;
		swapBack = alFruitsToDestroy.Count == 0;
    }

    /// <summary>
    /// Finds the run of iType through (iRow,iCol) and may turn that cell into a bonus. Left and
    /// right counts fill alMarkedFruitsH, top and bottom counts fill alMarkedFruitsV, and the
    /// summed counts pick the branch. The result is appended to alMarkedFruits, which is not
    /// cleared here. The return value says whether alMarkedFruits is non-empty.
    /// </summary>
    private bool groupFruits(ArrayList alMarkedFruits, int iRow, int iCol, int iType)
    {
        // These lists are shared with groupComboBalloons and cleared on every call.
        alMarkedFruitsH.Clear();
        alMarkedFruitsV.Clear();
		
		int tmpH = markFruitsOnLeft(alMarkedFruitsH, iRow, iCol, iType);
			int tmpH2 = markFruitsOnRight(alMarkedFruitsH, iRow, iCol, iType);
			
			int tmpV = markFruitsOnTop(alMarkedFruitsV, iRow, iCol, iType);
			int tmpV2 = markFruitsOnBottom(alMarkedFruitsV, iRow, iCol, iType);
		
	    	// Four or more in either line. A cell that already holds a bonus goes through
	    	// doubleBomb and transformBomb with target 5. It is then removed from both lists, so
	    	// it is not queued with the rest. A line is copied only if its own total is at least
	    	// 2.
	    	if( ( (tmpH + tmpH2) >= 4) || ((tmpV + tmpV2) >= 4) )
				{
				if(balloonsAttribs[iRow, iCol]._bonus != 0)
				{
					doubleBomb(balloonsAttribs[iRow, iCol]);
					
					transformBomb(iRow, iCol, balloonsAttribs[iRow, iCol]._bonus, 5);
					alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
					alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
					if(tmpH + tmpH2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsH);
					}

					if(tmpV + tmpV2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsV);
					}
					
					return (alMarkedFruits.Count > 0);
				}
				// A plain cell goes to setSpectrumBomb instead, and here the centre stays in the
				// lists.
				if(agoFruit[iRow, iCol] != null)
				{
					if(tmpH + tmpH2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsH);
					}

					if(tmpV + tmpV2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsV);
					}
					
					setSpectrumBomb(iRow, iCol, true);
					return (alMarkedFruits.Count > 0);
				}

				} else {
			
				
			// At least 2 horizontally and 2 vertically makes bonus 1, or calls transformBomb with
			// 1 for an existing bonus. Cells with localScale.x under 0.2, or empty cells, skip
			// these branches. They fall to the end, where the marked objects are still copied with
			// no bonus made.
			if( ( (tmpH + tmpH2) >= 2) && ((tmpV + tmpV2) >= 2) )
			{
				if(agoFruit[iRow, iCol] != null)
				{
					if(agoFruit[iRow, iCol].transform.localScale.x >= 0.2f)
					{
						if(balloonsAttribs[iRow, iCol]._bonus != 0)
						{
							doubleBomb(balloonsAttribs[iRow, iCol]);
							transformBomb(iRow, iCol, balloonsAttribs[iRow, iCol]._bonus, 1);
							alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
							alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
							alMarkedFruits.AddRange(alMarkedFruitsH);
							alMarkedFruits.AddRange(alMarkedFruitsV);
							return (alMarkedFruits.Count > 0);
						}
						// The bonus type is written before setClassicBomb, and the centre remains
						// in the copied lists.
						balloonsAttribs[iRow, iCol]._bonus = 1;
						alMarkedFruits.AddRange(alMarkedFruitsH);
						alMarkedFruits.AddRange(alMarkedFruitsV);
						
						setClassicBomb(iRow, iCol, true, true, false);
						return (alMarkedFruits.Count > 0);
							
					}
				}
			} else {
				// Three or more horizontally: a plain cell copies only the horizontal list and
				// calls setColRowBomb with false as its first flag. The vertical branch below
				// passes true. An existing bonus is transformed to 3 here and to 2 there, and both
				// lists are copied.
				if( (tmpH + tmpH2) >= 3)
				{
					if(agoFruit[iRow, iCol] != null)
				{
					if(agoFruit[iRow, iCol].transform.localScale.x >= 0.2f)
					{
						if(balloonsAttribs[iRow, iCol]._bonus != 0)
						{
							doubleBomb(balloonsAttribs[iRow, iCol]);
							transformBomb(iRow, iCol, balloonsAttribs[iRow, iCol]._bonus, 3);
							
							alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
							alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
							alMarkedFruits.AddRange(alMarkedFruitsH);
							alMarkedFruits.AddRange(alMarkedFruitsV);
							return (alMarkedFruits.Count > 0);
						}
							alMarkedFruits.AddRange(alMarkedFruitsH);
							
							setColRowBomb(iRow, iCol, false, true, true);
							return (alMarkedFruits.Count > 0);
					}
					}
				} else {
					if( (tmpV + tmpV2) >= 3)
					{
						if(agoFruit[iRow, iCol] != null)
					{
						if(agoFruit[iRow, iCol].transform.localScale.x >= 0.2f)
						{
							if(balloonsAttribs[iRow, iCol]._bonus != 0)
							{
								doubleBomb(balloonsAttribs[iRow, iCol]);
								transformBomb(iRow, iCol,  balloonsAttribs[iRow, iCol]._bonus, 2);
								alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
								alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
								alMarkedFruits.AddRange(alMarkedFruitsH);
								alMarkedFruits.AddRange(alMarkedFruitsV);
								return (alMarkedFruits.Count > 0);
							}
							alMarkedFruits.AddRange(alMarkedFruitsV);
							
							setColRowBomb(iRow, iCol, true, true, true);
							return (alMarkedFruits.Count > 0);
						}
					}
						
					} else {
						// Both lines are below three. A horizontal pair gets the centre appended;
						// failing that, a vertical pair is handled the same way. Example: left
						// returns 1, right 1, top and bottom 0. The total of 2 fails every earlier
						// test, so the centre joins alMarkedFruitsH and that list is copied.
						if(tmpH + tmpH2 == 2)
						{
							alMarkedFruitsH.Add(agoFruit[iRow, iCol]);
							alMarkedFruits.AddRange(alMarkedFruitsH);
							return (alMarkedFruits.Count > 0);
						} else {
							if(tmpV + tmpV2 == 2)
							{
							alMarkedFruitsV.Add(agoFruit[iRow, iCol]);	
							alMarkedFruits.AddRange(alMarkedFruitsV);
							return (alMarkedFruits.Count > 0);
							} else {
							// Neither line reached 2, so nothing is copied at the end.
							alMarkedFruitsH.Clear();
        					alMarkedFruitsV.Clear();
							}
						}
					}
				}
			}
        
			}
        // Reached only when a branch did not return; whatever the lists still hold is copied.
        alMarkedFruits.AddRange(alMarkedFruitsH);
		alMarkedFruits.AddRange(alMarkedFruitsV);
		
        return (alMarkedFruits.Count > 0);
    }
		
    /// <summary>
    /// Resets downAnim, runs the balloon movement update and clears _bShakeNeeded, so only a later
    /// match requests a shake again.
    /// </summary>
    private void shakeFruits()
    {
        downAnim = false;

		updateBalloonsMovements();

        _bShakeNeeded = false;
    }
	
	/// <summary>
	/// Scans each column, from the highest row index to the lowest, for runs among objects that are
	/// not yet queued. It then rebuilds alFruitsToDestroy without duplicates. Example: object A
	/// queued by two overlapping groups is kept on its first occurrence. It is dropped on its
	/// second, and if it is the first duplicate in this pass, setClassicBomb is placed at A's cell.
	/// </summary>
	private void checkForCombos () 
	{
		for (int y = 0; y < _TOTAL_COLS; y++)
		{
			for (int x = _TOTAL_ROWS - 1; x >= 0; x--)
			{
		
				if(agoFruit[x,y] != null)
				{
					if(chcekComboBallons(agoFruit[x,y]) == false)
					{

						Vector3 _tmpScale = agoFruit[x,y].transform.localScale;
						// Only objects wider than 0.7 in local x scale are grouped in this pass.
						if (_tmpScale.x > 0.7f)
						{
							FruitAttribs		attribs = balloonsAttribs[x,y];
						
							alTestGroup.Clear();
							groupComboBalloons(alTestGroup, x, y, attribs._type);
			
							// groupComboBalloons may already have turned the cell into a bonus.
							// The group itself is queued only with three or more objects.
							if(alTestGroup.Count >= 3)
							{
								alFruitsToDestroy.AddRange(alTestGroup);
							}
						}
					}
				}
			}
		}
		
		bool		_bCheck		= false;
		// Starting at -5 sends the first kept object into the else branch below for any type other
		// than -5.
		int			_iCurrType	= -5;
		ArrayList alCheckedBalloons = new ArrayList();
		
		foreach(object balloon in alFruitsToDestroy)
		{
			if(alCheckedBalloons.Contains(balloon) == false)
			{
				if(balloon != null)
				{
					// Each first occurrence raises that object's own _multiplicator by one.
					alCheckedBalloons.Add(balloon);
					((GameObject)balloon).GetComponent<FruitAttribs>()._multiplicator++;
				}
			} else 
				{
					if(_bCheck == false)
					{
						setClassicBomb(((GameObject)balloon).GetComponent<FruitAttribs>()._row, ((GameObject)balloon).GetComponent<FruitAttribs>()._col, true, true, false);
						_bCheck = true;
					}
					alCheckedBalloons.Remove(balloon);
				}
		}
		
		// Consecutive kept objects of the same type share one _iNewMultiplicator value, and each
		// change of type raises it by one. Example: types 2, 2, 4 starting from 0 get 1, 1 and 2.
		foreach(object balloon in alCheckedBalloons)
		{
			if(_iCurrType == ((GameObject)balloon).GetComponent<FruitAttribs>()._type)
			{
				((GameObject)balloon).GetComponent<FruitAttribs>()._multiplicator = _iNewMultiplicator;
			} else 
				{
					_iCurrType = ((GameObject)balloon).GetComponent<FruitAttribs>()._type;
					_iNewMultiplicator ++;
					((GameObject)balloon).GetComponent<FruitAttribs>()._multiplicator = _iNewMultiplicator;
				}
		}
		
		// The queue is replaced by the deduplicated list.
		alFruitsToDestroy.Clear();
		
		if(alCheckedBalloons.Count > 0)
		{
			comboEscape = true;
		}
		
		alFruitsToDestroy.AddRange(alCheckedBalloons);
		
		if(alFruitsToDestroy.Count > 0)
		{
			// _iShowMessageID rises once for each pass that found something.
			_iShowMessageID++;
		}
		
		// During STATE_HAPPY_MOMENTS no further combo pass is requested. Otherwise another pass is
		// requested whenever this one found objects.
		if(_iActualState == STATE_HAPPY_MOMENTS)
		{
			_bComboCheckNeeded = false;
		} else 
			{
				_bComboCheckNeeded = alFruitsToDestroy.Count > 0;
			}
		_bShakeNeeded = alFruitsToDestroy.Count > 0;
	}
	
	/// <summary>
	/// Returns true when balloon is already in alFruitsToDestroy. Each iteration repeats the same
	/// Contains test, and with an empty queue the loop never runs and the result is false.
	/// </summary>
	private bool chcekComboBallons(GameObject balloon)
	{
		for (int i= 0; i < alFruitsToDestroy.Count; i++)
		{
			if(alFruitsToDestroy.Contains(balloon))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same decision tree as groupFruits, called by checkForCombos. It returns false, after
	/// clearing the scratch lists, for an empty cell or one with localScale.x under 0.5.
	/// </summary>
	private bool groupComboBalloons(ArrayList alMarkedFruits, int iRow, int iCol, int iType)
    {
		if(agoFruit[iRow, iCol] == null)
		{
			alMarkedFruitsH.Clear();
        	alMarkedFruitsV.Clear();
		return false;
		}
		// The early false return leaves alMarkedFruits untouched; checkForCombos clears its list
		// before each call.
		if(agoFruit[iRow, iCol].transform.localScale.x < 0.5f)
		{
			alMarkedFruitsH.Clear();
        	alMarkedFruitsV.Clear();
		return false;
		}
		
        alMarkedFruitsH.Clear();
        alMarkedFruitsV.Clear();
		
		int tmpH = markFruitsOnLeft(alMarkedFruitsH, iRow, iCol, iType);
			int tmpH2 = markFruitsOnRight(alMarkedFruitsH, iRow, iCol, iType);
			
			int tmpV = markFruitsOnTop(alMarkedFruitsV, iRow, iCol, iType);
			int tmpV2 = markFruitsOnBottom(alMarkedFruitsV, iRow, iCol, iType);
		
	    	// From here, the outcomes match groupFruits. Four or more in a line leads to bonus 5,
	    	// both lines lead to bonus 1, and three or more horizontally or vertically lead to the
	    	// matching setColRowBomb call. A pair gets its centre appended.
	    	if( ( (tmpH + tmpH2) >= 4) || ((tmpV + tmpV2) >= 4) )
				{
				if(balloonsAttribs[iRow, iCol]._bonus != 0)
				{
					doubleBomb(balloonsAttribs[iRow, iCol]);
					
					transformBomb(iRow, iCol, balloonsAttribs[iRow, iCol]._bonus, 5);
					alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
					alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
					if(tmpH + tmpH2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsH);
					}

					if(tmpV + tmpV2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsV);
					}
					
					return (alMarkedFruits.Count > 0);
				}
				if(agoFruit[iRow, iCol] != null)
				{
					if(tmpH + tmpH2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsH);
					}

					if(tmpV + tmpV2 >= 2)
					{
						alMarkedFruits.AddRange(alMarkedFruitsV);
					}
					
					setSpectrumBomb(iRow, iCol, true);
					return (alMarkedFruits.Count > 0);
				}

				} else {
			
				
			if( ( (tmpH + tmpH2) >= 2) && ((tmpV + tmpV2) >= 2) )
			{
				if(agoFruit[iRow, iCol] != null)
				{
					if(agoFruit[iRow, iCol].transform.localScale.x >= 0.5f)
					{
						if(balloonsAttribs[iRow, iCol]._bonus != 0)
						{
							doubleBomb(balloonsAttribs[iRow, iCol]);
							transformBomb(iRow, iCol, balloonsAttribs[iRow, iCol]._bonus, 1);
							alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
							alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
							alMarkedFruits.AddRange(alMarkedFruitsH);
							alMarkedFruits.AddRange(alMarkedFruitsV);
							return (alMarkedFruits.Count > 0);
						}
						balloonsAttribs[iRow, iCol]._bonus = 1;
						alMarkedFruits.AddRange(alMarkedFruitsH);
						alMarkedFruits.AddRange(alMarkedFruitsV);
						
						setClassicBomb(iRow, iCol, true, true, false);
						return (alMarkedFruits.Count > 0);
							
					}
				}
			} else {
				if( (tmpH + tmpH2) >= 3)
				{
					if(agoFruit[iRow, iCol] != null)
				{
					if(agoFruit[iRow, iCol].transform.localScale.x >= 0.5f)
					{
						if(balloonsAttribs[iRow, iCol]._bonus != 0)
						{
							doubleBomb(balloonsAttribs[iRow, iCol]);
							transformBomb(iRow, iCol, balloonsAttribs[iRow, iCol]._bonus, 3);
							
							alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
							alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
							alMarkedFruits.AddRange(alMarkedFruitsH);
							alMarkedFruits.AddRange(alMarkedFruitsV);
							return (alMarkedFruits.Count > 0);
						}
							alMarkedFruits.AddRange(alMarkedFruitsH);
							
							setColRowBomb(iRow, iCol, false, true, true);
							return (alMarkedFruits.Count > 0);
					}
					}
				} else {
					if( (tmpV + tmpV2) >= 3)
					{
						if(agoFruit[iRow, iCol] != null)
					{
						if(agoFruit[iRow, iCol].transform.localScale.x >= 0.2f)
						{
							if(balloonsAttribs[iRow, iCol]._bonus != 0)
							{
								doubleBomb(balloonsAttribs[iRow, iCol]);
								transformBomb(iRow, iCol,  balloonsAttribs[iRow, iCol]._bonus, 2);
								alMarkedFruitsH.Remove(agoFruit[iRow, iCol]);
								alMarkedFruitsV.Remove(agoFruit[iRow, iCol]);
								alMarkedFruits.AddRange(alMarkedFruitsH);
								alMarkedFruits.AddRange(alMarkedFruitsV);
								return (alMarkedFruits.Count > 0);
							}
							alMarkedFruits.AddRange(alMarkedFruitsV);
							
							setColRowBomb(iRow, iCol, true, true, true);
							return (alMarkedFruits.Count > 0);
						}
					}
						
					} else {
						if(tmpH + tmpH2 == 2)
						{
							alMarkedFruitsH.Add(agoFruit[iRow, iCol]);
							alMarkedFruits.AddRange(alMarkedFruitsH);
							return (alMarkedFruits.Count > 0);
						} else {
							if(tmpV + tmpV2 == 2)
							{
							alMarkedFruitsV.Add(agoFruit[iRow, iCol]);	
							alMarkedFruits.AddRange(alMarkedFruitsV);
							return (alMarkedFruits.Count > 0);
							} else {
							alMarkedFruitsH.Clear();
        					alMarkedFruitsV.Clear();
							}
						}
					}
				}
			}
        
			}
        // Reached only when a branch did not return. If both lines fell short, the lists were just
        // cleared.
        alMarkedFruits.AddRange(alMarkedFruitsH);
		alMarkedFruits.AddRange(alMarkedFruitsV);
		
		return (alMarkedFruits.Count > 0);
    }
	
     /// <summary>
     /// Points the child named "sprFruit" at the sprite for type and resets its tint to opaque
     /// white. Types outside 0 to 5 leave the sprite unchanged, and a null balloon is ignored.
     /// </summary>
     private void setBallonSprite(int type, GameObject balloon)
    {
       	if(balloon == null) {return;}
        switch (type)
        {
			// Type numbers do not map one to one onto sprite names: 0 uses name 2, 1 uses 0, 2
			// uses 1, 3 and 4 are swapped, and 5 uses 5.
			case 0:
				balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().SetSprite("SprSheetGameObjectBalloons/2");
                balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1);
            break;
                    
			case 1:
				balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().SetSprite("SprSheetGameObjectBalloons/0");
                balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1);
            break;
			
			case 2:
                balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().SetSprite("SprSheetGameObjectBalloons/1");
				balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1);
				break;

			case 3:
                balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().SetSprite("SprSheetGameObjectBalloons/4");
				balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1);
			break;
			
			case 4:
                balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().SetSprite("SprSheetGameObjectBalloons/3");
				balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1);
			break;
			
			case 5:
                balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().SetSprite("SprSheetGameObjectBalloons/5");
				balloon.transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>().color = new Color(1, 1, 1);
            break;
        }
    }
}
