// Level goal modes, as LevelData.GetMode returns them.
// Score: reach the score within the moves (MODE_MOVES); Moves: the timed level (MODE_TIME), whose last chance
// gives +10 / +5 (seconds) and stops the ScoreBoardTimer, where a moves level gets +5 / +3 moves.
public enum LevelMode {
	Score = LevelData.MODE_MOVES,
	Moves = LevelData.MODE_TIME,
	Escape = LevelData.MODE_ESCAPE,
	Blocks = LevelData.MODE_BLOCK,
	Fall = LevelData.MODE_FALL
}
