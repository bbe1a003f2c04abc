using UnityEngine;

// A character (man with balloons, dog with envelope, girl) that pops out beside a window and hides again
public class PopOutCharacter : MonoBehaviour {

	private Transform HomeParent;
	private bool Shown = false;

	public void Show(Transform ParentTransform, float PosX, float PosY)
	{
		// The home parent is taken only on the first Show, so showing again while shown keeps the
		// original parent.
		if (!Shown)
			HomeParent = transform.parent;
		Shown = true;

		transform.parent = ParentTransform;
		transform.localPosition = new Vector3(PosX, PosY, -1.0f);
		Util.StartScaleTween(gameObject, new Vector3(0.0f, 0.0f, 1.0f), new Vector3(1.0f, 1.0f, 1.0f), 0.4f, 0.2f, iTween.EaseType.easeOutBack);
	}

	// hidden at once and back where it was, so that it stays active when the window closes
	public void Hide()
	{
		// The tween is stopped first so a running scale tween cannot undo the zero scale.
		iTween.Stop(gameObject);
		transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
		if (Shown)
			transform.parent = HomeParent;
		Shown = false;
	}
}
