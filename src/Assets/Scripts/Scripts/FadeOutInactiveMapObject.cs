using UnityEngine;

// Added when a map object gets activated: fades out its locked look (its own sprite), which an active object hides
public class FadeOutInactiveMapObject : FadeOutDestroy {

	protected override void FadedOut()
	{
		GetComponent<MeshRenderer>().enabled = false;
		tk2dSprite Sprite = GetComponent<tk2dSprite>();
		Color SpriteColor = Sprite.color;
		SpriteColor.a = 1.0f;
		Sprite.color = SpriteColor;
		Destroy(this);
	}
}
