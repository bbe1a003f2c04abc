/*
 * Runs the board's boosters and pointer input: the chain of bombs that spends leftover moves, the
 * gathering of cells for combined-bomb explosions, arming and using boosters, and selecting and
 * sliding balloons. Each explosion preparer clears alFruitsToDestroy and refills it with
 * GameObjects from agoFruit. It then sets _bShakeNeeded from whether anything was gathered, and
 * _bComboCheckNeeded the same way, except that it is always off during STATE_HAPPY_MOMENTS.
 * setBonus arms a booster by putting _iActualState into STATE_USE_BONUS and storing specialBonus,
 * so the next tap in selectBalloonAtPos finds the grid cell and hands it to useBonus. Outside
 * booster mode a tap records goSelectedFruit and v3SelectedTouch, and handleSelectedFruitSlide
 * later turns a drag from that point into a slideBalloon call.
 */
using UnityEngine;
using System;
public partial class BoardScript : MonoBehaviour
{
    /// <summary>
    /// Places one auto-play bomb and charges one move plus _iDefaultHappyMomemtScore points for it.
    /// It reserves a random eligible balloon, then sends a copy of _spectrumFlame carrying a
    /// CreateAutoPlayBomb component toward it. With no moves left it passes the 99 sentinel to
    /// setRandomBomb, which only switches on _autoPlay.
    /// </summary>
    public void addRandomBomb()
    {
        // Raised before either early return, so every call sets it, including one that places no
        // bomb.
        _bHappyMomentClose = true;

        if (_iNewRandomBomb != 0)
            return;

        // Remaining moves are _iMoveC minus _iMoveCount; zero or fewer means the chain is over.
        if ((_iMoveC - _iMoveCount) <= 0)
        {
            setRandomBomb(99, 99);
            return;
        }

        int y = 0, x = 0, tries = 0;
        
        // The first guess is uniform over the board. The loop rejects empty cells, cells carrying
        // any listed bonus value (including -1, the mark this method leaves on a reserved cell),
        // locked (_extra 1) cells and balloons whose renderer is off.
        x = UnityEngine.Random.Range(0, _TOTAL_COLS);
        y = UnityEngine.Random.Range(0, _TOTAL_ROWS);
        while(agoFruit[y, x] == null ||  balloonsAttribs[y, x]._bonus == 1 || balloonsAttribs[y, x]._bonus == 2 ||
            balloonsAttribs[y, x]._bonus == 6 || balloonsAttribs[y, x]._bonus == 3 || balloonsAttribs[y, x]._bonus == 5 ||
            balloonsAttribs[y, x]._bonus == 9 ||  balloonsAttribs[y, x]._bonus == KeyParameters._K_BONUS_PAPER || balloonsAttribs[y, x]._bonus == -1 ||
            balloonsAttribs[y, x]._extra == 1 || balloonsAttribs[y, x]._RendererBalloon.enabled == false){
            // as many random cells as the board has, then every cell in turn; no balloon left to take a bomb: set off those placed
            if (++tries >= 2 * agoFruit.Length)
            {
                _autoPlay = true;
                return;
            }
            // For the first agoFruit.Length tries the cell is random; after that, tries walks the
            // grid row by row. With agoFruit sized 9 by 9 (Length 81), tries 81 gives x 0 and y
            // 81/9 % 9 = 0, and tries 161 gives x 8 and y 17 % 9 = 8. The second pass therefore
            // reaches every cell before the 2 * Length limit.
            x = tries < agoFruit.Length ? UnityEngine.Random.Range(0, _TOTAL_COLS) : tries % _TOTAL_COLS;
            y = tries < agoFruit.Length ? UnityEngine.Random.Range(0, _TOTAL_ROWS) : tries / _TOTAL_COLS % _TOTAL_ROWS;
        }
        // Since -1 is in the rejection list above, this mark stops later calls from picking the
        // same cell. prepareSpectrumExplosion does not gather -1 cells either.
        balloonsAttribs[y, x]._bonus = -1;
        GameObject goSpecFlame = (GameObject)Instantiate(_spectrumFlame, new Vector3(0, 0, 1), transform.rotation);
        goSpecFlame.transform.eulerAngles = new Vector3(0, 0, 0);
        CreateAutoPlayBomb autoPlayBomb = goSpecFlame.AddComponent<CreateAutoPlayBomb>();
        // Starts at the moves counter sprite, or at the timer sprite when no moves sprite exists.
        autoPlayBomb.startPos = GameObject.Find("SprMoves#") != null ? GameObject.Find("SprMoves#").transform.position : GameObject.Find("SprTimerBack#").transform.position;
        // Ends over the target cell's gameWorld tile, at the same z of 1 as the start.
        autoPlayBomb.endPos = new Vector3(gameWorld[y, x].transform.position.x, gameWorld[y, x].transform.position.y, 1);
        autoPlayBomb.balloon = agoFruit[y, x];
        // Only every other flame plays music: counts 1, 3 and 5 pass the odd test, while 0, 2 and
        // 4 do not.
        if (_iPlaySpectrumFlame % 2 != 0)
            autoPlayBomb._playMusic = true;
        _iPlaySpectrumFlame++;
        autoPlayBomb.enable = true;
        autoPlayBomb.x = x;
        autoPlayBomb.y = y;
        // Each placed bomb uses up one move, and the display is updated with the new remainder.
        _iMoveCount++;
        
        _controllerGame.UpdateMovesText(_iMoveC - _iMoveCount);
        _controllerGame.IncScore(_iDefaultHappyMomemtScore);
    }
    /// <summary>
    /// Either ends the chain, or arms the reserved cell at (y, x) through setColRowBomb and asks
    /// addRandomBomb for the next bomb. A y of 99 is the sentinel addRandomBomb sends when no moves
    /// remain.
    /// </summary>
    public void setRandomBomb(int y, int x)
    {
        if (y == 99)
        {
            if ((_iMoveC - _iMoveCount) <= 0)
                _autoPlay = true;
            return;
        }

        // Integer Random.Range excludes its upper bound, giving 0 to 8. The five even values (0,
        // 2, 4, 6, 8) choose true, so that argument is true with probability 5 in 9.
        setColRowBomb(y, x, UnityEngine.Random.Range(0, 9) % 2 == 0 ? true : false, true, true);
        // Another bomb follows only while _iMoveCount is below the budget; once it equals _iMoveC,
        // auto-play takes over instead.
        if (_iMoveCount != _iMoveC)
            addRandomBomb();
        else
            _autoPlay = true;
        
    }

    /// <summary>
    /// Gathers every occupied cell whose bonus is 0, 1, 2, 3, 5 or 6. Cells holding any other
    /// value, 9 and the -1 reservation among them, stay on the board.
    /// </summary>
    public void prepareSpectrumExplosion()
    {
        alFruitsToDestroy.Clear();

        for (int row = 0; row < _TOTAL_ROWS; row++)
        {
            for (int col = 0; col < _TOTAL_COLS; col++)
            {
                if (agoFruit[row, col] != null)
                {
                    if (balloonsAttribs[row, col]._bonus == 1 || balloonsAttribs[row, col]._bonus == 2 || balloonsAttribs[row, col]._bonus == 6 || 
                        balloonsAttribs[row, col]._bonus == 0 || balloonsAttribs[row, col]._bonus == 3 || balloonsAttribs[row, col]._bonus == 5)
                    {
                        // Bonus 5 cells are reset to bonus 0 and multiplicator 0 before being
                        // queued. The others keep their bonus and get multiplicator 1.
                        if (balloonsAttribs[row, col]._bonus == 5 )
                        {
                            balloonsAttribs[row, col]._bonus = 0;
                            balloonsAttribs[row, col]._multiplicator = 0;
                            alFruitsToDestroy.Add(agoFruit[row, col]);
                            continue;
                        }
                        else
                        {
                            balloonsAttribs[row, col]._multiplicator = 1;
                            alFruitsToDestroy.Add(agoFruit[row, col]);
                        }
                    }
                }
            }
        }
        // The statistic is counted even when nothing was gathered.
        GameStat.incBombsCombinatios(5, 5, 1);
        if (_iActualState == STATE_HAPPY_MOMENTS)
            _bComboCheckNeeded = false;
        else
            _bComboCheckNeeded = (alFruitsToDestroy.Count > 0);
        _bShakeNeeded = (alFruitsToDestroy.Count > 0);
    }
    /// <summary>
    /// Queues only the two balloons at (y1, x1) and (y2, x2). When equal is set, the first one's
    /// bonus flips: 3 becomes 2, and any other value, 2 included, becomes 3.
    /// </summary>
    public void prepareCrossExplosion(int y1, int x1, int y2, int x2, bool equal)
    {
        GameObject ball1 = agoFruit[y1, x1];
        GameObject ball2 = agoFruit[y2, x2];
        alFruitsToDestroy.Clear();

        if (equal)
        {
            if (balloonsAttribs[y1, x1]._bonus == 3)
                balloonsAttribs[y1, x1]._bonus = 2;
            else
                balloonsAttribs[y1, x1]._bonus = 3;
        }

        // Both are added without a null check, so the list always holds two entries. _bShakeNeeded
        // therefore comes out true, and _bComboCheckNeeded does too outside happy moments.
        alFruitsToDestroy.Add(ball1);
        alFruitsToDestroy.Add(ball2);
        if (_iActualState == STATE_HAPPY_MOMENTS)
            _bComboCheckNeeded = false;
        else
            _bComboCheckNeeded = (alFruitsToDestroy.Count > 0);
        _bShakeNeeded = (alFruitsToDestroy.Count > 0);

        GameStat.incBombsCombinatios(2, 3, 1);

    }
    /// <summary>
    /// Queues the whole lines on both sides of (y, x): columns x - 1 and x + 1 when vertical, rows
    /// y - 1 and y + 1 otherwise, skipping empty cells and bonus 5 balloons. The centre's own line
    /// is not gathered; only the centre cell is queued, retagged with bonus 3 (vertical) or 2
    /// (horizontal). At an edge only one side exists, so x = 0 vertical takes column 1 alone.
    /// </summary>
    public void prepareMoreRowColWxplosion(int y, int x, bool vertical)
    {
        alFruitsToDestroy.Clear();
        if (vertical)
        {
            if (x - 1 >= 0)
            {
                for (int row = 0; row < _TOTAL_ROWS; row++)
                    if (agoFruit[row, x - 1] != null && balloonsAttribs[row, x - 1]._bonus != 5)
                        alFruitsToDestroy.Add(agoFruit[row, x - 1]);
            }
            if ((x + 1) < _TOTAL_COLS)
            {
                for (int row = 0; row < _TOTAL_ROWS; row++)
                    if (agoFruit[row, x + 1] != null && balloonsAttribs[row, x + 1]._bonus != 5)
                        alFruitsToDestroy.Add(agoFruit[row, x + 1]);
            }

            GameStat.incBombsCombinatios(1, 3, 1);
            // The centre is retagged before being queued, so it enters the list carrying its new
            // bonus.
            getBalloonComponent(y, x)._bonus = 3;
            alFruitsToDestroy.Add(agoFruit[y, x]);
        }
        else
        {
            if (y - 1 >= 0)
            {
                for (int col = 0; col < _TOTAL_COLS; col++)
                    if (agoFruit[y - 1, col] != null && balloonsAttribs[y - 1, col]._bonus != 5)
                        alFruitsToDestroy.Add(agoFruit[y - 1, col]);
            }
            if ((y + 1) < _TOTAL_ROWS)
            {
                for (int col = 0; col < _TOTAL_COLS; col++)
                    if (agoFruit[y + 1, col] != null && balloonsAttribs[y + 1, col]._bonus != 5)
                        alFruitsToDestroy.Add(agoFruit[y + 1, col]);
            }
            GameStat.incBombsCombinatios(1, 2, 1);
            getBalloonComponent(y, x)._bonus = 2;
            alFruitsToDestroy.Add(agoFruit[y, x]);    
        }

        if (_iActualState == STATE_HAPPY_MOMENTS)
            _bComboCheckNeeded = false;
        else
            _bComboCheckNeeded = (alFruitsToDestroy.Count > 0);
        
        _bShakeNeeded = (alFruitsToDestroy.Count > 0);
    }

    /// <summary>
    /// Queues the centre plus the 16 cells on the border of the 5 by 5 square around it. Each
    /// border cell counts only if it is on the board, occupied and not bonus 5; the eight cells at
    /// distance one are never taken. For example, at (0, 0) only (0, 2), (2, 0), (2, 2), (1, 2) and
    /// (2, 1) are in range, so at most six balloons are queued.
    /// </summary>
    public void preparCyrcleBombExplosion(int y, int x)
    {
        alFruitsToDestroy.Clear();
        // The centre goes in without the null and bonus 5 tests the border cells get.
        alFruitsToDestroy.Add(agoFruit[y, x]);

        #region Line2 from center pos
        
        // The four cells two steps straight out and the four corners of the square.
        if (y >= 0 && x + 2 < _TOTAL_COLS && agoFruit[y, x + 2] != null && balloonsAttribs[y, x + 2]._bonus != 5) 
            alFruitsToDestroy.Add(agoFruit[y, x + 2]);
        if (y >= 0 && x - 2 >= 0 && agoFruit[y, x - 2] != null && balloonsAttribs[y, x - 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y, x - 2]);
        if (y + 2 < _TOTAL_ROWS && x >= 0 && agoFruit[y + 2, x] != null && balloonsAttribs[y + 2, x]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y + 2, x]);
        if (y - 2 >= 0 && x >= 0 && agoFruit[y - 2, x] != null && balloonsAttribs[y - 2, x]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y - 2, x]);
        if (y + 2 < _TOTAL_ROWS && x + 2 < _TOTAL_COLS && agoFruit[y + 2, x + 2] != null && balloonsAttribs[y + 2, x + 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y + 2, x + 2]);
        if (y - 2 >= 0 && x - 2 >= 0 && agoFruit[y - 2, x - 2] != null && balloonsAttribs[y - 2, x - 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y - 2, x - 2]);
        if (y - 2 >= 0 && x + 2 < _TOTAL_COLS && agoFruit[y - 2, x + 2] != null && balloonsAttribs[y - 2, x + 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y - 2, x + 2]);
        if (y + 2 < _TOTAL_ROWS && x - 2 >= 0 && agoFruit[y + 2, x - 2] != null && balloonsAttribs[y + 2, x - 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y + 2, x - 2]);

        // Cells one row and two columns away: the left and right edges of the square.
        if (y + 1 < _TOTAL_ROWS && x + 2 < _TOTAL_COLS && agoFruit[y + 1, x + 2] != null && balloonsAttribs[y + 1, x + 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y + 1, x + 2]);
        if (y + 1 < _TOTAL_ROWS && x - 2 >= 0 && agoFruit[y + 1, x - 2] != null && balloonsAttribs[y + 1, x - 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y + 1, x - 2]);
        if (y - 1 >= 0 && x + 2 < _TOTAL_COLS && agoFruit[y - 1, x + 2] != null && balloonsAttribs[y - 1, x + 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y - 1, x + 2]);
        if (y - 1 >= 0 && x - 2 >= 0 && agoFruit[y - 1, x - 2] != null && balloonsAttribs[y - 1, x - 2]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y - 1, x - 2]);


        // Cells two rows and one column away: the top and bottom edges of the square.
        if (y + 2 < _TOTAL_ROWS && x + 1 < _TOTAL_COLS && agoFruit[y + 2, x + 1] != null && balloonsAttribs[y + 2, x + 1]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y + 2, x + 1]);
        if (y + 2 < _TOTAL_ROWS && x - 1 >= 0 && agoFruit[y + 2, x - 1] != null && balloonsAttribs[y + 2, x - 1]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y + 2, x - 1]);
        if (y - 2 >= 0 && x + 1 < _TOTAL_COLS && agoFruit[y - 2, x + 1] != null && balloonsAttribs[y - 2, x + 1]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y - 2, x + 1]);
        if (y - 2 >= 0 && x - 1 >= 0 && agoFruit[y - 2, x - 1] != null && balloonsAttribs[y - 2, x - 1]._bonus != 5)
            alFruitsToDestroy.Add(agoFruit[y - 2, x - 1]);
        #endregion
        if (_iActualState == STATE_HAPPY_MOMENTS)
            _bComboCheckNeeded = false;
        else
             _bComboCheckNeeded = (alFruitsToDestroy.Count > 0);
        _bShakeNeeded = (alFruitsToDestroy.Count > 0);
        GameStat.incBombsCombinatios(1, 1, 1);
    }
  

    /// <summary>
    /// Restarts the move budget from the stored ActualMoves with none used, and drops any special
    /// state. This is the same reset as booster 0 in setBonus.
    /// </summary>
    public void updateBuyMoves()
    {
        _iMoveC = pGameData.ActualMoves;
        _iMoveCount = 0;
        _iActualState = 0;
    }

    /// <summary>
    /// Arms booster Bonus for the UI item tk2dUIItem, or disarms the armed one. Arming puts
    /// _iActualState into STATE_USE_BONUS and records specialBonus, so the next tap in
    /// selectBalloonAtPos is routed to useBonus. Values outside the switch only store the item.
    /// </summary>
    public void setBonus(int Bonus, tk2dUIItem tk2dUIItem)
    {

        // In the booster tutorial, the first press moves the tutorial to state 1. Any later press
        // is ignored before bonus is even stored.
        if (_btutorialBooster && _iActualTurorialState == 0)
        {
            _iActualTurorialState = 1;
            _bonusWasSelected = true;
            _tutBoosterWasShow = 0;
        }
        else if (_btutorialBooster && _iActualTurorialState != 0)
            return;
        

        bonus = tk2dUIItem;
        // A press while a booster is armed cancels it and returns, whichever booster was pressed,
        // so switching boosters takes two presses.
        if (_iActualState == STATE_USE_BONUS)
        {
            _iActualState = 0;
            return;
        }

        
        switch (Bonus)
        {
            case 20:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;
                }
                break;
            // Booster 0 arms nothing; it reloads the move budget just as updateBuyMoves does.
            case 0:
                {
                    _iMoveC = pGameData.ActualMoves;
                    _iMoveCount = 0;
                    _iActualState = 0;
                } break;
            case 1:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;
                } break;
            case 3:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;
                    // Booster 3 builds its slingshot as soon as it is armed, before any target is
                    // tapped.
                    generateSlingshot();
                } break;
            case 2:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;

                    
                } break;
            case 5:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;
                } break;
            case 10:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;
                }break;
            case 7:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;
                    // Booster 7 shows its target marker as soon as it is armed.
                    showBonusTarget();
                } break;
            case 9:
                {
                    _iActualState = STATE_USE_BONUS;
                    specialBonus = Bonus;
                } break;
        }
    }


    /// <summary>
    /// Applies the armed booster _bonus to the balloon at (y, x). Each accepted case ends the same
    /// way: ConsumeBooster, state back to 0, the button's animation stopped and its scale set to
    /// 0.94. A case whose target test fails returns or breaks with _iActualState still at
    /// STATE_USE_BONUS, so the booster stays armed for another tap.
    /// </summary>
    private void useBonus(int _bonus, int y, int x)
    {
        GameObject goSelBalloon = agoFruit[y, x];
        
        // Tapping an empty cell gives up the booster without consuming it.
        if (goSelBalloon == null)
        {
            hideTarget();
            _controllerGame.LeaveBoosterUnused();
            _iActualState = 0;
            return;
        }
        
        switch (_bonus)
        {
            case 1:
                // Tutorial progress is written before the target test, so it advances even when
                // the tap is refused.
                _iActualTurorialState = 2;
                _tutBoosterWasShow = STATE_HAPPY_MOMENTS;
            // Booster 1 refuses targets with bonus 9, paper, a bonus equal to STATE_USE_BONUS, or
            // _extra 1. Booster 10 below accepts exactly the targets this one refuses.
            if (balloonsAttribs[y, x]._bonus != 9 && balloonsAttribs[y, x]._bonus != KeyParameters._K_BONUS_PAPER &&
            balloonsAttribs[y, x]._bonus != STATE_USE_BONUS && balloonsAttribs[y, x]._extra != 1)
                {
                    // The list is not cleared first, so the balloon joins whatever is already
                    // queued.
                    alFruitsToDestroy.Add(goSelBalloon);
                    _bShakeNeeded = (alFruitsToDestroy.Count > 0);
                    
                    _controllerGame.ConsumeBooster();

                    _iActualState = 0;
                    bonus.animation.Stop();
                    bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                }
                else
                    return;
                break;
            case 2:
                _iActualTurorialState = 2;
                _tutBoosterWasShow = STATE_HAPPY_MOMENTS;
                // Booster 2 passes any target except bonus 9 to setSpectrumBomb.
                if (balloonsAttribs[y, x]._bonus != 9)
                {
                    setSpectrumBomb(y, x, false);
                    
                    _controllerGame.ConsumeBooster();

                    _iActualState = 0;
                    bonus.animation.Stop();
                    bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                }
                break;
            case 3:
                _iActualTurorialState = 2;
                _tutBoosterWasShow = STATE_HAPPY_MOMENTS;
                // Booster 3 reuses the balloon's SlingshotAttr or adds one, then gives it row y
                // and enables it. Both branches end identically.
                if (goSelBalloon.GetComponent<SlingshotAttr>() != null)
                {
                    goSelBalloon.GetComponent<SlingshotAttr>().row = y;
                    goSelBalloon.GetComponent<SlingshotAttr>().enable = true;
                    
                    _controllerGame.ConsumeBooster();

                    _iActualState = 0;
                    bonus.animation.Stop();
                    bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                }
                else
                {
                    goSelBalloon.AddComponent("SlingshotAttr");
                    goSelBalloon.GetComponent<SlingshotAttr>().row = y;
                    goSelBalloon.GetComponent<SlingshotAttr>().enable = true;
                    
                    _controllerGame.ConsumeBooster();

                    _iActualState = 0;
                    bonus.animation.Stop();
                    bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                }
                break;
            case 5:
                _iActualTurorialState = 2;
                _tutBoosterWasShow = STATE_HAPPY_MOMENTS;
                // Booster 5 ignores (y, x) and swaps using the four values stored in
                // _swapBoosterPosition. A combo check follows.
                bonusSwap(_swapBoosterPosition[0], _swapBoosterPosition[1], _swapBoosterPosition[2], _swapBoosterPosition[3]);
                _bComboCheckNeeded = true;

                _iActualTurorialState = 2;
                
                _controllerGame.ConsumeBooster();

                _iActualState = 0;
                bonus.animation.Stop();
                bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                break;
            case 10:
                _iActualTurorialState = 2;
                _tutBoosterWasShow = STATE_HAPPY_MOMENTS;
                if (balloonsAttribs[y, x]._bonus == 9 || balloonsAttribs[y, x]._bonus == KeyParameters._K_BONUS_PAPER ||
                    balloonsAttribs[y, x]._bonus == STATE_USE_BONUS || balloonsAttribs[y, x]._extra == 1)
                {
                    alFruitsToDestroy.Add(goSelBalloon);
                    _bShakeNeeded = (alFruitsToDestroy.Count > 0);

                    _controllerGame.ConsumeBooster();

                    _iActualState = 0;
                    bonus.animation.Stop();
                    bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                }
                break;
            case 7:
                _iActualTurorialState = 2;
                _tutBoosterWasShow = STATE_HAPPY_MOMENTS;
                
                

                // Booster 7 has no target test here, because selectBalloonAtPos already limited it
                // to bonus 9, paper or _extra 1 balloons. Booster 9 below shuffles without using
                // the cell.
                useBonusTarget(y, x);
                _controllerGame.ConsumeBooster();

                _iActualState = 0;
                bonus.animation.Stop();
                bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                break;
            case 9:
                _iActualTurorialState = 2;
                _tutBoosterWasShow = STATE_HAPPY_MOMENTS;
                bonusShuffle();
                _controllerGame.ConsumeBooster();

                _iActualState = 0;
                bonus.animation.Stop();
                bonus.transform.localScale = new Vector3(0.94f, 0.94f, 1);
                break;
        }
    }
    #region Functions
    /// <summary>
    /// Credits bought moves or time and drops any special state. Moves add count to both the live
    /// budget _iMoveC and the stored ActualMoves. Time ignores count and adds STATE_HAPPY_MOMENTS
    /// to ActualTime. The moves text is refreshed either way.
    /// </summary>
    public void payAndPlay(bool time, int count)
    {
        if (!time)
        {
            _iMoveC += count;
            pGameData.ActualMoves += count;
        }
        else
            pGameData.ActualTime += STATE_HAPPY_MOMENTS;
        _controllerGame.UpdateMovesText(_iMoveC - _iMoveCount);
        _iActualState = 0;
    }
    /// <summary>
    /// Handles a press at screen point v3Pos. A ray from the main camera, up to 1000 units long,
    /// must hit a collider whose parent carries FruitAttribs, and the grid cell is then found by
    /// name. With a booster armed the tap goes to useBonus; otherwise it becomes the start of a
    /// slide for handleSelectedFruitSlide.
    /// </summary>
    void selectBalloonAtPos(Vector3 v3Pos)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(v3Pos);

        // A miss returns before anything is cleared, so the previous selection survives.
        if (!Physics.Raycast(ray, out hit, 1000))
            return;
        // The old selection and swap partner are dropped before the hit is checked, so a hit
        // without a FruitAttribs parent leaves nothing selected.
        goSelectedFruit = null;
        goSwapedFruit = null;
        resetSelectedFruit();
        goSelectedFruit = hit.collider.gameObject;
        if (goSelectedFruit.transform.parent == null)
        {
            goSelectedFruit = null;
            return;
        }
        FruitAttribs fruitselected = goSelectedFruit.transform.parent.gameObject.GetComponent("FruitAttribs") as FruitAttribs;
        if (fruitselected == null)
        {
            goSelectedFruit = null;
            return;
        }

        if (_iActualState == STATE_USE_BONUS)
        {
            int row2 = -1;
            int col2 = -1;


            // Balloons whose scale is under 0.2 are skipped. If several cells match the name, the
            // last one in row order wins.
            for (int r = 0; r < _TOTAL_ROWS; r++)
            {
                for (int c = 0; c < _TOTAL_COLS; c++)
                {

                    if (agoFruit[r, c] != null)
                    {
                        if (agoFruit[r, c].transform.localScale.x >= 0.2f && balloonsAttribs[r, c]._Name == goSelectedFruit.transform.parent.name)
                        {
                            row2 = r;
                            col2 = c;
                        }
                    }
                }
            }

            // With no match, the booster stays armed and nothing happens.
            if (row2 < 0 || col2 < 0)
                return;

            FruitAttribs selectedFruit = balloonsAttribs[row2, col2];
            if (selectedFruit == null)
            {
                destroySlinshot();
                hideTarget();
                _iActualState = 0;
                return;
            }

            if (fruitselected == null)
            {
                _iActualState = 0;
                return;
            }

            // For booster 5 the tap does not use the booster yet. It highlights the balloon, sets
            // _bSelectorPressed and stores the touch point, leaving the booster armed.
            if (specialBonus == 5)
            {
                if (!agoFruit[row2, col2].animation.isPlaying)
                    agoFruit[row2, col2].animation.Play(AnimationController.getAnimationName(AnimationController._SELECT_BALLOON_ANIMATION));

                    // These three lines run whether or not the animation was already playing.
                    _iAnimCounter = 0;
                    _bSelectorPressed = true;
                    v3SelectedTouch = v3Pos;
                
               

                return;
            }

            UnityEngine.Input.ResetInputAxes();
            _bSelectorPressed = false;
            // Balloons with bonus 7 or 8 accept only booster 10, and booster 7 accepts only bonus
            // 9, paper or _extra 1 balloons. These tests read the hit object's FruitAttribs, not
            // the grid entry.
            if (fruitselected._bonus == 7 || fruitselected._bonus == 8)
            {
                if (specialBonus != 10)
                    return;
            }
            if (specialBonus != 5)
            {
                if (specialBonus == 7)
                {
                    if (fruitselected._bonus != 9 && fruitselected._bonus != KeyParameters._K_BONUS_PAPER && fruitselected._extra != 1)
                        return;
                }
                useBonus(specialBonus, row2, col2);
            }
            return;
        }

        // Without a booster, the tap only starts a selection. It finds the cell and plays the
        // select animation unless the balloon has bonus 5 or is already animating. v3Pos becomes
        // the origin that drags are measured from.
        int row = -1;
        int col = -1;


        for (int r = 0; r < _TOTAL_ROWS; r++)
        {
            for (int c = 0; c < _TOTAL_COLS; c++)
            {

                if (agoFruit[r, c] != null)
                {
                    if (agoFruit[r, c].transform.localScale.x >= 0.2f && balloonsAttribs[r, c]._Name == goSelectedFruit.transform.parent.name)
                    {
                        row = r;
                        col = c;
                    }
                }
            }
        }
        if (row < 0 || col < 0)
            return;
        FruitAttribs selectedFruit2 = balloonsAttribs[row, col];
        if (selectedFruit2 == null)
            return;
        if(balloonsAttribs[row, col]._bonus != 5 && !agoFruit[row, col].animation.isPlaying)
            agoFruit[row, col].animation.Play(AnimationController.getAnimationName(AnimationController._SELECT_BALLOON_ANIMATION));
            // Runs whether or not the animation started.
            _iAnimCounter = 0;

        v3SelectedTouch = v3Pos;

    }

    /// <summary>
    /// Turns a drag from v3SelectedTouch into a one-cell slide, trying right, left, up and down in
    /// that order. A direction is taken only when the drag covers a full BLOCK_SIZE_X or
    /// BLOCK_SIZE_Y and the neighbour has a gameWorld tile. So a diagonal drag whose horizontal
    /// neighbour is off the board falls through to its vertical part.
    /// </summary>
    void handleSelectedFruitSlide(Vector3 v3Pos)
    {
        if (goSelectedFruit == null)
            return;



        float diffX = v3Pos.x - v3SelectedTouch.x;
        float diffY = v3Pos.y - v3SelectedTouch.y;

        goSwapedFruit = null;
        int row = -1;
        int col = -1;


        for (int r = 0; r < _TOTAL_ROWS; r++)
        {
            for (int c = 0; c < _TOTAL_COLS; c++)
            {

                if (agoFruit[r, c] != null)
                {
                    // Matches on the component's object name, whereas selectBalloonAtPos matches
                    // _Name.
                    if (agoFruit[r, c].transform.localScale.x >= 0.2f && balloonsAttribs[r, c].name == goSelectedFruit.transform.parent.name)
                    {
                        row = r;
                        col = c;
                    }
                }
            }
        }
        if (row < 0 || col < 0)
            return;
        FruitAttribs selectedFruit = balloonsAttribs[row, col];
        if (selectedFruit == null)
            return;
        
        // Locked, bonus 9, paper and under-half-scale balloons cannot be moved, and each neighbour
        // must pass the same four tests.
        if (selectedFruit._extra == 1)
            return;
        if (selectedFruit._bonus == 9)
            return;
        if (selectedFruit._bonus == KeyParameters._K_BONUS_PAPER)
            return;
        if (agoFruit[row, col].transform.localScale.x < 0.5f)
            return;

        // A positive diffX is a drag to the right, toward col + 1.
        if (diffX >= BLOCK_SIZE_X && selectedFruit._col + 1 < _TOTAL_COLS && gameWorld[selectedFruit._row, selectedFruit._col + 1] != null)
        {
            if (balloonsAttribs[row, col+ 1]._extra == 1)
                return;
            if (balloonsAttribs[row, col + 1]._bonus == 9)
                return;
            if (balloonsAttribs[row, col + 1]._bonus == KeyParameters._K_BONUS_PAPER)
                return;
            if (agoFruit[row, col + 1].transform.localScale.x < 0.5f)
                return;
            // In the tutorial, the neighbour must be one of the two cells stored in
            // _tutorialBalloonsPos as (row, col) pairs at indices 0-1 and 2-3.
            if(_bTutorial)
            if(!(_tutorialBalloonsPos[0] == row && _tutorialBalloonsPos[1] == col + 1) &&
                !(_tutorialBalloonsPos[2] == row && _tutorialBalloonsPos[3] == col + 1))
            {
                return;
            }
            // slideBalloon decides whether the move happens; when it returns false, nothing below
            // is recorded.
            if (!slideBalloon(selectedFruit._row, selectedFruit._col, selectedFruit._row, selectedFruit._col + 1))
                return;
            // balloon1 keeps the moved cell's start, and balloon2 keeps the cell on its far side
            // (col - 1 for a right slide), which is also taken as goSwapedFruit. At col 0,
            // balloon2 keeps its old value and goSwapedFruit stays null.
            balloon1[0] = selectedFruit._row;
            balloon1[1] = selectedFruit._col;
            if (selectedFruit._col - 1 >= 0)
            {
                balloon2[0] = selectedFruit._row;
                balloon2[1] = selectedFruit._col - 1;
           
                goSwapedFruit = agoFruit[selectedFruit._row, selectedFruit._col - 1];
            }
           
            // An accepted slide resets _iNewMultiplicator to 1 and clears the input axes and
            // _bSelectorPressed.
            _iNewMultiplicator = 1;
            UnityEngine.Input.ResetInputAxes();
            _bSelectorPressed = false;
        }
        else if (diffX <= -BLOCK_SIZE_X && selectedFruit._col - 1 >= 0 && gameWorld[selectedFruit._row, selectedFruit._col - 1] != null)
        {
            if (balloonsAttribs[row, col - 1]._extra == 1)
                return;
            if (balloonsAttribs[row, col - 1]._bonus == 9)
                return;
            if (balloonsAttribs[row, col - 1]._bonus == KeyParameters._K_BONUS_PAPER)
                return;
            if (agoFruit[row, col - 1].transform.localScale.x < 0.5f)
                return;
            if(_bTutorial)
            if(!(_tutorialBalloonsPos[0] == row && _tutorialBalloonsPos[1] == col - 1) &&
                !(_tutorialBalloonsPos[2] == row && _tutorialBalloonsPos[3] == col - 1))
            {
                return;
            }
            if (!slideBalloon(selectedFruit._row, selectedFruit._col, selectedFruit._row, selectedFruit._col - 1))
                return;
            balloon1[0] = selectedFruit._row;
            balloon1[1] = selectedFruit._col;
            balloon2[0] = selectedFruit._row;
            balloon2[1] = selectedFruit._col + 1;
            
            if (selectedFruit._col + 1 < _TOTAL_COLS)
                goSwapedFruit = agoFruit[selectedFruit._row, selectedFruit._col + 1];
            _iNewMultiplicator = 1;
            UnityEngine.Input.ResetInputAxes();
            _bSelectorPressed = false;
        }
        else if (diffY >= BLOCK_SIZE_Y && selectedFruit._row - 1 >= 0 && gameWorld[selectedFruit._row - 1, selectedFruit._col] != null)
        {
            if (balloonsAttribs[row - 1, col]._extra == 1)
                return;
            if (balloonsAttribs[row - 1, col]._bonus == 9)
                return;
            if (balloonsAttribs[row - 1, col]._bonus == KeyParameters._K_BONUS_PAPER)
                return;
            if (agoFruit[row - 1, col].transform.localScale.x < 0.5f)
                return;
            if(_bTutorial)
            if(!(_tutorialBalloonsPos[0] == row - 1 && _tutorialBalloonsPos[1] == col) &&
                !(_tutorialBalloonsPos[2] == row - 1 && _tutorialBalloonsPos[3] == col))
            {
                return;
            }
            if (!slideBalloon(selectedFruit._row, selectedFruit._col, selectedFruit._row - 1, selectedFruit._col))
                return;
            balloon1[0] = selectedFruit._row;
            balloon1[1] = selectedFruit._col;
            balloon2[0] = selectedFruit._row + 1;
            balloon2[1] = selectedFruit._col;
           
            if (selectedFruit._row + 1 < _TOTAL_ROWS)
                goSwapedFruit = agoFruit[selectedFruit._row + 1, selectedFruit._col];
            _iNewMultiplicator = 1;
            UnityEngine.Input.ResetInputAxes();
            _bSelectorPressed = false;
        }
        else if (diffY <= -BLOCK_SIZE_Y && selectedFruit._row + 1 < _TOTAL_ROWS && gameWorld[selectedFruit._row + 1, selectedFruit._col] != null)
        {
             if (balloonsAttribs[row + 1, col]._extra == 1)
                return;
             if (balloonsAttribs[row + 1, col]._bonus == 9)
                 return;
             if (balloonsAttribs[row + 1, col]._bonus == KeyParameters._K_BONUS_PAPER)
                 return;
             if (agoFruit[row + 1, col].transform.localScale.x < 0.5f)
                return;
             if(_bTutorial)
            if(!(_tutorialBalloonsPos[0] == row + 1 && _tutorialBalloonsPos[1] == col) &&
                !(_tutorialBalloonsPos[2] == row + 1 && _tutorialBalloonsPos[3] == col))
             {
                 return;
             }
             if (!slideBalloon(selectedFruit._row, selectedFruit._col, selectedFruit._row + 1, selectedFruit._col))
                return;
             balloon1[0] = selectedFruit._row;
             balloon1[1] = selectedFruit._col;
             balloon2[0] = selectedFruit._row - 1;
             balloon2[1] = selectedFruit._col;
            if(selectedFruit._row - 1 >= 0)
                goSwapedFruit = agoFruit[selectedFruit._row - 1, selectedFruit._col];
            _iNewMultiplicator = 1;
             UnityEngine.Input.ResetInputAxes();
             _bSelectorPressed = false;
        }
        else
            testPossibleMove.Clear();
    }
    #endregion
}
