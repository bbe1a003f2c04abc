// Stands in for Easy Font's text label (EasyFontTextMesh): it keeps its text, size and shadow colour, which the host
// and the game read back; nothing is drawn, so RefreshMesh has no mesh to rebuild.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	private Color shadowColor = new Color(0f, 0f, 0f, 1f);

	public string Text { get; set; } = "";
	public int Size { get; set; } = 16;
	public Color ShadowColor { get { return shadowColor; } set { shadowColor = value; } }

	public void RefreshMesh(bool updateTexureInfo = false) { }
}
