// SKELETON (from reference/BoardScript.Missing.spec.cs): the board issue writes the real fields, Awake/Start and the missing methods.
using UnityEngine;
using System.Collections;
public partial class BoardScript : MonoBehaviour
{
    // ---- constants / statics ----
    public const float WORLD_BLOCK_SIZE_X = 60f, WORLD_BLOCK_SIZE_Y = 60f;   // inferred (centring formula GP:22), not certain
    public const float BLOCK_SIZE_X = 60f, BLOCK_SIZE_Y = 60f;               // swipe threshold / hand offset; value unknown
    public const int STATE_HAPPY_MOMENTS = 10;
    public const int STATE_USE_BONUS = 11;
    public const int _WIN_LEVEL = 3;                    // only 'win' state Update knows; see risks
    public const int _LEFT = 0, _RIGHT = 1, _UP = 2, _DOWN = 3;   // values free
    public static Vector3 BoardScale;
    public static bool _bShowTutorial;

    // ---- geometry ----
    private int _TOTAL_ROWS, _TOTAL_COLS;
    public float _fShiftX, _fShiftY;
    public float getWorldColPosX(int iCol, bool _bOffset = true) { return getWorldColPosXTutorial(iCol, _bOffset); }  // same family as GP:17
    public float getWorldRowPosY(int iRow, bool _bOffset = true) { return getWorldRowPosYTutorial(iRow, _bOffset); }

    // ---- matrices ----
    private GameObject[,] gameWorld, agoFruit, blankSpace, blocks;
    private FruitAttribs[,] balloonsAttribs;
    private xExplosionAir[,] _xExplosionAir;
    private TutorialTileController[,] _tutorialTileController;
    private int _iAddedTileRow, _iAddedTileCol;

    // ---- lists ----
    private ArrayList alFruitsToDestroy = new ArrayList(), alMarkedFruitsH = new ArrayList(), alMarkedFruitsV = new ArrayList(),
        alMarkedFruitsSelected = new ArrayList(), alMarkedFruitsSwapped = new ArrayList(), alTestGroup = new ArrayList(),
        testPossibleMove = new ArrayList(), hintBallons = new ArrayList(), spectrumBombList = new ArrayList(),
        spectrumBombAnimationList = new ArrayList(), spectrumFlameAnim = new ArrayList(), allPaperBallon = new ArrayList(),
        itemGeneratorList = new ArrayList(), blackTilesList = new ArrayList(),
        _targetBox = new ArrayList(), _targetGrid = new ArrayList(), _targetPaper = new ArrayList(), _targetPropeller = new ArrayList();
    private int[] backSwap = new int[4], balloon1 = { 99, 99 }, balloon2 = { 99, 99 }, _swapBoosterPosition = new int[4], _tutorialBalloonsPos = new int[4];

    // ---- prefabs ----
    public GameObject _balloonGameObject, _balloonSwapWave, _spectrumFlame, _tileExplosion, _shufflePropeller,
        _messageNoMoreMoves, _messageGreat, _messageExcelent, _messagePerfect, _messageHappyMomemts,
        _tutorialBackground, _tutorialIndicator;

    // ---- scene references ----
    public GameObject _boardGame;
    public GameObject _tutorialBoosterPosition1, _tutorialBoosterPosition2, _tutorialBoosterPosition3;
    private GameObject SprLockedBonusBubble;
    private GameObject _disableQuad;
    private SceneControllerGame _controllerGame;
    private GameData pGameData;
    public GameData PGameData { get { return pGameData; } }
    private Level level;
    public WorldMapping _WorldMappingScript;
    private AudioEffects _audioEffectsManager;
    public AudioEffects _AudioEffectsManager { get { return _audioEffectsManager; } }
    private ExtraTimeScript _extraTimeScript;
    public ExtraTimeScript _ExtraTimeScript { get { return _extraTimeScript; } }
    private TimedObjective _timedObjective;
    private ShakeCamera _shakeCamera;
    private GameStatistics GameStat;
    private EasyFontTextMesh _tutorialLabel;
    private tk2dUIItem bonus;

    // ---- runtime objects ----
    private GameObject goSelectedFruit, goSwapedFruit, _tutorialBg, _tutorialInd, _shuffleProppelerTemp;

    // ---- state machine ----
    public int _iActualState = -1;                 // must not start at 0 (SCG.HideLevelGoal starts play)
    private bool _bPaused, showBoard, _bMicroPauseCheck, _bMicropause, _bShakeNeeded, _bComboCheckNeeded, swapBack, downAnim, enableMoves,
        _disableControls, _disableProtection, _bSpectrumWasStart, _bShuffleInProgress, showNoMoreMoves, checkShuff, callExplosion,
        comboEscape, swapEscape, update, play, mexicanWasStart, _bmexicanWaveCheck, _autoPlay, _bHappyMomentShow, _bHappyMomentClose,
        _bAwesomeShow, _bGreatShow, _bPerfectShow, _bWrapMode, _bAddProppeler, _bAddTimeBalloon, _bAddFallBalloon, _bFallObjectWasdefine,
        _bAddNewPaperIsAvailable, addCroisant, addSandwich;
    public bool SpectrumWasStart { get { return _bSpectrumWasStart; } }
    public bool BComboCheckNeeded { get { return _bComboCheckNeeded; } set { _bComboCheckNeeded = value; } }
    private float hintTime, shuffleTime, _fPauseTime, _fSpectrumTime;
    private int levelDoneDelay, _mexicanWaveDelay, _happyMomentsDelay, x, y;

    // ---- counters ----
    private int updateCounter, explosionCounter, createdLantern, downfallAnimationIsPlaying, _destroyedBalloons,
        _iNewRandomBomb, _iPlaySpectrumFlame, _spectrumFlameSound, _iSpectrumBonus, _iShowMessageID, _iAnimCounter,
        _iMultiplicator, _iMultiplicatorCombo, _iNewMultiplicator;
    public int _iDefaultHappyMomemtScore;
    private int _iDefaultBalloonScore, _iDefaultBlockScore, _iDefaultEscapeScore, _iDefaultFallScore;

    // ---- level mode data ----
    private int _iGameMode, _iColor, _iMoveC, _iMoveCount, _iTimeBalloonCheck, addFallObjectAfterMoves, add,
        generatedCroissant, generatedSandwich, _iAllBlocksToDestroy, _iAllEscaperToDestroy, _iAllFallCroissantToDestroy, _iAllFallSandwichToDestroy;

    // ---- input ----
    private bool _bMousePresent, _bTouchesPresent, _bSelectorPressed;
    private Vector3 v3SelectedTouch, spectrumStartPos, _lastExplosionPosition;
    private DeviceOrientation _defaultOrientation;

    // ---- boosters ----
    private int specialBonus;
    private bool _bonusWasSelected;
    private void generateSlingshot() {}
    public void destroySlinshot() {}
    public void slingshotDestroyRow(int row) {}

    // ---- tutorial ----
    private bool _bTutorial, _btutorialBooster, isTutorial;
    private int _iActualTurorialState, _iTutorialShow, _tutBoosterWasShow, _iTutorialPositionX, _iTutorialPositionY, _HAND_DIRECTION, _HAND_DIRECTION_1;
    private void generateTutorial() {}

    // ---- special balloons ----
    private void setPaper(int y, int x) {}
    public void setPropeller(int y, int x) {}
    public void setTimeBalloon(int y, int x) {}

    // ---- lifecycle ----
    public void restartLevel() {}
}
