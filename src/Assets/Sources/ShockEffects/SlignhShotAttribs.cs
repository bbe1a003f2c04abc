/*
 * Data-only component carrying a type, a row and column, and bonus, extra, level and multiplicator
 * values, with no logic of its own.
 */
using UnityEngine;

public class SlignhShotAttribs : MonoBehaviour {
	
	public int _type;
	public int _row;
	public int _col;
	public int _bonus;
	public int _extra;
	public int _level;
	public int _multiplicator;
	
}
