using UnityEngine;

// Sparkle of the shop's gold bars: turns and grows / shrinks; DeltaAngle shifts its phase (0 or 90 degrees)
public class RotateAndScaleSprite : MonoBehaviour {

	public float DeltaAngle;

	private const float DegreesPerSecond = 180.0f;

	void Update()
	{
		float Angle = DeltaAngle + Time.time * DegreesPerSecond;
		float Scale = Mathf.Abs(Mathf.Sin(Angle * Mathf.PI / 180.0f));
		transform.localEulerAngles = new Vector3(0, 0, Angle % 360.0f);
		transform.localScale = new Vector3(Scale, Scale, 1);
	}
}
