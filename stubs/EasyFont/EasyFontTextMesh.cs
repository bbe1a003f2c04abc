// Stands in for Easy Font's text label (EasyFontTextMesh): it keeps its text and size, which the host and the game read
// back, and its shadow colour; nothing is drawn, so RefreshMesh has no mesh to rebuild.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text { get; set; } = "";
	public int Size { get; set; } = 16;
	public Color ShadowColor { get; set; } = new Color(0f, 0f, 0f, 1f);

	public void RefreshMesh(bool updateTexureInfo = false) { }
}
