/*
 * Scans the board grids for a swap that would line up three fruits of one type, and also drives
 * the idle hint timer, the no-more-moves shuffle and the board reload after power-ups.
 * isPossibleMove runs a fixed sequence of pattern detectors. Each detector clears testPossibleMove
 * and hintBallons, walks agoFruit, blankSpace and balloonsAttribs, and on its first hit fills both
 * lists with the matching fruits and returns true, so the first detector that hits decides what
 * the lists hold. autoHint and shuffleAnimTime count their timers down by frame time across
 * successive calls. Every grid here is indexed [row, column].
 */
using UnityEngine;
using System;
using Random=UnityEngine.Random;

public partial class BoardScript : MonoBehaviour {

	//Prepare	Special Object Position bonus
	private int[,] prepareSpecialObjectPositionBonus() {
		// The new array starts all zero. A cell is set to 1 when both gameWorld and agoFruit hold
		// an object there and its attribs have _extra equal to 1, or a _bonus equal to
		// _K_BONUS_PAPER or 9. The three tests only ever write 1, so a cell meeting several of
		// them is still 1.
		int[,] _tempObjectPos = new int[_TOTAL_ROWS, _TOTAL_COLS];
		
		for(int y = 0; y < _TOTAL_ROWS; y++) {
			for(int x = 0; x < _TOTAL_COLS; x++) {	
				if((!(gameWorld[y,x] == null)) && (!(agoFruit[y,x] == null)) && 
					(balloonsAttribs[y,x]._extra == 1)) {
						_tempObjectPos[y,x] = 1;
				}
				if((!(gameWorld[y,x] == null)) && (!(agoFruit[y,x] == null)) && 
					(balloonsAttribs[y,x]._bonus == KeyParameters._K_BONUS_PAPER)) {
						_tempObjectPos[y,x] = 1;	
				}
				if((!(gameWorld[y,x] == null)) && (!(agoFruit[y,x] == null)) && 
					(balloonsAttribs[y,x]._bonus == 9)) {
						_tempObjectPos[y,x] = 1;	
				}
			}
		}
		return _tempObjectPos;
	}
	
	//After power up change the new board position
	private void reloadMatrix(GameObject[,] newMatrix, FruitAttribs[,] newFruitMatrix) {
		for(int y = 0; y < _TOTAL_ROWS; y++) {
			for(int x = 0; x < _TOTAL_COLS; x++) {	
				// Null entries in newMatrix leave the current agoFruit and balloonsAttribs cells
				// untouched, so only the cells that changed need filling. balloonsAttribs is
				// re-read from the new object so that the two arrays stay in step.
				if(!(newMatrix[y,x] == null)) {
					agoFruit[y,x] = newMatrix[y,x];
					balloonsAttribs[y,x] = agoFruit[y,x].GetComponent<FruitAttribs>();
				}
			}
		}
	}
	
	//Get center of the board X
	private float getCenterOfGameWorldX() {
		// Integer division picks the middle column index: 7 columns give column 3 and 8 give
		// column 4. Half a block width is then subtracted from that column's world X.
		if(_TOTAL_COLS%2 == 0) {
			return (getWorldColPosX(_TOTAL_COLS/2,true) - BLOCK_SIZE_X/2);
		}
		else {
			return (getWorldColPosX(_TOTAL_COLS/2,true) - BLOCK_SIZE_X/2); 
		}
	}
	
	//Get center of the board Y
	private float getCenterOfGameWorldY() {
		// Same scheme on rows: the middle row index from integer division, with half a block
		// height added to its world Y.
		if(_TOTAL_ROWS%2 == 0) {
			return (getWorldRowPosY(_TOTAL_ROWS/2,true) + BLOCK_SIZE_Y/2);
		}
		else {
			return (getWorldRowPosY(_TOTAL_ROWS/2,true) + BLOCK_SIZE_Y/2);
		}
	}
	
	// Shuffle fruits of the board
	private void shuffleAnimTime() {
		GameObject msg = null;
		// On the first call after a dead board, the no-more-moves message appears at the board
		// position (z = 1) and is destroyed after 0.8 seconds. showNoMoreMoves is then set so the
		// message shows once, and the method recurses so that the else branch runs in the same
		// frame.
		if(!showNoMoreMoves) {
			msg = (GameObject)Instantiate(_messageNoMoreMoves, 
				new Vector3(_boardGame.transform.position.x, _boardGame.transform.position.y, 1f), transform.rotation);
			Destroy(msg, 0.8f);
			showNoMoreMoves = true;
			msg = null;
			shuffleAnimTime();
		}		
		else {
			// checkShuff gates the one-time setup: UI input is disabled and the propeller object
			// spawned only on the first pass, after which the flag is cleared.
			if(checkShuff) {
				_controllerGame.DisableUIInput();
				_shuffleProppelerTemp = (GameObject)Instantiate(_shufflePropeller, _boardGame.transform.position, transform.rotation);
				checkShuff = false;
			}
			
			// Every pass restarts the hint timer at 3 seconds, clears alTestGroup and pending
			// input axes, and sets _bSelectorPressed before resetShuffle runs.
			hintTime = 3;
			alTestGroup.Clear();
			Input.ResetInputAxes();
			resetAutoHint();
			_bSelectorPressed = true;
			resetShuffle();
		}
		// shuffleTime drops by the frame time on each call. Once it is zero or below, resetShuffle
		// is called from here as well.
		if(shuffleTime > 0) {
			shuffleTime -= Time.deltaTime;
		}
		else {
			resetShuffle();
		}
	}

	// Auto hint for when the player is not touching at the screen for 3 seconds
	private bool autoHint(){
		// While updateBalloonsMovements returns true, the hint timer is held at 3 seconds, so the
		// countdown only advances on frames where it returns false.
		if(updateBalloonsMovements()) {
			hintTime = 3;
			return false;
		}		
		// Once the timer reaches zero, this returns true on every later call until hintTime is set
		// again elsewhere, for example by shuffleAnimTime. At 60 frames per second, 3 seconds is
		// about 180 calls.
		if(hintTime <= 0) {
			return true;
		}
		else {
			hintTime -= Time.deltaTime;
			return false;
		}
	}
	
	// Check possible move of the game
	private bool isPossibleMove(bool hint = false) {
		// Both branches run the same detectors and stop at the first that returns true, leaving
		// that detector's cells in testPossibleMove and hintBallons. A detector that finds nothing
		// clears both lists itself. The hint branch moves posibleMoveInColumnOneBlankLeft to the
		// end of its sequence. When testPossibleMove is already non-empty, the hint branch returns
		// true at once and this branch returns false without searching.
		if(!hint) {		
			if(testPossibleMove.Count == 0) {		
				resetAutoHint();	
				if(posibleMoveInRowOT(hint)) {
					return true;
				}
				if(posibleMoveInRowTO(hint)) {
					return true;
				}
				if(posibleMoveInRowAndColumnDownOT(hint)) {
					return true;
				}	
				if(posibleMoveInRowAndColumnDownTO(hint)) {
					return true;
				}
				if(posibleMoveInRowAndColumnUpOT(hint)) {
					return true;
				}	
				if(posibleMoveInRowAndColumnUpTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnOT(hint)) {
					return true;
				}	
				if(posibleMoveInColumnTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnAndRowLeftOT(hint)) {
					return true;
				}	
				if(posibleMoveInColumnAndRowLeftTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnAndRowRightOT(hint)) {
					return true;
				}
				if(posibleMoveInColumnAndRowRightTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnOneBlankLeft(hint)) {
					return true;
				}
				if(posibleMoveInColumnOneBlankRight(hint)) {
					return true;
				}
				if(posibleMoveInColumnOneBlankDown(hint)) {
					return true;
				}
				if(posibleMoveInColumnOneBlankUp(hint)) {
					return true;
				}
				if(posibleMoveBomb(hint)) {
					return true;
				}	
			}
		}
		else {
			// A move found by an earlier search is reused, so repeated hint checks do not rescan
			// the board while testPossibleMove still holds cells.
			if(testPossibleMove.Count == 0) {		
				resetAutoHint();	
				if(posibleMoveInRowOT(hint)) {
					return true;
				}
				if(posibleMoveInRowTO(hint)) {
					return true;
				}
				if(posibleMoveInRowAndColumnDownOT(hint)) {
					return true;
				}	
				if(posibleMoveInRowAndColumnDownTO(hint)) {
					return true;
				}
				if(posibleMoveInRowAndColumnUpOT(hint)) {
					return true;
				}	
				if(posibleMoveInRowAndColumnUpTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnOT(hint)) {
					return true;
				}	
				if(posibleMoveInColumnTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnAndRowLeftOT(hint)) {
					return true;
				}	
				if(posibleMoveInColumnAndRowLeftTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnAndRowRightOT(hint)) {
					return true;
				}
				if(posibleMoveInColumnAndRowRightTO(hint)) {
					return true;
				}
				if(posibleMoveInColumnOneBlankRight(hint)) {
					return true;
				}
				if(posibleMoveInColumnOneBlankDown(hint)) {
					return true;
				}
				if(posibleMoveInColumnOneBlankUp(hint)) {
					return true;
				}
				if(posibleMoveBomb(hint)) {
					return true;
				}	
				if(posibleMoveInColumnOneBlankLeft(hint)) {
					return true;
				}
			}
			else {
				return true;	
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Row pattern with a single fruit, a gap, then a pair: fruits at columns x, x+2 and x+3 of one
	/// row, with x+1 free of blankSpace. Moving the fruit at x into x+1 would line up x+1 to x+3.
	/// Like the other detectors here, it clears both lists first and returns true at the first cell
	/// where possibleCombination and possibleNewPosition both pass and all three _type values
	/// match.
	/// </summary>
	private bool posibleMoveInRowOT(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();	
		hintBallons.Clear();	
		int temp = 0;
		for(int _y = 0; _y < _TOTAL_ROWS; _y++) {
			for(int _x = 0; _x < _TOTAL_COLS; _x++) {		
				// The pattern reaches three columns to the right, so x must be at most
				// _TOTAL_COLS-4. With 8 columns, x runs 0 to 4, and the last three columns only
				// clear the lists.
				if(_x+3>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}				
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y, _x+2] != null)&& (agoFruit[_y, _x+3] != null)&& (blankSpace[_y, _x+1] == null)) {
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y,_x+2];
					FruitAttribs baloonThird = balloonsAttribs[_y,_x+3];
						
					// The fruit that would move (the one at x) must not have _extra equal to 1.
					// possibleNewPosition is asked about the gap cell it would move into.
					if((possibleCombination(_y, _x,_y, _x+2, _y, _x+3)) && 
						(balloonsAttribs[_y,_x]._extra != 1) && (possibleNewPosition(_y, _x+1))) 
					{
						// When the first two types differ, nothing is added or cleared and the
						// scan simply moves to the next cell.
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y,_x+2]);
								hintBallons.Add(agoFruit[_y,_x+3]);
								
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y,_x+2]);
								testPossibleMove.Add(agoFruit[_y,_x+3]);
								return true;	
							}
							else {								
								// The first two types match but the third differs, so the lists
								// are emptied and the scan continues.
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
				temp++;
			}		
		}
		// No cell matched. Both lists are left empty, so isPossibleMove goes on to the next
		// detector with nothing left over.
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Row pattern with a pair, a gap, then a single: fruits at x, x+1 and x+3, with x+2 free of
	/// blankSpace. Here the fruit at x+3 is the one that would move into x+2, so its _extra is the
	/// one tested.
	/// </summary>
	private bool posibleMoveInRowTO(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();	
		hintBallons.Clear();	
		int temp = 0;
		for(int _y = 0; _y < _TOTAL_ROWS; _y++) {
			for(int _x = 0; _x < _TOTAL_COLS; _x++) {		
				if(_x+3>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}				
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y, _x+1] != null)&& (agoFruit[_y, _x+3] != null)&& (blankSpace[_y, _x+2] == null)) {
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y,_x+1];
					FruitAttribs baloonThird = balloonsAttribs[_y,_x+3];
						
					if((possibleCombination(_y, _x,_y, _x+1, _y, _x+3)) && 
						(balloonsAttribs[_y,_x+3]._extra != 1) && (possibleNewPosition(_y, _x+2))) 
					{
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y,_x+1]);
								testPossibleMove.Add(agoFruit[_y,_x+3]);
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y,_x+1]);
								hintBallons.Add(agoFruit[_y,_x+3]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
				temp++;
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Two-row pattern: a single fruit at (y, x) and a pair at (y+1, x+1) and (y+1, x+2). Moving
	/// the single to (y+1, x) would complete row y+1. Because both x+2 and y+1 must stay inside the
	/// grid, the last two columns and the last row are skipped.
	/// </summary>
	private bool posibleMoveInRowAndColumnDownOT(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		int temp = 0;
		for(int _y = 0; _y < _TOTAL_ROWS; _y++) {
			for(int _x = 0; _x < _TOTAL_COLS; _x++) {		
				if(_x+2>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}		
				else if(_y+1>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y+1, _x+2] != null) && 
					(agoFruit[_y+1, _x+1] != null) && 
					(blankSpace[_y+1, _x] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y+1,_x+1];
					FruitAttribs baloonThird = balloonsAttribs[_y+1,_x+2];
						
					if((possibleCombination(_y, _x,_y+1, _x+1, _y+1, _x+2)) && 
						(balloonsAttribs[_y,_x]._extra != 1) && (possibleNewPosition(_y+1, _x))) {							
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y+1,_x+1]);
								hintBallons.Add(agoFruit[_y+1,_x+2]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y+1,_x+1]);
								testPossibleMove.Add(agoFruit[_y+1,_x+2]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
				temp++;
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Pair at (y, x) and (y, x+1), with a single at (y+1, x+2) that would move to (y, x+2). The
	/// third type is compared with the first rather than the middle one, which gives the same
	/// result once the first two match.
	/// </summary>
	private bool posibleMoveInRowAndColumnDownTO(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		int temp = 0;
		for(int _y = 0; _y < _TOTAL_ROWS; _y++) {
			for(int _x = 0; _x < _TOTAL_COLS; _x++) {		
				if(_x+2>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}			
				else if(_y+1>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y, _x+1] != null) && 
					(agoFruit[_y+1, _x+2] != null) && 
					(blankSpace[_y, _x+2] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y,_x+1];
					FruitAttribs baloonThird = balloonsAttribs[_y+1,_x+2];
						
					if((possibleCombination(_y, _x,_y, _x+1, _y+1, _x+2)) && 
						(balloonsAttribs[_y+1,_x+2]._extra != 1) && (possibleNewPosition(_y, _x+2))) 
					{
						if(baloon._type == baloonMiddle._type) {
							if(baloon._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y,_x+1]);
								hintBallons.Add(agoFruit[_y+1,_x+2]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y,_x+1]);
								testPossibleMove.Add(agoFruit[_y+1,_x+2]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Same shape as posibleMoveInRowAndColumnDownOT but with the pair in row y-1. The single at
	/// (y, x) would move to (y-1, x), and row 0 is skipped because y-1 would be negative.
	/// </summary>
	private bool posibleMoveInRowAndColumnUpOT(bool hint) {	
		resetAutoHint();	
		testPossibleMove.Clear();
		hintBallons.Clear();	
		for(int _y = 0; _y < _TOTAL_ROWS; _y++) {
			for(int _x = 0; _x < _TOTAL_COLS; _x++) {		
				if(_x+2>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if(_y-1<0) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y-1, _x+1] != null) && 
					(agoFruit[_y-1, _x+2] != null) && 
					(blankSpace[_y-1,_x] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y-1,_x+1];
					FruitAttribs baloonThird = balloonsAttribs[_y-1,_x+2];
						
					if((possibleCombination(_y, _x,_y-1, _x+1, _y-1, _x+2)) && 
						(balloonsAttribs[_y,_x]._extra != 1) && (possibleNewPosition(_y-1, _x)) ) {
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y-1,_x+1]);
								hintBallons.Add(agoFruit[_y-1,_x+2]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y-1,_x+1]);
								testPossibleMove.Add(agoFruit[_y-1,_x+2]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Pair at (y, x) and (y, x+1), with a single at (y-1, x+2) that would move to (y, x+2).
	/// Besides that target, cells (y, x) and (y-1, x+2) must also be free of blankSpace.
	/// </summary>
	private bool posibleMoveInRowAndColumnUpTO(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();	
		for(int _y = 0; _y < _TOTAL_ROWS; _y++) {
			for(int _x = 0; _x < _TOTAL_COLS; _x++) {		
				if(_x+2>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}			
				else if(_y-1<0) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y, _x+1] != null) && 
					(agoFruit[_y-1, _x+2] != null) && 
					(blankSpace[_y, _x+2] == null) && 
					(blankSpace[_y, _x] == null) && 
					(blankSpace[_y, _x+2] == null) && 
					(blankSpace[_y-1, _x+2] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y,_x+1];
					FruitAttribs baloonThird = balloonsAttribs[_y-1,_x+2];
					if((possibleCombination(_y, _x,_y, _x+1, _y-1, _x+2)) && 
						(balloonsAttribs[_y-1,_x+2]._extra != 1) && (possibleNewPosition(_y, _x+2))) 
					{
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y,_x+1]);
								hintBallons.Add(agoFruit[_y-1,_x+2]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y,_x+1]);
								testPossibleMove.Add(agoFruit[_y-1,_x+2]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Vertical form of posibleMoveInRowOT, scanning column by column: fruits at rows y, y+2 and
	/// y+3, with row y+1 free. The fruit at y would move to y+1. y must be at most _TOTAL_ROWS-4,
	/// so with 9 rows y runs 0 to 5.
	/// </summary>
	private bool posibleMoveInColumnOT(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		for(int _x = 0; _x < _TOTAL_COLS; _x++) {
			for(int _y = 0; _y < _TOTAL_ROWS; _y++) {		
				if(_y+3>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y+2, _x] != null) && 
					(agoFruit[_y+3, _x] != null) && 
					(blankSpace[_y+1,_x] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y+2,_x];
					FruitAttribs baloonThird = balloonsAttribs[_y+3,_x];
						
					if((possibleCombination(_y, _x,_y+2, _x, _y+3, _x)) && 
						(balloonsAttribs[_y,_x]._extra != 1) && (possibleNewPosition(_y+1, _x)) ){
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y+2,_x]);
								hintBallons.Add(agoFruit[_y+3,_x]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y+2,_x]);
								testPossibleMove.Add(agoFruit[_y+3,_x]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Fruits at rows y, y+1 and y+3, with row y+2 free. The fruit at y+3 is the one that would
	/// move, so its _extra is checked.
	/// </summary>
	private bool posibleMoveInColumnTO(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		for(int _x = 0; _x < _TOTAL_COLS; _x++) {
			for(int _y = 0; _y < _TOTAL_ROWS; _y++) {		
				if(_y+3>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y+1, _x] != null) && 
					(agoFruit[_y+3, _x] != null) && 
					(blankSpace[_y+2,_x] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y+1,_x];
					FruitAttribs baloonThird = balloonsAttribs[_y+3,_x];
						
					if((possibleCombination(_y, _x,_y+1, _x, _y+3, _x)) && 
						(balloonsAttribs[_y+3,_x]._extra != 1) && (possibleNewPosition(_y+2, _x)) ) {
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y+1,_x]);
								hintBallons.Add(agoFruit[_y+3,_x]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y+1,_x]);
								testPossibleMove.Add(agoFruit[_y+3,_x]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Single at (y, x) beside a vertical pair at (y+1, x-1) and (y+2, x-1). Moving it into (y,
	/// x-1) would make three in column x-1. Column 0 and the last two rows are skipped so the
	/// indices stay in range.
	/// </summary>
	private bool posibleMoveInColumnAndRowLeftOT(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		for(int _x = 0; _x < _TOTAL_COLS; _x++) {
			for(int _y = 0; _y < _TOTAL_ROWS; _y++) {		
				if(_y+2>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}	
				else if(_x-1<0) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y+1, _x-1] != null) && 
					(agoFruit[_y+2, _x-1] != null) && 
					(blankSpace[_y, _x-1] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y+1,_x-1];
					FruitAttribs baloonThird = balloonsAttribs[_y+2,_x-1];
						
					if((possibleCombination(_y, _x,_y+1, _x-1, _y+2, _x-1)) && 
						(balloonsAttribs[_y,_x]._extra != 1) && (possibleNewPosition(_y, _x-1) )) {
						if(baloon._type == baloonMiddle._type) { 
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y+1,_x-1]);
								hintBallons.Add(agoFruit[_y+2,_x-1]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y+1,_x-1]);
								testPossibleMove.Add(agoFruit[_y+2,_x-1]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Vertical pair at (y, x) and (y+1, x), with a single at (y+2, x-1) that would move into (y+2,
	/// x) and complete column x.
	/// </summary>
	private bool posibleMoveInColumnAndRowLeftTO(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		for(int _x = 0; _x < _TOTAL_COLS; _x++) {
			for(int _y = 0; _y < _TOTAL_ROWS; _y++) {		
				if(_y+2>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}	
				else if(_x-1<0) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y+1, _x] != null) && 
					(agoFruit[_y+2, _x-1] != null) && 
					(blankSpace[_y+2, _x] == null)) {
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y+1,_x];
					FruitAttribs baloonThird = balloonsAttribs[_y+2,_x-1];
						
					if((possibleCombination(_y, _x,_y+1, _x, _y+2, _x-1)) && 
						(balloonsAttribs[_y+2,_x-1]._extra != 1) && (possibleNewPosition(_y+2, _x) )) {
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y+1,_x]);
								hintBallons.Add(agoFruit[_y+2,_x-1]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y+1,_x]);
								testPossibleMove.Add(agoFruit[_y+2,_x-1]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Single at (y, x) beside a vertical pair at (y+1, x+1) and (y+2, x+1). Moving it into (y,
	/// x+1) completes column x+1. The last column and the last two rows are skipped.
	/// </summary>
	private bool posibleMoveInColumnAndRowRightOT(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		for(int _x = 0; _x < _TOTAL_COLS; _x++) {
			for(int _y = 0; _y < _TOTAL_ROWS; _y++) {		
				if(_y+2>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}				
				else if(_x+1>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y+1, _x+1] != null) && 
					(agoFruit[_y+2, _x+1] != null) && 
					(blankSpace[_y, _x+1] == null)) 
				{
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y+1,_x+1];
					FruitAttribs baloonThird = balloonsAttribs[_y+2,_x+1];
						
					if((possibleCombination(_y, _x,_y+1, _x+1, _y+2, _x+1)) && 
						(balloonsAttribs[_y,_x]._extra != 1) && (possibleNewPosition(_y, _x+1)) ) {
						if(baloon._type == baloonMiddle._type) {
							testPossibleMove.Add(agoFruit[_y+1,_x+1]);
							if(baloonMiddle._type == baloonThird._type) {	
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y+1,_x+1]);
								hintBallons.Add(agoFruit[_y+2,_x+1]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y+1,_x+1]);
								testPossibleMove.Add(agoFruit[_y+2,_x+1]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
	
	/// <summary>
	/// Vertical pair at (y, x) and (y+1, x), with a single at (y+2, x+1) that would move into (y+2,
	/// x) and complete column x. Its _extra and the target cell are the ones checked.
	/// </summary>
	private bool posibleMoveInColumnAndRowRightTO(bool hint) {
		resetAutoHint();		
		testPossibleMove.Clear();
		hintBallons.Clear();
		for(int _x = 0; _x < _TOTAL_COLS; _x++) {
			for(int _y = 0; _y < _TOTAL_ROWS; _y++) {		
				if(_y+2>_TOTAL_ROWS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}		
				else if(_x+1>_TOTAL_COLS-1) {
					testPossibleMove.Clear();
					hintBallons.Clear();
				}
				else if ((agoFruit[_y, _x] != null) && (agoFruit[_y+1, _x] != null) && 
					(agoFruit[_y+2, _x+1] != null) && 
					(blankSpace[_y+2, _x] == null)) {
					FruitAttribs baloon = balloonsAttribs[_y,_x];
					FruitAttribs baloonMiddle = balloonsAttribs[_y+1,_x];
					FruitAttribs baloonThird = balloonsAttribs[_y+2,_x+1];
						
					if((possibleCombination(_y, _x,_y+1, _x, _y+2, _x+1)) && 
						(balloonsAttribs[_y+2,_x+1]._extra != 1) && (possibleNewPosition(_y+2, _x))) {
						if(baloon._type == baloonMiddle._type) {
							if(baloonMiddle._type == baloonThird._type) {
								hintBallons.Add(agoFruit[_y,_x]);
								hintBallons.Add(agoFruit[_y+1,_x]);
								hintBallons.Add(agoFruit[_y+2,_x+1]);
								testPossibleMove.Add(agoFruit[_y,_x]);
								testPossibleMove.Add(agoFruit[_y+1,_x]);
								testPossibleMove.Add(agoFruit[_y+2,_x+1]);
								return true;	
							}
							else {								
								testPossibleMove.Clear();
								hintBallons.Clear();
							}
						}
					}
				}
			}		
		}
		testPossibleMove.Clear();
		hintBallons.Clear();
		return false;
	}
}
