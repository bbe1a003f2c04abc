/*
 * When enable is set, the next frame asks the board to destroy the row given by row, once, and
 * then clears the flag.
 */
using UnityEngine;

public class SlingshotAttr : MonoBehaviour {

	public int row;
    public bool enable;

	void Update(){
        if (enable)
        {
            GameObject.Find("_GameController#").GetComponent<BoardScript>().slingshotDestroyRow(row);
            enable = false;
        }
	}

}
