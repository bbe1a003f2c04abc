// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public enum LevelMode
{
	Moves = 0,
	Score = 1,
	Escape = 2,
	Blocks = 3,
	Fall = 5,
}
