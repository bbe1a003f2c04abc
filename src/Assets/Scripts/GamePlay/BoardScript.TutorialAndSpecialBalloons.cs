/*
 * Runs the board's guided tutorial steps and turns board cells into special balloons. showTutorial
 * and showTutorialBooster first clear the previous step with destroyTutorial, then create or reuse
 * the tutorial background and hand indicator. Next they walk the grid in row-major order alongside
 * level.tutorialHandPosition to find the marked cell, enable colliders on the balloons involved,
 * and play the hand clip that getHandAnimation picks. hideTutorial removes all of this and gives
 * input back to the UI. The remaining methods check each cell's _bonus and _extra codes before
 * making it an escape, fall, paper or bomb balloon; the bomb setters also clear the grid, block
 * and special tiles on that cell.
 */
using UnityEngine;

public partial class BoardScript : MonoBehaviour
{
    /// <summary>
    /// Sets up one step of the regular tutorial when _bTutorial is on, driven by
    /// _iActualTurorialState (0 or 1). It places the hand on the cell whose entry in
    /// level.tutorialHandPosition is -1 (state 0) or -2 (state 1), enables the colliders of the
    /// balloon there and of its partner in the hand's direction, and records both cells in
    /// _tutorialBalloonsPos.
    /// </summary>
    void showTutorial()
    {
        _controllerGame.UpdateSceneOrientation(true);

        if (_bTutorial)
        {
            // The template _tutorialIndicator stays flattened to zero width around
            // destroyTutorial. The hand the player sees is the instantiated copy _tutorialInd,
            // which is scaled back to 1 once it has been placed.
            _tutorialIndicator.transform.localScale = new Vector3(0, 1, 1);
            destroyTutorial();
            _tutorialIndicator.transform.localScale = new Vector3(0, 1, 1);
            // The background is created only once and plays its scale-in clip. On later steps the
            // existing one is moved 0.6 back along z instead, so two steps give z, z-0.6, z-1.2.
            if (_tutorialBg == null)
            {
                _tutorialBg = (GameObject)Instantiate(
                    _tutorialBackground, _tutorialBackground.transform.position, this.transform.rotation);
                _tutorialBg.animation.Play("boardStartScale");
            }
            else
            {
                _tutorialBg.transform.position = _tutorialBg.transform.position - new Vector3(0f, 0f, 0.6f);
            }

            generateTutorial();
            // The hand copy is created only in state 0. In state 1 the hand created for state 0 is
            // reused and just moved.
            if (_tutorialInd == null && _iActualTurorialState == 0)
            {
                _tutorialInd = (GameObject)Instantiate(
                    _tutorialIndicator, _tutorialIndicator.transform.position, this.transform.rotation);
            }
            
            SprLockedBonusBubble.SetActive(true);
            SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeIn");
            _audioEffectsManager._playOtherSound(_audioEffectsManager._SFX_TUTORIAL_BUBBLE);

            // _i is the flat index into level.tutorialHandPosition. It is advanced once per cell
            // in row-major order, so cell (i, j) reads entry i*_TOTAL_COLS + j; with 9 columns,
            // row 2 column 3 reads entry 21.
            int i, j, _i = 0;
            for (i = 0; i < _TOTAL_ROWS; i++)
            {
                for (j = 0; j < _TOTAL_COLS; j++)
                {
                    if (_iActualTurorialState == 0)
                    {
                        if (level.tutorialHandPosition[_i] == -1)
                        {
                            // The hand sits a quarter block right of and half a block below the
                            // cell's position, and keeps the template's z.
                            _tutorialInd.transform.position = new Vector3(
                            gameWorld[i, j].transform.position.x + (BLOCK_SIZE_X / 4), gameWorld[i, j].transform.position.y - (BLOCK_SIZE_Y / 2), _tutorialIndicator.transform.position.z);
                            
                            if (agoFruit[i, j] != null)
                            {
                                balloonsAttribs[i, j]._ColiderBalloon.enabled = true;
                                _tutorialBalloonsPos[0] = i;
                                _tutorialBalloonsPos[1] = j;
                                // The partner cell follows the clip name for this state: "rucka"
                                // uses j-1, "ruckaOpacne" uses j+1, "ruckaVert" uses i+1 and
                                // "ruckaVertOpacne" uses i-1. Entries 0–1 of _tutorialBalloonsPos
                                // hold the first cell's row and column, and entries 2–3 hold the
                                // partner's. Each getHandAnimation call also rewrites
                                // _HAND_DIRECTION and _HAND_DIRECTION_1.
                                if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("rucka"))
                                {
                                    if (agoFruit[i, j - 1] != null)
                                    {
                                        balloonsAttribs[i, j - 1]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i;
                                        _tutorialBalloonsPos[3] = j-1;
                                    }
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaOpacne"))
                                {
                                    if (agoFruit[i, j + 1] != null)
                                    {
                                        balloonsAttribs[i, j + 1]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i;
                                        _tutorialBalloonsPos[3] = j+1;
                                    }                                    
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaVert"))
                                {
                                    if (agoFruit[i + 1, j] != null)
                                    {
                                        balloonsAttribs[i + 1, j]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i+1;
                                        _tutorialBalloonsPos[3] = j;
                                    }                                    
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaVertOpacne"))
                                {
                                    if (agoFruit[i - 1, j] != null)
                                    {
                                        balloonsAttribs[i - 1, j]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i-1;
                                        _tutorialBalloonsPos[3] = j;
                                    }
                                }
                            }
                        }
                    }
                    else if (_iActualTurorialState == 1 && level.tutorialHandPosition[_i] == -2)
                    {
                        _tutorialInd.transform.position = new Vector3(
                            gameWorld[i, j].transform.position.x + (BLOCK_SIZE_X / 4), gameWorld[i, j].transform.position.y - (BLOCK_SIZE_Y / 2), _tutorialIndicator.transform.position.z);
                        // On level 3 the colliders enabled are one row above the marked cell (row
                        // i-1), and partner offsets are applied from that row.
                        // _tutorialBalloonsPos still records row i and offsets from row i.
                        if (pGameData.ActualLevel == 3)
                        {
                            if (agoFruit[i-1, j] != null)
                            {
                                balloonsAttribs[i-1, j]._ColiderBalloon.enabled = true;
                                _tutorialBalloonsPos[0] = i;
                                _tutorialBalloonsPos[1] = j;
                                if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("rucka"))
                                {
                                    if (agoFruit[i-1, j - 1] != null)
                                    {
                                        balloonsAttribs[i-1, j - 1]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i;
                                        _tutorialBalloonsPos[3] = j - 1;
                                    }
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaOpacne"))
                                {
                                    if (agoFruit[i-1, j + 1] != null)
                                    {
                                        balloonsAttribs[i-1, j + 1]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i;
                                        _tutorialBalloonsPos[3] = j + 1;
                                    }
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaVert"))
                                {
                                    if (agoFruit[i -1 + 1, j] != null)
                                    {
                                        balloonsAttribs[i -1 + 1, j]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i + 1;
                                        _tutorialBalloonsPos[3] = j;
                                    }
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaVertOpacne"))
                                {
                                    if (agoFruit[i - 1 - 1, j] != null)
                                    {
                                        balloonsAttribs[i - 1 - 1, j]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i - 1;
                                        _tutorialBalloonsPos[3] = j;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (agoFruit[i, j] != null)
                            {
                                balloonsAttribs[i, j]._ColiderBalloon.enabled = true;
                                _tutorialBalloonsPos[0] = i;
                                _tutorialBalloonsPos[1] = j;
                                if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("rucka"))
                                {
                                    if (agoFruit[i, j - 1] != null)
                                    {
                                        balloonsAttribs[i, j - 1]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i;
                                        _tutorialBalloonsPos[3] = j - 1;
                                    }
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaOpacne"))
                                {
                                    if (agoFruit[i, j + 1] != null)
                                    {
                                        balloonsAttribs[i, j + 1]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i;
                                        _tutorialBalloonsPos[3] = j + 1;
                                    }
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaVert"))
                                {
                                    if (agoFruit[i + 1, j] != null)
                                    {
                                        balloonsAttribs[i + 1, j]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i + 1;
                                        _tutorialBalloonsPos[3] = j;
                                    }
                                }
                                else if (getHandAnimation(level.tutorialHandAnimation[_iActualTurorialState]).Equals("ruckaVertOpacne"))
                                {
                                    if (agoFruit[i - 1, j] != null)
                                    {
                                        balloonsAttribs[i - 1, j]._ColiderBalloon.enabled = true;
                                        _tutorialBalloonsPos[2] = i - 1;
                                        _tutorialBalloonsPos[3] = j;
                                    }
                                }
                            }
                        }
 
                    }
                    // _i advances for every cell, whichever branch ran, so it stays in step with
                    // the flat tutorialHandPosition array.
                    _i++;
                }
            }

            // After the loop the hand is made visible and plays the clip for the current state. A
            // state other than 0 or 1 leaves its scale and animation untouched.
            if (_iActualTurorialState == 0)
            {
                _tutorialInd.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _tutorialInd.animation.Play(getHandAnimation(level.tutorialHandAnimation[0]));
            }
            if (_iActualTurorialState == 1)
            {
                _tutorialInd.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _tutorialInd.animation.Play(getHandAnimation(level.tutorialHandAnimation[1]));
            }

            // The bubble label is found by object name only the first time, then cached in
            // _tutorialLabel.
            if(_tutorialLabel == null)
            {
                _tutorialLabel = GameObject.Find("LblLockedBonusBubble#").GetComponent<EasyFontTextMesh>();
            }

            // Here the text entry is chosen by _iMoveCount. prepareTutorialText ignores its level
            // argument and indexes tutorialTxt by the second argument.
            prepareTutorialText(pGameData.ActualLevel, _iMoveCount);
        }
    }

    /// <summary>
    /// Booster tutorial step, run when _btutorialBooster is on. In state 0 the hand points at a
    /// booster slot in the UI and every balloon collider is disabled. In state 1 the hand moves to
    /// the board cell marked -1, shifted by _fShiftX/_fShiftY, and that cell's collider is enabled.
    /// </summary>
    private void showTutorialBooster()
    {
        if (_btutorialBooster)
        {
            _tutorialIndicator.transform.localScale = new Vector3(0, 1, 1);
            destroyTutorial();
            _tutorialIndicator.transform.localScale = new Vector3(0, 1, 1);
            if (_tutorialBg == null)
            {
                _tutorialBg = (GameObject)Instantiate(
                    _tutorialBackground, _tutorialBackground.transform.position, this.transform.rotation);
                _tutorialBg.animation.Play("boardStartScale");
            }
            else
            {
                _tutorialBg.transform.position = _tutorialBg.transform.position - new Vector3(0f, 0f, 0.6f);
            }

            generateTutorial();
            if (_tutorialInd == null && _iActualTurorialState == 0)
            {
                _tutorialInd = (GameObject)Instantiate(
                    _tutorialIndicator, _tutorialIndicator.transform.position, this.transform.rotation);
            }

            // The hand stays at half scale while being positioned and is set to full scale after
            // the loop.
            _tutorialInd.transform.localScale = new Vector3(0.5f, 0.5f, 1.0f);

            SprLockedBonusBubble.SetActive(true);
            SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeIn");

            int i, j, _i = 0;
            for (i = 0; i < _TOTAL_ROWS; i++)
            {
                for (j = 0; j < _TOTAL_COLS; j++)
                {
                    if (_iActualTurorialState == 0)
                    {
                        // In state 0 the hand is parented to the "Anchor (UpperLeft)" object, so
                        // it follows that UI anchor rather than the board. The same position is
                        // recomputed for every cell.
                        _tutorialInd.transform.parent = GameObject.Find("Anchor (UpperLeft)").transform;
                        _tutorialInd.transform.position = tutorialBoosterPosition(level.tutorialBoosterPosition[0]);
                        // This fixed offset from the slot point is repeated in
                        // resetTutorialIndicatorPosition, so the two must change together.
                        _tutorialInd.transform.position += new Vector3(11f, 0f, -19f);
                        if (agoFruit[i, j] != null)
                        {
                            balloonsAttribs[i, j]._ColiderBalloon.enabled = false;
                        }
                    }
                    else if (_iActualTurorialState == 1 && level.tutorialHandPosition[_i] == -1)
                    {
                        _tutorialInd.transform.position = new Vector3(
                        gameWorld[i, j].transform.position.x + (BLOCK_SIZE_X / 4) + _fShiftX, gameWorld[i, j].transform.position.y - (BLOCK_SIZE_Y / 2) + _fShiftY, _tutorialIndicator.transform.position.z);
       
                        // Moves the hand 10 units along z from the template depth.
                        _tutorialInd.transform.position += new Vector3(0, 0, 10);

                        // Stores the marked cell so resetTutorialIndicatorPosition can put the
                        // hand back on it later.
                        _iTutorialPositionY = i;
                        _iTutorialPositionX = j;
                        
                        if (agoFruit[i, j] != null)
                        {
                            balloonsAttribs[i, j]._ColiderBalloon.enabled = true;
                        }
                        //Tutorial Level 27 Booster
                        if (pGameData.ActualLevel == 27)
                        {
                            // On level 27 the booster step also enables the balloon to the left of
                            // the marked cell.
                            if (agoFruit[i, j - 1] != null)
                            {
                                balloonsAttribs[i, j - 1]._ColiderBalloon.enabled = true;
                            }
                        }
                    }
                    _i++;
                }
            }

            if (_iActualTurorialState == 0)
            {
                _tutorialInd.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _tutorialInd.animation.Play(getHandAnimation(level.tutorialHandAnimation[0]));
            }
            if (_iActualTurorialState == 1)
            {
                _tutorialInd.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                _tutorialInd.animation.Play(getHandAnimation(level.tutorialHandAnimation[1]));
            }

            if (_tutorialLabel == null)
            {
                _tutorialLabel = GameObject.Find("LblLockedBonusBubble#").GetComponent<EasyFontTextMesh>();
            }
            // Unlike showTutorial, the text entry here is chosen by the tutorial state.
            prepareTutorialText(pGameData.ActualLevel, _iActualTurorialState);
        }
        
    }

    /// <summary>
    /// Public entry point that only forwards to resetTutorialIndicatorPosition.
    /// </summary>
    public void autoCorrectTutorialIndicator()
    {
        resetTutorialIndicatorPosition();
    }

    /// <summary>
    /// Recomputes where the hand should be, only for the booster tutorial; it returns at once while
    /// the regular tutorial is active. State 0 goes back to the booster slot plus the same offset
    /// used in showTutorialBooster. State 1 goes back to the cell saved in
    /// _iTutorialPositionY/_iTutorialPositionX, with the same +10 z.
    /// </summary>
    public void resetTutorialIndicatorPosition()
    {
        if (_bTutorial == true)
        {
            return;
        }

        if (_btutorialBooster == true)
        {
            if (_iActualTurorialState == 0)
            {
                if (_tutorialInd != null)
                {
                    _tutorialInd.transform.position = tutorialBoosterPosition(level.tutorialBoosterPosition[0]);
                    _tutorialInd.transform.position += new Vector3(11f, 0f, -19f);
                }
            }
            else if (_iActualTurorialState == 1)
            {
                if (_tutorialInd != null)
                {
                    _tutorialInd.transform.position = new Vector3(
                    gameWorld[_iTutorialPositionY, _iTutorialPositionX].transform.position.x + (BLOCK_SIZE_X / 4), gameWorld[_iTutorialPositionY, _iTutorialPositionX].transform.position.y - (BLOCK_SIZE_Y / 2), _tutorialIndicator.transform.position.z);
                    
                    _tutorialInd.transform.position += new Vector3(0, 0, 10);
                }
            }
        }
    }

	/// <summary>
	/// Turns a booster id into a screen point. It first finds the booster's slot index in the
	/// current level's booster list; the last match wins, and the index stays 0 if the id is
	/// absent. STATE_HAPPY_MOMENTS then moves the index one slot left. Example: list [4, 7, 2] and
	/// id 2 give slot 2, the third anchor. If the index ends at -1, or at 3 or more, the method
	/// returns Vector3.zero.
	/// </summary>
	private Vector3 tutorialBoosterPosition(int _booster)
	{
        int[] _boosters = LevelData.GetBoosters(pGameData.ActualLevel, LevelData.MaxLevel);
        int _i = 0;
        for (int j = 0; j < _boosters.Length; j++)
        {
            if (_boosters[j] == _booster)
            {
                _i = j;
            }
        }
        if(_booster == BoardScript.STATE_HAPPY_MOMENTS)
        {
            _i--;
        }
        switch (_i)
		{
			case 0:
				// Each anchor's point is a quarter of its BoxCollider width right of the anchor
				// and half its height below it, matching how the hand is offset from board cells.
				return new Vector3(_tutorialBoosterPosition1.transform.gameObject.transform.position.x + _tutorialBoosterPosition1.transform.GetComponent<BoxCollider>().size.x / 4,
                _tutorialBoosterPosition1.transform.gameObject.transform.position.y - _tutorialBoosterPosition1.transform.GetComponent<BoxCollider>().size.y / 2,
								_tutorialBoosterPosition1.transform.gameObject.transform.position.z);

			case 1:
				return new Vector3(_tutorialBoosterPosition2.transform.gameObject.transform.position.x + _tutorialBoosterPosition2.transform.GetComponent<BoxCollider>().size.x / 4,
                    _tutorialBoosterPosition2.transform.gameObject.transform.position.y - _tutorialBoosterPosition2.transform.GetComponent<BoxCollider>().size.y / 2,
                                _tutorialBoosterPosition2.transform.gameObject.transform.position.z);

			case 2:

                return new Vector3(_tutorialBoosterPosition3.transform.gameObject.transform.position.x + _tutorialBoosterPosition3.transform.GetComponent<BoxCollider>().size.x / 4,
                    _tutorialBoosterPosition3.transform.gameObject.transform.position.y - _tutorialBoosterPosition3.transform.GetComponent<BoxCollider>().size.y / 2,
                                _tutorialBoosterPosition3.transform.gameObject.transform.position.z);
			default:
				return Vector3.zero;
		}
	}

	/// <summary>
	/// Sets the bubble text to the localised string at this.level.tutorialTxt[order]. The parameter
	/// named level hides the field, so this.level is needed here.
	/// </summary>
	private void prepareTutorialText(int level, int order)
	{
        Texts.useLocalisedStringInEasyFontTextMesh(_tutorialLabel, this.level.tutorialTxt[order], 21, 0); //Use localised string in text mesh.
	}
	
   
    /// <summary>
    /// Maps a hand-animation code to a clip name and, as a side effect, sets _HAND_DIRECTION and
    /// _HAND_DIRECTION_1 to opposite directions. Codes 4 and 5 set only _HAND_DIRECTION, so
    /// _HAND_DIRECTION_1 keeps its value from the previous call. Code 5 returns the same clip as
    /// code 3. Any other code returns "rucka" and leaves both fields unchanged.
    /// </summary>
    private string getHandAnimation(int i)
    {
        if (i == 0)
        {
            _HAND_DIRECTION = _LEFT;
            _HAND_DIRECTION_1 = _RIGHT;
            return "rucka";
        }
        else if (i == 1)
        {
            _HAND_DIRECTION = _RIGHT;
            _HAND_DIRECTION_1 = _LEFT;
            return "ruckaOpacne";
        }
        else if (i == 2)
        {
            _HAND_DIRECTION = _DOWN;
            _HAND_DIRECTION_1 = _UP;
            return "ruckaVert";
        }
        else if (i == 3)
        {
            _HAND_DIRECTION = _UP;
            _HAND_DIRECTION_1 = _DOWN;
            return "ruckaVertOpacne";
        }
        else if (i == 4)
        {
            _HAND_DIRECTION = _DOWN;
            return "ruckaSpendlik";
        }
        else if (i == 5)
        {
            _HAND_DIRECTION = _UP;
            return "ruckaVertOpacne";
        }
        return "rucka";
    }


    /// <summary>
    /// Resets per-step tutorial state: it re-enables the collider of every occupied cell and hides
    /// every tutorial tile. The tile loop runs over the grid enlarged by
    /// _iAddedTileRow/_iAddedTileCol, because _tutorialTileController is indexed over that larger
    /// area.
    /// </summary>
    void destroyTutorial()
    {
        int i, j;
        for (i = 0; i < _TOTAL_ROWS; i++)
        {
            for (j = 0; j < _TOTAL_COLS; j++)
            {
                if (agoFruit[i, j] != null)
                {
                    balloonsAttribs[i, j]._ColiderBalloon.enabled = true;
                }
            }
        }

        for (i = 0; i < _TOTAL_ROWS + _iAddedTileRow; i++)
        {
            for (j = 0; j < _TOTAL_COLS + _iAddedTileCol; j++)
            {
                if (_tutorialTileController[i, j] != null)
                {
                    _tutorialTileController[i, j].hide();
                }
            }
        }
    }

    /// <summary>
    /// Ends the tutorial. The background and hand each get a ScaleAimation set to hide and destroy
    /// the object after animating; the hand's own clip is stopped first. All colliders are
    /// re-enabled, tiles are hidden, the bubble fades out, the tutorial flags are cleared and UI
    /// input is turned back on.
    /// </summary>
    void hideTutorial()
    {
        if (_tutorialBg != null)
        {
            ScaleAimation _scaleAnim = _tutorialBg.AddComponent<ScaleAimation>();
            if (_scaleAnim != null)
            {
                _scaleAnim._destroyObjectAfterAnimation = true;
                _scaleAnim._hide = true;
            }
        }
        if (_tutorialInd != null)
        {
            _tutorialInd.animation.Stop();
            ScaleAimation _scaleAnim = _tutorialInd.AddComponent<ScaleAimation>();
            if (_scaleAnim != null)
            {
                _scaleAnim._destroyObjectAfterAnimation = true;
                _scaleAnim._hide = true;
            }
        }
        int i, j;
        for (i = 0; i < _TOTAL_ROWS; i++)
        {
            for (j = 0; j < _TOTAL_COLS; j++)
            {
                if (agoFruit[i, j] != null)
                {
                    balloonsAttribs[i, j]._ColiderBalloon.enabled = true;
                }
            }
        }

        for (i = 0; i < _TOTAL_ROWS + _iAddedTileRow; i++)
        {
            for (j = 0; j < _TOTAL_COLS + _iAddedTileCol; j++)
            {
                if (_tutorialTileController[i, j] != null)
                {
                    _tutorialTileController[i, j].hide();
                }
            }
        }
        SprLockedBonusBubble.animation.Play("bonusLockedBubbleFadeOut");

        _bTutorial = false;
        _controllerGame.EnableUIInput();
        isTutorial = false;
        _btutorialBooster = false;
    }

    /// <summary>
    /// Calls escape() on every balloon whose _bonus is 6, scanning each row from the right-most
    /// column to the left. Nothing happens once no moves are left.
    /// </summary>
    private void swapAllEscapeBallons()
    {
        if (pGameData.ActualMoves <= 0)
            return;

        for (int y = 0; y < _TOTAL_ROWS; y++)
        {
            for (int x = _TOTAL_COLS-1; x >= 0; x--)
            {
                if (agoFruit[y, x] != null && balloonsAttribs[y, x]._bonus == 6)
                {
                    balloonsAttribs[y, x].escape();
                }
            }
        }
    }
    
    /// <summary>
    /// Once per call while moves remain, this resets the fall counter and auto-hint, moves existing
    /// bonus-6 balloons, requests a combo check, then tries to turn one generator tile's balloon
    /// into an escape balloon. With no generators, only the swap happens.
    /// </summary>
    public void addEscaper()
    {
        if (pGameData.ActualMoves <= 0)
            return;


        addFallObjectAfterMoves = 0;
        resetAutoHint();

        swapAllEscapeBallons();
        _bComboCheckNeeded = true;

        if (itemGeneratorList.Count != 0)
        {
            // This check guarantees that at least one generator cell passes
            // isGeneratorAtPositionFree. Without it, the random retry loop below could spin
            // forever when every generator is blocked.
            if (isGeneratorFree() == false)
            {
                return;
            }
        }

        if (itemGeneratorList.Count != 0)
        {
            // Generators are drawn uniformly at random, with repeats allowed, until one cell
            // qualifies. The number of tries is unbounded but ends because a qualifying cell is
            // known to exist.
            int rnd = UnityEngine.Random.Range(0, itemGeneratorList.Count);
            int rndY = (itemGeneratorList[rnd] as GameObject).GetComponent<TileAttribs>()._y;
            int rndX = (itemGeneratorList[rnd] as GameObject).GetComponent<TileAttribs>()._x;
            while (isGeneratorAtPositionFree(rndY, rndX) == false)
            {

                rnd = UnityEngine.Random.Range(0, itemGeneratorList.Count);
                rndY = (itemGeneratorList[rnd] as GameObject).GetComponent<TileAttribs>()._y;
                rndX = (itemGeneratorList[rnd] as GameObject).GetComponent<TileAttribs>()._x;
            }

            setEscapper(rndY, rndX);
        }
    }

    /// <summary>
    /// True if any generator cell holds a visible balloon whose _bonus is none of 1, 5, 3, 2, 9,
    /// 11, paper or 6, and whose _extra is neither 1 nor 2. Its condition must match
    /// isGeneratorAtPositionFree exactly, or addEscaper's loop could pick from a set that this
    /// method considered non-empty but that never matches.
    /// </summary>
    private bool isGeneratorFree()
    {
        for (int i = 0; i < itemGeneratorList.Count; i++)
        {
            int rndY = (itemGeneratorList[i] as GameObject).GetComponent<TileAttribs>()._y;
            int rndX = (itemGeneratorList[i] as GameObject).GetComponent<TileAttribs>()._x;
            if(agoFruit[rndY, rndX] != null
                && balloonsAttribs[rndY, rndX]._RendererBalloon.enabled == true
                && balloonsAttribs[rndY, rndX]._bonus != 1
                && balloonsAttribs[rndY, rndX]._bonus != 5
                && balloonsAttribs[rndY, rndX]._bonus != 3
                && balloonsAttribs[rndY, rndX]._bonus != 2
                && balloonsAttribs[rndY, rndX]._bonus != 9
                && balloonsAttribs[rndY, rndX]._bonus != 11
                && balloonsAttribs[rndY, rndX]._bonus != KeyParameters._K_BONUS_PAPER
                && balloonsAttribs[rndY, rndX]._extra != 1
                && balloonsAttribs[rndY, rndX]._extra != 2
                && balloonsAttribs[rndY, rndX]._bonus != 6)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The single-cell version of the test in isGeneratorFree. Keep the two condition lists
    /// identical.
    /// </summary>
    private bool isGeneratorAtPositionFree(int y, int x)
    {
        if (agoFruit[y, x] != null
                && balloonsAttribs[y, x]._RendererBalloon.enabled == true
                && balloonsAttribs[y, x]._bonus != 1
                && balloonsAttribs[y, x]._bonus != 5
                && balloonsAttribs[y, x]._bonus != 3
                && balloonsAttribs[y, x]._bonus != 2
                && balloonsAttribs[y, x]._bonus != 9
                && balloonsAttribs[y, x]._bonus != 11
                && balloonsAttribs[y, x]._bonus != KeyParameters._K_BONUS_PAPER
                && balloonsAttribs[y, x]._extra != 1
                && balloonsAttribs[y, x]._extra != 2
                && balloonsAttribs[y, x]._bonus != 6)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Turns the cell into an escape balloon unless it is empty or carries one of the excluded
    /// _bonus or _extra codes. Unlike isGeneratorAtPositionFree, it does not look at renderer
    /// visibility or the paper code.
    /// </summary>
    private void setEscapper(int y, int x)
    {
        GameObject _fruit = agoFruit[y, x];
        
        if (_fruit == null)
            return;
        
        if (balloonsAttribs[y, x]._bonus == 1)
            return;

        if (balloonsAttribs[y, x]._bonus == 6)
            return;

        if (balloonsAttribs[y, x]._bonus == 5)
            return;

        if (balloonsAttribs[y, x]._bonus == 3)
            return;

        if (balloonsAttribs[y, x]._bonus == 2)
            return;

        if (balloonsAttribs[y, x]._bonus == 9)
            return;

        if (balloonsAttribs[y, x]._bonus == 11)
            return;

        if (balloonsAttribs[y, x]._extra == 1)
            return;

        if (balloonsAttribs[y, x]._extra == 2)
            return;

        balloonsAttribs[y, x].setEscapeBalloon();
    }

    /// <summary>
    /// Rejects empty cells and _bonus 1, 5, 3 or 2, then calls setFallBalloon with the given type.
    /// Only types 7 and 8 add to the generatedCroissant and generatedSandwich counters; any other
    /// type is set but not counted.
    /// </summary>
    public void setFall(int y, int x, int type) // 7 -- croissant; 8 -- sandwich
    {
        GameObject _fruit = agoFruit[y, x];

        if (_fruit == null)
            return;

        if (balloonsAttribs[y, x]._bonus == 1)
            return;

        if (balloonsAttribs[y, x]._bonus == 5)
            return;

        if (balloonsAttribs[y, x]._bonus == 3)
            return;

        if (balloonsAttribs[y, x]._bonus == 2)
            return;

        balloonsAttribs[y, x].setFallBalloon(type);

        if (type == 7)
        {
            generatedCroissant++;
        }
        else if (type == 8)
        {
            generatedSandwich++;
        }
    }

    /// <summary>
    /// Tries to spread paper from a random existing paper balloon to one of its neighbours. count
    /// is the number of failed attempts so far. When it reaches the size of allPaperBallon,
    /// _bAddNewPaperIsAvailable is cleared and the method stops. Example: with 3 papers, three
    /// failed attempts give count 3 and the method returns false.
    /// </summary>
    private bool addPaper(int count = 0)
    {
        if (allPaperBallon.Count == 0)
            return false;

        if (count >= allPaperBallon.Count)
        {
            _bAddNewPaperIsAvailable = false;
            return false;
        }

        int rnd = UnityEngine.Random.Range(0, allPaperBallon.Count);
        int tries = 0;
        // Null entries are redrawn at random. After as many redraws as the list has entries, the
        // method gives up and clears _bAddNewPaperIsAvailable.
        while ((allPaperBallon[rnd] as GameObject) == null)
        {
            rnd = UnityEngine.Random.Range(0, allPaperBallon.Count);
            tries++;
            if (tries >= allPaperBallon.Count)
            {
                _bAddNewPaperIsAvailable = false;
                return false;
            }
        }

        FruitAttribs _att = (allPaperBallon[rnd] as GameObject).GetComponent<FruitAttribs>();
        
        // A hidden paper balloon cannot spread, so the attempt counts as a failure and a new
        // random one is tried.
        if (_att._RendererBalloon.enabled == false)
        {
            return addPaper(count + 1);
        }
        else
        {
            // Neighbours are tried in a fixed order: above (row-1), below (row+1), left (col-1),
            // then right (col+1). Bounds and occupancy are checked before chcekNewPaperPosition
            // reads balloonsAttribs. The first cell that passes gets the paper.
            if (_att._row - 1 >= 0 && agoFruit[_att._row - 1, _att._col] != null
            && chcekNewPaperPosition(_att._row - 1, _att._col) == true)
            {
                setPaper(_att._row - 1, _att._col);
                return true;
            }
            else if (_att._row + 1 < _TOTAL_ROWS && agoFruit[_att._row + 1, _att._col] != null
            && chcekNewPaperPosition(_att._row + 1, _att._col) == true)
            {
                setPaper(_att._row + 1, _att._col);
                return true;
            }
            else if (_att._col - 1 >= 0 && agoFruit[_att._row, _att._col - 1] != null
            && chcekNewPaperPosition(_att._row, _att._col - 1) == true)
            {
                setPaper(_att._row, _att._col - 1);
                return true;
            }
            else if (_att._col + 1 < _TOTAL_COLS && agoFruit[_att._row, _att._col + 1] != null
            && chcekNewPaperPosition(_att._row, _att._col + 1) == true)
            {
                setPaper(_att._row, _att._col + 1);
                return true;
            }
        }
        // When all four neighbours fail, another random attempt is made with count+1. This call
        // still returns false whatever that attempt does.
        addPaper(count + 1);
        return false;
    }

    /// <summary>
    /// A cell can take paper when its _bonus is one of 0, 6, 1, 2, 3 or 5, its _extra is not 1, its
    /// move script is idle and its balloon is visible. Callers must bounds-check and null-check the
    /// cell first.
    /// </summary>
    bool chcekNewPaperPosition(int _y, int _x)
    {
        if (balloonsAttribs[_y, _x]._bonus == 0
            || balloonsAttribs[_y, _x]._bonus == 6
            || balloonsAttribs[_y, _x]._bonus == 1
            || balloonsAttribs[_y, _x]._bonus == 2
            || balloonsAttribs[_y, _x]._bonus == 3
            || balloonsAttribs[_y, _x]._bonus == 5
            )
            if (balloonsAttribs[_y, _x]._extra != 1
            && balloonsAttribs[_y, _x]._MoveScript._enable == false
            && balloonsAttribs[_y, _x]._RendererBalloon.enabled == true)
            {
                return true;
            }
        return false;
    }

	/// <summary>
	/// Makes the cell a classic bomb, then clears whatever the cell shows. Order: update escaper
	/// state, convert, play sound, destroy the grid, optionally destroy the block, then destroy the
	/// special tiles 9, paper and 11.
	/// </summary>
	public void setClassicBomb(int y, int x, bool _destroyBlock, bool _protection = true, bool _ignoreTime = false) // destroy grid and destroy filed
	{		
		GameObject _fruit = agoFruit [y, x];
		
		if (_fruit == null)
			return;

        // The bonus-6 check runs before setClassicBomb converts the balloon, so the escaper state
        // is updated while the cell still reads as bonus 6.
        if (balloonsAttribs[y, x]._bonus == 6)
        {
            updateEscaperState(y, x);
        }

        balloonsAttribs[y, x].setClassicBomb(_protection, _ignoreTime);
        
        _AudioEffectsManager._playCreateBombSound();
        
        destroyGrid (y, x);
        
		if (_destroyBlock)
		{
			// destroy block
			destroyBlock(y, x);
		}

		// destroy special tiles
        if(pGameData.ActualMoves != _iMoveC)
        {
            destroySpecialBalloon(y, x, 9);
            destroySpecialBalloon(y, x, KeyParameters._K_BONUS_PAPER);
            destroySpecialBalloon(y, x, 11);
        }

	}

	/// <summary>
	/// Same flow as setClassicBomb, but cells with _bonus 2 or 3 are left unchanged and protection
	/// is always passed as true.
	/// </summary>
	private void setSpectrumBomb(int y, int x, bool _destroyBlock) // destroy grid and destroy filed
	{
		GameObject _fruit = agoFruit [y, x];
		
		if (_fruit == null)
			return;

        if (getBalloonComponent(y, x)._bonus == 2)
            return;

        if (getBalloonComponent(y, x)._bonus == 3)
            return;

        if (balloonsAttribs[y, x]._bonus == 6)
        {
            updateEscaperState(y, x);
        }
        balloonsAttribs[y, x].setSpectrumBomb(true);
        
        _AudioEffectsManager._playCreateBombSound();
        
        destroyGrid (y, x);
        
        if (_destroyBlock)
		{
			// destroy block
			destroyBlock(y, x);
		}

		// destroy special tiles
        if(pGameData.ActualMoves != _iMoveC)
        {
            destroySpecialBalloon(y, x, 9);
            destroySpecialBalloon(y, x, KeyParameters._K_BONUS_PAPER);
            destroySpecialBalloon(y, x, 11);
        }
	}

	/// <summary>
	/// Same flow as setClassicBomb; horizontalBomb chooses between setRowBomb and setColBomb, and
	/// _protection is passed through.
	/// </summary>
	public void setColRowBomb(int y, int x, bool horizontalBomb, bool _destroyBlock, bool _protection = true) // destroy grid and destroy filed
	{
		GameObject _fruit = agoFruit [y, x];

		if (_fruit == null)
			return;
        if (balloonsAttribs[y, x]._bonus == 6)
        {
            updateEscaperState(y, x);
        }

        if (horizontalBomb)
		{
            balloonsAttribs [y, x].setRowBomb(_protection);
		}
		else
		{
            balloonsAttribs [y, x].setColBomb(_protection);
		}

        _AudioEffectsManager._playCreateBombSound();

        destroyGrid (y, x);
        
        if (_destroyBlock)
		{
			// destroy block
			destroyBlock(y, x);
		}

		// destroy special tiles
        if(pGameData.ActualMoves != _iMoveC)
        {
            destroySpecialBalloon(y, x, 9);
            destroySpecialBalloon(y, x, KeyParameters._K_BONUS_PAPER);
            destroySpecialBalloon(y, x, 11);
        }
	}
}
