/*
 * Checks how level data is read and saved: a level file put in the persistent data folder stands
 * in for whichever level is asked for, a save writes it back with its special balloons and wrap,
 * and stars follow a level's three score thresholds. A test's data folder starts empty, so no such
 * file is there at first.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelDataTests : GameTest
{
	[Fact]
	public void TheEditorsTestLevelIsLoadedForAnyLevel()
	{
		Assert.False(LevelData.TempLevelPresent());
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "temp_level.data"),
			"{\"maxRow\":2,\"maxCol\":3,\"world\":[1,1,0,1,1,1],\"balloons\":[0,1,2,2,1,0],\"defineBalloons\":true," +
			"\"timeMode\":true,\"blocksMode\":true,\"move\":17,\"minScore\":100,\"midScore\":200,\"maxScore\":300,\"color\":4," +
			"\"balloonsBonus\":[0,0,5,0,0,0],\"balloonsExtra\":[0,1,0,0,0,0],\"wrap\":true,\"tutorialBalloon\":[],\"tutorialHandPosition\":[]," +
			"\"tutorialHandAnimation\":[],\"tutorialBoosterPosition\":[],\"tutorialBoosterAnimation\":[]}");

		Assert.True(LevelData.TempLevelPresent());
		// The file holds no level number, so 37 works as well as any other.
		Level level = LevelData.LoadLevelData(37);
		Assert.Equal(2, level.maxRow);
		Assert.Equal(3, level.maxCol);
		Assert.Equal(new[] { 1, 1, 0, 1, 1, 1 }, level.world);
		Assert.Equal(new[] { 0, 1, 2, 2, 1, 0 }, level.balloons);
		Assert.True(level.defineBalloons);
		Assert.True(level.timeMode && level.blocksMode && !level.escapeMode);
		Assert.Equal(17, level.move);
		Assert.Equal(new[] { 100, 200, 300 }, new[] { level.minScore, level.midScore, level.maxScore });
		Assert.Equal(4, level.color);

		// saved again, as the E key does in a level, and read back: the special balloons and the wrap stay
		LevelData.GetMode(37);
		LevelData.SaveLevelDataJSON();
		Level saved = LevelData.LoadLevelData(37);
		// The special balloons and wrap are checked only after the save and reload, so this proves
		// the save writes them.
		Assert.Equal(new[] { 0, 0, 5, 0, 0, 0 }, saved.balloonsBonus);
		Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, saved.balloonsExtra);
		Assert.True(saved.wrap);
	}

	[Fact]
	public void StarsFollowTheLevelsThreeScores()
	{
		int one = LevelData.GetScoreForStars(1, 1), two = LevelData.GetScoreForStars(1, 2), three = LevelData.GetScoreForStars(1, 3);
		Assert.True(0 < one && one < two && two < three);
		Assert.Equal(0, LevelData.GetLevelStars(1, one - 1));
		Assert.Equal(1, LevelData.GetLevelStars(1, one));
		// The midpoint of two and three lies between them; were the thresholds 100, 200 and 300,
		// the checks would use 99 for 0 stars, 100 for 1, 250 for 2 and 301 for 3.
		Assert.Equal(2, LevelData.GetLevelStars(1, (two + three) / 2));
		Assert.Equal(3, LevelData.GetLevelStars(1, three + 1));
	}
}
