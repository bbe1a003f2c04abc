using UnityEngine;

/// <summary>
/// A block of the blocks mode under a balloon: its layers (more than 2: it takes one hit more).
/// </summary>
public class BlockAttribs : MonoBehaviour
{
	/// <summary>
	/// This is the only field; the component holds no behaviour.
	/// </summary>
	public int blockType;
}
