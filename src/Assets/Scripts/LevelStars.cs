// Star counts of a level score (LevelData.GetLevelStars)
public enum LevelStars {
	OneStar = 1
}
