// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public static class KeyParameters
{
	public const float _BALLOON_SPEED = 0;
	public const float _K_BALLOON_Z_POSITION = 0;
	public const int _K_BONUS_CROISSANT = 7;
	public const int _K_BONUS_SANDUWITCH = 8;
	public const int _K_BONUS_ESCAPE_ID = 9;
	public const int _K_BONUS_PAPER = 10;
	public const int _K_BONUS_SPECTRUM_ID = 6;
	public const int _K_EXTRA_ID_BLACKWHITE = 1;
	public const int _K_EXTRA_ID_TIMEBALLOON = 2;
	public const string _K_FIND_CONTROLLER = "";
	public const string _K_PATH_BALLOON_GLOW = "";
	public const string _K_PATH_BALLOON_HORIZONTAL_BOMB = "";
	public const string _K_PATH_BALLOON_SPECTRUM_PARTICLES = "";
	public const string _K_PATH_BALLOON_SPRITE = "";
	public const string _K_PATH_BALLOON_SPRITE_TIME = "";
	public const string _K_PATH_BALLOON_VERTICAL_BOMB = "";
}
