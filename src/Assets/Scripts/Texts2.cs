////////////////////////////////////////////////////////////////////////////////
// Texts2: text ids by name, for Texts.getText((int)Texts2.x).
// The quit-level window shares its buttons' labels (LblYesQuit#, LblKeepPlaying#)
// and their texts with the quit-game window.
////////////////////////////////////////////////////////////////////////////////
public enum Texts2
{
	quit_accept = 29,
	quit_cancel = 30,
	quit_title = 900,
	score = 901,
	again = 902,
	next = 903,
	new_record = 904,
	loc_moves = 905,
	booster_name_extramoves = 906,
	help_moves9 = 907,
	help_booster7 = 908,
	last_chance_ad = 909,
	last_chance_title_1 = 910,
	last_chance_title_3 = 911,
	last_chance_objective_blocks_title = 912,
	last_chance_objective_escape_title = 913,
	last_chance_objective_blocks = 914,
	last_chance_objective_escape = 915,
	last_chance_objective_fall = 916,
	last_chance_objective_score = 917,
	last_chance_generic = 918,
	last_chance_generic_fall = 919,
	last_chance_score = 920,
}
