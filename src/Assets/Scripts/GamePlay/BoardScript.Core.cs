/*
 * Builds the board of one level from the level data and holds the board state that the rest of
 * BoardScript reads: row-by-column matrices of tiles, balloons and their attributes, plus work
 * lists, flags, timers and counters. Awake gathers the sibling components and the GameData
 * singleton. Start then calls buildLevel, which loads the level, sets the mode data, calls
 * resetState, allocates fresh matrices and walks the level arrays cell by cell to make tiles,
 * blocks, generators, tutorial tiles and balloons. Each part made through create is recorded in
 * _boardObjects, so restartLevel can destroy the whole board and run buildLevel again. Slingshots
 * are made through place instead and are kept in their own list.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

/// <summary>
/// BoardScript core: the board's state, the building of the board from the level data (Start, restartLevel)
/// and the methods the other BoardScript files call.
/// </summary>
public partial class BoardScript : MonoBehaviour
{
	#region constants
	public const float WORLD_BLOCK_SIZE_X = 60f;	// a cell; W / 3 + 10 == W / 2 centres the even-column grid (getWorldColPosXTutorial)
	public const float WORLD_BLOCK_SIZE_Y = 60f;
	public const float BLOCK_SIZE_X = 60f;			// a swipe of one cell swaps (handleSelectedFruitSlide)
	public const float BLOCK_SIZE_Y = 60f;
	public const int STATE_HAPPY_MOMENTS = 10;		// also the bonus of a paper balloon
	public const int STATE_USE_BONUS = 11;			// also the bonus of a propeller
	public const int _WIN_LEVEL = 4;				// a lantern that reaches the top ends the level, lost (game over; FruitAttribs.escapeWrap)
	public const int _LEFT = 0;
	public const int _RIGHT = 1;
	public const int _UP = 2;
	public const int _DOWN = 3;
	/// <summary>
	/// Depths of the board layers: tile 90, block 88, generator 87, tutorial tile 86, explosion 80;
	/// each layer in that order sits at a smaller z than the one before.
	/// </summary>
	private const float Z_TILE = 90f;
	private const float Z_BLOCK = 88f;
	private const float Z_GENERATOR = 87f;
	private const float Z_TUTORIAL_TILE = 86f;
	private const float Z_EXPLOSION = 80f;

	public static Vector3 BoardScale = new Vector3( 1, 1, 1 );
	public static bool _bShowTutorial;
	#endregion

	#region geometry
	private int _TOTAL_ROWS;
	private int _TOTAL_COLS;
	public float _fShiftX;
	public float _fShiftY;
	#endregion

	#region matrices [row, col]
	/// <summary>
	/// All matrices are allocated anew in each buildLevel. A void cell (level.world 0) gets only a
	/// blankSpace tile and leaves gameWorld, agoFruit, balloonsAttribs and _xExplosionAir null, so
	/// code that walks the board tests agoFruit for null first.
	/// </summary>
	private GameObject[,] gameWorld;
	private GameObject[,] agoFruit;
	private GameObject[,] blankSpace;
	private GameObject[,] blocks;
	private FruitAttribs[,] balloonsAttribs;
	private xExplosionAir[,] _xExplosionAir;
	/// <summary>
	/// Allocated larger by _iAddedTileRow and _iAddedTileCol, but buildLevel fills only the [row,
	/// col] range of the board itself.
	/// </summary>
	private TutorialTileController[,] _tutorialTileController;
	private int _iAddedTileRow;
	private int _iAddedTileCol;
	#endregion

	#region lists
	/// <summary>
	/// resetState clears each of these lists from alFruitsToDestroy through _targetPropeller at
	/// every build; _slingshots and _boardObjects are left out and are emptied by destroySlinshot
	/// and restartLevel.
	/// </summary>
	private ArrayList alFruitsToDestroy = new ArrayList();
	private ArrayList alMarkedFruitsH = new ArrayList();
	private ArrayList alMarkedFruitsV = new ArrayList();
	private ArrayList alMarkedFruitsSelected = new ArrayList();
	private ArrayList alMarkedFruitsSwapped = new ArrayList();
	private ArrayList alTestGroup = new ArrayList();
	private ArrayList testPossibleMove = new ArrayList();
	private ArrayList hintBallons = new ArrayList();
	private ArrayList spectrumBombList = new ArrayList();
	private ArrayList spectrumBombAnimationList = new ArrayList();
	private ArrayList spectrumFlameAnim = new ArrayList();
	private ArrayList allPaperBallon = new ArrayList();
	private ArrayList itemGeneratorList = new ArrayList();
	private ArrayList blackTilesList = new ArrayList();
	private ArrayList _targetBox = new ArrayList();
	private ArrayList _targetGrid = new ArrayList();
	private ArrayList _targetPaper = new ArrayList();
	private ArrayList _targetPropeller = new ArrayList();
	private ArrayList _slingshots = new ArrayList();
	private ArrayList _boardObjects = new ArrayList();	// everything the board was built of, for restartLevel
	/// <summary>
	/// Null until the first resetState, which gives each of them a new int[4] at every build.
	/// </summary>
	private int[] backSwap;
	/// <summary>
	/// resetState puts both pairs back to 99, 99 at every build.
	/// </summary>
	private int[] balloon1 = { 99, 99 };
	private int[] balloon2 = { 99, 99 };
	private int[] _swapBoosterPosition;
	private int[] _tutorialBalloonsPos;
	#endregion

	#region prefabs
	public GameObject _balloonGameObject;
	public GameObject _balloonSwapWave;
	public GameObject _spectrumFlame;
	public GameObject _tileExplosion;
	public GameObject _shufflePropeller;
	public GameObject _messageNoMoreMoves;
	public GameObject _messageGreat;
	public GameObject _messageExcelent;
	public GameObject _messagePerfect;
	public GameObject _messageHappyMomemts;
	public GameObject _tutorialBackground;
	public GameObject _tutorialIndicator;
	public GameObject _tileBackground;
	public GameObject _tileBlank;
	public GameObject _tileBlock;
	public GameObject _itemGenerator;
	public GameObject _explosionAir;
	public GameObject _tutorialTile;
	public GameObject _slingshot;
	#endregion

	#region scene references
	public GameObject _tutorialBoosterPosition1;
	public GameObject _tutorialBoosterPosition2;
	public GameObject _tutorialBoosterPosition3;
	public GameObject SprLockedBonusBubble;
	private GameObject _disableQuad;
	private GameObject _boardGameObject;
	private SceneControllerGame _controllerGame;
	private GameData pGameData;
	private Level level;
	private AudioEffects _audioEffectsManager;
	private ExtraTimeScript _extraTimeScript;
	private TimedObjective _timedObjective;
	private ShakeCamera _shakeCamera;
	private GameStatistics GameStat;
	private EasyFontTextMesh _tutorialLabel;
	private tk2dUIItem bonus;

	/// <summary>
	/// Set once in Awake from the WorldMapping on this object; buildLevel calls init on it before
	/// any cell is made and _initGameWorld after all cells are made.
	/// </summary>
	public WorldMapping _WorldMappingScript { get; private set; }
	public GameData PGameData { get { return pGameData; } }
	public AudioEffects _AudioEffectsManager { get { return _audioEffectsManager; } }
	public ExtraTimeScript _ExtraTimeScript { get { return _extraTimeScript; } }

	// The board object "Board#"; SceneControllerGame.Awake already shifts it, whichever Awake runs first.
	private GameObject _boardGame
	{
		get
		{
			// Find runs again on every access while the field is null, which with Unity's null
			// check includes a board object that has been destroyed.
			if ( _boardGameObject == null )
				_boardGameObject = GameObject.Find( "Board#" );
			return _boardGameObject;
		}
	}
	#endregion

	#region runtime objects
	private GameObject goSelectedFruit;
	private GameObject goSwapedFruit;
	private GameObject _tutorialBg;
	private GameObject _tutorialInd;
	private GameObject _shuffleProppelerTemp;
	#endregion

	#region state, flags, timers
	public int _iActualState = -1;	// no case of Update: the board waits for SceneControllerGame.HideLevelGoal
	private bool _bPaused;
	private bool showBoard;
	private bool _bMicroPauseCheck;
	private bool _bMicropause;
	private bool _bShakeNeeded;
	private bool _bComboCheckNeeded;
	private bool swapBack;
	private bool downAnim;
	private bool enableMoves;
	private bool _disableControls;
	private bool _disableProtection;
	private bool _bSpectrumWasStart;
	private bool _bShuffleInProgress;
	private bool showNoMoreMoves;
	private bool checkShuff;
	private bool callExplosion;
	private bool comboEscape;
	private bool swapEscape;
	private bool update;
	private bool play;
	private bool mexicanWasStart;
	private bool _bmexicanWaveCheck;
	private bool _autoPlay;
	private bool _bHappyMomentShow;
	private bool _bHappyMomentClose;
	private bool _bAwesomeShow;
	private bool _bGreatShow;
	private bool _bPerfectShow;
	private bool _bWrapMode;
	private bool _bAddProppeler;
	private bool _bAddTimeBalloon;
	private bool _bAddFallBalloon;
	private bool _bFallObjectWasdefine;
	private bool _bAddNewPaperIsAvailable;
	private bool addCroisant;
	private bool addSandwich;
	public bool SpectrumWasStart { get { return _bSpectrumWasStart; } }
	public bool BComboCheckNeeded { get { return _bComboCheckNeeded; } set { _bComboCheckNeeded = value; } }
	private float hintTime;
	private float shuffleTime;
	private float _fPauseTime;
	private float _fSpectrumTime;
	private int levelDoneDelay;
	private int _mexicanWaveDelay;
	private int _happyMomentsDelay;
	private int _mexicanWaveCol;
	private int _mexicanWaveRow;
	#endregion

	#region counters and scores
	private int updateCounter;
	private int explosionCounter;
	private int createdLantern;
	private int downfallAnimationIsPlaying;
	private int _destroyedBalloons;
	private int _iNewRandomBomb;
	private int _iPlaySpectrumFlame;
	private int _spectrumFlameSound;
	private int _iSpectrumBonus;
	private int _iShowMessageID;
	private int _iAnimCounter;
	private int _iMultiplicator;
	private int _iMultiplicatorCombo;
	private int _iNewMultiplicator;
	public int _iDefaultHappyMomemtScore = 100;
	private int _iDefaultBalloonScore = 20;
	private int _iDefaultBlockScore = 50;
	private int _iDefaultEscapeScore = 100;
	private int _iDefaultFallScore = 100;
	#endregion

	#region level mode data, input, boosters, tutorial
	private int _iGameMode;
	private int _iColor;
	private int _iMoveC;
	private int _iMoveCount;
	private int _iTimeBalloonCheck;
	private int addFallObjectAfterMoves;
	private int addFallObjectEvery;
	private int generatedCroissant;
	private int generatedSandwich;
	private int _iAllBlocksToDestroy;
	private int _iAllEscaperToDestroy;
	private int _iAllFallCroissantToDestroy;
	private int _iAllFallSandwichToDestroy;
	private bool _bMousePresent;
	private bool _bTouchesPresent;
	private bool _bSelectorPressed;
	private Vector3 v3SelectedTouch;
	private Vector3 spectrumStartPos;
	private Vector3 _lastExplosionPosition;
	private DeviceOrientation _defaultOrientation;
	private int specialBonus;
	private bool _bonusWasSelected;
	private bool _bTutorial;
	private bool _btutorialBooster;
	private bool isTutorial;
	private int _iActualTurorialState;
	private int _iTutorialShow;
	private int _tutBoosterWasShow;
	private int _iTutorialPositionX;
	private int _iTutorialPositionY;
	private int _HAND_DIRECTION;
	private int _HAND_DIRECTION_1;
	#endregion

	#region lifecycle
	/// <summary>
	/// Looks up the singleton and the sibling components before any Start runs, so buildLevel finds
	/// them ready. Camera.main must carry a ShakeCamera.
	/// </summary>
	private void Awake()
	{
		pGameData = GameData.getSingleton();
		_WorldMappingScript = GetComponent<WorldMapping>();
		GameStat = GetComponent<GameStatistics>();
		_audioEffectsManager = GetComponent<AudioEffects>();
		_extraTimeScript = GetComponent<ExtraTimeScript>();
		_shakeCamera = Camera.main.GetComponent<ShakeCamera>();
	}

	private void Start()
	{
		// Read in Start rather than Awake, just before the board is built.
		_controllerGame = GetComponent<SceneControllerGame>();
		buildLevel();
	}

	/// <summary>
	/// Retry: the board is built again for the same level (SceneControllerGame.RetryLevel).
	/// </summary>
	public void restartLevel()
	{
		// Slingshots are made with place, not create, so they are not in _boardObjects and need
		// their own teardown.
		destroySlinshot();
		foreach ( GameObject go in _boardObjects )
		{
			// Destroy only takes effect at the end of the frame; deactivating first takes the old
			// board out of play at once, because buildLevel makes the new one in the same frame.
			go.SetActive( false );
			Destroy( go );
		}
		// Emptied before buildLevel, so the new board's objects are the only entries left for the
		// next retry.
		_boardObjects.Clear();
		// The tutorial background and indicator are not made through create, so they are destroyed
		// one by one here.
		if ( _tutorialBg != null )
			Destroy( _tutorialBg );
		if ( _tutorialInd != null )
			Destroy( _tutorialInd );
		buildLevel();
	}
	#endregion

	#region building the board
	private void buildLevel()
	{
		int iLevel = pGameData.ActualLevel;
		bool bIsBonus = pGameData.ActualLevelIsBonus;
		level = LevelData.LoadLevelData( iLevel, bIsBonus );
		Util.WriteLog( "BoardScript: level " + iLevel + ( bIsBonus ? " (bonus)" : "" ) + " " + level.maxRow + "x" + level.maxCol );

		_TOTAL_ROWS = level.maxRow;
		_TOTAL_COLS = level.maxCol;
		_iColor = level.color;
		_iGameMode = LevelData.GetMode( iLevel, bIsBonus );
		// Moves of the level plus the extra moves GameData holds, e.g. 20 level moves and 5 extra
		// moves give 25.
		_iMoveC = LevelData.GetMoves( iLevel, bIsBonus ) + pGameData.GetExtraMoves();
		_iAllBlocksToDestroy = LevelData.GetBlocks( iLevel, bIsBonus );
		// The escape target applies only in MODE_ESCAPE; any other mode counts 0 escapers.
		_iAllEscaperToDestroy = _iGameMode == LevelData.MODE_ESCAPE ? LevelData.GetEscOrFallObj( iLevel, bIsBonus ) : 0;
		_iAllFallCroissantToDestroy = LevelData.getFallCroissant( iLevel, bIsBonus );
		_iAllFallSandwichToDestroy = LevelData.getFallSandwich( iLevel, bIsBonus );
		addFallObjectEvery = level.escOrFallCount;
		_bFallObjectWasdefine = level.defineFallObj;
		_bWrapMode = level.wrap;
		_bAddProppeler = level.addPropperler;
		// First time means a regular level whose stored score for this player is still below
		// LevelData.LEVEL_TUTORIAL_SHOWN; bonus levels never count as first time.
		bool bFirstTime = !bIsBonus && pGameData.GetLevelScore( iLevel, pGameData.player_uid ) < LevelData.LEVEL_TUTORIAL_SHOWN;
		_bTutorial = level.tutorial && bFirstTime;
		// The booster tutorial is shown only when the regular tutorial is not, so at most one of
		// the two flags is true.
		_btutorialBooster = level.tutorialBooster && bFirstTime && !_bTutorial;
		// Runs before the cell loop, because it clears itemGeneratorList and the other lists that
		// the loop and the special balloons fill. It also puts _iActualState back to -1.
		resetState();

		gameWorld = new GameObject[_TOTAL_ROWS, _TOTAL_COLS];
		agoFruit = new GameObject[_TOTAL_ROWS, _TOTAL_COLS];
		blankSpace = new GameObject[_TOTAL_ROWS, _TOTAL_COLS];
		blocks = new GameObject[_TOTAL_ROWS, _TOTAL_COLS];
		balloonsAttribs = new FruitAttribs[_TOTAL_ROWS, _TOTAL_COLS];
		_xExplosionAir = new xExplosionAir[_TOTAL_ROWS, _TOTAL_COLS];
		_tutorialTileController = new TutorialTileController[_TOTAL_ROWS + _iAddedTileRow, _TOTAL_COLS + _iAddedTileCol];
		_WorldMappingScript.init( this );

		// i indexes the flat level arrays in row-major order, i = r * _TOTAL_COLS + c; with 9
		// columns, row 2, column 3 reads index 21. In a for loop, continue still runs the
		// increment, so c and i stay in step on void cells.
		int i = 0;
		for ( int r = 0; r < _TOTAL_ROWS; r++ )
		{
			for ( int c = 0; c < _TOTAL_COLS; c++, i++ )
			{
				if ( level.world[i] == 0 )
				{
					blankSpace[r, c] = create( _tileBlank, r, c, Z_TILE );
					continue;
				}
				gameWorld[r, c] = create( _tileBackground, r, c, Z_TILE );
				_xExplosionAir[r, c] = create( _explosionAir, r, c, Z_EXPLOSION ).GetComponent<xExplosionAir>();
				_xExplosionAir[r, c]._boardScritp = this;
				if ( level.block[i] > 0 )
				{
					blocks[r, c] = create( _tileBlock, r, c, Z_BLOCK );
					blocks[r, c].GetComponent<BlockAttribs>().blockType = level.block[i];
					// Block types 1 and 2 use the plain block sprite; a higher type picks sprite
					// type - 2 of the second sheet, e.g. type 4 gives "SprSheetGameBoardBlock2/2".
					blocks[r, c].GetComponentInChildren<tk2dSprite>().SetSprite( level.block[i] > 2 ? "SprSheetGameBoardBlock2/" + ( level.block[i] - 2 ) : "SprSheetGameBoardBlock" );
				}
				if ( level.vir[i] > 0 )
				{
					GameObject generator = create( _itemGenerator, r, c, Z_GENERATOR );
					// The generator keeps its own cell: _y is the row and _x the column.
					generator.GetComponent<TileAttribs>()._y = r;
					generator.GetComponent<TileAttribs>()._x = c;
					itemGeneratorList.Add( generator );
				}
				// Tutorial tiles are made whenever the level defines a tutorial, even when this
				// player has passed the level and no tutorial runs.
				if ( level.tutorial || level.tutorialBooster )
					_tutorialTileController[r, c] = create( _tutorialTile, r, c, Z_TUTORIAL_TILE ).GetComponent<TutorialTileController>();
				// Every cell that is not void gets a balloon, including cells under a block.
				createBalloon( r, c, i );
			}
		}
		_WorldMappingScript._initGameWorld();

		// The timer object is looked up and ExtraTimeScript.init is called only while
		// _timedObjective is null. On a retry the one already found is kept and init is not run
		// again.
		if ( _iGameMode == LevelData.MODE_TIME && _timedObjective == null )
		{
			_timedObjective = GameObject.Find( "ScoreBoardTimer" ).GetComponent<TimedObjective>();
			_extraTimeScript.init();
		}
	}

	/// <summary>
	/// Sets the balloon's colour first, then its bonus and its extra. The box (bonus 9) and the
	/// propeller overwrite _type and the sprite after setBallonSprite has run.
	/// </summary>
	private void createBalloon( int r, int c, int i )
	{
		GameObject balloon = create( _balloonGameObject, r, c, KeyParameters._K_BALLOON_Z_POSITION );
		balloon.name = "Balloon#" + i;
		agoFruit[r, c] = balloon;
		FruitAttribs fa = balloon.GetComponent<FruitAttribs>();
		balloonsAttribs[r, c] = fa;
		fa.forceStart();
		fa._row = r;
		fa._col = c;
		fa._multiplicator = 1;
		// With defineBalloons false the colour is random. randomColor reads only the cells to the
		// left and above, and row-major order has already filled those.
		fa._type = level.defineBalloons ? level.balloons[i] : randomColor( r, c );
		setBallonSprite( fa._type, balloon );

		switch ( level.balloonsBonus[i] )
		{
			case AnimationController._BOMB: fa.setClassicBomb( false ); break;
			case AnimationController._BOMB_H: fa.setRowBomb( false ); break;
			case AnimationController._BOMB_V: fa.setColBomb( false ); break;
			case 5: fa.setSpectrumBomb( false ); break;
			case KeyParameters._K_BONUS_ESCAPE_ID: fa.setEscapeBalloon(); break;
			case KeyParameters._K_BONUS_CROISSANT:
			case KeyParameters._K_BONUS_SANDUWITCH: setFall( r, c, level.balloonsBonus[i] ); break;
			case 9:
				fa._bonus = 9;
				// Random.Range with ints excludes the maximum, so the box gets a _type from 1000
				// to 4999, outside the colours 0 to _iColor - 1 that randomColor draws.
				fa._type = Random.Range( 1000, 5000 );
				fa._Sprite.SetSprite( "SprGameObjectBox" );
				break;
			case KeyParameters._K_BONUS_PAPER: setPaper( r, c ); break;
			case STATE_USE_BONUS: setPropeller( r, c ); break;
		}

		// Only one extra applies: the black-and-white rope takes precedence over the time balloon.
		if ( level.balloonsExtra[i] == KeyParameters._K_EXTRA_ID_BLACKWHITE )
		{
			fa._extra = KeyParameters._K_EXTRA_ID_BLACKWHITE;
			fa._RendererRopeBg.enabled = true;
			fa._RendererRopeFg.enabled = true;
		}
		else if ( level.balloonsExtra[i] == KeyParameters._K_EXTRA_ID_TIMEBALLOON )
			setTimeBalloon( r, c );
	}

	// A colour that makes no three in a row with the balloons left of and above the cell.
	private int randomColor( int r, int c )
	{
		// Draws again until the colour does not complete a line of three. For example, at column 2
		// with the two balloons to its left both of colour 1, a draw of 1 is rejected.
		int type;
		do
			type = Random.Range( 0, _iColor );
		while ( ( c >= 2 && isType( r, c - 1, type ) && isType( r, c - 2, type ) ) || ( r >= 2 && isType( r - 1, c, type ) && isType( r - 2, c, type ) ) );
		return type;
	}

	private bool isType( int r, int c, int type )
	{
		// A void cell has no attributes and matches no colour.
		return balloonsAttribs[r, c] != null && balloonsAttribs[r, c]._type == type;
	}

	// A part of the board, at the centre of the cell.
	private GameObject create( GameObject prefab, int r, int c, float z )
	{
		// Records the object so restartLevel destroys it. Use place for anything that is torn down
		// some other way.
		GameObject go = place( prefab, r, c, z );
		_boardObjects.Add( go );
		return go;
	}

	private GameObject place( GameObject prefab, int r, int c, float z )
	{
		GameObject go = (GameObject)Instantiate( prefab, new Vector3( getWorldColPosX( c ), getWorldRowPosY( r ), z ), Quaternion.identity );
		// Each part is a top-level scene object, not a child of the board.
		go.transform.parent = null;
		return go;
	}

	/// <summary>
	/// Puts every flag, timer, counter and work list back to its value for the start of a level, so
	/// a retry starts the same as a first build. _defaultOrientation is read from the device at
	/// this moment.
	/// </summary>
	private void resetState()
	{
		_iActualState = -1;
		showBoard = true;
		callExplosion = true;
		enableMoves = true;
		checkShuff = true;
		_bMousePresent = true;
		_bTouchesPresent = false;
		_bPaused = false;
		_bMicroPauseCheck = false;
		_bMicropause = false;
		_bShakeNeeded = false;
		_bComboCheckNeeded = false;
		swapBack = false;
		downAnim = false;
		_disableControls = false;
		_disableProtection = false;
		_bSpectrumWasStart = false;
		_bShuffleInProgress = false;
		showNoMoreMoves = false;
		comboEscape = false;
		swapEscape = false;
		update = false;
		play = false;
		mexicanWasStart = false;
		_bmexicanWaveCheck = false;
		_autoPlay = false;
		_bHappyMomentShow = false;
		_bHappyMomentClose = false;
		_bAwesomeShow = false;
		_bGreatShow = false;
		_bPerfectShow = false;
		_bAddTimeBalloon = false;
		_bAddFallBalloon = false;
		_bAddNewPaperIsAvailable = false;
		addCroisant = false;
		addSandwich = false;
		_bSelectorPressed = false;
		_bonusWasSelected = false;
		isTutorial = false;
		hintTime = 3f;
		shuffleTime = 1f;
		_fPauseTime = 0.25f;
		_fSpectrumTime = 0.1f;
		levelDoneDelay = 0;
		_mexicanWaveDelay = 0;
		_happyMomentsDelay = 0;
		_mexicanWaveCol = 0;
		_mexicanWaveRow = 0;
		updateCounter = 0;
		explosionCounter = 0;
		createdLantern = 0;
		downfallAnimationIsPlaying = 0;
		_destroyedBalloons = 0;
		_iNewRandomBomb = 0;
		_iPlaySpectrumFlame = 0;
		_spectrumFlameSound = 0;
		_iSpectrumBonus = 0;
		_iShowMessageID = 0;
		_iAnimCounter = 0;
		_iMultiplicator = 1;
		_iMultiplicatorCombo = 1;
		_iNewMultiplicator = 1;
		_iMoveCount = 0;
		_iTimeBalloonCheck = 0;
		addFallObjectAfterMoves = 0;
		generatedCroissant = 0;
		generatedSandwich = 0;
		specialBonus = 0;
		_iActualTurorialState = 0;
		_iTutorialShow = 0;
		_tutBoosterWasShow = 0;
		_iTutorialPositionX = 0;
		_iTutorialPositionY = 0;
		balloon1[0] = 99;
		balloon1[1] = 99;
		balloon2[0] = 99;
		balloon2[1] = 99;
		backSwap = new int[4];
		_swapBoosterPosition = new int[4];
		_tutorialBalloonsPos = new int[4];
		goSelectedFruit = null;
		goSwapedFruit = null;
		_defaultOrientation = Input.deviceOrientation;
		ArrayList[] lists = { alFruitsToDestroy, alMarkedFruitsH, alMarkedFruitsV, alMarkedFruitsSelected, alMarkedFruitsSwapped, alTestGroup,
			testPossibleMove, hintBallons, spectrumBombList, spectrumBombAnimationList, spectrumFlameAnim, allPaperBallon, itemGeneratorList,
			blackTilesList, _targetBox, _targetGrid, _targetPaper, _targetPropeller };
		foreach ( ArrayList list in lists )
			list.Clear();
	}
	#endregion

	#region positions
	/// <summary>
	/// Forwards to the tutorial-aware position; _bOffset defaults to true.
	/// </summary>
	public float getWorldColPosX( int iCol, bool _bOffset = true )
	{
		return getWorldColPosXTutorial( iCol, _bOffset );
	}

	public float getWorldRowPosY( int iRow, bool _bOffset = true )
	{
		return getWorldRowPosYTutorial( iRow, _bOffset );
	}
	#endregion

	#region special balloons
	private void setPaper( int y, int x )
	{
		balloonsAttribs[y, x].setPaperBalloon();
		allPaperBallon.Add( agoFruit[y, x] );
		// Called for each paper balloon while the board is being built; buildLevel calls
		// _initGameWorld once more after the last cell.
		_WorldMappingScript._initGameWorld();
	}

	public void setPropeller( int y, int x )
	{
		FruitAttribs fa = balloonsAttribs[y, x];
		fa._bonus = STATE_USE_BONUS;
		fa._type = Random.Range( 1000, 5000 );
		fa._Sprite.SetSprite( "SprGameObjectPropeller" );
		// Like the box, the propeller takes a _type from 1000 to 4999, and its bomb renderers are
		// switched off.
		fa.setBombsRenderer( false, false );
	}

	public void setTimeBalloon( int y, int x )
	{
		FruitAttribs fa = balloonsAttribs[y, x];
		fa._extra = KeyParameters._K_EXTRA_ID_TIMEBALLOON;
		fa._RendererTimeNumber.enabled = true;
	}
	#endregion

	#region tutorial
	// Dims the board for a tutorial step: no balloon takes a touch (the step enables its own) and the tiles
	// of the step (level.tutorialBalloon == step + 1) light up.
	private void generateTutorial()
	{
		// i runs in step with r and c in row-major order, so level.tutorialBalloon[i] describes
		// cell [r, c].
		int i = 0;
		for ( int r = 0; r < _TOTAL_ROWS; r++ )
		{
			for ( int c = 0; c < _TOTAL_COLS; c++, i++ )
			{
				if ( agoFruit[r, c] != null )
					balloonsAttribs[r, c]._ColiderBalloon.enabled = false;
				if ( _tutorialTileController[r, c] != null && level.tutorialBalloon[i] == _iActualTurorialState + 1 )
					_tutorialTileController[r, c].show();
			}
		}
	}
	#endregion

	#region slingshot booster
	// Booster 3 armed: a slingshot beside each row; the balloon the player then taps names the row.
	private void generateSlingshot()
	{
		// Old slingshots are removed first, so arming the booster again does not stack them.
		destroySlinshot();
		for ( int r = 0; r < _TOTAL_ROWS; r++ )
		{
			// Column -1 puts the slingshot one cell to the left of column 0, level with its row.
			GameObject sling = place( _slingshot, r, -1, KeyParameters._K_BALLOON_Z_POSITION );
			sling.GetComponent<SlignhShotAttribs>()._row = r;
			_slingshots.Add( sling );
		}
	}

	public void destroySlinshot()
	{
		foreach ( GameObject sling in _slingshots )
			Destroy( sling );
		_slingshots.Clear();
	}

	public void slingshotDestroyRow( int row )
	{
		for ( int c = 0; c < _TOTAL_COLS; c++ )
		{
			// Only balloons whose renderer is enabled are queued; void cells and hidden balloons
			// are skipped.
			if ( agoFruit[row, c] != null && balloonsAttribs[row, c]._RendererBalloon.enabled )
				alFruitsToDestroy.Add( agoFruit[row, c] );
		}
		// The flag follows the count of the whole alFruitsToDestroy list, which may already hold
		// entries from before this call.
		_bShakeNeeded = alFruitsToDestroy.Count > 0;
		// Once a row has been chosen, every slingshot is removed, not just the one for that row.
		destroySlinshot();
	}
	#endregion
}
