// Stands in for 2D Toolkit's sprites (tk2dBaseSprite and its kinds tk2dSprite, tk2dSlicedSprite, tk2dTiledSprite).
// Nothing is drawn: a sprite keeps its collection, sprite id, colour, scale and dimensions for the game to read back.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	private tk2dSpriteCollectionData collection;
	private Color spriteColor = new Color(1f, 1f, 1f, 1f);
	private Vector3 spriteScale = new Vector3(1f, 1f, 1f);

	public Color color { get { return spriteColor; } set { spriteColor = value; } }
	public Vector3 scale { get { return spriteScale; } set { spriteScale = value; } }

	// The sprite shown: an id in Collection (see tk2dSpriteCollectionData.GetSpriteIdByName).
	public int spriteId { get; private set; }

	// A sprite laid out in the scene has a collection; a blank one shares the blank collection, which takes any name.
	public tk2dSpriteCollectionData Collection
	{
		get
		{
			if (collection == null)
				collection = tk2dSpriteCollectionData.Blank;
			return collection;
		}
	}

	public void SetSprite(string spriteName)
	{
		SetSprite(Collection, spriteName);
	}

	// As tk2d: a name the collection does not hold is an error and leaves the sprite as it was.
	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = newCollection.GetSpriteIdByName(spriteName, -1);
		if (id < 0) {
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return;
		}
		collection = newCollection;
		spriteId = id;
	}

	// The art has no size here, so the drawn quad is the sprite's dimensions (sliced and tiled sprites) or one unit,
	// times its own scale and its transform's local scale; the bounds are centred on the sprite's origin (local space).
	public Bounds GetBounds()
	{
		Vector2 size = Dimensions;
		Vector3 s = transform.localScale;
		return new Bounds(new Vector3(0f, 0f, 0f),
			new Vector3(size.x * spriteScale.x * s.x, size.y * spriteScale.y * s.y, 0f));
	}

	protected virtual Vector2 Dimensions { get { return new Vector2(1f, 1f); } }
}

public class tk2dSprite : tk2dBaseSprite
{
	public static tk2dSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName)
	{
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		sprite.SetSprite(spriteCollection, spriteName);
		return sprite;
	}
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	private Vector2 size = new Vector2(50f, 50f);
	public Vector2 dimensions { get { return size; } set { size = value; } }
	protected override Vector2 Dimensions { get { return size; } }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	private Vector2 size = new Vector2(50f, 50f);
	public Vector2 dimensions { get { return size; } set { size = value; } }
	protected override Vector2 Dimensions { get { return size; } }
}
