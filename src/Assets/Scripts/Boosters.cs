// Booster ids as BoosterData numbers them (only extra moves is named by the code)
public enum Boosters {
	extramoves = BoosterData.D_EXTRA_MOVE
}
