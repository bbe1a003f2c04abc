// Stand-in for the game's achievements (Google Play Games achievements): nothing is sent; unlocks and steps are recorded.
using System.Collections.Generic;

public class AchievementsData
{
	private static readonly AchievementsData instance = new AchievementsData();

	public readonly List<string> Unlocked = new List<string>();
	public readonly Dictionary<string, int> Steps = new Dictionary<string, int>();

	public static AchievementsData getSingleton() { return instance; }

	public string getAtchievementsID(int index) { return "achievement_" + index; }

	public void unlockAtchievement(string achievementID)
	{
		if (!Unlocked.Contains(achievementID)) {
			Unlocked.Add(achievementID);
		}
	}

	public void incrementAtchievement(string achievementID, int steps)
	{
		int done;
		Steps.TryGetValue(achievementID, out done);
		Steps[achievementID] = done + steps;
	}
}
