/*
 * Data-only component holding two integer board coordinates, _y and _x.
 */
using UnityEngine;

public class TileAttribs : MonoBehaviour {

	public int _y;
	public int _x;

}
