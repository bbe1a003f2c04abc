/*
 * Finds a swap that would complete a line of three same-type balloons or pair two bonus balloons,
 * highlights it as a hint or starts a shuffle when none exists, and decides when a level ends in
 * five game modes. The finders scan agoFruit and balloonsAttribs, indexed [row, column], and
 * return on the first match. On success they leave the matched objects in both testPossibleMove
 * and hintBallons; on failure both lists are left empty. possibleCombination and
 * possibleNewPosition filter which balloons may take part in a line. showHint animates whatever
 * testPossibleMove holds, and resetAutoHint, called at the start of each finder, winds down the
 * previous hint before the list is rebuilt. assessmentState turns score, moves and goal counters
 * into _iActualState 3, 4 or STATE_HAPPY_MOMENTS.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Runtime.CompilerServices;

public partial class BoardScript : MonoBehaviour 
{
	/// <summary>
	/// Looks for two same-type balloons in one column at rows z and z+2, plus a third of that type
	/// in the column to the right at row z+1, beside the gap. Swapping that third balloon into the
	/// gap would make a vertical line of three. Example: z=2, x=3 checks [2,3], [3,4] and [4,3],
	/// with the gap at [3,3]. The scan goes column by column, starting at the left.
	/// </summary>
	bool posibleMoveInColumnOneBlankRight(bool hint)
	{
		
		resetAutoHint();
		testPossibleMove.Clear ();
		hintBallons.Clear ();

		for (int x=0; x < _TOTAL_COLS; x++) 
		{
			for (int z=0; z < _TOTAL_ROWS; z++) 
			{
				// Skips start rows whose pattern would run past the last row. With 9 rows, z+2
				// must be at most 8, so the last start row tested is 6.
				if(z+2 > _TOTAL_ROWS - 1)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
					
				if(x+1 > _TOTAL_COLS-1)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
				
				// The gap cell must not be marked in blankSpace. All three balloon cells must hold
				// objects before their attribs are read below.
				if(agoFruit[z, x] != null && agoFruit[z+1, x+1] != null && agoFruit[z+2, x] != null && blankSpace[z+1, x] == null)
				{
					FruitAttribs firstBallon = balloonsAttribs[z, x];
					FruitAttribs secondBallon = balloonsAttribs[z+1, x+1];
					FruitAttribs thirdBallon = balloonsAttribs[z+2, x];
					
					// The balloon that would move must not have _extra 1. possibleNewPosition
					// requires the gap to hold a movable balloon, which it would trade places
					// with.
					if(possibleCombination(z, x, z+1, x+1, z+2, x) && balloonsAttribs[z+1, x+1]._extra!=1 && possibleNewPosition(z+1, x))
					{
						
						// Types are compared in a chain, first to second and then second to third,
						// so all three must share one type.
						if(firstBallon._type == secondBallon._type)
						{
							
							if(secondBallon._type == thirdBallon._type)
							{
								
								hintBallons.Add(agoFruit[z, x]);
								hintBallons.Add(agoFruit[z+1, x+1]);
								hintBallons.Add(agoFruit[z+2, x]);
								
								testPossibleMove.Add (agoFruit[z, x]);
								testPossibleMove.Add (agoFruit[z+1, x+1]);
								testPossibleMove.Add (agoFruit[z+2, x]);

								
								return true;
							}
							else
							{
								testPossibleMove.Clear ();
								hintBallons.Clear ();
							}
						}
					}
				}
			}
		}
		
		testPossibleMove.Clear ();	
		hintBallons.Clear ();	

		return false;
	}

	/// <summary>
	/// Mirror of the right-hand search: the third balloon sits in column x-1 beside the gap, so
	/// column 0 is always skipped.
	/// </summary>
	bool posibleMoveInColumnOneBlankLeft(bool hint)
	{

		resetAutoHint();
		testPossibleMove.Clear ();
		hintBallons.Clear ();

		for (int x=0; x < _TOTAL_COLS; x++) 
		{
			for (int z=0; z < _TOTAL_ROWS; z++) 
			{
				if(z+2 > _TOTAL_ROWS - 1)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
					
				if(x-1 < 0)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
				
				if(agoFruit[z, x] != null && agoFruit[z+1, x-1] != null && agoFruit[z+2, x] != null && blankSpace[z+1, x] == null)
				{
					
					
					FruitAttribs firstBallon = balloonsAttribs[z, x];
					FruitAttribs secondBallon = balloonsAttribs[z+1, x-1];
					FruitAttribs thirdBallon = balloonsAttribs[z+2, x];
					
					if(possibleCombination(z, x, z+1, x-1, z+2, x) && balloonsAttribs[z+1, x-1]._extra!=1 && possibleNewPosition(z+1, x))
					{
						
						if(firstBallon._type == secondBallon._type)
						{
							
							if(secondBallon._type == thirdBallon._type)
							{
								
								hintBallons.Add(agoFruit[z, x]);
								hintBallons.Add(agoFruit[z+1, x-1]);
								hintBallons.Add(agoFruit[z+2, x]);
								
								testPossibleMove.Add (agoFruit[z, x]);
								testPossibleMove.Add (agoFruit[z+1, x-1]);
								testPossibleMove.Add (agoFruit[z+2, x]);

								return true;
							}
							else
							{
								testPossibleMove.Clear ();
								hintBallons.Clear ();
							}
						}
					}
				}
			}
		}
		
		testPossibleMove.Clear ();	
		hintBallons.Clear ();
		
		return false;
	}

	/// <summary>
	/// Here x is the row and z the column. The search finds two same-type balloons in row x at
	/// columns z and z+2, plus a third in row x-1 at column z+1, so swapping it into [x, z+1] would
	/// make a horizontal line. Example: x=4, z=1 checks [4,1], [3,2] and [4,3], with the gap at
	/// [4,2]. Row 0 is skipped.
	/// </summary>
	bool posibleMoveInColumnOneBlankUp(bool hint)
	{
		
		resetAutoHint();
		testPossibleMove.Clear ();
		hintBallons.Clear ();

		for (int x=0; x < _TOTAL_ROWS; x++) 
		{
			for (int z=0; z < _TOTAL_COLS; z++) 
			{
				if(z+2 > _TOTAL_COLS - 1)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
					
				if(x-1 < 0)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
				
				if(agoFruit[x, z] != null && agoFruit[x-1, z+1] != null && agoFruit[x, z+2] != null && blankSpace[x, z+1] == null)
				{
					
					
					FruitAttribs firstBallon = balloonsAttribs[x, z];
					FruitAttribs secondBallon = balloonsAttribs[x-1, z+1];
					FruitAttribs thirdBallon = balloonsAttribs[x, z+2];
					
					if(possibleCombination(x, z, x-1, z+1, x, z+2) && balloonsAttribs[x-1, z+1]._extra!=1 && possibleNewPosition(x, z+1))
					{
						
						if(firstBallon._type == secondBallon._type)
						{
							
							if(secondBallon._type == thirdBallon._type)
							{
								
								hintBallons.Add(agoFruit[x, z]);
								hintBallons.Add(agoFruit[x-1, z+1]);
								hintBallons.Add(agoFruit[x, z+2]);
								
								testPossibleMove.Add (agoFruit[x, z]);
								testPossibleMove.Add (agoFruit[x-1, z+1]);
								testPossibleMove.Add (agoFruit[x, z+2]);

								return true;
							}
							else
							{
								testPossibleMove.Clear ();
								hintBallons.Clear ();
							}
						}
					}
				}
			}
		}
		
		testPossibleMove.Clear ();	
		hintBallons.Clear ();
		
		return false;
	}

	/// <summary>
	/// Same horizontal pattern as the search above, but the third balloon is in row x+1 beside the
	/// gap, so the last row is skipped.
	/// </summary>
	bool posibleMoveInColumnOneBlankDown(bool hint)
	{

		resetAutoHint();
		testPossibleMove.Clear ();
		hintBallons.Clear ();

		for (int x=0; x < _TOTAL_ROWS; x++) 
		{
			for (int z=0; z < _TOTAL_COLS; z++) 
			{
				if(z+2 > _TOTAL_COLS - 1)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
					
				if(x+1 > _TOTAL_ROWS-1)
				{
					testPossibleMove.Clear ();
					hintBallons.Clear ();
					continue;
				}
				
				if(agoFruit[x, z] != null && agoFruit[x+1, z+1] != null && agoFruit[x, z+2] != null && blankSpace[x, z+1] == null)
				{
					
					
					FruitAttribs firstBallon = balloonsAttribs[x, z];
					FruitAttribs secondBallon = balloonsAttribs[x+1, z+1];
					FruitAttribs thirdBallon = balloonsAttribs[x, z+2];
					
					if(possibleCombination(x, z, x+1, z+1, x, z+2) && balloonsAttribs[x+1, z+1]._extra!=1 && possibleNewPosition(x, z+1))
					{
						
						if(firstBallon._type == secondBallon._type)
						{
							
							if(secondBallon._type == thirdBallon._type)
							{
								
								hintBallons.Add(agoFruit[x, z]);
								hintBallons.Add(agoFruit[x+1, z+1]);
								hintBallons.Add(agoFruit[x, z+2]);
								
								testPossibleMove.Add (agoFruit[x, z]);
								testPossibleMove.Add (agoFruit[x+1, z+1]);
								testPossibleMove.Add (agoFruit[x, z+2]);

								return true;
							}
							else
							{
								testPossibleMove.Clear ();
								hintBallons.Clear ();
							}
						}
					}
				}
			}
		}
		
		testPossibleMove.Clear ();
		
		return false;
	}

	/// <summary>
	/// Looks for two orthogonally adjacent balloons where each has a _bonus of 1, 2, 3 or 5 and
	/// neither has _extra 1. Swapping such a pair counts as a valid move. Each cell is tested
	/// against its neighbours at x+1, x-1, z+1 and z-1, in that order, each behind a bounds check.
	/// The first qualifying pair is returned.
	/// </summary>
	bool posibleMoveBomb(bool hint)
	{
		resetAutoHint();
		testPossibleMove.Clear ();
		hintBallons.Clear ();

		for (int z=0; z < _TOTAL_ROWS; z++)
		{
			for (int x=0; x < _TOTAL_COLS; x++)
			{
				if(x+1 <= _TOTAL_COLS-1)
				{			
					if(agoFruit[z, x] != null && agoFruit[z, x+1] != null)
					{
						FruitAttribs clickedBallon = balloonsAttribs[z, x];
						FruitAttribs nextBallon = balloonsAttribs[z, x+1];
												
						if(clickedBallon._extra!=1 && nextBallon._extra!=1)
						{
							//BOMBE MIT BOMBE
							if(clickedBallon._bonus == 1 || clickedBallon._bonus == 3 || clickedBallon._bonus == 2 || clickedBallon._bonus == 5)
							{
								if(nextBallon._bonus == 1 || nextBallon._bonus == 3 || nextBallon._bonus == 2 || nextBallon._bonus == 5)
								{
									hintBallons.Add(agoFruit[z, x]);
									hintBallons.Add(agoFruit[z, x+1]);
								
									testPossibleMove.Add (agoFruit[z, x]);
									testPossibleMove.Add (agoFruit[z, x+1]);

									return true;
								}
							}
						}
					}
				}
				if(x-1 >= 0)
				{
					if(agoFruit[z, x] != null && agoFruit[z, x-1] != null)
					{
						FruitAttribs clickedBallon = balloonsAttribs[z, x];
						FruitAttribs nextBallon = balloonsAttribs[z, x-1];
						
						if(clickedBallon._extra!=1 && nextBallon._extra!=1)
						{
							//BOMBE MIT BOMBE
							if(clickedBallon._bonus == 1 || clickedBallon._bonus == 3 || clickedBallon._bonus == 2 || clickedBallon._bonus == 5)
							{
								if(nextBallon._bonus == 1 || nextBallon._bonus == 3 || nextBallon._bonus == 2 || nextBallon._bonus == 5)
								{
									hintBallons.Add(agoFruit[z, x]);
									hintBallons.Add(agoFruit[z, x-1]);
								
									testPossibleMove.Add (agoFruit[z, x]);
									testPossibleMove.Add (agoFruit[z, x-1]);

									return true;
								}
							}
						}
					}
				}
				
				if(z+1 <= _TOTAL_ROWS-1)
				{
					if(agoFruit[z, x] != null && agoFruit[z+1, x] != null)
					{
						FruitAttribs clickedBallon = balloonsAttribs[z, x];
						FruitAttribs nextBallon = balloonsAttribs[z+1, x];
						
						if(clickedBallon._extra!=1 && nextBallon._extra!=1)
						{
							//BOMBE MIT BOMBE
							if(clickedBallon._bonus == 1 || clickedBallon._bonus == 3 || clickedBallon._bonus == 2 || clickedBallon._bonus == 5)
							{
								if(nextBallon._bonus == 1 || nextBallon._bonus == 3 || nextBallon._bonus == 2 || nextBallon._bonus == 5)
								{
									hintBallons.Add(agoFruit[z, x]);
									hintBallons.Add(agoFruit[z+1, x]);
								
									testPossibleMove.Add (agoFruit[z, x]);
									testPossibleMove.Add (agoFruit[z+1, x]);
									
									return true;
								}
							}
						}
					}
				}
				
				if(z-1 >= 0)
				{
					if(agoFruit[z, x] != null && agoFruit[z-1, x] != null)
					{
						FruitAttribs clickedBallon = balloonsAttribs[z, x];
						FruitAttribs nextBallon = balloonsAttribs[z-1, x];
						
						if(clickedBallon._extra!=1 && nextBallon._extra!=1)
						{
							//BOMBE MIT BOMBE
							if(clickedBallon._bonus == 1 || clickedBallon._bonus == 3 || clickedBallon._bonus == 2 || clickedBallon._bonus == 5)
							{
								if(nextBallon._bonus == 1 || nextBallon._bonus == 3 || nextBallon._bonus == 2 || nextBallon._bonus == 5)
								{
									hintBallons.Add(agoFruit[z, x]);
									hintBallons.Add(agoFruit[z-1, x]);
								
									testPossibleMove.Add (agoFruit[z, x]);
									testPossibleMove.Add (agoFruit[z-1, x]);
									
									return true;
								}
							}
						}
					}
				}
			}
		}
		
		testPossibleMove.Clear ();
		
		return false;
	}

	/// <summary>
	/// Accepts three cells for a line only if every balloon is visible and none has a _bonus of 7,
	/// 8, 9, _K_BONUS_PAPER or STATE_USE_BONUS. It does not read agoFruit, so the callers confirm
	/// the cells are occupied first.
	/// </summary>
	public bool possibleCombination(int _y1, int _x1, int _y2, int _x2, int _y3, int _x3)
	{
		if(!balloonsAttribs[_y1, _x1]._RendererBalloon.enabled)
			return false;

		if(!balloonsAttribs[_y2, _x2]._RendererBalloon.enabled)
			return false;

		if(!balloonsAttribs[_y3, _x3]._RendererBalloon.enabled)
			return false;

		if(balloonsAttribs[_y1, _x1]._bonus != 8 &&
		   balloonsAttribs[_y2, _x2]._bonus != 8 &&
		   balloonsAttribs[_y3, _x3]._bonus != 8 &&

		   balloonsAttribs[_y1, _x1]._bonus != 7 &&
		   balloonsAttribs[_y2, _x2]._bonus != 7 &&
		   balloonsAttribs[_y3, _x3]._bonus != 7 &&

		   balloonsAttribs[_y1, _x1]._bonus != 9 &&
		   balloonsAttribs[_y2, _x2]._bonus != 9 &&
		   balloonsAttribs[_y3, _x3]._bonus != 9 &&

		   balloonsAttribs[_y1, _x1]._bonus != KeyParameters._K_BONUS_PAPER &&
		   balloonsAttribs[_y2, _x2]._bonus != KeyParameters._K_BONUS_PAPER &&
		   balloonsAttribs[_y3, _x3]._bonus != KeyParameters._K_BONUS_PAPER &&

		   balloonsAttribs[_y1, _x1]._bonus != BoardScript.STATE_USE_BONUS &&
		   balloonsAttribs[_y2, _x2]._bonus != BoardScript.STATE_USE_BONUS &&
		   balloonsAttribs[_y3, _x3]._bonus != BoardScript.STATE_USE_BONUS)
			return true;
		else 
			return false;
	}

	/// <summary>
	/// Detects a board that can no longer form lines while paper balloons remain; if allPaperBallon
	/// is empty, it returns false at once. Otherwise it counts visible, ordinary balloons per
	/// _type, leaving out the bonus values that possibleCombination rejects and any _extra 1. If no
	/// type reaches 4, it sets _iActualState to 4 (the failed-level value in assessmentState),
	/// gathers statistics and returns true. Example: counts {3,2,0,1,0,0} give true; one type at 4
	/// gives false.
	/// </summary>
	public bool isInsufficientColorCount()
	{
		bool paperBallonCountSufficient = (allPaperBallon.Count > 0);

		if(!paperBallonCountSufficient)
			return false;

		int[] aColorCount = new int[6];

		for (int z=0; z < _TOTAL_ROWS; z++) 
		{
			for (int x=0; x < _TOTAL_COLS; x++)
			{
				if(agoFruit[z, x] != null)
				{
					if(balloonsAttribs[z, x]._bonus != 8 &&
					   balloonsAttribs[z, x]._bonus != 7 &&
					   balloonsAttribs[z, x]._bonus != 9 &&
					   balloonsAttribs[z, x]._bonus != KeyParameters._K_BONUS_PAPER &&
					   balloonsAttribs[z, x]._bonus != BoardScript.STATE_USE_BONUS &&
					    balloonsAttribs[z, x]._extra != 1 &&
					    balloonsAttribs[z, x]._RendererBalloon.enabled &&
					   balloonsAttribs[z, x]._type <= 6)
					{
						aColorCount[balloonsAttribs[z, x]._type]++;
					}
				}
			}
		}

		// Starts true and is cleared by any type that has at least four balloons.
		bool bAllInsufficient = true;
		for (int i = 0; i < aColorCount.Length; ++i) 
		{
			if (aColorCount[i] >= 4 ) 
			{
				bAllInsufficient = false;
			}
		}

		if (bAllInsufficient) 
		{
			if(paperBallonCountSufficient)
			{
				_iActualState = 4;
				GameStat.getGameStatistics ();
			}
			
			return true;
		}

		return false;	
	}


	/// <summary>
	/// Decides whether the balloon in the gap cell may be swapped out. The cell must be occupied
	/// and visible, and its balloon must not be paper, have _bonus 9, or have _extra 1.
	/// </summary>
	public bool possibleNewPosition(int _y, int _x)
	{
		if(agoFruit[_y, _x] == null)
			return false;
		if(!balloonsAttribs[_y, _x]._RendererBalloon.enabled)
			return false;

		if(balloonsAttribs[_y, _x]._bonus ==  KeyParameters._K_BONUS_PAPER)
			return false;
		if(balloonsAttribs[_y, _x]._bonus ==  9)
			return false;

		if(balloonsAttribs[_y, _x]._extra == 1)
			return false;

		return true;
	}

	/// <summary>
	/// Checks whether the level has ended for the given mode (0, 1, 2, 3 or 5; any other mode
	/// returns false). It returns true only right after changing _iActualState. A win needs at
	/// least the one-star score from LevelData. On a win it sets 3, or switches to
	/// STATE_HAPPY_MOMENTS when getHappyMomentMode finds a bonus balloon (in modes 2, 3 and 5, also
	/// when moves remain). A loss sets 4. The happy-moment branch disables UI input and controls
	/// first but changes state only once nothing is moving; until then it returns false, and the
	/// next call retries with input still blocked.
	/// </summary>
	private bool assessmentState(int mode)
	{
		switch (mode) {
		//CLASSIC
		case 0:
			//Check Limit Fly Ends
			if(pGameData.ActualMoves <=  0)
			{
				// getHappyMomentMode is reached only after the score test passes, and it may call
				// setClassicBomb on a cell as a side effect.
				if(pGameData.ActualScore >= LevelData.GetScoreForStars(pGameData.ActualLevel, 1, pGameData.ActualLevelIsBonus))
				{
					//check happy 
					if(getHappyMomentMode())
					{
						_controllerGame.DisableUIInput();
						_disableControls = true;
						if (!updateBalloonsMovements() && noBalloonFalling()) 
						{
							_iActualState = STATE_HAPPY_MOMENTS;
							editTotalColors();
							_bHappyMomentShow = true;
							disableAutoHint ();
							return true;
						}
					}
					else
					{			
						//LEVEL COMPLETED
						disableAutoHint ();
						GameStat.getGameStatistics ();
						_iActualState = 3;
						
						return true;
					}
				}
				else
				{		
					//LEVEL FAILED
					disableAutoHint ();
					GameStat.getGameStatistics ();
					_iActualState = 4;

					return true;
				}
			}
			break;
		//TIMED
		case 1:
			//TIMED OBJECTIVE
			if(_timedObjective.TimeIsUp && !_ExtraTimeScript._Enable)
			{
				// Timed mode ends only when the timer has run out and extra time is not active;
				// the same score test as classic mode then applies.
				if(pGameData.ActualScore >= LevelData.GetScoreForStars(pGameData.ActualLevel, 1, pGameData.ActualLevelIsBonus))
				{
					//check happy
					if(getHappyMomentMode())
					{
						_controllerGame.DisableUIInput();
						_disableControls = true;
						if (!updateBalloonsMovements() && noBalloonFalling()) 
						{
							_iActualState = STATE_HAPPY_MOMENTS;
							editTotalColors();
							_bHappyMomentShow = true;
							disableAutoHint ();
							return true;
						}
					}
					else
					{
						//LEVEL COMPLETED
						disableAutoHint ();
						GameStat.getGameStatistics ();
						_iActualState = 3;
						
						return true;
					}
				}
				else
				{
					//LEVEL FAILED
					disableAutoHint ();
					GameStat.getGameStatistics ();
					_iActualState = 4;

					return true;
				}
			}
			break;
		//SANDWICH
		case 3:
			// While blocks remain and moves are spent, sandwich mode returns false if a balloon is
			// still falling and no movement update is running, so the check repeats on the next
			// call. Otherwise it fails.
			if(pGameData.ActualBlocks > 0)
			{
				//Check Limit Fly Ends
				if(pGameData.ActualMoves <=  0)
				{
					if(!updateBalloonsMovements() && !noBalloonFalling()) 
					{
						return false;
					}
					else
					{
						disableAutoHint ();
						GameStat.getGameStatistics ();
						_iActualState = 4;		
						return true;
					}
				}
			}
			else
			{
				if(pGameData.ActualScore >= LevelData.GetScoreForStars(pGameData.ActualLevel, 1, pGameData.ActualLevelIsBonus))
				{						
					// With all blocks gone and the score reached: moves above zero go to happy
					// moments, and getHappyMomentMode is not called. At exactly zero moves,
					// getHappyMomentMode chooses between happy moments and completion. Negative
					// moves fail. This branch waits on noBalloonAnimated rather than
					// noBalloonFalling.
					if(pGameData.ActualMoves >= 0)
					{
						//check happy
						if(pGameData.ActualMoves > 0 || getHappyMomentMode())
						{
							_controllerGame.DisableUIInput();
							_disableControls = true;
							if (!updateBalloonsMovements() && noBalloonAnimated()) 
							{
								_iActualState = STATE_HAPPY_MOMENTS;
								editTotalColors();
								_bHappyMomentShow = true;
								disableAutoHint ();
								return true;
							}
						}
						else
						{
							//LEVEL COMPLETED
							disableAutoHint ();
							GameStat.getGameStatistics ();
							_iActualState = 3;
							
							return true;
						}
					}
					else
					{
						disableAutoHint ();
						GameStat.getGameStatistics ();
						_iActualState = 4;
						
						return true;
					}
					
				}
				else
				{
					// If the score is still short, the level fails only once moves run out;
					// otherwise play continues.
					if(pGameData.ActualMoves <=  0)
					{
						disableAutoHint ();
						GameStat.getGameStatistics ();
						_iActualState = 4;
						
						return true;
					}
				}
			}
			break;
		//FALLING
		case 2:
			//Check Escapers Out
			if(pGameData.ActualEscaper > 0)
			{
				//Check Limit Fly Ends
				if(pGameData.ActualMoves <=  0)
				{
					// Falling mode fails when escapers remain and moves are spent.
					disableAutoHint ();
					GameStat.getGameStatistics ();
					_iActualState = 4;
					
					return true;
				}
			}
			else
			{
				// With no escapers left, a reached score behaves as in sandwich mode. A short
				// score with zero or more moves changes nothing here, and negative moves fail.
				if(pGameData.ActualMoves >= 0)
				{
					if(pGameData.ActualScore >= LevelData.GetScoreForStars(pGameData.ActualLevel, 1, pGameData.ActualLevelIsBonus))
					{												
						//check happy
						if(pGameData.ActualMoves > 0 || getHappyMomentMode())
						{
							_controllerGame.DisableUIInput();
							_disableControls = true;
							if (!updateBalloonsMovements() && noBalloonFalling()) 
							{
								editTotalColors();
								_iActualState = STATE_HAPPY_MOMENTS;
								_bHappyMomentShow = true;
								disableAutoHint ();
								return true;
							}
						}
						else
						{							
							//LEVEL COMPLETED
							disableAutoHint ();
							GameStat.getGameStatistics ();
							_iActualState = 3;
							
							return true;
						}					
					}
				}
				else
				{
					disableAutoHint ();
					GameStat.getGameStatistics ();
					_iActualState = 4;

					return true;				
				}
			}
			break;
		//CROISSANT
		case 5:
			// Croissant mode adds both fall counters. When moves are spent, it returns false while
			// the board is idle and getFallObj finds a bonus 7 or 8 object in the bottom row;
			// otherwise it fails.
			if((pGameData.ActualFallSandwich + pGameData.ActualFallCroissant) > 0)
			{
				//Check Limit Fly Ends
				if(pGameData.ActualMoves <=  0)
				{
					if(!updateBalloonsMovements() && noBalloonAnimated() && getFallObj()) 
					{
						return false;
					}
					else
					{						
						_iActualState = 4;
						GameStat.getGameStatistics ();
						disableAutoHint ();
						return true;
					}
				}
			}
			else
			{
				if(pGameData.ActualMoves >= 0)
				{
					if(pGameData.ActualScore >= LevelData.GetScoreForStars(pGameData.ActualLevel, 1, pGameData.ActualLevelIsBonus))
					{																		
						//check happy
						if(pGameData.ActualMoves > 0 || getHappyMomentMode())
						{
							_controllerGame.DisableUIInput();
							_disableControls = true;
							if (!updateBalloonsMovements() && noBalloonFalling()) 
							{
								_iActualState = STATE_HAPPY_MOMENTS;
								editTotalColors();
								_bHappyMomentShow = true;
								disableAutoHint ();
								return true;
							}
						}
						else
						{
							//LEVEL COMPLETED
							disableAutoHint ();
							GameStat.getGameStatistics ();
							_iActualState = 3;
							
							return true;
						}
					}
					else if(pGameData.ActualMoves == 0)
					{
						// A short score at exactly zero moves fails; with moves left, play
						// continues.
						disableAutoHint ();
						GameStat.getGameStatistics ();
						_iActualState = 4;
						
						return true;	
					}
				}
				else
				{
					disableAutoHint ();
					GameStat.getGameStatistics ();
					_iActualState = 4;
					
					return true;	
				}
			}
			break;
		}

		return false;
	}

	/// <summary>
	/// Returns true at the first occupied cell, in row-major order, whose balloon has _bonus 1, 2,
	/// 3 or 5, or has _extra 2. For _extra 2 it first calls setClassicBomb on that cell, so this
	/// check changes the board.
	/// </summary>
	public bool getHappyMomentMode()
	{
		for (int z=0; z < _TOTAL_ROWS; z++) 
		{
			for (int x=0; x < _TOTAL_COLS; x++) 
			{
				if(agoFruit[z, x] != null)
				{
					//Bomben
					if(getBalloonComponent(z, x)._bonus == 1 ||
					   getBalloonComponent(z, x)._bonus == 2 ||
					   getBalloonComponent(z, x)._bonus == 3 ||
					   getBalloonComponent(z, x)._bonus == 5)
					{
						return true;
					}

					if(getBalloonComponent(z, x)._extra == 2)
					{
						setClassicBomb(z, x, false, false, true);	
						return true;					
					}

					if(_iActualState == BoardScript.STATE_HAPPY_MOMENTS && getBalloonComponent(z, x)._extra == 2)
					{
						setClassicBomb(z, x, false, false, true);	
						return true;					
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Scans only the last row (_TOTAL_ROWS-1) for a balloon whose _bonus is 7 or 8. Croissant mode
	/// uses the result to keep waiting instead of failing.
	/// </summary>
	public bool getFallObj()
	{
		for (int x=0; x < _TOTAL_COLS; x++) 
		{
			if(agoFruit[_TOTAL_ROWS-1, x] != null)
			{
				if(balloonsAttribs[_TOTAL_ROWS-1, x]._bonus == 7)
				{
					return true;
				}
				if(balloonsAttribs[_TOTAL_ROWS-1, x]._bonus == 8)
				{
					return true;
				}
			}
		}
			
		return false;
	}

	/// <summary>
	/// Does nothing while balloons move or explode. If isPossibleMove(true) succeeds, it clears the
	/// selection and plays the looping auto-hint animation on each object in testPossibleMove,
	/// where the finders leave the matched objects. Otherwise it hands over to showShuffle.
	/// </summary>
	private void showHint()
	{
		if(updateBalloonsMovements())
			return;

		if(updateBalloonExplosion())
			return;

		if(isPossibleMove(true))
		{
			resetSelectedFruit();
			// Incremented once for each hint shown.
			_iAnimCounter++;
			
			if(updateBalloonsMovements())
				return;

			for (int i = 0; i < (testPossibleMove.Count); i++) 
			{
				GameObject b = testPossibleMove[i] as GameObject;
				
				if(b!=null)
				{
					// A balloon already playing jumpBalloon keeps that clip; any other balloon is
					// stopped so the hint clip starts from the beginning.
					if(!b.animation.IsPlaying("jumpBalloon"))
					{
						b.animation.Stop();					
					}

					// Set before the play check, so a jumping balloon is also switched to looping;
					// resetAutoHint later sets it back to Once.
					b.animation.wrapMode = WrapMode.Loop;
					
					if(!b.animation.IsPlaying("jumpBalloon")) 
					{
						b.animation.Play(AnimationController.getAnimationName(AnimationController._AUTO_HINT_ANIMATION));						
					}
				}
			}
		}
		else
		{
			showShuffle();
		}
	}

	/// <summary>
	/// Starts a shuffle only if no swap back is pending, no shuffle is running, no move exists,
	/// enough colours remain and the board is idle.
	/// </summary>
	private void showShuffle()
	{
		if(swapBack)
			return;

		if(_bShuffleInProgress)
			return;

		if (!isPossibleMove(true)) 
		{
			// When isInsufficientColorCount returns true, it has already set the failed state, so
			// no shuffle starts.
			if(isInsufficientColorCount())
				return;
	
			if(testPossibleMove.Count == 0 && !updateBalloonsMovements() && noBalloonAnimated()) 
			{
				if(updateBalloonsMovements())
					return;

				if(updateBalloonExplosion())
					return;

				// The combo multiplier and message flags are reset before startShuffle, and the
				// message flags again after it, so any values startShuffle assigns to them are
				// overwritten.
				_iShowMessageID = 0;
				_iMultiplicatorCombo = 1;
				
				_bAwesomeShow = false;
				_bGreatShow = false;
				_bPerfectShow = false;
				
				startShuffle ();
				
				_iShowMessageID = 0;
				
				_bAwesomeShow = false;
				_bGreatShow = false;
				_bPerfectShow = false;
				// Set last; later calls return at the top until something clears it.
				_bShuffleInProgress = true;
			}
		}
	}

	/// <summary>
	/// Winds down the current hint. A balloon still animating gets WrapMode.Once, so its looping
	/// clip ends after the current cycle; an idle one is stopped. Only entries that are GameObjects
	/// are touched, then the list is emptied; hintBallons is not changed here.
	/// </summary>
	private void resetAutoHint()
	{
		for (int i = 0; i < (testPossibleMove.Count); i++) 
		{
			GameObject b = testPossibleMove[i] as GameObject;
			
			if(b!=null)
			{
				if(b.animation.isPlaying)
				{
					b.animation.wrapMode = WrapMode.Once;
				}
				else
				{
					b.animation.Stop();
				}
			}
		}	
		testPossibleMove.Clear ();
	}
}
