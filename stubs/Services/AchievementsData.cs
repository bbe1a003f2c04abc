// Stand-in for the game's achievements (Google Play Games achievements): nothing is sent.
public class AchievementsData
{
	private static readonly AchievementsData instance = new AchievementsData();

	public static AchievementsData getSingleton() { return instance; }

	public string getAtchievementsID(int index) { return "achievement_" + index; }

	public void unlockAtchievement(string achievementID) { }

	public void incrementAtchievement(string achievementID, int steps) { }
}
