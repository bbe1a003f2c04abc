// Stands in for 2D Toolkit's text mesh (tk2dTextMesh): it keeps its text and scale; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";
	public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);

	// Builds the mesh in tk2d; there is no mesh here.
	public void Commit() { }
}
