using System.Linq;
using Xunit;

// The board's special balloons and the in-game boosters: bombs made by lines of four, L shapes and lines of five, each
// going off by its rule, bombs swapped together, and each booster armed from its button and used on a cell.
public class BombTests : GameTest
{
	// Level 20 (colours 0-4, its balloons set) holds a line of four down column 6, an L at (1,2) and a line of five on the
	// bottom row, each one swap away; a row and a column bomb side by side at (4,5), an area bomb at (5,3) and a spectrum
	// bomb at (5,5).
	[Fact]
	public void ALineOfFourMakesALineBombAnLAnAreaBombAndALineOfFiveASpectrumBomb()
	{
		Play(20);
		string four = Run("click WinLevelGoal# HideLevelGoal", "swap 2 5 2 6", "show");
		// Level 20 starts with 20 moves, so each swap in this test costs one.
		Assert.StartsWith("moves: 19  score: 60", Line(four, "moves:"));
		Assert.Equal("3h", Board(four)[3][6]);

		string l = Run("wait 1", "swap 1 3 1 2", "show");
		Assert.Equal("4b", Board(l)[3][2]);

		string five = Run("wait 1", "swap 5 2 6 2", "show");
		Assert.Equal("s", Board(five)[6][2]);
		// Three swaps since the start's 20 moves.
		Assert.StartsWith("moves: 17", Line(five, "moves:"));
	}

	// The 3 moved into (3,3), the board's centre, lines up with (4,3) and the area bomb (5,3): the bomb pops the nine cells
	// around it, so columns 2 to 4 fall three rows (four in column 3, where the line also popped).
	[Fact]
	public void AMatchedAreaBombPopsTheNineCellsAroundIt()
	{
		Play(20);
		string[][] board = Board(Run("click WinLevelGoal# HideLevelGoal", "swap 3 3 3 4", "show"));

		// Columns 5 and 6 lie outside the blast, so the bombs there stay where the level put them.
		Assert.Equal(new[] { "3", "4", "1", "3", "1", "3h", "4v" }, board[4]);
		Assert.Equal(new[] { "0", "1", "4", "4", "3", "s", "1" }, board[5]);
		Assert.Equal(new[] { "0", "0", "4", "2", "4", "2", "3" }, board[6]);
	}

	// The seven balloons of the colour the spectrum bomb is swapped with pop, and nothing else.
	[Fact]
	public void ASpectrumBombSwappedWithABalloonPopsEveryBalloonOfItsColour()
	{
		Play(20);
		string show = Run("click WinLevelGoal# HideLevelGoal", "swap 5 5 5 6", "show");

		// 140 is 20 for each of the seven balloons.
		Assert.StartsWith("moves: 19  score: 140", Line(show, "moves:"));
		// The row and column bombs from (4,5) and (4,6) fell one row into (5,5) and (5,6), which
		// the pop emptied.
		Assert.Equal(new[] { "0", "4", "0", "3b", "4", "3h", "4v" }, Board(show)[5]);
	}

	// A row bomb and a column bomb swapped together clear their row and the column: 13 balloons, and row 4 takes the
	// balloons above it.
	[Fact]
	public void ARowAndAColumnBombSwappedTogetherClearTheRowAndTheColumn()
	{
		Play(20);
		string show = Run("click WinLevelGoal# HideLevelGoal", "swap 4 5 4 6", "show");

		// 13 is the row's 7 cells plus the column's 7, with the crossing cell counted once; 260 is
		// 20 for each.
		Assert.StartsWith("moves: 19  score: 260", Line(show, "moves:"));
		Assert.Equal(new[] { "1", "2", "4", "4", "3", "1" }, Board(show)[4].Take(6));
	}

	// Opens a booster's tutorial level, its tutorial seen, holding three of the booster, and closes the goal window.
	void PlayWithBooster(int level, int booster)
	{
		PlayHolding(level, booster, 3);
		Run("click WinLevelGoal# HideLevelGoal");
	}

	static int Held(int booster)
	{
		return GameData.getSingleton().GetInventoryItemCount(booster);
	}

	// Level 4's pin: armed from its button, the tapped balloon pops (column 4 falls a row) at no move, and one pin is
	// used, in the saves too.
	[Fact]
	public void APinArmedFromItsButtonPopsTheTappedBalloonAndIsUsedUp()
	{
		PlayWithBooster(4, 1);
		string[][] before = Board(Run("show"));

		string armed = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "show");
		Assert.Contains("LblBonusInfo#: Tap a balloon to pop it.\n", armed);
		string show = Run("tap 1 4", "show");
		string[][] after = Board(show);

		// Level 4 starts with 15 moves and the pin spends none; 20 is the one balloon.
		Assert.StartsWith("moves: 15  score: 20", Line(show, "moves:"));
		Assert.Equal(before[0][4], after[1][4]);
		Assert.Equal(2, Held(1));
		Start();
		Assert.Equal(2, Held(1));
	}

	// Tapping the armed booster's button again puts it back: a tap on the board then pops nothing.
	[Fact]
	public void ABoosterCancelledFromItsButtonIsKeptAndTheBoardPlaysOn()
	{
		PlayWithBooster(4, 1);
		string before = Run("show");

		string show = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "click BtnBooster1# ButtonShowBuyOrUseBooster", "tap 3 2", "show");
		Assert.Equal(Board(before), Board(show));
		Assert.StartsWith("moves: 15  score: 0", Line(show, "moves:"));
		Assert.Equal(3, Held(1));

		// Once the booster is put back, an ordinary swap costs a move again: 15 to 14.
		Assert.StartsWith("moves: 14", Line(Run("swap 0 2 1 2", "show"), "moves:"));
	}

	[Fact]
	public void TheSpectrumBoosterMakesTheTappedBalloonASpectrumBomb()
	{
		PlayWithBooster(6, 2);
		string show = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "tap 3 2", "show");

		Assert.Equal("s", Board(show)[3][2]);
		Assert.Equal(2, Held(2));
	}

	// The slingshot clears the tapped balloon's row: six balloons, and the rows above fall one.
	[Fact]
	public void TheSlingshotClearsTheTappedBalloonsRow()
	{
		PlayWithBooster(10, 3);
		string[][] before = Board(Run("show"));
		string show = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "tap 3 2", "show");

		// 120 is 20 for each of the six; row 2 fell into the cleared row 3.
		Assert.StartsWith("moves: 15  score: 120", Line(show, "moves:"));
		Assert.Equal(before[2], Board(show)[3]);
		Assert.Equal(2, Held(3));
	}

	// The swap booster swaps two balloons that make no line, and they stay swapped at no move.
	[Fact]
	public void TheSwapBoosterSwapsTwoBalloonsWithoutALine()
	{
		PlayWithBooster(8, 5);
		string[][] before = Board(Run("show"));
		string show = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "swap 3 2 3 3", "show");
		string[][] after = Board(show);

		Assert.StartsWith("moves: 15  score: 0", Line(show, "moves:"));
		// The two cells keep their new places even though no line forms.
		Assert.Equal(before[3][2], after[3][3]);
		Assert.Equal(before[3][3], after[3][2]);
		Assert.Equal(2, Held(5));
	}

	// The dynamite, tapped on a box, blows up every box.
	[Fact]
	public void TheDynamiteTappedOnABoxBlowsUpEveryBox()
	{
		PlayWithBooster(14, 7);
		// Level 14 starts with four boxes, and one tap must clear them all.
		Assert.Equal(4, Board(Run("show")).SelectMany(r => r).Count(c => c == "x"));

		string show = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "tap 1 2", "show");
		Assert.DoesNotContain("x", Board(show).SelectMany(r => r));
		Assert.Equal(2, Held(7));
	}

	// The scissors cut away the tapped box only.
	[Fact]
	public void TheScissorsCutAwayTheTappedObstacle()
	{
		PlayWithBooster(16, 10);
		string show = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "tap 2 4", "show");

		// One of the level's four boxes is cut; the other three stay.
		Assert.Equal(3, Board(show).SelectMany(r => r).Count(c => c == "x"));
		Assert.NotEqual("x", Board(show)[2][4]);
		Assert.Equal(2, Held(10));
	}

	[Fact]
	public void TheShuffleBoosterShufflesTheBoardAtNoMove()
	{
		PlayWithBooster(12, 9);
		string[][] before = Board(Run("show"));
		// The tap at (3,2) sets off the armed shuffle, and the move count stays at 15.
		string show = Run("click BtnBooster1# ButtonShowBuyOrUseBooster", "tap 3 2", "show");

		Assert.NotEqual(before, Board(show));
		Assert.StartsWith("moves: 15", Line(show, "moves:"));
		Assert.Equal(2, Held(9));
	}
}
