// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color { get; set; }
	public Vector3 scale { get; set; }
	public tk2dSpriteCollectionData Collection { get; }
	public void SetSprite(string spriteName) { throw new System.NotImplementedException(); }
	public void SetSprite(tk2dSpriteCollectionData newCollection, string spriteName) { throw new System.NotImplementedException(); }
	public Bounds GetBounds() { throw new System.NotImplementedException(); }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
}

public class tk2dSprite : tk2dBaseSprite
{
	public static tk2dSprite AddComponent(GameObject go, tk2dSpriteCollectionData spriteCollection, string spriteName) { throw new System.NotImplementedException(); }
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public static tk2dSpriteCollectionData CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, string[] names, Rect[] regions, Vector2[] anchors) { throw new System.NotImplementedException(); }
	public int GetSpriteIdByName(string name, int defaultValue) { throw new System.NotImplementedException(); }
	public void UnloadTextures() { throw new System.NotImplementedException(); }
	public void ReloadTextures() { throw new System.NotImplementedException(); }
}

public class tk2dSpriteCollectionSize
{
	public static tk2dSpriteCollectionSize ForTk2dCamera() { throw new System.NotImplementedException(); }
}

public class tk2dTextMesh : MonoBehaviour
{
	public Vector3 scale { get; set; }
	public string text { get; set; }
	public void Commit() { throw new System.NotImplementedException(); }
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
}

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName;
	public string SendMessageOnReleaseMethodName;
	public void SimulateClick() { throw new System.NotImplementedException(); }
	public void InternalSetIsChildOfAnotherUIItem(bool state) { throw new System.NotImplementedException(); }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }
	public float Value { get; set; }
	public bool allowSwipeScrolling;
	public void SetScrollPercentWithoutEvent(float newScrollPercent) { throw new System.NotImplementedException(); }
}

public static class tk2dUITime
{
	public static float deltaTime { get; }
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
	public bool IsOn { get; set; }
}

public class tk2dUIToggleControl : tk2dUIBaseItemControl
{
	public bool IsOn { get; set; }
}
