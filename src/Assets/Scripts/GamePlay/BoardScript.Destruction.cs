/*
 * Removes balloons from the board grid and resolves what each removal sets off: bomb blasts over
 * neighbours, rows or columns, spectrum picks, goal objects such as blocks, lanterns and falling
 * items, plus score and statistics. destroyGroupedBalloons walks a queued list of GameObjects and
 * hands each cell to destroyBalloon. destroyBalloon branches on the cell's _bonus value and calls
 * itself again through the row and column scanners and destroySpecialBalloon, so one pop can chain
 * across the board. The methods share the parallel grids agoFruit and balloonsAttribs (indexed
 * [row, col]), the alFruitsToDestroy list, the multiplier fields and flags such as _bShakeNeeded.
 * autoplay and autoplaySpectrum refill alFruitsToDestroy with bomb balloons.
 */
using UnityEngine;
using System.Collections;

public partial class BoardScript : MonoBehaviour
{
	/// <summary>
	/// Destroys the grouped balloons.
	///
	/// </summary>
	/// <param name="alFruitsToDestroy">Balloon that should be deleted.</param>
	// Destroy all balloons that are grouped within this array list.
	public bool destroyGroupedBalloons(ArrayList alFruitsToDestroy)
	{
		// isDestroying turns true for any non-null entry, even one whose grid cell is already
		// empty. It is both the return value and the gate for reinitialising the world map.
		bool isDestroying = false;
		bool first = true;
		int _multiplication = 1;

		// A non-empty list locks moves and drops the current selection before anything pops.
		// swapEscape is raised only when comboEscape is false, and comboEscape is cleared after
		// the loop, so it holds off swapEscape for exactly one call.
		if(alFruitsToDestroy.Count != 0){
			enableMoves = false;
			if(comboEscape == false){
				swapEscape = true;
			}
			goSelectedFruit = null;
			goSwapedFruit = null;
		}

		// Entries are removed while the list is walked, and i is stepped back so the item that
		// slides into the freed slot is read next. Example with [A, B]: A pops and is removed, i
		// goes 0 to -1 and back to 0, and B is now at index 0. A non-null entry whose cell holds
		// no attribs is not removed, and the loop moves past it.
		for(int i = 0; i < alFruitsToDestroy.Count; i++){
			
			GameObject _tmpGameObject = alFruitsToDestroy[i] as GameObject;

			if(_tmpGameObject == null){

				// Remove(null) takes out the first null entry of the list.
				alFruitsToDestroy.Remove(_tmpGameObject);
				i--;
				resetBalloonInMatrix(_tmpGameObject, null);

			}else{
				isDestroying = true;
				// During a micro-pause the method returns at the first live entry. The rest of the
				// list stays queued, comboEscape is not cleared and the world map is not rebuilt.
				if(_bMicropause){
					return true;
				}
				
				FruitAttribs fa = _tmpGameObject.GetComponent<FruitAttribs>();
				int row = fa._row;
				int col = fa._col;

				// If in matrix is Something.
				if(balloonsAttribs[row,col] != null){
					// The pop sound is picked by the balloon's _type.
					_audioEffectsManager._playPopSound(balloonsAttribs[row,col]._type);
					if(balloonsAttribs[row, col] != null){
						destroyBalloon(balloonsAttribs[row,col]._row, balloonsAttribs[row,col]._col);
					}
					// The entry leaves the list whatever destroyBalloon returned, so a protected
					// or caged balloon is dropped from the queue as well.
					alFruitsToDestroy.Remove(_tmpGameObject);
					i--;
					// Bomb branches can set _iMultiplicator to 0. Resetting it after each entry
					// means the next queued balloon starts again from 1.
					_iMultiplicator = 1;
				}
			}
		}

		comboEscape = false;

		// If at least one Balloon was selected.
		if(isDestroying){

			// Reinit World Map.
			_WorldMappingScript._initGameWorld();
		}
		return isDestroying;
	}

	/// <summary>
	/// Gets the indexes of a balloon.
	/// </summary>
	/// <returns>Indexes of the balloon.</returns>
	/// <param name="balloon">Balloon.</param>
	public int[] getIndexes(GameObject balloon){
		// The whole grid is scanned and the last match in row-major order wins. A match must carry
		// the same name and an x scale of at least .2. If nothing matches, the result stays {0,
		// 0}.
		int[] indexes = new int[2];

		for(int i = 0; i < _TOTAL_ROWS; i++){
			for(int j = 0; j < _TOTAL_COLS; j++){
				if(agoFruit[i,j] != null){
					// Bubble is not already removed.
					if(agoFruit[i,j].transform.localScale.x >= .2f &&
					   balloonsAttribs[i,j]._Name == balloon.name){
						indexes[0] = i;
						indexes[1] = j;
					}
				}
			}
		}
		return indexes;
	}

	/// <summary>
	/// Destroys the balloon.
	/// </summary>
	/// <param name="y">The y coordinate.</param>
	/// <param name="x">The x coordinate.</param>
	public bool destroyBalloon(int y, int x) {

		// Out-of-range coordinates return false, so callers may pass neighbour offsets without
		// checking them.
		if (y >= _TOTAL_ROWS) return false;
		if (x >= _TOTAL_COLS) return false;
		if (y < 0) return false;
		if (x < 0) return false;

		GameObject _bubbleGO = agoFruit[y, x];
		if(_bubbleGO == null) return false;
		// A balloon whose x scale is below .5 is treated as already gone and is skipped.
		if(_bubbleGO.transform.localScale.x < .5f) return false;

		int score = 0;



		FruitAttribs _fa = balloonsAttribs[y, x];
		
		// Protected balloons refuse destruction before any sound, score or side effect.
		if(balloonsAttribs[y, x]._protection)	return false;

		// A caged balloon (_extra 1) loses only its cage on the first hit. destroyGrid sets _extra
		// to 0 and the call returns false with 60 points, so the balloon itself survives until a
		// later hit reaches the bonus branches.
		if(_fa._extra == 1){
			destroyGrid(_fa._row, _fa._col);
			int tmpGridScore = 60;
			_xExplosionAir[_fa._row, _fa._col].playExplosion(-1, 5, tmpGridScore, true, _fa._col);
			_controllerGame.IncScore(tmpGridScore);
			_WorldMappingScript._initGameWorld();
			return false;
		}

		// needed for axes
		if(_fa._bonus == 1){
			// Bonus 1 is the 3x3 blast around the cell.
			_shakeCamera.startShake();
			_audioEffectsManager._playExplosionBombSound(_audioEffectsManager._SFX_BOMB_EXPLOSION);


			// The cell's bonus is cleared and destroyBalloon is called again on the same cell, so
			// it pops through the plain-balloon branch. callExplosion = false makes that inner
			// call skip its explosion visual. _iMultiplicator = 0 makes its balloon score zero,
			// because 9 times the default score was already credited. With a default of 10, 90
			// points are added here and the inner call adds only any block score.
			if(getBalloonComponent(y,x)._bonus == 1){
				getBalloonComponent(y,x)._bonus = 0;

				_xExplosionAir[_fa._row, _fa._col].playExplosion(3, _fa._type, 9 * _iDefaultBalloonScore, true, _fa._col);
				_controllerGame.IncScore(9*_iDefaultBalloonScore);
				_iMultiplicator = 0;
				callExplosion = false;
				destroyBalloon(y,x);
				
			}

			GameStat.incBombs(1,1);
			
			
			// Each of the eight neighbours is popped if it is in range, not empty and not a
			// spectrum balloon (bonus 5). Neighbours that are bombs fire their own blasts.
			// _iMultiplicator stays 0 for these calls unless a chained row or column bomb sets it
			// back to 1.
			if((_fa._row - 1 >= 0) && (_fa._col - 1 >= 0) && (balloonsAttribs[_fa._row -1, _fa._col -1] != null)
			   && balloonsAttribs[_fa._row -1, _fa._col -1]._bonus != 5){
				destroyBalloon(_fa._row -1, _fa._col -1);
			}
			
			if((_fa._row -1 >= 0) && balloonsAttribs[_fa._row - 1, _fa._col]!= null&& balloonsAttribs[_fa._row -1, _fa._col]._bonus != 5){
				destroyBalloon(_fa._row - 1, _fa._col);
			}
			
			if((_fa._row - 1 >= 0) && (_fa._col + 1 < _TOTAL_COLS) && balloonsAttribs[_fa._row -1, _fa._col +1]!= null&& balloonsAttribs[_fa._row -1, _fa._col +1]._bonus != 5){
				destroyBalloon(_fa._row - 1, _fa._col + 1);
			}
			
			if((_fa._row + 1 < _TOTAL_ROWS) && (_fa._col + 1 < _TOTAL_COLS) && balloonsAttribs[_fa._row +1, _fa._col +1]!= null&& balloonsAttribs[_fa._row +1, _fa._col +1]._bonus != 5){
				destroyBalloon(_fa._row + 1, _fa._col + 1);
			}
			
			if((_fa._row + 1 < _TOTAL_ROWS) && balloonsAttribs[_fa._row +1, _fa._col] != null&& balloonsAttribs[_fa._row +1, _fa._col]._bonus != 5){
				destroyBalloon(_fa._row + 1, _fa._col);
			}
			
			if((_fa._row + 1 < _TOTAL_ROWS) && (_fa._col - 1 >= 0) && balloonsAttribs[_fa._row +1, _fa._col -1] != null&& balloonsAttribs[_fa._row +1, _fa._col -1]._bonus != 5){
				destroyBalloon(_fa._row + 1, _fa._col - 1);
			}
			
			if((_fa._col + 1 < _TOTAL_COLS) && balloonsAttribs[_fa._row, _fa._col +1] != null&& balloonsAttribs[_fa._row, _fa._col +1]._bonus != 5){
				destroyBalloon(_fa._row, _fa._col + 1);
			}
			
			if((_fa._col - 1 >= 0) && balloonsAttribs[_fa._row, _fa._col - 1]!= null &&balloonsAttribs[_fa._row, _fa._col - 1]._bonus != 5){
				destroyBalloon(_fa._row, _fa._col - 1);
			}


		}else if(_fa._bonus == 4){ // get all in col and row
			_shakeCamera.startShake();
			_iMultiplicator = 1;
			_audioEffectsManager._playExplosionBombSound(_audioEffectsManager._SFX_BOMB_EXPLOSION);
			// The column pass also reaches this bomb's own cell. Because 4 is in the cleared set,
			// that cell pops as a plain balloon instead of firing again. Column bombs (3) met on
			// the way are cleared too, so they do not start a second column sweep.
			for(int i = 0; i < _TOTAL_ROWS; i++){
				if(agoFruit[i, _fa._col] != null){
					if(balloonsAttribs[i, x]._bonus == 3 || balloonsAttribs[i, x]._bonus == 4){
						balloonsAttribs[i, x]._bonus = 0;
						_xExplosionAir[_fa._row, _fa._col].playExplosion(2, _fa._type, _iDefaultBalloonScore, true, _fa._col);
						destroyBalloon(i, _fa._col);


					}else{
						destroyBalloon(i, _fa._col);
					}
				}
			}

			// In the row pass, row bombs (2) and cross bombs (4) are cleared before popping for
			// the same reason.
			for(int i = 0; i < _TOTAL_COLS; i++){
				if(agoFruit[_fa._row, i] != null){
					if(balloonsAttribs[y, i]._bonus == 2 || balloonsAttribs[y, i]._bonus == 4){
						balloonsAttribs[y, i]._bonus = 0;
						_xExplosionAir[_fa._row, _fa._col].playExplosion(1, _fa._type, _iDefaultBalloonScore, true, _fa._col);
						destroyBalloon(_fa._row, i);


					}else{
						destroyBalloon(_fa._row, i);
					}
				}
			}


		}else if(_fa._bonus == 3){ // get all in col
			_shakeCamera.startShake();
			_audioEffectsManager._playExplosionBombSound(_audioEffectsManager._SFX_BOMB_EXPLOSION);
			_iMultiplicator = 1;

			// The own bonus is cleared first because both column scanners start at this cell. When
			// they reach it, it pops as a plain balloon instead of firing the column blast again.
			_fa._bonus = 0;
			GameStat.incBombs(3,1);

			// Score 0 is passed, so this helper plays only the visual.
			playExplosion(_fa._row, _fa._col, 2, -1, 0, true);
			destroyBallonInColUp(_fa._row, _fa._col);
			destroyBallonInColDown(_fa._row, _fa._col);

		}else if(_fa._bonus == 2){ // get all in row
			_shakeCamera.startShake();
			_iMultiplicator = 1;
			_audioEffectsManager._playExplosionBombSound(_audioEffectsManager._SFX_BOMB_EXPLOSION);

			// Cleared for the same reason as the column bomb: the row scanners include this cell.
			_fa._bonus = 0;

			GameStat.incBombs(2,1);

			playExplosion(_fa._row, _fa._col, 1, -1, 0, true);
			destroyBallonInRowRight(_fa._row, _fa._col);
			destroyBallonInRowLeft(_fa._row, _fa._col);


		}else if(_fa._bonus == 5){ // Spectrum
			// if balloon starts spectrum...
			_audioEffectsManager._playExplosionBombSound(_audioEffectsManager._SFX_BOMB_EXPLOSION);
			_shakeCamera.startShake();

			// A spectrum balloon only picks a target during happy moments. In every other state it
			// is simply reset below, after the sound and shake.
			if(_iActualState == STATE_HAPPY_MOMENTS){
				// get all to destroy for the reward.
				int _color = getBalloonComponent(y, x)._type;
				spectrumStartPos = agoFruit[_fa._row, _fa._col].transform.position;
				int randRow = Random.Range(0, _TOTAL_ROWS);
				int randCol = Random.Range(0, _TOTAL_COLS);
				int index = 0;
				// ohne Papierballons und was anderes
				bool balloonExisting = true;

				// The search redraws a random cell while the current one is empty, hidden, a
				// spectrum balloon, or carries bonus 7, 8, 9, paper or 11. The loop breaks once
				// triesLeft drops below zero. When index reaches agoFruit.Length (all cells, for
				// example 81 on a 9x9 board), balloonExisting is set to false. The flag stays
				// false even if a later draw succeeds, so no spectrum is launched in that case.
				int triesLeft = _TOTAL_COLS*_TOTAL_ROWS;
				// Find a balloon to spectrum.

				while(agoFruit[randRow, randCol] == null ||
				      balloonsAttribs[randRow, randCol]._bonus == 7 ||  //aber bringt kein punkte
				      balloonsAttribs[randRow, randCol]._bonus == 8 ||  //aber bringt kein punkte
				      balloonsAttribs[randRow, randCol]._bonus == 9 ||
				      balloonsAttribs[randRow, randCol]._bonus == KeyParameters._K_BONUS_PAPER ||
				      balloonsAttribs[randRow, randCol]._bonus == 11 ||
				      balloonsAttribs[randRow, randCol]._bonus == 5    ||
				      !balloonsAttribs[randRow, randCol]._RendererBalloon.enabled)
				{
					randRow = Random.Range(0, _TOTAL_ROWS);
					randCol = Random.Range(0, _TOTAL_COLS);

					index++;

					// Break the while loop!
					if(index >= agoFruit.Length){
						balloonExisting = false;

					}
					if(--triesLeft < 0){
						balloonExisting = false;
						break;
					}
				}

				if(balloonExisting){
					int tmpScore = 0;
					// destroyBlock only acts in game mode 3. Otherwise the explosion carries score
					// 0.
					if(destroyBlock(_fa._row, _fa._col)){
						tmpScore = _iDefaultBlockScore;
					}

					_bSpectrumWasStart = true;
					spectrumBomb(agoFruit[randRow, randCol], _fa);
					_xExplosionAir[_fa._row, _fa._col].playExplosion(-1, _fa._type, tmpScore, true, _fa._col);
				}
			}
			// This reset runs in both states, whether or not a target was found.
			resetBalloonInMatrix(_bubbleGO, _fa);

		}else if(_fa._bonus == 0 || _fa._bonus == 6){


			Vector3 extraTimeStartPos = Vector3.zero;
			// The start position for the extra-time effect is read from _fa._Balloon before the
			// matrix reset. It is one unit lower on z.
			if(_fa._extra == 2)
				extraTimeStartPos = new Vector3(_fa._Balloon.transform.position.x,
				                                _fa._Balloon.transform.position.y,
				                                _fa._Balloon.transform.position.z-1);

			GameStat.incBalloon(_fa._type,1);
			resetBalloonInMatrix(_bubbleGO, _fa);
			int tmpDestroyScore = 0;

			// Each game mode has its own goal object under or at the popped cell: mode 3 blocks,
			// mode 2 escapers (bonus 6 only), mode 5 falling items.
			switch (_iGameMode) {
			case 3:
				if(_fa._bonus != 11){
					if(destroyBlock(_fa._row, _fa._col)){
						tmpDestroyScore = _iDefaultBlockScore;
					}
				}
				break;
			case 2:
				destroyEscaper(_fa._row, _fa._col);
				break;
			case 5:
				destroyFall(_fa._row, _fa._col);
				break;
			}
			if(_fa._extra == 2){
				_extraTimeScript.startScript(extraTimeStartPos, _fa._type);
				GameStat.incTimedBalloons(1);
			}

			// Score is the default balloon score times the move multiplier, times the combo
			// multiplier, times the balloon's own multiplier, plus any block score. Example: 10 *
			// 1 * 2 * 3 + 20 = 80.
			int _newScore = _iDefaultBalloonScore * _iMultiplicator * _iMultiplicatorCombo * _fa._multiplicator + tmpDestroyScore;
			// callExplosion false means a 3x3 bomb already showed the explosion for this cell. The
			// visual is skipped once and the flag is re-armed.
			if(callExplosion){
				_xExplosionAir[_fa._row, _fa._col].playExplosion(-1, _fa._type, _newScore, true, _fa._col);
			}else{
				callExplosion = true;
			}
			_controllerGame.IncScore(_newScore);

			// Boxes, paper balloons and propellers in the four orthogonal neighbours are popped
			// along with a plain balloon. Diagonal neighbours are not.
			destroySpecialBalloon(_fa._row, _fa._col, 9); // Boxes
			destroySpecialBalloon(_fa._row, _fa._col, KeyParameters._K_BONUS_PAPER);
			destroySpecialBalloon(_fa._row, _fa._col, 11); // helipeller

		}else if(_fa._bonus == 9){
			_fa._bonus = 0;
			_fa._extra = 0;
			// Boxes reset with the extra false argument, and their bonus and _extra are cleared
			// first. Each box gives 60 points.
			resetBalloonInMatrix(_bubbleGO, _fa, false);
			GameStat.incBoxes(1);

			int tmpBoxScore = 60;
			_xExplosionAir[_fa._row, _fa._col].playExplosion(-1, 5, tmpBoxScore, true, _fa._col);
			_controllerGame.IncScore(tmpBoxScore);
			_WorldMappingScript._initGameWorld();
		}else if(_fa._bonus == 11){
			_fa._extra = 0;
			resetBalloonInMatrix(_bubbleGO, _fa);
			GameStat.incPropeller(1);

			int tmpScore = 50;
			_xExplosionAir[_fa._row, _fa._col].playExplosion(-1, 4, tmpScore, true, _fa._col);
			_controllerGame.IncScore(tmpScore);
			_WorldMappingScript._initGameWorld();
		}else if(_fa._bonus == KeyParameters._K_BONUS_PAPER){
			// The paper balloon is removed from allPaperBallon by both the grid reference and the
			// local reference before its cell is reset.
			allPaperBallon.Remove(agoFruit[_fa._row, _fa._col]);
			allPaperBallon.Remove(_bubbleGO);
	
			resetBalloonInMatrix(_bubbleGO, _fa);
			GameStat.incPapers(1);

			int tmpScore = 40;
			_xExplosionAir[_fa._row, _fa._col].playExplosion(-1, 2, tmpScore, true, _fa._col);
			_controllerGame.IncScore(tmpScore);
			_fa._bonus = 0;
			_fa._extra = 0;

			// Clearing this flag ties paper spawning to this pop.
			_bAddNewPaperIsAvailable = false;

			_WorldMappingScript._initGameWorld();
		}
		// Any balloon that got past the guards reports true and requests a shake. This includes
		// bonus values with no branch above, such as 7 or 8, which are otherwise left untouched.
		_bShakeNeeded = true;
		return true;
	}

	private void playExplosion(int _y, int _x, int _bomb, int _type, int _score, bool _particles, bool _repaint = true){
		// Without an explosion object at the cell there is neither a visual nor a score.
		if(_xExplosionAir[_y, _x] != null){
			_xExplosionAir[_y, _x].playExplosion(_bomb, _type, _score, _particles, _x);
			_controllerGame.IncScore(_score);
		}
	}

	/******************
	 * BomB functions * 
	 ******************/

	/// <summary>
	/// Adds the ballon to array.
	/// </summary>
	/// <param name="balloon">Balloon</param>
	public void addBallonToArray(GameObject balloon){
		// Null balloons are never queued.
		if(balloon == null) 		return;
		alFruitsToDestroy.Add(balloon);
	}

	/// <summary>
	/// Destroy the balloons in a row to the right of the bomb
	/// </summary>
	/// <param name="_y">Y index.</param>
	/// <param name="_x">X index.</param>
	private void destroyBallonInRowRight(int _y, int _x)
	{
		// Both row scanners start at the bomb's own column. A bomb in the last column is therefore
		// covered only by the left scan, and a bomb in column 0 only by the right scan.
		if(_x == _TOTAL_COLS - 1)	return;

		bool interuptScan = false;
		for(int x = _x; x < _TOTAL_COLS; x++){
			if(interuptScan)	return;
			
			if(agoFruit[_y, x] != null){

				// Uncaged row bombs on the line are cleared so they pop plainly and do not
				// re-sweep the same row. Column bombs keep their bonus and still fire their
				// columns. Caged ones keep theirs because the cage branch returns before any bonus
				// handling.
				if(balloonsAttribs[_y, x]._bonus == 2 && balloonsAttribs[_y, x]._extra != 1) {
					balloonsAttribs[_y, x]._bonus = 0;
				}

				// A propeller stops the sweep. It is queued in alFruitsToDestroy instead of
				// popped, and cells beyond it in that direction survive.
				if(balloonsAttribs[_y, x]._bonus == 11){
					alFruitsToDestroy.Add(agoFruit[_y, x]);
					interuptScan = true;
					return;
				}

				// Spectrum balloons are passed over, and the sweep carries on past them.
				if(balloonsAttribs[_y, x]._bonus != 5){
					destroyBalloon(_y, x);
				}
			}
		}
	}
	
	/// <summary>
	/// Destroy the balloons in a row to the left of the bomb
	/// </summary>
	/// <param name="_y">Y index.</param>
	/// <param name="_x">X index.</param>
	private void destroyBallonInRowLeft(int _y, int _x)
	{
		// Mirror of the right scan, walking from the bomb's column down to column 0.
		if(_x == 0)		return;
		bool interuptScan = false;
		for(int x = _x; x >= 0; x--){
			if(interuptScan)	return;
			
			if(agoFruit[_y, x] != null){

				if(balloonsAttribs[_y, x]._bonus == 2 && balloonsAttribs[_y, x]._extra != 1) {
					balloonsAttribs[_y, x]._bonus = 0;
				}

				if(balloonsAttribs[_y, x]._bonus == 11){
					alFruitsToDestroy.Add(agoFruit[_y, x]);
					interuptScan = true;
					return;
				}

				if(balloonsAttribs[_y, x]._bonus != 5){
					destroyBalloon(_y, x);
				}
			}
		}
	}
	
	/// <summary>
	/// Destroy the balloons in the bomb's column going down.
	/// </summary>
	/// <param name="_y">Y index.</param>
	/// <param name="_x">X index.</param>
	private void destroyBallonInColDown(int _y, int _x)
	{
		// Column version of the row scan. Here column bombs (3) are the ones cleared, and
		// propellers and spectrum balloons are handled the same way.
		if(_y == _TOTAL_ROWS - 1)	return;
		bool interuptScan = false;
		for(int y = _y; y < _TOTAL_ROWS; y++){
			if(interuptScan)	return;
			
			if(agoFruit[y, _x] != null){

				if(balloonsAttribs[y, _x]._bonus == 3 && balloonsAttribs[y, _x]._extra != 1) {
					balloonsAttribs[y, _x]._bonus = 0;
				}

				if(balloonsAttribs[y, _x]._bonus == 11){
					alFruitsToDestroy.Add(agoFruit[y, _x]);
					interuptScan = true;
					return;
				}

				if(balloonsAttribs[y, _x]._bonus != 5){
					destroyBalloon(y, _x);
				}
			}
		}
	}
	
	/// <summary>
	/// Destroy the balloons in the bomb's column going up
	/// </summary>
	/// <param name="_y">Y index.</param>
	/// <param name="_x">X index.</param>
	private void destroyBallonInColUp(int _y, int _x)
	{
		// Walks from the bomb's row up to row 0. A bomb in row 0 is covered only by the downward
		// scan.
		if(_y == 0)		return;
		bool interuptScan = false;
		for(int y = _y; y >= 0; y--){
			if(interuptScan)	return;
			
			if(agoFruit[y, _x] != null){

				if(balloonsAttribs[y, _x]._bonus == 3 && balloonsAttribs[y, _x]._extra != 1) {
					balloonsAttribs[y, _x]._bonus = 0;
				}

				if(balloonsAttribs[y, _x]._bonus == 11){
					alFruitsToDestroy.Add(agoFruit[y, _x]);
					interuptScan = true;
					return;
				}

				if(balloonsAttribs[y, _x]._bonus != 5){
					destroyBalloon(y, _x);
				}
			}
		}
	}

	/// <summary>
	/// Destroys the grid.
	/// </summary>
	/// <param name="_y">Grid position.</param>
	/// <param name="_x">Grid position.</param>
	private void destroyGrid(int _y, int _x){
		GameObject _balloon = agoFruit[_y, _x];

		if(_balloon == null) 	return;

		// The grid statistic counts only cells that really held a cage. The cage flag and both
		// rope renderers are then cleared regardless.
		if(balloonsAttribs[_y,_x]._extra == 1){
			GameStat.incGrids(1);
		}
		balloonsAttribs[_y,_x]._extra = 0;
		balloonsAttribs[_y,_x]._RendererRopeBg.enabled = false;
		balloonsAttribs[_y,_x]._RendererRopeFg.enabled = false;
	}

	/// <summary>
	/// Destroys the special balloon in the array row and col.
	/// </summary>
	/// <param name="_y">The y coordinate.</param>
	/// <param name="_x">The x coordinate.</param>
	/// <param name="_bonus">Bonus ident.</param>
	private void destroySpecialBalloon(int _y, int _x, int _bonus)
	{


		// Only the four orthogonal neighbours are considered. Those outside the board stay null
		// and are skipped.
		GameObject fruitUp = null;
		GameObject fruitDown = null;
		GameObject fruitLeft = null;
		GameObject fruitRight = null;

		// Find balloon above
		if(_y - 1 >= 0)
			fruitUp = agoFruit[_y - 1, _x];

		// Find balloon under
		if(_y + 1 < _TOTAL_ROWS)
			fruitDown = agoFruit[_y + 1, _x];

		// Find balloon left
		if(_x - 1 >= 0)
			fruitLeft = agoFruit[_y, _x - 1];

		// Find balloon right
		if(_x + 1 < _TOTAL_COLS)
			fruitRight = agoFruit[_y, _x + 1];

		// Collect all Candies                     
		if(fruitUp != null && balloonsAttribs[_y - 1, _x]._bonus == _bonus){
			// Each popped neighbour can trigger its own special-balloon pass when it is a plain
			// balloon.
			destroyBalloon(_y - 1, _x);
		}

		//Again
		if(fruitDown != null && balloonsAttribs[_y + 1, _x]._bonus == _bonus){
			destroyBalloon(_y + 1, _x);
		}
		
		//Again
		if(fruitLeft != null && balloonsAttribs[_y, _x - 1]._bonus == _bonus){
			destroyBalloon(_y, _x - 1);
		}
		
		//AND AGAIN
		if(fruitRight != null && balloonsAttribs[_y, _x + 1]._bonus == _bonus){
			destroyBalloon(_y, _x + 1);
		}
	}

	public void destroyFall(int y, int x)
	{
		GameObject balloon = agoFruit[y,x];

		// Only croissant (7) and sandwich (8) cells fall. A balloon whose animation is already
		// playing is left alone, so repeated calls during the loop animation do nothing.
		if(balloonsAttribs[y,x]._bonus != 7 && balloonsAttribs[y,x]._bonus != 8)		return;
		if(balloon == null)	return;
		if(balloon.animation.isPlaying)	return;
		
		balloon.transform.animation.wrapMode = WrapMode.Loop;
		balloon.transform.animation.Play(AnimationController.getAnimationName(AnimationController._BLUE_BAL_ANIMATION_2));
		
		// The falling item is a fresh copy of _balloonGameObject at the cell's world position. Its
		// FruitAttribs is removed from the copy.
		GameObject fallObject = (GameObject)Instantiate(_balloonGameObject, new Vector3(getWorldColPosX(x, true),getWorldRowPosY(y, true), KeyParameters._K_BALLOON_Z_POSITION), transform.rotation);
		Destroy(fallObject.GetComponent<FruitAttribs>());
		if(balloonsAttribs[y, x]._bonus  == 8){
			fallObject.transform.FindChild("sprFruit").GetComponent<tk2dSprite>().SetSprite("SprFall2");
			// The remaining counts are decremented in both BoardScript and pGameData and then
			// passed to DownfallAnim.
			_iAllFallSandwichToDestroy--;

			pGameData.ActualFallSandwich--;
			GameStat.incFallObjects(1, 8);
		}else if(balloonsAttribs[y, x]._bonus == 7){
			fallObject.transform.FindChild("sprFruit").GetComponent<tk2dSprite>().SetSprite("SprFall1");
			_iAllFallCroissantToDestroy--;

			pGameData.ActualFallCroissant--;
			GameStat.incFallObjects(1, 7);
		}
		
		DownfallAnim fallAnim =  fallObject.AddComponent("DownfallAnim") as DownfallAnim;
		fallAnim._ArrowIndex = x;
		// The bonus must still be 7 or 8 when it is read here and in initData. It is cleared only
		// after the animation is set up.
		fallAnim.croissant = getBalloonComponent(y,x)._bonus == 7;
		fallAnim.enable = true;
		fallAnim.init();
		fallAnim.initData(_controllerGame, _iGameMode, getBalloonComponent(y,x)._bonus, pGameData.ActualFallCroissant, pGameData.ActualFallSandwich, this);
		
		
		
		_xExplosionAir[y, x].playExplosion(-1, 5, _iDefaultFallScore, true, x);
		getBalloonComponent(y,x)._bonus = 0;
		_controllerGame.IncScore(_iDefaultFallScore);

		resetBalloonInMatrix(balloon, balloonsAttribs[y,x]);

		_bShakeNeeded = true;
		// shakeFruits runs immediately here rather than only through the _bShakeNeeded flag.
		shakeFruits();
	}

	private void destroyEscaper(int y, int x)
	{
		GameObject balloon = agoFruit[y,x];
		// Only escaper cells (bonus 6) are updated.
		if(getBalloonComponent(y,x)._bonus != 6)		return;
		updateEscaperState(y, x);
	}

	private void updateEscaperState(int y, int x){
		// The bonus is cleared so the cell counts as a plain balloon from now on. Both goal
		// counters are floored at 0 when decremented.
		getBalloonComponent(y, x)._bonus = 0;
		getBalloonComponent(y, x)._SpectrumAnimScript.stop();

		if(_iAllEscaperToDestroy > 0){
			_iAllEscaperToDestroy--;
		}

		_controllerGame.updateTargetText(_iGameMode, _iAllEscaperToDestroy, 0);
		
		if(pGameData.ActualEscaper > 0)	pGameData.ActualEscaper--;

		GameStat.incLanterns(1);
		_controllerGame.IncScore(_iDefaultEscapeScore);
		_xExplosionAir[y, x].playExplosion(-1, 5, _iDefaultEscapeScore, true, x);
	}

	/// <summary>
	/// Destroys the lantern.
	/// </summary>
	/// <param name="_y">The y coordinate.</param>
	/// <param name="_x">The x coordinate.</param>
	private void destoyLantern(int _y, int _x)
	{
		if(agoFruit[_y,_x] == null)		return;
		// Like updateEscaperState, but it also spawns a copy that plays LanternAnimation from the
		// cell's position.
		if(getBalloonComponent(_y,_x)._bonus != 6)		return;
		GameObject lantern = (GameObject)Instantiate(_balloonGameObject, new Vector3(getWorldColPosX(_x, true),getWorldRowPosY(_y, true), KeyParameters._K_BALLOON_Z_POSITION), transform.rotation);
		Destroy(lantern.GetComponent<FruitAttribs>());

		LanternAnimation animScript =  lantern.AddComponent("LanternAnimation") as LanternAnimation;
		animScript._startPositon = lantern.transform.position;
		animScript._startTime = Time.time;
		animScript._startAnimation();
		animScript._enable = true;
		
		getBalloonComponent(_y,_x)._bonus = 0;
		getBalloonComponent(_y,_x)._SpectrumAnimScript.stop();

		GameStat.incLanterns(1);

		if(_iAllEscaperToDestroy > 0){
			_iAllEscaperToDestroy--;
		}
		_controllerGame.updateTargetText(_iGameMode, _iAllEscaperToDestroy, 0);
		// Unlike updateEscaperState, this decrement is gated on the board counter, not on
		// pGameData.ActualEscaper itself.
		if(_iAllEscaperToDestroy >= 0)	pGameData.ActualEscaper--;

		_controllerGame.IncScore(_iDefaultEscapeScore);
		_xExplosionAir[_y, _x].playExplosion(-1, 5, _iDefaultEscapeScore, true, _x);
	}

	/// <summary>
	/// Destroys the block.
	/// </summary>
	/// <param name="y">The y coordinate.</param>
	/// <param name="x">The x coordinate.</param>
	private bool destroyBlock(int y, int x)
	{
		// Blocks exist only in game mode 3.
		if(_iGameMode != 3)		return false;
		if(blocks[y,x] == null)		return false;

		GameStat.incBlocks(1);
		// A block type above 2 takes several hits. The hit only demotes its sprite and type, and
		// still returns true.
		if((blocks[y,x].GetComponent("BlockAttribs") as BlockAttribs).blockType > 2){
			updateBlockSprite(y, x, (blocks[y,x].GetComponent("BlockAttribs") as BlockAttribs).blockType);
			_controllerGame.IncScore(_iDefaultBlockScore);
			return true;
		}

		// The tile explosion effect is destroyed after 5 seconds. The block is flattened to zero x
		// scale, and its slot is cleared so later hits return false.
		Destroy(Instantiate(_tileExplosion, blocks[y,x].transform.position, transform.rotation), 5);
		blocks[y,x].transform.localScale = new Vector3(0, 1, 1);
		blocks[y,x] = null;
		_iAllBlocksToDestroy--;

		_controllerGame.updateTargetText(_iGameMode, _iAllBlocksToDestroy, 0);

		pGameData.ActualBlocks--;

		// Score
		_controllerGame.IncScore(_iDefaultBlockScore);
		// Both paths add the block score here. When this returns true, destroyBalloon also adds
		// the block score into its own balloon score.
		return true;
	}

	private void updateBlockSprite(int y, int x, int type)
	{
		if(blocks[y, x] == null)		return;

		// blockType drops by one and the sprite is chosen from the old type minus 3. Type 4
		// becomes 3 with sprite /1. Type 3 becomes 2 with sprite /0, and the next hit destroys the
		// block.
		if(type == 4){
			(blocks[y,x].GetComponent("BlockAttribs") as BlockAttribs).blockType -= 1;
			
			Destroy(Instantiate(_tileExplosion, blocks[y,x].transform.position, transform.rotation), 2);
			blocks[y,x].GetComponentInChildren<tk2dSprite>().SetSprite("SprSheetGameBoardBlock2/"+(type-3));
		}else{
			(blocks[y,x].GetComponent("BlockAttribs") as BlockAttribs).blockType -= 1;
			Destroy(Instantiate(_tileExplosion, blocks[y,x].transform.position, transform.rotation), 2);
			
			blocks[y,x].GetComponentInChildren<tk2dSprite>().SetSprite("SprSheetGameBoardBlock2/"+(type-3));
		}
	}

	public int _SpectrumFlameSound{ get{ return _spectrumFlameSound;} set{ _spectrumFlameSound = value;} }
	
	/// <summary>
	/// Check for all Gameobjects and Auto-Play Spectrum Ballons.
	/// </summary>
	public void autoplaySpectrum(){
		// The list is cleared, then every bomb with bonus 1, 2, 3 or 5 is queued, caged or not.
		// Cross bombs (4) are not included.
		_spectrumFlameSound = 0;
		alFruitsToDestroy.Clear();
		for(int i = 0; i < _TOTAL_ROWS; i++){
			for(int j = 0; j < _TOTAL_COLS; j++){
				if(agoFruit[i,j] != null){
					if(getBalloonComponent(i, j)._bonus == 1 
					   || getBalloonComponent(i, j)._bonus == 2
					   || getBalloonComponent(i, j)._bonus == 3
					   || getBalloonComponent(i, j)._bonus == 5)
					{
						alFruitsToDestroy.Add(agoFruit[i,j]);
		
						// The flags are written only when something is queued. With no bombs on
						// the board they keep their earlier values.
						if(_iActualState == STATE_HAPPY_MOMENTS){
							_bComboCheckNeeded = false;
						}else{
							_bComboCheckNeeded = alFruitsToDestroy.Count > 0;
						}
						_bShakeNeeded = alFruitsToDestroy.Count > 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// Check for all Gameobjects and Auto-Play other Balloons.
	/// </summary>
	public bool autoplay(){
		// While random bombs earned by a spectrum are pending, this returns true at once without
		// touching the list.
		_bHappyMomentClose = true;
		// only used after bomb creation
		if(_iNewRandomBomb > 0){
			return true;
		}

		bool isMatching = false;
		int matchingCount = 0;
		// At most one balloon is queued: the first uncaged bomb in row-major order. In happy
		// moments, a timed balloon (_extra 2) counts too and is first turned into a classic bomb.
		alFruitsToDestroy.Clear();
		for(int i = 0; i < _TOTAL_ROWS; i++){
			for(int j = 0; j < _TOTAL_COLS; j++){
				if(agoFruit[i,j] != null){
					if(getBalloonComponent(i, j)._bonus == 1 || getBalloonComponent(i, j)._bonus == 2 || getBalloonComponent(i, j)._bonus == 3 || getBalloonComponent(i, j)._bonus == 5){
				if(getBalloonComponent(i, j)._extra != 1){
							isMatching = true;
							alFruitsToDestroy.Add(agoFruit[i,j]);
							
							if(_iActualState == STATE_HAPPY_MOMENTS){
								_bComboCheckNeeded = false;
							}else{
								_bComboCheckNeeded = alFruitsToDestroy.Count > 0;
							}
							_bShakeNeeded = alFruitsToDestroy.Count > 0;
							matchingCount ++;
							_autoPlay = true;
							return true;
						}
					}

					if(_iActualState == STATE_HAPPY_MOMENTS && getBalloonComponent(i, j)._extra == 2){
						setClassicBomb(i,j, false, false, true);
						isMatching = true;
						alFruitsToDestroy.Add(agoFruit[i,j]);
						
						_bComboCheckNeeded = false;
						_bShakeNeeded = alFruitsToDestroy.Count > 0;
						matchingCount ++;
						_autoPlay = true;
						return true;
					} 
				}
			}
		} 

		// _autoPlay is cleared only when nothing was queued.
		if(!isMatching)
			_autoPlay = false;

		return isMatching;
	}

	/// <summary>
	/// Sets the new amount of random bomb that was earned by the Spectrum bomb.
	/// </summary>
	/// <param name="i">The number of bombs</param>
	public void incRandomBomb(int i){
		// Only increments. autoplay keeps returning true early while this is above zero.
		_iNewRandomBomb += i;
	}
}
