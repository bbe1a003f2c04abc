using UnityEngine;

// The girl standing beside the level window (a pop-out character: the map hides her as one)
public class GirlStanding : PopOutCharacter {

	public void Show(Transform ParentTransform)
	{
		Show(ParentTransform, 61.0f, -5.0f);
	}
}
