using System.Linq;
using UnityEngine;
using Xunit;

// The level modes (time, blocks, escape, fall), the obstacles (ropes, boxes, paper, propellers) and the tutorials.
public class ModeTests : GameTest
{
	static int Count(string show, string cell)
	{
		return Board(show).SelectMany(r => r).Count(c => c == cell);
	}

	// Level 5 gives 60 seconds; the line that swap 3 1 3 2 makes takes the time balloon at (1,1), worth 3 seconds: five
	// seconds later the timer is two down. (Every command is followed by a second.)
	[Fact]
	public void TheTimerCountsDownATimeBalloonAddsItsSecondsAndTimeUpEndsTheLevel()
	{
		Play(5);
		Assert.StartsWith("time: 1:00", Line(Run("show"), "time:"));
		Assert.StartsWith("time: 0:56", Line(Run("click WinLevelGoal# HideLevelGoal", "wait 3", "show"), "time:"));

		Assert.StartsWith("time: 0:53", Line(Run("swap 3 1 3 2", "wait 3", "show"), "time:"));

		string over = Run("wait 53", "show");
		Assert.True(Host.Live<TimedObjective>().Single().TimeIsUp);
		Assert.StartsWith("time: 0:00", Line(over, "time:"));
		Assert.Contains("windows: WinLevelFailed#, WinLevelPlayers#\n", over);
	}

	// Level 7: single blocks in row 1 and at (2,1) and (2,4), two-layer blocks at (2,2) and (2,3); each pin pops the
	// balloon over one. A column bomb made on the way is still on the board when the last block goes: its idle clip ends,
	// so the win goes on.
	[Fact]
	public void PoppingOverABlockBreaksItTwoLayerBlocksTakeTwoAndAllGoneWins()
	{
		PlayHolding(7, 1, 10);
		Run("click WinLevelGoal# HideLevelGoal");
		string Pin(int row, int col)
		{
			return Line(Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "tap " + row + " " + col, "show"), "moves:");
		}

		Assert.EndsWith("blocks left 7", Pin(1, 1));
		Assert.EndsWith("blocks left 7", Pin(2, 2));
		Assert.EndsWith("blocks left 6", Pin(2, 2));
		foreach (int col in new[] { 2, 3, 4 }) Pin(1, col);
		Pin(2, 1);
		Pin(2, 3);
		Assert.Equal("3v", Board(Run("swap 4 3 5 3", "show"))[4][3]);
		Pin(2, 3);
		Assert.EndsWith("blocks left 0", Pin(2, 4));

		Assert.Contains("windows: WinLevelWin#, WinLevelPlayers#\n", Run("wait 30", "show"));
	}

	// Level 9: lanterns start on the generators at (5,1) and (5,4); after each move they rise a row and one more comes
	// up. Four moves pop three, and the happy moment's bombs pop the rest without the count going below 0.
	[Fact]
	public void LanternsRiseFromTheGeneratorsAfterAMoveAndPoppingThemCountsToTheGoal()
	{
		Play(9);
		string[][] start = Board(Run("click WinLevelGoal# HideLevelGoal", "show"));
		Assert.Equal(new[] { "l", "l" }, new[] { start[5][1], start[5][4] });

		string[][] risen = Board(Run("swap 0 2 1 2", "wait 2", "show"));
		Assert.Equal(new[] { "l", "l", "l" }, new[] { risen[4][1], risen[4][4], risen[5][2] });

		string show = Run("swap 0 0 0 1", "wait 2", "swap 0 3 1 3", "wait 2", "swap 1 0 1 1", "wait 2", "show");
		Assert.EndsWith("lanterns left 0", Line(show, "moves:"));
		string won = Run("wait 20", "show");
		Assert.Contains("windows: WinLevelWin#, WinLevelPlayers#\n", won);
		Assert.EndsWith("lanterns left 0", Line(won, "moves:"));
	}

	// Level 11 (two croissants and a sandwich, one every four moves): a croissant comes in after the second move; the
	// slingshot clears the rows under it until it reaches the bottom row, where it is collected.
	[Fact]
	public void AFallObjectComesInAfterMovesAndReachingTheBottomRowCollectsIt()
	{
		PlayHolding(11, 3, 2);
		Run("click WinLevelGoal# HideLevelGoal", "swap 0 2 1 2", "wait 1");
		Assert.Equal(0, Count(Run("show"), "c"));
		Assert.Equal("c", Board(Run("swap 0 0 0 1", "wait 1", "swap 2 2 3 2", "wait 1", "show"))[3][1]);

		string show = Run("click BtnBooster3# ButtonShowBuyOrUseBooster", "tap 4 0", "click BtnBooster3# ButtonShowBuyOrUseBooster", "tap 5 0", "show");
		Assert.Equal(0, Count(show, "c"));
		Assert.EndsWith("fall objects left 2", Line(show, "moves:"));
	}

	// Level 13: swap 3 1 2 1 lines up three 2s at (2,0)-(2,2): the roped balloon at (2,2) only loses its rope, and the box
	// at (1,1), beside the line, pops.
	[Fact]
	public void ARopeTakesOneHitAndABoxPopsBesideALine()
	{
		Play(13);
		string[][] before = Board(Run("click WinLevelGoal# HideLevelGoal", "show"));
		Assert.Equal(new[] { "x", "2r" }, new[] { before[1][1], before[2][2] });

		string show = Run("swap 3 1 2 1", "show");
		Assert.StartsWith("moves: 19  score: 160", Line(show, "moves:"));
		Assert.Equal("2", Board(show)[2][2]);
		Assert.Equal(1, Count(show, "x"));
	}

	[Fact]
	public void PaperSpreadsAfterAMove()
	{
		Play(15);
		Assert.Equal(2, Count(Run("click WinLevelGoal# HideLevelGoal", "show"), "p"));
		Assert.Equal(3, Count(Run("swap 0 2 1 2", "wait 1", "show"), "p"));
	}

	// Level 27: two rows of paper over twelve balloons, no colour with four; once a swap leaves no move, the game is over
	// with moves left, and from level 7 on that opens the last chance.
	[Fact]
	public void ABoardOfPaperWithNoColoursLeftEndsTheGameInTheLastChance()
	{
		Play(27);
		Assert.Contains("windows: \n", Run("click WinLevelGoal# HideLevelGoal", "show"));

		Assert.Matches("windows: WinLevelLastChance[AB]#\n", Run("swap 2 2 2 3", "show"));
	}

	// Level 18: swap 2 0 2 1 lines up the row bomb at (0,1): its beam clears row 0 up to the propeller at (0,4), which
	// pops, and stops there: (0,5) keeps its balloon.
	[Fact]
	public void APropellerStopsABombsBeam()
	{
		Play(18);
		string show = Run("click WinLevelGoal# HideLevelGoal", "swap 2 0 2 1", "show");

		Assert.StartsWith("moves: 19  score: 170", Line(show, "moves:"));
		Assert.Equal("2", Board(show)[0][5]);
		Assert.Equal(1, Count(show, "o"));
	}

	static GameObject Hand() { return GameObject.Find("_tutorialIndicator(Clone)"); }

	static Vector3 Cell(int row, int col)
	{
		BoardScript board = Host.Live<BoardScript>().Single();
		return new Vector3(board.getWorldColPosX(col), board.getWorldRowPosY(row), 0);
	}

	static void Near(Vector3 expected, GameObject hand)
	{
		Vector3 at = hand.transform.position;
		Assert.InRange(new Vector2(at.x - expected.x, at.y - expected.y).magnitude, 0, BoardScript.BLOCK_SIZE_X);
	}

	// Level 1: the goal window opens first and no swap plays under it; closed, the hand shows the swap (0,3) to (0,2), and
	// only that swap is taken; then it shows (4,4) to (4,5) for a line down column 5, and after that any swap plays.
	[Fact]
	public void TheLevelTutorialShowsEachMoveTakesOnlyItThenLeavesThePlayerFree()
	{
		Play(1);
		string goal = Run("swap 0 3 0 2", "show");
		Assert.Contains("windows: WinLevelGoal#\n", goal);
		Assert.Contains("LblLevelGoal: Reach", goal);
		Assert.StartsWith("moves: 15  score: 0", Line(goal, "moves:"));
		Assert.Contains("LblLockedBonusBubble#: Swap the two balloons to make a line of three!\n", Run("click WinLevelGoal# HideLevelGoal", "show"));
		Near(Cell(0, 3), Hand());

		string second = Run("swap 0 3 0 2", "wait 1", "show");
		Assert.Contains("LblLockedBonusBubble#: Great! Now make a line down a column.\n", second);
		Near(Cell(4, 4), Hand());
		Assert.StartsWith("moves: 14", Line(Run("swap 1 0 1 1", "show"), "moves:"));

		Assert.StartsWith("moves: 13", Line(Run("swap 4 4 4 5", "wait 2", "show"), "moves:"));
		Assert.StartsWith("moves: 12", Line(Run("swap 1 0 1 1", "show"), "moves:"));
	}

	// Level 4 teaches the pin: the map's level window points at the pin's button for a player who has none; in the level
	// the hand points at the button, then at the balloon to tap, and the tutorial ends with the pin used.
	[Fact]
	public void TheBoosterTutorialPointsAtTheBoosterThenAtTheBalloonToUseItOn()
	{
		Start();
		GameData data = GameData.getSingleton();
		for (int level = 1; level <= 3; level++) data.SetLevelScore(level, data.player_uid, LevelData.GetScoreForStars(level, 3));
		string map = Run("click BtnPlay# ButtonPlay", "wait 2", "click WayPoint4/PointActive#", "wait 2", "show");
		Assert.Contains("LblGirlTutorialBubble: " + Texts.getText(704) + "\n", map);
		Near(GameObject.Find("WinLevel#/BtnBooster1#").transform.position, GameObject.Find("HandPrefab(Clone)"));

		PlayHolding(4, 1, 1, true);
		string tip = Run("click WinLevelGoal# HideLevelGoal", "show");
		Assert.Contains("LblLockedBonusBubble#: Tap the booster to use it.\n", tip);
		Near(GameObject.Find("BtnBooster1#").transform.position, Hand());

		string armed = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "show");
		Assert.Contains("LblLockedBonusBubble#: Now tap a balloon to pop it.\n", armed);
		Near(Cell(3, 2), Hand());

		Run("tap 3 2");
		Assert.False(Host.Live<BoardScript>().Single().isTutorialShow());
		Assert.Equal(0, GameData.getSingleton().GetInventoryItemCount(1));
	}
}
