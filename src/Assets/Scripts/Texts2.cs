// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public enum Texts2
{
	again = 0,
	booster_name_extramoves = 1,
	help_booster7 = 2,
	help_moves9 = 3,
	last_chance_ad = 4,
	last_chance_generic = 5,
	last_chance_generic_fall = 6,
	last_chance_objective_blocks = 7,
	last_chance_objective_blocks_title = 8,
	last_chance_objective_escape = 9,
	last_chance_objective_escape_title = 10,
	last_chance_objective_fall = 11,
	last_chance_objective_score = 12,
	last_chance_score = 13,
	last_chance_title_1 = 14,
	last_chance_title_3 = 15,
	loc_moves = 16,
	new_record = 17,
	next = 18,
	quit_accept = 19,
	quit_cancel = 20,
	quit_title = 21,
	score = 22,
}
