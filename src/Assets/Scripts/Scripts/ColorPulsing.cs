using UnityEngine;

// Glow of a map object: its alpha pulses; OverrideColor turns it red (the object is recharging)
public class ColorPulsing : MonoBehaviour {

	public bool OverrideColor;

	private const float Speed = 3.0f;

	private Color BaseColor;

	void Start()
	{
		BaseColor = GetComponent<tk2dSprite>().color;
	}

	void Update()
	{
		Color PulseColor = OverrideColor ? new Color(1.0f, 0.0f, 0.0f) : BaseColor;
		PulseColor.a = 0.6f + 0.4f * Mathf.Sin(Time.time * Speed);
		GetComponent<tk2dSprite>().color = PulseColor;
	}
}
