/*
 * Drives one balloon cell of the board. It holds the balloon's grid position, colour and bonus
 * state, turns it into bomb, spectrum, paper, fall or escape forms, and moves it through the
 * shared grids owned by BoardScript. Start or forceStart pulls the grids, wrap mode and counts
 * from BoardScript, then runs init to wire child objects, renderers, sprites, collider and
 * scripts. Each frame Update either respawns a balloon that reset marked with _restore, after
 * pause has waited, or lets it fall into hidden cells below. With wrap mode on, falling goes
 * through down, which moves straight and diagonally; with it off, through wrapDown, which moves
 * straight only. reset and the respawn methods change BoardScript._DestroyedBalloons by one in
 * opposite directions under the same wrap-mode and flag test.
 */
using UnityEngine;

public class FruitAttribs : MonoBehaviour {

	/// <summary>
	/// Colour codes held in _type. setBallonSprite, setClassicBombSprite and getTextureOffsetY
	/// switch on these six values, and any other _type matches none of their cases. Respawns draw
	/// from 0 up to but not including the board's colour count, so a count of 5 yields blue to pink
	/// only.
	/// </summary>
	public const int _TYPE_BALLOON_BLUE = 0;
	public const int _TYPE_BALLOON_RED = 1;
	public const int _TYPE_BALLOON_PURPLE = 2;
	public const int _TYPE_BALLOON_GREEN = 3;
	public const int _TYPE_BALLOON_PINK = 4;
	public const int _TYPE_BALLOON_YELLOW = 5;

	//Table values
	public int _type;
	/// <summary>
	/// Grid coordinates of this balloon in the BoardScript arrays. init(int,int) writes them, and
	/// the falling, respawn and escape code reads them to find neighbours.
	/// </summary>
	public int _row;
	public int _col;
	/// <summary>
	/// Holds either a KeyParameters bonus id or an AnimationController bomb id. init(int,int)
	/// resets it to AnimationController._NONE, and the set... methods overwrite it.
	/// </summary>
	public int _bonus;
	/// <summary>
	/// Marks extra kinds such as the time or black-and-white balloon; init(int,int) clears it to 0.
	/// </summary>
	public int _extra;
	public int _level;
	public int _multiplicator;
	/// <summary>
	/// Per-cell markers from the board's world mapping, compared with
	/// BoardScript._POSITION_UNATTAINABLE. The array is fetched from the board again before each
	/// use in down and _positionIsPossible.
	/// </summary>
	public int[,] _unattainablePositions;
	private int _TOTAL_ROWS;
	private int _TOTAL_COLS;
	/// <summary>
	/// The 5 here holds only until intiVar replaces it with BoardScript.getColorCount(); respawns
	/// draw colours below this count.
	/// </summary>
	private int _TOTAL_COLORS = 5; //AUTO UPDATE IN START

	//Bools control
	private bool _wrapMode;
	/// <summary>
	/// Set by reset so Update keeps trying to respawn the balloon. It is cleared once a respawn
	/// method reports that it placed the balloon.
	/// </summary>
	private bool _restore;
	private bool _playAnimation;
	/// <summary>
	/// Copied from BoardScript.enablePropeller(). Only prepareNewPositionOfBalloon reads it, to
	/// roll for a propeller.
	/// </summary>
	private bool _addProppeler;
	/// <summary>
	/// Set true by reset, so that pause() waits out pauseTime before a respawn attempt. A
	/// successful respawn sets it false, and later attempts then pass pause() at once.
	/// </summary>
	private bool _startChecker;
	/// <summary>
	/// True only while the body of reset runs. The falling and respawn paths return early when they
	/// see it, so they stay out of a half-reset balloon.
	/// </summary>
	private bool _resetIsCall;
	/// <summary>
	/// Read and written through _MoveableComponent. Respawn sets it after starting the
	/// BalloonsUpdateMove tween, and falling is skipped while it is true.
	/// </summary>
	public bool _inMotion;
	public bool _rendererIsEnable;
	/// <summary>
	/// Update clears this whenever the board's _DisableProtection flag is false.
	/// </summary>
	public bool _protection;
	public bool _addNextColor;
	/// <summary>
	/// The last flag passed to reset. In non-wrap mode it decides whether reset and the later
	/// respawn adjust BoardScript._DestroyedBalloons.
	/// </summary>
	private bool _updateBalloonCount = true;

	//Private reference script
	private BoardScript _boardScript;
	private CreateBombEffect _glowScript;
	private BalloonsUpdateMove _moveScript;
	private CreateLantern _createLanternScript;
	private SpectrumAnim _spectrumAnimScript;

	//Private sprites reference
	private tk2dSprite _sprite;
	private tk2dSprite _spriteNumber;
	private tk2dSprite _spriteBombHorizontal;
	private tk2dSprite _spriteBombVertical;

	private string _name;
	
	//Private GameObjects reference
	private GameObject _balloon;
	private GameObject _gameController;
	private GameObject _bombVertical;
	private GameObject _bombHorizontal;
	private GameObject _bombGlow;
	/// <summary>
	/// Shared grids fetched from BoardScript. _gameWorld has a null entry where the board has no
	/// cell, _gameBalloon holds the balloon object of each cell, and _gameBalloonAttribs holds the
	/// matching FruitAttribs.
	/// </summary>
	private GameObject[,] _gameWorld;
	private GameObject[,] _gameBalloon;
	private ParticleSystem _spectrumParticles;

	//Renderer reference
	public MeshRenderer _rendererBalloon;
	private MeshRenderer _rendererVerticalBomb;
	private MeshRenderer _rendererHorizontalBomb;
	private MeshRenderer _rendererTimeNumber;
	private MeshRenderer _rendererRopeBg;
	private MeshRenderer _rendererRopeFg;

	//Collider reference
	private Collider _coliderBalloon;
	private Collider _coliderVerticalBomb;
	private Collider _coliderHorizontalBomb;

	//Attribs balloon reference
	private FruitAttribs[,] _gameBalloonAttribs;

	//Move fall bool
	private bool isMoved = false;
	/// <summary>
	/// Set after a diagonal swap in down. The next down call made while the balloon is moving uses
	/// it up and returns without moving.
	/// </summary>
	private bool isLeftRight = false;
	/// <summary>
	/// Counts down calls that found no move, and stops at 6. A swap, or a false result from the
	/// board's destroyedBalloonCount(), puts it back to 0.
	/// </summary>
	private int _delay = 0;
	/// <summary>
	/// The seconds pause() still waits. Time.deltaTime counts it down, and it is refilled to 0.2
	/// when it runs out.
	/// </summary>
	private float pauseTime = 0.20f;
	private float microTime = 0.25f;
	private bool micropause = false;

	// Use this for initialization
	private void Start () {
		
		// forceStart repeats these same steps. GameObject.Find locates the controller by name, so
		// that object must be active in the scene when this runs.
		_balloon = transform.gameObject;
		_name = transform.gameObject.name;
		_gameController = GameObject.Find (KeyParameters._K_FIND_CONTROLLER);
		_moveScript = transform.GetComponent<BalloonsUpdateMove>();
		_boardScript = _gameController.GetComponent<BoardScript>();
		_gameWorld = _boardScript.getGameWorld();
		_gameBalloon = _boardScript.getAllBalloon();
		_gameBalloonAttribs = _boardScript.getBalloonAtrribs();
		_wrapMode = _boardScript.getWrapMode();
		_addProppeler = _boardScript.enablePropeller();
		_unattainablePositions = _boardScript._WorldMappingScript._FieldUnattainablePositions;

		// init must come after the board references above, since intiVar reads the row, column and
		// colour counts from _boardScript.
		init();
	}

	/// <summary>
	/// Runs the same wiring as Start whenever a caller needs it, for example before this
	/// component's Start has run. Calling both just repeats the lookups.
	/// </summary>
	public void forceStart()
	{
		_balloon = transform.gameObject;
		_name = transform.gameObject.name;
		_gameController = GameObject.Find (KeyParameters._K_FIND_CONTROLLER);
		_moveScript = transform.GetComponent<BalloonsUpdateMove>();
		_boardScript = _gameController.GetComponent<BoardScript>();
		_gameWorld = _boardScript.getGameWorld();
		_gameBalloon = _boardScript.getAllBalloon();
		_gameBalloonAttribs = _boardScript.getBalloonAtrribs();
		_wrapMode = _boardScript.getWrapMode();
		_addProppeler = _boardScript.enablePropeller();
		_unattainablePositions = _boardScript._WorldMappingScript._FieldUnattainablePositions;

		init();
	}

	private void init()
	{
		// Order matters. initSprite reads the bomb objects found by initGameObjects, initCollider
		// reads _sprite from initSprite, and initScript reads _bombGlow from initGameObjects.
		initGameObjects();
		initRenderers();
		initSprite();
		initCollider();
		initScript();
		intiVar();
	}

	private void intiVar()
	{
		_name = transform.gameObject.name;
		_TOTAL_ROWS = _boardScript.getTotalRows();
		_TOTAL_COLS = _boardScript.getTotalCols();
		// Respawns draw colours only from the board's palette; for example, a count of 4 yields
		// types 0 to 3.
		_TOTAL_COLORS = _boardScript.getColorCount();
	}

	private void initScript()
	{
		_glowScript = _bombGlow.transform.GetComponent<CreateBombEffect>();
		_createLanternScript = _balloon.transform.GetComponent<CreateLantern>();
		_spectrumAnimScript = _balloon.transform.GetComponent<SpectrumAnim>();
	}

	private void initSprite()
	{
		_sprite = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_SPRITE).transform.GetComponent<tk2dSprite>();
		_spriteNumber = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_SPRITE_TIME).GetComponent<tk2dSprite>();
		_spriteBombHorizontal = _bombHorizontal.GetComponent<tk2dSprite>();
		_spriteBombVertical = _bombVertical.GetComponent<tk2dSprite>();
	}

	private void initRenderers()
	{
		_rendererBalloon = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_SPRITE).GetComponent<MeshRenderer>();
		_rendererVerticalBomb = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_VERTICAL_BOMB).GetComponent<MeshRenderer>();
		_rendererHorizontalBomb = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_HORIZONTAL_BOMB).GetComponent<MeshRenderer>();
		_rendererTimeNumber = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_SPRITE_TIME).GetComponent<MeshRenderer>();
		// The rope renderers sit under a child named Grid on this transform, not under the sprite
		// path used above.
		_rendererRopeBg = transform.FindChild("Grid").transform.FindChild("_sprGridBg").GetComponent<MeshRenderer>();
		_rendererRopeFg = transform.FindChild("Grid").transform.FindChild("_sprGridFg").GetComponent<MeshRenderer>();
	}

	private void initGameObjects()
	{
		_bombVertical = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_VERTICAL_BOMB).gameObject;
		_bombHorizontal = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_HORIZONTAL_BOMB).gameObject;
		_bombGlow = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_GLOW).gameObject;
		_spectrumParticles = _balloon.transform.FindChild(KeyParameters._K_PATH_BALLOON_SPECTRUM_PARTICLES).GetComponent<ParticleSystem>();
	}

	private void initCollider()
	{
		// The hit collider is the one on the main sprite object, so this needs _sprite from
		// initSprite.
		_coliderBalloon = _sprite.collider;
	}

	// Update is called once per frame
	void Update () 
	{
		// While the board's spectrum effect runs, every balloon freezes: no protection change,
		// respawn or falling happens.
		if(_boardScript.SpectrumWasStart)
		{
			return;
		}

		// Protection lasts only while the board's _DisableProtection flag is set.
		if(!_boardScript._DisableProtection && _protection)
		{
			_protection = false;
		}

		// A croissant or sandwich balloon that sits on the bottom row and is not moving goes to
		// BoardScript.destroyFall, and nothing else runs this frame.
		if(_bonus == KeyParameters._K_BONUS_CROISSANT || _bonus == KeyParameters._K_BONUS_SANDUWITCH)
		{
			if(_row == _TOTAL_ROWS - 1 && !_MoveableComponent )
			{
				_boardScript.destroyFall(_row, _col);
				isMoved = false;
				return;
			}
		}	

		if(_resetIsCall){
			return;
		}
		
		if(_resetIsCall){
			return;
		}

		// Respawn branch. pause() gates each attempt, then the wrap or non-wrap placement method
		// runs. It returns false once it has placed the balloon, which ends the respawn, and true
		// when no matching cell was found, so the attempt repeats next frame.
		if(_restore){

			if(_resetIsCall){
				return;
			}

			if(_wrapMode){
				if(pause()){
					if(!prepareNewPositionOfBalloon()){
						if(_resetIsCall){
							return;
						}
						_restore = false;
					}
				}
			}
			else{
				
				if(pause()){
					if(!prepareNewPositionOfBalloon2()){
						
						if(_resetIsCall){
							return;
						}										

						_restore = false;
					}
				}
			}	
		}
		else{

			if(_resetIsCall){
				_delay = 0;
				return;
			}

			// When BoardScript.destroyedBalloonCount() returns false, the world mapping is
			// unpaused and _delay restarts before normal falling continues.
			if(!_boardScript.destroyedBalloonCount() ){				
				_boardScript._WorldMappingScript._Pause = false;
				_delay = 0;
			}

			UpdateShiftBalloon();
		}			
	}

	/// <summary>
	/// Places the balloon at row _y, column _x as a plain balloon: bonus back to
	/// AnimationController._NONE, extra 0 and multiplier 1. It then registers the object in that
	/// cell through BoardScript.modifyBalloon. Respawn calls this before it applies a new colour
	/// and any pending board extras.
	/// </summary>
	public void init(int _y, int _x)
	{
		_row = _y;
		_col = _x;
		_bonus = AnimationController._NONE;
		_extra = 0;
		_multiplicator = 1;
		_boardScript.modifyBalloon(_y, _x, _balloon);
	}

	/// <summary>
	/// Takes the balloon off the board for respawn. It adjusts the destroyed count, hides the
	/// stripes, particles, glow and time number, parks the object above row 0 at its column, and
	/// sets _restore so Update respawns it later. With _resetScale true it also disables the main
	/// renderer and the animation component.
	/// </summary>
	public void reset(bool _resetScale, bool _updateBalloonCount = true)
	{
		// A component whose Start or forceStart has not run has no references wired, so it returns
		// here.
		if(_balloon == null) {return;}

		this._updateBalloonCount = _updateBalloonCount;

		// In wrap mode the destroyed count always drops by one; otherwise it drops only when
		// _updateBalloonCount is true. The matching respawn raises it under the same test.
		if(!_wrapMode)
		{
			if(this._updateBalloonCount)
			{
				_boardScript._DestroyedBalloons -= 1;
			}
		}
		else
		{
			_boardScript._DestroyedBalloons -= 1;	
		}



		// On the level where reaching the spectrum is mandatory, a balloon with bonus 9 has its
		// decrement undone, so the count stays the same; for example, 3 minus 1 plus 1 is still 3.
		if( _boardScript.PGameData.ActualLevel == KeyParameters_Endless._K_MANDATORY_REACH_SPECTRUM_LEVEL && _bonus == 9 )
		{
			_boardScript._DestroyedBalloons++;
		}

		_balloon.transform.localEulerAngles = new Vector3(0, 0 ,0);
		// The sprite stays turned 180 degrees around z while the parent rotation is cleared.
		_sprite.transform.localEulerAngles = new Vector3(0f, 0f, 180f);

		_resetIsCall = true;
		_startChecker = true;

		if(_resetScale){
			_hideBalloon();
			_balloon.transform.localScale = new Vector3(0f, 1f ,1f);
			_rendererBalloon.enabled = false;
		}
		
		// For colour types 0 to 5, setBallonSprite also sets the x-scale to 0, so the balloon is
		// hidden whether or not _resetScale is set.
		setBallonSprite(_type, _balloon);
		// Parks the object one row above row 0 (row -1) at its column, the same spot the respawn
		// tween later starts from.
		_balloon.transform.position = new Vector3(_boardScript.getWorldColPosX(_col, true), _boardScript.getWorldRowPosY(-1, true), KeyParameters._K_BALLOON_Z_POSITION);
		_balloon.animation.Stop();
		// Sets the position again after Animation.Stop, keeping the z that the first assignment
		// gave.
		_balloon.transform.position = new Vector3(_boardScript.getWorldColPosX(_col, true), _boardScript.getWorldRowPosY(-1, true), _balloon.transform.position.z);
		
		if(_bombHorizontal != null)
		{
			_bombHorizontal.transform.localScale = new Vector3(0, 1f, 1f);
			_rendererHorizontalBomb.enabled = false;
		}

		if(_bombVertical != null)
		{
			_bombVertical.transform.localScale = new Vector3(0, 1f, 1f);
			_rendererVerticalBomb.enabled = false;
		}

		if(_SpectrumParticles.isPlaying)
		{
			_SpectrumParticles.Stop();
		}

		_glowScript.reset();
		_rendererTimeNumber.enabled = false;
		_rendererVerticalBomb.enabled = false;
		_rendererHorizontalBomb.enabled = false;
		
		if(_resetScale){
			_balloon.animation.enabled = false;
			_balloon.transform.localScale = new Vector3(0f, 1f, 1f);
		}

		// Update picks this up once pause() has waited out pauseTime, because _startChecker was
		// set above.
		_restore = true;

		_resetIsCall = false;

		// A balloon still flagged as moving also has BalloonsUpdateMove.resetMove called; the
		// moving flag itself is left as it is.
		if(_MoveableComponent){
			_moveScript.resetMove();
		}
	}

	/// <summary>
	/// Turns the balloon into a colour bomb. A time balloon first fires the board's extra-time
	/// effect at its position unless _ignoreTime is set, and its number is hidden either way. Then
	/// come protection, the bomb bonus, the bomb sprite of its colour, no stripe overlays, and the
	/// glow plus bomb animation.
	/// </summary>
	public void setClassicBomb(bool _protect = true, bool _ignoreTime = false)
	{
		if(_extra == KeyParameters._K_EXTRA_ID_TIMEBALLOON && !_ignoreTime)
		{	
			_boardScript._ExtraTimeScript.startScript(_balloon.transform.position, _type);
			_RendererTimeNumber.enabled = false;
		}

		if(_extra == KeyParameters._K_EXTRA_ID_TIMEBALLOON && _ignoreTime)
		{
			_RendererTimeNumber.enabled = false;
		}

		_protection = _protect;
		_bonus = AnimationController._BOMB;
		setClassicBombSprite();
		setBombsRenderer(false, false);
		playCreateBombAnimation();
		
	}

	/// <summary>
	/// Horizontal stripe bomb; escape balloons and bonus 9 are left untouched. A time balloon
	/// always fires the extra-time effect here, since this method has no _ignoreTime option.
	/// </summary>
	public void setRowBomb(bool _protect = true)
	{
		if(_bonus == KeyParameters._K_BONUS_ESCAPE_ID || _bonus == 9)
		{
			return;
		}

		if(_extra == KeyParameters._K_EXTRA_ID_TIMEBALLOON)
		{
			_boardScript._ExtraTimeScript.startScript(_balloon.transform.position, _type);
			_RendererTimeNumber.enabled = false;
		}

		_protection = _protect;
		_bonus = AnimationController._BOMB_H;
		// Shows the horizontal overlay, coloured through the mask offset for _type, and enables
		// only its renderer.
		setColRowBombSprite(_bombHorizontal, _spriteBombHorizontal);
		setBombsRenderer(true, false);
		playCreateBombAnimation();
	}

	/// <summary>
	/// Vertical counterpart of setRowBomb, with the same guards and extra-time handling but bonus
	/// AnimationController._BOMB_V and the vertical overlay.
	/// </summary>
	public void setColBomb(bool _protect = true)
	{
		if(_bonus == KeyParameters._K_BONUS_ESCAPE_ID || _bonus == 9)
		{
			return;
		}
		
		if(_extra == KeyParameters._K_EXTRA_ID_TIMEBALLOON)
		{
			_boardScript._ExtraTimeScript.startScript(_balloon.transform.position, _type);
			_RendererTimeNumber.enabled = false;
		}

		_protection = _protect;
		_bonus = AnimationController._BOMB_V;
		setColRowBombSprite(_bombVertical, _spriteBombVertical);
		setBombsRenderer(false, true);
		playCreateBombAnimation();
	}

	/// <summary>
	/// Spectrum bomb: the bonus becomes 5 and _type a random value from 3269 to 7595. Those values
	/// lie outside the colour codes 0 to 5, so the colour switches in this class match none of
	/// their cases for this balloon afterwards.
	/// </summary>
	public void setSpectrumBomb(bool _protect = true)
	{
		if (_extra == KeyParameters._K_EXTRA_ID_TIMEBALLOON)
		{	
			_boardScript._ExtraTimeScript.startScript(_balloon.transform.position, _type);
			_RendererTimeNumber.enabled = false;
		}
		
		_protection = _protect;
		_bonus = 5;
		setSpectrumBombSprite();
		_type = Random.Range(3269, 7596);
		setBombsRenderer(false, false);
		playCreateBombSpectrumAnimation();
	}

	/// <summary>
	/// Falling food balloon. _bonus takes the given id, and _type a random value from 1000 to 4999,
	/// outside the colour codes. Only the croissant and sandwich ids change the sprite; any other
	/// id, including the default 0, keeps the current one.
	/// </summary>
	public void setFallBalloon(int _bonusFallType = 0)
	{
		_bonus = _bonusFallType;
		_type = Random.Range(1000, 5000);
		setFallBalloonSprite();
		setBombsRenderer(false, false);
	}

	/// <summary>
	/// Marks the balloon as the escaping one and lets CreateLantern set itself up with this
	/// component and the board.
	/// </summary>
	public void setEscapeBalloon()
	{
		_bonus = KeyParameters._K_BONUS_ESCAPE_ID;
		_CreateLanternScript.init(this, _boardScript);
	}
	
	public void setTimedBalloon()
	{

	}

	/// <summary>
	/// Paper balloon. It stops any spectrum particles, sets the paper bonus and a random _type from
	/// 1000 to 1999, hides both stripe overlays, then sets the sprite and starts the paper
	/// animation.
	/// </summary>
	public void setPaperBalloon()
	{
		if(_spectrumParticles.isPlaying)
		{
			_spectrumParticles.Stop();
		}

		_bonus = KeyParameters._K_BONUS_PAPER;
		_type = Random.Range(1000, 2000);
		setBombsRenderer(false, false);
		setPaperBalloonSprite();
		playCreatePaperAnimation();
	}

	/// <summary>
	/// Enables each stripe overlay renderer on its own. The bomb and respawn code passes false
	/// twice to hide both.
	/// </summary>
	public void setBombsRenderer(bool _horizontalRenderer, bool _verticalRender)
	{
		_rendererHorizontalBomb.enabled = _horizontalRenderer;
		_rendererVerticalBomb.enabled = _verticalRender;
	}

	private void playCreateBombAnimation()
	{
		// Starts the glow effect, plays the bomb clip, sets looping as the component's wrap mode,
		// then plays the idle clip.
		_glowScript.start();
		_balloon.animation.Play(AnimationController.getAnimationName(AnimationController.BOMB_ANIM));
		_balloon.animation.wrapMode = WrapMode.Loop;
		_balloon.animation.Play (AnimationController.getAnimationName(AnimationController.IDLE_ANIM ));
	}
	
	private void playCreateBombSpectrumAnimation()
	{
		_glowScript.start();
		_balloon.animation.Play(AnimationController.getAnimationName(AnimationController.BOMB_SPECTRUM_ANIM));
		_balloon.animation.wrapMode = WrapMode.PingPong;
		_balloon.animation.Play (AnimationController.getAnimationName(AnimationController.IDLE_ANIM ));

		// Particles start only when they are not already playing, so repeated calls do not restart
		// them.
		if(_spectrumParticles.isPlaying == false)
		{
			_spectrumParticles.Play();
		}
	}

	private void playCreatePaperAnimation()
	{
		_balloon.animation.wrapMode = WrapMode.Loop;

		// The paper clip starts only if no clip is playing at all; a balloon still running another
		// animation keeps it.
		if(!_balloon.animation.isPlaying)
		{
			_balloon.animation.Play (AnimationController.getAnimationName (AnimationController.PAPER_ANIM));
		}
	}

	/// <summary>
	/// Chooses the falling rule by board mode. With wrap mode on, shiftWrap leads to down, which
	/// makes straight and diagonal moves; with it off, shiftNoWrap leads to wrapDown, which makes
	/// straight moves only.
	/// </summary>
	private void UpdateShiftBalloon()
	{

		if(_resetIsCall){
			return;
		}

		if(_wrapMode){
			shiftWrap();
		}
		else{
			shiftNoWrap();
		}
	}

	private void shiftWrap()
	{

		// Black-and-white, spectrum and paper balloons never fall, and a cell with no world slot
		// has nothing to move.
		if(_extra == KeyParameters._K_EXTRA_ID_BLACKWHITE)
		{
			return;
		}

		if(_bonus == KeyParameters._K_BONUS_SPECTRUM_ID)
		{
			return;
		}

		if(_bonus == KeyParameters._K_BONUS_PAPER)
		{
			return;
		}

		if(_gameWorld[_row, _col] == null){
			return;
		}

		// Falling is tried only while no BalloonsUpdateMove tween is running for this balloon.
		if(!_MoveableComponent)
		{

		if(_resetIsCall){
			return;
		}

		down(_row, _col);

		}
	}
	
	/// <summary>
	/// Lets this balloon fall into hidden cells. It checks the cell below, then down-left, then
	/// down-right, and swaps with the first one that holds a balloon whose renderer is disabled,
	/// through BoardScript.swapBalloons. It then repeats from the updated _row and _col, so the
	/// balloon can drop several rows in one frame. A diagonal move also needs _positionIsPossible
	/// to report the side cell as blocked.
	/// </summary>
	private void down(int _y, int _x){
		
		if(_extra == KeyParameters._K_EXTRA_ID_BLACKWHITE)
		{
			return;
		}
		
		if(_bonus == KeyParameters._K_BONUS_SPECTRUM_ID)
		{
			return;
		}

		if(_bonus == KeyParameters._K_BONUS_PAPER)
		{
			return;
		}

		if(_gameWorld[_row, _col] == null){
			return;
		}
		
		if(!_MoveableComponent && _resetIsCall){
			return;
		}
		
		// After a diagonal move, the next call made while the balloon is moving only clears
		// isLeftRight.
		if(isLeftRight && _MoveableComponent){
			isLeftRight =false;
			return;
		}
		
		// Rows outside 0 to _TOTAL_ROWS-1 end the fall. Food balloons on the last row are
		// destroyed through BoardScript.destroyFall instead of staying.
		if(_y < 0){
			isMoved = false;
			return;
		}
		
		if(_y == _TOTAL_ROWS - 1){
			if(_bonus == KeyParameters._K_BONUS_CROISSANT || _bonus == KeyParameters._K_BONUS_SANDUWITCH){
				_boardScript.destroyFall(_row, _col);
				isMoved = false;
				return;
			}
		}
		
		if(_y >= _TOTAL_ROWS){
			isMoved = false;
			return;
		}						

		_unattainablePositions = _boardScript._WorldMappingScript._FieldUnattainablePositions;
		
		
		// Straight drop: the cell below must exist, hold a balloon, and have its renderer
		// disabled, that is, be waiting for a refill.
		if(_y+1 < _TOTAL_ROWS && _gameWorld[_y+1, _x] != null && _gameBalloon[_y+1, _x] != null && !_gameBalloonAttribs[_y+1, _x]._RendererBalloon.enabled)
		{
			if(_resetIsCall){
				return;
			}
			
			_boardScript.swapBalloons(_y+1, _x, _y, _x, 0);
			_delay = 0;
			// Recurses with the fields rather than _y+1, so the next step starts from whatever
			// _row and _col hold after the swap.
			down(_row, _col);
			isMoved = true;
			_boardScript.setCheckCombo(true);
			return;
		}
		
		
		// Down-left is tried before down-right. Example: this balloon is at (2,3), (3,3) holds a
		// visible balloon, (3,2) a hidden one, and (2,2) a paper balloon. The straight test fails,
		// _positionIsPossible(2,2) is true, so (3,2) and (2,3) swap and isLeftRight is set.
		if(_x - 1 >= 0 && _y+1 < _TOTAL_ROWS && _gameWorld[_y+1, _x-1] != null && _gameBalloon[_y+1, _x-1] != null 
		   && _positionIsPossible(_y, _x-1)
		   && !_gameBalloonAttribs[_y+1, _x-1]._RendererBalloon.enabled
		   )
		{
			isLeftRight = true;
			
			_boardScript.swapBalloons(_y+1, _x-1, _y, _x, 0);
			_delay = 0;
			down(_row, _col);
			isMoved = true;
			_boardScript.setCheckCombo(true);
			return;
		}
		
		
		if(_x + 1 < _TOTAL_COLS && _y+1 < _TOTAL_ROWS && _gameWorld[_y+1, _x+1] != null && _gameBalloon[_y+1, _x+1] != null 
		   && _positionIsPossible(_y, _x+1)
		   && !_gameBalloonAttribs[_y+1, _x+1]._RendererBalloon.enabled
		   )
		{
			isLeftRight = true;
			
			_boardScript.swapBalloons(_y+1, _x+1, _y, _x, 0);
			_delay = 0;
			down(_row, _col);
			isMoved = true;
			_boardScript.setCheckCombo(true);
			return;
		}		

		// No move was possible: _delay rises by one per call until it reaches 6, then stays there.
		if(_delay > 5){
		}
		else{
			_delay++;
		}
	}
		
	/// <summary>
	/// Reports whether the cell at row _y, column _x counts as blocked. That is true when the cell
	/// has no world slot, or when it holds a balloon that is spectrum, black-and-white or paper, or
	/// that sits on a position marked unattainable. A world slot with no balloon in it returns
	/// false.
	/// </summary>
	private bool _positionIsPossible(int _y, int _x)
	{
		_unattainablePositions = _boardScript._WorldMappingScript._FieldUnattainablePositions;
		
		if(_gameWorld[_y, _x] == null || 
		   (_gameBalloon[_y, _x] != null && (_gameBalloonAttribs[_y, _x]._bonus == KeyParameters._K_BONUS_SPECTRUM_ID ||
		    _gameBalloonAttribs[_y, _x]._extra == KeyParameters._K_EXTRA_ID_BLACKWHITE ||
		    _gameBalloonAttribs[_y, _x]._bonus == KeyParameters._K_BONUS_PAPER ||
		    _unattainablePositions[_y, _x] == _boardScript._POSITION_UNATTAINABLE))){
			return true;
		}
		else{
			return false;
		}
	}
	
	private void leftRight(int _y, int _x)
	{}
		
	/// <summary>
	/// Non-wrap counterpart of shiftWrap. It applies the same filters plus a scale check, then
	/// calls wrapDown.
	/// </summary>
	private void shiftNoWrap()
	{
		_gameBalloonAttribs = _boardScript.getBalloonAtrribs();
		
		if(_extra == KeyParameters._K_EXTRA_ID_BLACKWHITE)
		{
			return;
		}
		
		if(_bonus == KeyParameters._K_BONUS_SPECTRUM_ID)
		{
			return;
		}

		if(_bonus == KeyParameters._K_BONUS_PAPER)
		{
			return;
		}

		// reset and setBallonSprite set the x-scale to 0, so a balloon hidden that way is not
		// shifted until its scale grows past 0.4.
		if(_balloon.transform.localScale.x < 0.4f)
		{
			return;
		}

		// Unlike shiftWrap, this check also copes with _gameWorld being null.
		if(_gameWorld != null && _gameWorld[_row, _col] == null){
			return;
		}

		if(!_MoveableComponent)
		{

		if(_resetIsCall){
			return;
		}

		wrapDown(_row, _col);
		
		}

	}
	
	/// <summary>
	/// Straight-only fall. If the cell below exists and holds a hidden balloon that is not bonus 9
	/// or black-and-white, the two swap, and the fall repeats from the updated position while _row
	/// is between 1 and _TOTAL_ROWS-1. Otherwise a scan goes down past rows that have neither a
	/// slot nor a balloon. isMoved ends true only after a swap.
	/// </summary>
	private void wrapDown(int _y, int _x){
		
		_gameBalloonAttribs = _boardScript.getBalloonAtrribs();
		
		isMoved = false;
		
		if(_y < 0){
			isMoved = false;
			return;
		}
		
		if(_y == _TOTAL_ROWS - 1){
			if(_bonus == KeyParameters._K_BONUS_CROISSANT || _bonus == KeyParameters._K_BONUS_SANDUWITCH){
				_boardScript.destroyFall(_row, _col);
				isMoved = false;
				return;
			}
		}
		
		if(_y == _TOTAL_ROWS){
			isMoved = false;
			return;
		}
		
		
		if(_y+1 < _TOTAL_ROWS)
		{
			if(_gameBalloon[_y+1, _x] != null && _gameWorld[_y+1, _x] != null && _gameBalloonAttribs[_y+1, _x]._bonus != 9  && _gameBalloonAttribs[_y + 1, _x]._extra != KeyParameters._K_EXTRA_ID_BLACKWHITE)
			{
				if(!_gameBalloonAttribs[_y+1, _x]._RendererBalloon.enabled )
				{

					if(_resetIsCall){
						return;
					}

					_boardScript.swapBalloons(_y+1, _x, _y, _x, 0);
					
					if(_row > 0 && _row < _TOTAL_ROWS)
					wrapDown(_row, _col);
					
					isMoved = true;
					_boardScript.setCheckCombo(true);
					return;
				}
			}
			else
			{
				// Gap scan example: the balloon is on row 1, row 2 has no slot and no balloon, and
				// row 3 holds a hidden balloon. counter goes to 2, then 3, and stops on the
				// balloon; rows 3 and 1 swap and wrapDown continues from row 3. If the scan stops
				// on a visible balloon or passes the last row, nothing moves.
				int counter = _y;
				
				do{
					counter++;
				}while(counter < _TOTAL_ROWS && _gameBalloon[counter, _x] == null && _gameWorld[counter, _x] == null);
				
				if(counter < _TOTAL_ROWS && _gameBalloon[counter, _col] != null && !_gameBalloonAttribs[counter, _col]._RendererBalloon.enabled ){
					_boardScript.swapBalloons(counter, _x, _y, _x, 0);
					wrapDown(counter, _col);
					isMoved = true;
					_boardScript.setCheckCombo(true);
					return;
				}
			}
		}
		
		isMoved = false;
	}
	
	/// <summary>
	/// Wrap-mode respawn. It searches row 0 for a cell whose balloon object has this balloon's name
	/// and a disabled renderer. There it makes a fresh balloon: random colour, any pending time,
	/// croissant or sandwich extra from the board, maybe a propeller, and a BalloonsUpdateMove
	/// tween from row -1 down to row 0. Returns false when placed and true when no such cell
	/// exists.
	/// </summary>
	private bool prepareNewPositionOfBalloon()
	{
		// This local hides the field _row, so every _row in this method means row 0; init(int,int)
		// is what writes the field.
		int _row = 0;

		for (int i = 0; i < _TOTAL_COLS; i++)
		{
			if(_gameWorld[_row, i] != null && _gameBalloon[_row, i] != null && !_gameBalloonAttribs[_row, i]._RendererBalloon.enabled && _gameBalloon[_row, i].name.Equals(_balloon.name))
				{
					init(_row, i);
					
					_sprite.gameObject.transform.eulerAngles = new Vector3(-5.008956e-06f, 5.008956e-06f, 180f);
					
					_rendererBalloon.enabled = true;
					_balloon.animation.enabled = true;
					int _varType  = Random.Range(0, _TOTAL_COLORS);
					setBallonSprite(_varType, _balloon);
					_type = _varType;
					
					// The first balloon to respawn uses up each pending board request, because the
					// board flag is cleared right after use. Croissant wins over sandwich, so a
					// respawn adds at most one food type.
					if( _boardScript.getAddTimeBalloon() )
					{
						_boardScript.setTimeBalloon(_row, i);
						_boardScript.setAddTimeBalloon(false);
					}
					
					if( _boardScript.getAddCroisant() )
					{
						_boardScript.setFall(_row, i, KeyParameters._K_BONUS_CROISSANT);
						_boardScript.setAddCroisant(false);
					}
					else if(_boardScript.getAddSandwich())
					{
						_boardScript.setAddSandwich(false);
						_boardScript.setFall(_row, i, KeyParameters._K_BONUS_SANDUWITCH);
					}
					
					// Propeller roll: Random.Range(0, C+1) gives 0 to C, and the result is
					// divisible by C for 0 and for C, so with C = 5 the chance is 2 in 6. Food and
					// time balloons, as the board calls above left them, never get one.
					if(_addProppeler && Random.Range(0, _TOTAL_COLORS + 1) % _TOTAL_COLORS == 0 && _bonus != KeyParameters._K_BONUS_CROISSANT && _bonus != KeyParameters._K_BONUS_SANDUWITCH && _extra != KeyParameters._K_EXTRA_ID_TIMEBALLOON )
					{
						_boardScript.setPropeller(_row, i);
					}	
					
					_balloon.transform.localScale = new Vector3(0, 1f, 1f);
					_balloon.transform.localScale = new Vector3(0f, 1f, 1f);
					
					Vector3 _vecTemp = new Vector3(_boardScript.getWorldColPosX(i, true), 
					                               _boardScript.getWorldRowPosY(_row, true),
					                               KeyParameters._K_BALLOON_Z_POSITION );
					
					Vector3 _newStartPosition = new Vector3(_boardScript.getWorldColPosX(i, true), _boardScript.getWorldRowPosY(-1, true), KeyParameters._K_BALLOON_Z_POSITION);
					_balloon.transform.position = _newStartPosition;
					
					_balloon.animation.Stop();
					_balloon.animation.wrapMode = WrapMode.Loop;
					
					// Animation.Stop just above leaves no clip playing, so this branch runs: the
					// scale goes to full and the build clip plays.
					if (!_balloon.animation.IsPlaying(AnimationController.getAnimationName (AnimationController.BUILD_ANIM)))
					{
						_balloon.transform.localScale = new Vector3(1f, 1f ,1f);
						_balloon.animation.Play (AnimationController.getAnimationName(AnimationController.BUILD_ANIM));
					}

					setBombsRenderer(false, false);

					// The tween runs from the parked spot above the board to the row-0 target at
					// KeyParameters._BALLOON_SPEED, and it gets this component as
					// _ActualBalloonAttribs.
					BalloonsUpdateMove _scriptOfMove = _MoveScript;
					_scriptOfMove.startPos = _balloon.transform.position;
					_scriptOfMove.endPos = _vecTemp;
					_scriptOfMove.speed = KeyParameters._BALLOON_SPEED;
					_scriptOfMove.startMove();
					_scriptOfMove._enable = true;
					_scriptOfMove._ActualBalloonAttribs = this;
					
					_MoveableComponent = true;						

					// Mirrors the decrement in reset under the same test, so a reset followed by a
					// respawn leaves _DestroyedBalloons unchanged, apart from the bonus-9 case
					// that reset handles.
					if(!_wrapMode)
					{
						if(_updateBalloonCount)
						{
							_boardScript._DestroyedBalloons += 1;
						}
					}
					else
					{
						_boardScript._DestroyedBalloons += 1;	
					}

					_boardScript.BComboCheckNeeded = true;
					
					// From here on, pause() lets attempts through at once until the next reset.
					_startChecker =  false;
					
					return false;
				}
			}	
			
			return true;
		}

	/// <summary>
	/// Non-wrap respawn in two passes. The first pass works like the wrap version on row 0, without
	/// the propeller roll, and also hides both stripe overlays. If no row-0 cell matches, the
	/// second pass finds the first row with a world slot in each column and tries the same name and
	/// hidden-renderer match there. Returns false when placed and true otherwise.
	/// </summary>
	private bool prepareNewPositionOfBalloon2()
	{
		_gameBalloonAttribs = _boardScript.getBalloonAtrribs();

		int _row = 0;

		for(int _col = 0; _col < _TOTAL_COLS; _col++)
		{
			// Reads the renderer through the child sprite of that cell's object rather than
			// through _gameBalloonAttribs.
			if(_gameWorld[_row, _col] != null && _gameBalloon[_row, _col] != null && !_gameBalloon[_row, _col].transform.FindChild(KeyParameters._K_PATH_BALLOON_SPRITE).GetComponent<MeshRenderer>().enabled && _gameBalloon[_row, _col].name.Equals(_balloon.name))
			{
				init(_row, _col);

				_sprite.gameObject.transform.eulerAngles = new Vector3(-5.008956e-06f, 5.008956e-06f, 180f);

				_rendererBalloon.enabled = true;

				if(_bombHorizontal != null)
				{
					_bombHorizontal.transform.localScale = new Vector3(0, 1f, 1f);
					_rendererHorizontalBomb.enabled = false;
				}
				
				if(_bombVertical != null)
				{
					_bombVertical.transform.localScale = new Vector3(0, 1f, 1f);
					_rendererVerticalBomb.enabled = false;
				}

				_balloon.animation.enabled = true;


				int _varType  = Random.Range(0, _TOTAL_COLORS);
				setBallonSprite(_varType, _balloon);
				_type = _varType;

				if( _boardScript.getAddTimeBalloon() )
				{
					_boardScript.setTimeBalloon(_row, _col);
					_boardScript.setAddTimeBalloon(false);
				}
				
				if( _boardScript.getAddCroisant() )
				{
					_boardScript.setFall(_row, _col, KeyParameters._K_BONUS_CROISSANT);
					_boardScript.setAddCroisant(false);
				}
				else if(_boardScript.getAddSandwich())
				{
					_boardScript.setAddSandwich(false);
					_boardScript.setFall(_row, _col, KeyParameters._K_BONUS_SANDUWITCH);
				}
				
				Vector3 _vecTemp = new Vector3(_boardScript.getWorldColPosX(_col, true), 
				                               _boardScript.getWorldRowPosY(_row, true),
				                               KeyParameters._K_BALLOON_Z_POSITION );
				
				Vector3 _newStartPosition = new Vector3(_boardScript.getWorldColPosX(_col, true), _boardScript.getWorldRowPosY(-1, true), KeyParameters._K_BALLOON_Z_POSITION);
				_balloon.transform.position = _newStartPosition;
				
				_balloon.transform.localScale = new Vector3(0f, 1f ,1f);
				_balloon.animation.Stop();
				_balloon.transform.localScale = new Vector3(0f, 1f ,1f);
				_balloon.animation.wrapMode = WrapMode.Loop;
				
				if (!_balloon.animation.IsPlaying(AnimationController.getAnimationName(AnimationController.BUILD_ANIM)))
				{
					_balloon.transform.localScale = new Vector3(1f, 1f ,1f);
					_balloon.animation.Play (AnimationController.getAnimationName(AnimationController.BUILD_ANIM));
					setBombsRenderer(false, false);
				}

				setBombsRenderer(false, false);


				BalloonsUpdateMove _scriptOfMove = _MoveScript;
				_scriptOfMove.startPos = _balloon.transform.position;
				_scriptOfMove.endPos = _vecTemp;
				_scriptOfMove.speed = KeyParameters._BALLOON_SPEED;
				_scriptOfMove.startMove();
				_scriptOfMove._enable = true;
				_scriptOfMove._ActualBalloonAttribs = this;
				
				_MoveableComponent = true;						

				if(!_wrapMode)
				{
					if(_updateBalloonCount)
					{
						_boardScript._DestroyedBalloons += 1;
					}
				}
				else
				{
					_boardScript._DestroyedBalloons += 1;	
				}
				
				_boardScript.BComboCheckNeeded = true;
				
				_startChecker =  false;
				
				return false;
			}
		}

		_row = 0;

		for(int _col = 0; _col < _TOTAL_COLS; _col++)
		{
			// Skips rows with no world slot to reach the first slot in the column.
			for(; _row < _TOTAL_ROWS  && _gameWorld[_row, _col] == null; _row++);
			
			// With 6 rows, a first slot on row 5, or no slot at all (row 6), fails this test and
			// the column is passed over; a first slot on row 2 goes on to the match below.
			if(_row >= _TOTAL_ROWS - 1)
			{
				_row = 0;
			}
			else
			{
				if(_gameBalloon[_row, _col] != null && !_gameBalloonAttribs[_row, _col]._RendererBalloon.enabled  && _gameBalloon[_row, _col].name.Equals(_balloon.name))
				{
					init(_row, _col);

					_rendererBalloon.enabled = true;


					if(_bombHorizontal != null)
					{
						_bombHorizontal.transform.localScale = new Vector3(0, 1f, 1f);
						_rendererHorizontalBomb.enabled = false;
					}
					
					if(_bombVertical != null)
					{
						_bombVertical.transform.localScale = new Vector3(0, 1f, 1f);
						_rendererVerticalBomb.enabled = false;
					}

					_balloon.animation.enabled = true;

					int _varType  = Random.Range(0, _TOTAL_COLORS);
					setBallonSprite(_varType, _balloon);
					_type = _varType;
					
					if( _boardScript.getAddTimeBalloon() )
					{
						_boardScript.setTimeBalloon(_row, _col);
						_boardScript.setAddTimeBalloon(false);
					}
					
					if( _boardScript.getAddCroisant() )
					{
						_boardScript.setFall(_row, _col, KeyParameters._K_BONUS_CROISSANT);
						_boardScript.setAddCroisant(false);
					}
					else if(_boardScript.getAddSandwich())
					{
						_boardScript.setAddSandwich(false);
						_boardScript.setFall(_row, _col, KeyParameters._K_BONUS_SANDUWITCH);
					}

					setBombsRenderer(false, false);
					
					Vector3 _vecTemp = new Vector3(_boardScript.getWorldColPosX(_col, true), 
					                               _boardScript.getWorldRowPosY(_row, true),
					                               KeyParameters._K_BALLOON_Z_POSITION );
					
					// Starts one row above the found slot; for example, a slot on row 2 spawns at
					// row 1's height and moves down to row 2.
					Vector3 _newStartPosition = new Vector3(_boardScript.getWorldColPosX(_col, true), _boardScript.getWorldRowPosY(_row-1, true), KeyParameters._K_BALLOON_Z_POSITION);
					_balloon.transform.position = _newStartPosition;
					
					_balloon.transform.localScale = new Vector3(0f, 1f ,1f);
					_balloon.animation.Stop();
					_balloon.transform.localScale = new Vector3(0f, 1f ,1f);
					_balloon.animation.wrapMode = WrapMode.Loop;
					
					if (!_balloon.animation.IsPlaying(AnimationController.getAnimationName (AnimationController.BUILD_ANIM)))
					{
						_balloon.transform.localScale = new Vector3(1f, 1f ,1f);
						_balloon.animation.Play (AnimationController.getAnimationName(AnimationController.BUILD_ANIM));
					}
					
					setBombsRenderer(false, false);

					BalloonsUpdateMove _scriptOfMove = _MoveScript;
					_scriptOfMove.startPos = _balloon.transform.position;
					_scriptOfMove.endPos = _vecTemp;
					_scriptOfMove.speed = KeyParameters._BALLOON_SPEED;
					_scriptOfMove.startMove();
					_scriptOfMove._enable = true;
					_scriptOfMove._ActualBalloonAttribs = this;
					
					_MoveableComponent = true;						

					if(!_wrapMode)
					{
						if(_updateBalloonCount)
						{
							_boardScript._DestroyedBalloons += 1;
						}
					}
					else
					{
						_boardScript._DestroyedBalloons += 1;	
					}
					
					_row = 0;
					return false;
				}
				
				// Put back to 0 so the next column's scan starts at the top.
				_row = 0;
			}	
		}
		
		return true;
	}
	
	/// <summary>
	/// Moves the escape balloon one step up, except black-and-white ones; it always uses the rule
	/// in escapeWrap.
	/// </summary>
	public void escape()
	{	
		if(_extra == KeyParameters._K_EXTRA_ID_BLACKWHITE)
		{
			return;
		}

		escapeWrap();

	}
	
	/// <summary>
	/// On row 0 the board state becomes BoardScript._WIN_LEVEL. Otherwise the balloon swaps with a
	/// visible neighbour above: straight up first, then up-right, then up-left. Bonus 9, paper,
	/// black-and-white and other escape balloons never count as neighbours, and if none qualifies
	/// nothing moves.
	/// </summary>
	public void escapeWrap()
	{
		
		_gameBalloonAttribs = _boardScript.getBalloonAtrribs();
		
		if(_row == 0)
		{
			_boardScript._iActualState = BoardScript._WIN_LEVEL;
		}
		else
		{
			if(_gameWorld[_row-1, _col] != null && _gameBalloon[_row-1, _col] != null 
			   && _gameBalloonAttribs[_row-1, _col]._RendererBalloon.enabled 
			   && _gameBalloonAttribs[_row-1, _col]._bonus != 9 
			   && _gameBalloonAttribs[_row-1, _col]._bonus != KeyParameters._K_BONUS_PAPER 
			   && _gameBalloonAttribs[_row-1, _col]._extra != KeyParameters._K_EXTRA_ID_BLACKWHITE 
			   && _gameBalloonAttribs[_row-1, _col]._bonus != KeyParameters._K_BONUS_ESCAPE_ID )
			{						
				_boardScript.swapBalloons(_row-1, _col, _row, _col, 0);
			}
			else
			{					
				if(_col + 1 < _TOTAL_COLS && _gameWorld[_row-1, _col+1] != null && _gameBalloon[_row-1, _col+1] != null 
				   && _gameBalloonAttribs[_row-1, _col+1]._RendererBalloon.enabled 
				   && _gameBalloonAttribs[_row-1, _col+1]._bonus != 9 
				   && _gameBalloonAttribs[_row-1, _col+1]._bonus != KeyParameters._K_BONUS_PAPER 
				   && _gameBalloonAttribs[_row-1, _col+1]._extra != KeyParameters._K_EXTRA_ID_BLACKWHITE
				   && _gameBalloonAttribs[_row-1, _col+1]._bonus != KeyParameters._K_BONUS_ESCAPE_ID )
				{						
					_boardScript.swapBalloons(_row-1, _col+1, _row, _col, 0);
				}
				else
				{					
					if(_col - 1 >= 0 && _gameWorld[_row-1, _col-1] != null  && _gameBalloon[_row-1, _col-1] != null
					   && _gameBalloonAttribs[_row-1, _col-1]._RendererBalloon.enabled 
					   && _gameBalloonAttribs[_row-1, _col-1]._bonus != 9
					   && _gameBalloonAttribs[_row-1, _col-1]._bonus != KeyParameters._K_BONUS_PAPER 
					   && _gameBalloonAttribs[_row-1, _col-1]._extra != KeyParameters._K_EXTRA_ID_BLACKWHITE
					   && _gameBalloonAttribs[_row-1, _col-1]._bonus != KeyParameters._K_BONUS_ESCAPE_ID )
					{						
						_boardScript.swapBalloons(_row-1, _col-1, _row, _col, 0);
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Straight-up version that reads neighbour state through BoardScript.getBalloonComponent and
	/// the child renderer. Row 0 does nothing here, unlike in escapeWrap.
	/// </summary>
	public void escapeNoWrap()
	{
		if(_row == 0)
		{
		}
		else
		{
			if(_gameWorld[_row-1, _col] != null && _gameBalloon[_row-1, _col] != null 
			   && _gameBalloon[_row-1, _col].transform.FindChild(KeyParameters._K_PATH_BALLOON_SPRITE).GetComponent<MeshRenderer>().enabled 
			   && _boardScript.getBalloonComponent(_row-1, _col )._bonus != 9
			   && _boardScript.getBalloonComponent(_row-1, _col )._bonus != KeyParameters._K_BONUS_PAPER
			   && _boardScript.getBalloonComponent(_row-1, _col )._extra != KeyParameters._K_EXTRA_ID_BLACKWHITE
			   && _boardScript.getBalloonComponent(_row-1, _col )._bonus != KeyParameters._K_BONUS_ESCAPE_ID){						
				_boardScript.swapBalloons(_row-1, _col, _row, _col, 0);
			}
		}
	}
	
	/// <summary>
	/// Gates respawn attempts. It returns true at once when _startChecker is false. Otherwise it
	/// returns false and subtracts the frame time while pauseTime is above 0, then refills it to
	/// 0.2 and returns true. At 60 frames per second the 0.2 s wait lasts about 12 frames.
	/// </summary>
	private bool pause()
	{
		if(!_startChecker)
		{
			return true;
		}
		
		if(pauseTime > 0)
		{
			pauseTime -= Time.deltaTime;
			return false;
		}
		else{
			pauseTime = 0.2f;
			return true;
		}
	}
	
	/// <summary>
	/// Sets the balloon sprite for colour types 0 to 5, with a white tint and an x-scale of 0 on
	/// the given object, so it stays hidden until something scales it back. A null object, an
	/// unwired _sprite or any other type changes nothing. The sheet indices are not in colour-code
	/// order; keep them in step with setClassicBombSprite.
	/// </summary>
	public void setBallonSprite(int type, GameObject balloon)
	{
		if(balloon == null)
		{
			return;
		}

		if(_sprite == null)
		{
			return;
		}

		switch(type)
		{
		case _TYPE_BALLOON_BLUE:
			_sprite.SetSprite("SprSheetGameObjectBalloons/2");
			_sprite.color = new Color( 1f, 1f, 1f );
			balloon.transform.localScale = new Vector3(0f, 1f, 1f);
			break;
		case _TYPE_BALLOON_RED:
			_sprite.SetSprite("SprSheetGameObjectBalloons/0");
			_sprite.color = new Color( 1f, 1f, 1f );
			balloon.transform.localScale = new Vector3(0f, 1f, 1f);
			break;
		case _TYPE_BALLOON_PURPLE:
			_sprite.SetSprite("SprSheetGameObjectBalloons/1");
			_sprite.color = new Color( 1f, 1f, 1f );
			balloon.transform.localScale = new Vector3(0f, 1f, 1f);
			break;
		case _TYPE_BALLOON_GREEN:
			_sprite.SetSprite("SprSheetGameObjectBalloons/4");
			_sprite.color = new Color( 1f, 1f, 1f );
			balloon.transform.localScale = new Vector3(0f, 1f, 1f);
			break;
		case _TYPE_BALLOON_PINK:
			_sprite.SetSprite("SprSheetGameObjectBalloons/3");
			_sprite.color = new Color( 1f, 1f, 1f );
			balloon.transform.localScale = new Vector3(0f, 1f, 1f);
			break;
		case _TYPE_BALLOON_YELLOW:
			_sprite.SetSprite("SprSheetGameObjectBalloons/5");
			_sprite.color = new Color( 1f, 1f, 1f );
			balloon.transform.localScale = new Vector3(0f, 1f, 1f);
			break;
		
		}			
	}
	
	/// <summary>
	/// Uses the same sheet index per colour as setBallonSprite, but in the bomb sheet. Types
	/// outside 0 to 5, such as spectrum or paper values, keep the current sprite.
	/// </summary>
	private void setClassicBombSprite(){
		switch(_type){
		case _TYPE_BALLOON_BLUE:
			_sprite.SetSprite("SprSheetGameObjectBomb/2");
			break;
		case _TYPE_BALLOON_RED:
			_sprite.SetSprite("SprSheetGameObjectBomb/0");
			break;
		case _TYPE_BALLOON_PURPLE:
			_sprite.SetSprite("SprSheetGameObjectBomb/1");
			break;
		case _TYPE_BALLOON_GREEN:
			_sprite.SetSprite("SprSheetGameObjectBomb/4");
			break;
		case _TYPE_BALLOON_PINK:
			_sprite.SetSprite("SprSheetGameObjectBomb/3");
			break;
		case _TYPE_BALLOON_YELLOW:
			_sprite.SetSprite("SprSheetGameObjectBomb/5");
			break;
		}
	}
	
	/// <summary>
	/// Colours a stripe overlay by shifting its _Mask texture along x by getTextureOffsetY(). It
	/// then parents the overlay to the balloon at full scale, which undoes the zero x-scale that
	/// reset gave it. The 0.5 upward offset is added to the current local position rather than set.
	/// </summary>
	private void setColRowBombSprite(GameObject _bomb, tk2dSprite _bombSprite)
	{
		_bomb.renderer.material.SetTextureOffset("_Mask", new Vector2(getTextureOffsetY(), 0));
		_bomb.transform.localPosition += new Vector3(0f,0.5f,0f);
		_bomb.transform.parent = _balloon.transform;
		_bomb.transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// Mask offset per colour; any other _type gives 0, the same as red.
	/// </summary>
	private float getTextureOffsetY()
	{
		switch(_type)
		{
			case _TYPE_BALLOON_BLUE:
				return (0.333f);
			case _TYPE_BALLOON_RED:
				return (0f);
			case _TYPE_BALLOON_PURPLE:
				return (0.165f);
			case _TYPE_BALLOON_GREEN:
				return (0.667f);
			case _TYPE_BALLOON_PINK:
				return (0.5f);
			case _TYPE_BALLOON_YELLOW:
				return (0.835f);
		}

		return (0f);
	}

	
	private void setSpectrumBombSprite()
	{
		_sprite.SetSprite("SprGameObjectSpectrum");
	}

	/// <summary>
	/// Only the croissant and sandwich bonuses have sprites here; other ids leave the sprite
	/// unchanged.
	/// </summary>
	private void setFallBalloonSprite()
	{
		switch(_bonus)
		{
		case KeyParameters._K_BONUS_CROISSANT:
				_sprite.SetSprite("SprFall1");
			break;
		case KeyParameters._K_BONUS_SANDUWITCH:
				_sprite.SetSprite("SprFall2");
			break;
		}
	}

	private void setPaperBalloonSprite()
	{
		if(Random.Range(0, 100) % 2 == 0)
		{
			_sprite.SetSprite("SprSheetGameObjectPaper/0");
		}
		else
		{
			_sprite.SetSprite("SprSheetGameObjectPaper/0");
		}
	}

	/// <summary>
	/// Hides by setting the x-scale to 0 while keeping y and z, the same way the rest of the class
	/// hides balloons and stripes.
	/// </summary>
	private void _hideBalloon()
	{
		_balloon.transform.localScale = new Vector3(0, 1f ,1f);
	}

	public string _Name
	{
		get{
			return _name;
		}
		set{
			_name = value;
		}
	}

	public GameObject _BombHorizontal
	{
		get{
			return _bombHorizontal;
		}
		set{
			_bombHorizontal = value;
		}
	}

	public GameObject _BombVertical
	{
		get{
			return _bombVertical;
		}
		set{
			_bombVertical = value;
		}
	}

	public GameObject _BombGlow
	{
		get{
			return _bombGlow;
		}
		set{
			_bombGlow = value;
		}
	}

	public tk2dSprite _Sprite
	{
		get{
			return _sprite;
		}
		set{
			_sprite = value;
		}
	}

	public tk2dSprite _SpriteNumber
	{
		get{
			return _spriteNumber;
		}
		set{
			_spriteNumber = value;
		}
	}

	/// <summary>
	/// Read-only. Other balloons check this renderer's enabled flag to tell a hidden cell waiting
	/// for a refill from a visible one.
	/// </summary>
	public MeshRenderer _RendererBalloon
	{
		get{
			return _rendererBalloon;
		}
	}

	public MeshRenderer _RendererVerticalBomb
	{
		get{
			return _rendererVerticalBomb;
		}
		set{
		_rendererVerticalBomb = value;
		}
	}

	public MeshRenderer _RendererHorizontalBomb
	{
		get{
			return _rendererHorizontalBomb;
		}
		set{
		_rendererHorizontalBomb = value;
		}
	}


	public MeshRenderer _RendererRopeBg
	{
		get{
			return _rendererRopeBg;
		}
		set{
			_rendererRopeBg = value;
		}
	}

	public MeshRenderer _RendererRopeFg
	{
		get{
			return _rendererRopeFg;
		}
		set{
			_rendererRopeFg = value;
		}
	}

	public MeshRenderer _RendererTimeNumber
	{
		get{
			return _rendererTimeNumber;
		}
		set{
		_rendererTimeNumber = value;
		}
	}

	/// <summary>
	/// Backed by the public _inMotion field, so both names change the same flag.
	/// </summary>
	public bool _MoveableComponent
	{
		get{
			return _inMotion;
		}
		set{
			_inMotion = value;
		}
	}

	public BalloonsUpdateMove _MoveScript
	{
		get{
			return _moveScript;
		}
		set{
			_moveScript = value;
		}
	}

	public CreateLantern _CreateLanternScript
	{
		get{
			return _createLanternScript;
		}
		set{
			_createLanternScript = value;
		}
	}

	public SpectrumAnim _SpectrumAnimScript
	{
		get{
			return _spectrumAnimScript;
		}
		set{
			_spectrumAnimScript = value;
		}
	}

	public Collider _ColiderBalloon
	{
		get{
			return _coliderBalloon;
		}
		set{
			_coliderBalloon = value;
		}
	}

	public Collider _ColiderVerticalBomb
	{
		get{
			return _coliderVerticalBomb;
		}
		set{
			_coliderVerticalBomb = value;
		}
	}

	public Collider _ColiderHorizontalBomb
	{
		get{
			return _coliderHorizontalBomb;
		}
		set{
			_coliderHorizontalBomb = value;
		}
	}

	public ParticleSystem _SpectrumParticles
	{
		get{
			return _spectrumParticles;
		}
		set{
			_spectrumParticles = value;
		}
	}

	/// <summary>
	/// intiVar overwrites any value written here the next time it runs.
	/// </summary>
	public int edit_TOTAL_COLORS{
		get{
			return _TOTAL_COLORS;
		}
		set{
			_TOTAL_COLORS = value;
		}
	}

	public GameObject _Balloon
	{
		get{
			return _balloon;
		}
		set{
			_balloon = value;
		}
	}

}
