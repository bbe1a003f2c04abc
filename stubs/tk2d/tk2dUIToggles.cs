// Stands in for 2D Toolkit's toggles (tk2dUIToggleButton, tk2dUIToggleControl): a tap on the
// tk2dUIItem of the toggle's object flips IsOn (the item sends "tk2dUIItemClicked" to its own object). Setting IsOn
// from code only sets it, as in tk2d.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn { get; set; }

	private void tk2dUIItemClicked(tk2dUIItem item)
	{
		IsOn = !IsOn;
	}
}

public class tk2dUIToggleControl : MonoBehaviour
{
	public bool IsOn { get; set; }

	private void tk2dUIItemClicked(tk2dUIItem item)
	{
		IsOn = !IsOn;
	}
}
