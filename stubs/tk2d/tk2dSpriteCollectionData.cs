// Stands in for 2D Toolkit's sprite collections (tk2dSpriteCollectionData, tk2dSpriteCollectionSize).
// A collection maps sprite names to ids, stable for the collection's life. One made from a texture holds exactly the
// names it was made with; a blank one (the art is not here) takes any name and gives it the next id when first asked.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	private readonly List<string> spriteNames = new List<string>();
	private bool fixedNames;

	private static tk2dSpriteCollectionData blank;

	// The collection of sprites whose collection is not in the scene; kept across scenes like an asset.
	internal static tk2dSpriteCollectionData Blank
	{
		get
		{
			if (blank == null) {
				GameObject go = new GameObject("tk2dBlankSpriteCollection");
				DontDestroyOnLoad(go);
				blank = go.AddComponent<tk2dSpriteCollectionData>();
			}
			return blank;
		}
	}

	// As tk2d, the collection lives on a new object "SpriteCollection"; nothing is drawn, so the texture,
	// the regions and the anchors are not kept.
	public static tk2dSpriteCollectionData CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, string[] names, Rect[] regions, Vector2[] anchors)
	{
		GameObject go = new GameObject("SpriteCollection");
		tk2dSpriteCollectionData data = go.AddComponent<tk2dSpriteCollectionData>();
		data.spriteNames.AddRange(names);
		data.fixedNames = true;
		return data;
	}

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		int id = spriteNames.IndexOf(name);
		if (id >= 0)
			return id;
		if (fixedNames)
			return defaultValue;
		spriteNames.Add(name);
		return spriteNames.Count - 1;
	}

	// Textures are never loaded here, so there is nothing to unload or reload.
	public void UnloadTextures() { }
	public void ReloadTextures() { }
}

public class tk2dSpriteCollectionSize
{
	public static tk2dSpriteCollectionSize ForTk2dCamera()
	{
		return new tk2dSpriteCollectionSize();
	}
}
