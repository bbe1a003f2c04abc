// Stand-in for Google Play Games services: there is no Google account here, so the player is never connected;
// Connect (sign-in) fails quietly, and there is no achievements screen to show.
public class GooglePlayServices
{
	private static readonly GooglePlayServices instance = new GooglePlayServices();

	public static GooglePlayServices getSingleton() { return instance; }

	public bool IsConnected() { return false; }
	public void Connect() { }
	public void SignOut() { }
	public void DisplayAchievements() { }
}
