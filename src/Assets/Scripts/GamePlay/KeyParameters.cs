/// <summary>
/// The fixed names and numbers FruitAttribs shares with the board: the board object, the parts of the balloon prefab,
/// the bonus and extra ids of special balloons (as BoardScript tests them), the balloons' z and speed.
/// </summary>
public static class KeyParameters
{
	/// <summary>
	/// The '#' suffix is part of the object name and must match the scene object exactly.
	/// </summary>
	public const string _K_FIND_CONTROLLER = "_GameController#";

	/// <summary>
	/// These are child object names in the balloon prefab; renaming a child there means renaming it
	/// here too.
	/// </summary>
	public const string _K_PATH_BALLOON_SPRITE = "sprFruit";
	public const string _K_PATH_BALLOON_SPRITE_TIME = "sprTimeNumber";
	public const string _K_PATH_BALLOON_VERTICAL_BOMB = "sprBombVertical";
	public const string _K_PATH_BALLOON_HORIZONTAL_BOMB = "sprBombHorizontal";
	public const string _K_PATH_BALLOON_GLOW = "sprBombGlow";
	public const string _K_PATH_BALLOON_SPECTRUM_PARTICLES = "spectrumParticles";

	public const int _K_BONUS_ESCAPE_ID = 6;		// lantern
	/// <summary>
	/// Both this and the escape id are 6, so a test for either matches the same balloon.
	/// </summary>
	public const int _K_BONUS_SPECTRUM_ID = 6;		// the lantern (SpectrumAnim swings it) rises and never falls
	public const int _K_BONUS_CROISSANT = 7;
	public const int _K_BONUS_SANDUWITCH = 8;
	public const int _K_BONUS_PAPER = 10;
	public const int _K_EXTRA_ID_BLACKWHITE = 1;	// rope
	public const int _K_EXTRA_ID_TIMEBALLOON = 2;

	public const float _K_BALLOON_Z_POSITION = 85f;
	public const float _BALLOON_SPEED = 500f;
}
