/// <summary>
/// Parameters of the endless levels. No level needs the lantern to reach the top: 0 is no level.
/// </summary>
public static class KeyParameters_Endless
{
	/// <summary>
	/// A level number other than 0 here would make that endless level require it.
	/// </summary>
	public const int _K_MANDATORY_REACH_SPECTRUM_LEVEL = 0;
}
