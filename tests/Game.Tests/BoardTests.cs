/*
 * Each test opens a level with Play, drives the scene with Run's text commands and checks the
 * "show" output: the board read through Board, and the line that starts "moves:". Level 3, its
 * goal window closed, starts at 18 moves, so one counted swap leaves 17.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The game scene: the board built from the level, swaps, pops, falls and cascades.
public class BoardTests : GameTest
{
	[Fact]
	public void TheBoardHoldsABalloonOfTheLevelsColoursInEveryCellAndNoneInTheHoles()
	{
		Play(17);
		string show = Run("wait 3", "show");

		Level level = LevelData.LoadLevelData(17);
		string[][] board = Board(show);
		Assert.Contains("scene: SceneGame", show);
		Assert.StartsWith("moves: 20  score: 0  goal: score 600", Line(show, "moves:"));
		Assert.Equal(level.maxRow, board.Length);
		// The level must have a hole, or the "." branch below would never be checked.
		Assert.Contains(0, level.world);
		for (int r = 0, i = 0; r < level.maxRow; r++)
			for (int c = 0; c < level.maxCol; c++, i++)
			{
				Assert.Equal(level.maxCol, board[r].Length);
				if (level.world[i] == 0) Assert.Equal(".", board[r][c]);
				else Assert.InRange(int.Parse(board[r][c]), 0, level.color - 1);
			}
		Assert.False(HasLineOfThree(board));
	}

	[Fact]
	public void ALineOfThreePopsScoresCountsAMoveAndTheColumnsFallAndRefill()
	{
		Play(3);
		string[][] before = Board(Run("click WinLevelGoal# HideLevelGoal", "show"));
		// Row 0 holds 0 0 1 with a 0 under the 1, so the swap at column 2 completes a line of
		// three in row 0.
		Assert.Equal(new[] { "0", "0", "1" }, before[0].Take(3));
		Assert.Equal("0", before[1][2]);

		string show = Run("swap 0 2 1 2", "show");
		string[][] after = Board(show);
		Assert.StartsWith("moves: 17  score: 60", Line(show, "moves:"));
		Assert.Equal("1", after[1][2]);
		// Row 0 is the top: the popped cells refill from above, the swapped 1 stays at (1,2) and
		// rows 2 onward are unchanged.
		Assert.Equal(before.Skip(2), after.Skip(2));
		Assert.All(after[0], cell => Assert.InRange(Colour(cell), 0, 3));
		Assert.NotEqual(new[] { "0", "0", "0" }, after[0].Take(3));
	}

	[Fact]
	public void APopThatLinesUpFallingBalloonsPopsThemTooInTheSameMove()
	{
		Play(3);
		Run("click WinLevelGoal# HideLevelGoal");

		string show = Run("swap 4 2 5 2", "wait 2", "show");
		Assert.StartsWith("moves: 17  score: 180", Line(show, "moves:"));
		string[][] board = Board(show);
		Assert.All(board.SelectMany(row => row), cell => Assert.InRange(Colour(cell), 0, 3));
		Assert.False(HasLineOfThree(board));
	}

	[Fact]
	public void ASwapThatMakesNoLineGoesBackAndCostsNoMove()
	{
		Play(3);
		string[][] before = Board(Run("click WinLevelGoal# HideLevelGoal", "show"));

		string show = Run("swap 5 4 5 5", "show");
		// A swap that makes no line leaves both the board and the 18 moves as they were.
		Assert.Equal(before, Board(show));
		Assert.StartsWith("moves: 18  score: 0", Line(show, "moves:"));
	}
}
