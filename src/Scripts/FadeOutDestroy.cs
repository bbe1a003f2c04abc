using UnityEngine;

// Fades its sprite out when enabled (the clouds over an episode that opens) and then destroys the object
public class FadeOutDestroy : MonoBehaviour {

	private const float FadeTime = 1.0f;

	private float Elapsed = 0;

	void Update()
	{
		Elapsed += Time.deltaTime;
		tk2dSprite Sprite = GetComponent<tk2dSprite>();
		Color SpriteColor = Sprite.color;
		// Alpha falls linearly, so after 0.25 s it is 0.75. The clamp holds it at 0 after a long
		// frame.
		SpriteColor.a = 1.0f - Mathf.Clamp01(Elapsed / FadeTime);
		Sprite.color = SpriteColor;

		if (Elapsed >= FadeTime)
			FadedOut();
	}

	/// <summary>
	/// Override this to end the fade some other way than destroying the object.
	/// </summary>
	protected virtual void FadedOut()
	{
		Destroy(gameObject);
	}
}
