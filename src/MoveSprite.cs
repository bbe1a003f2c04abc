using UnityEngine;

// Slides a sprite (a star of the score bar) from FromPos to its place ToPos in Duration seconds when enabled
public class MoveSprite : MonoBehaviour {

	public Vector3 FromPos;
	public Vector3 ToPos;
	public float Duration;

	private float Elapsed;

	public void Enable()
	{
		Elapsed = 0;
		enabled = true;
	}

	public void Disable()
	{
		enabled = false;
		transform.localPosition = FromPos;
	}

	void Update()
	{
		Elapsed += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(FromPos, ToPos, Mathf.Clamp01(Elapsed / Duration));
		if (Elapsed >= Duration)
			enabled = false;
	}
}
