// Stands in for 2D Toolkit's UI button (tk2dUIItem). A tap is SimulateClick(): the toggle on the item's object flips,
// then, as tk2d does, the item sends SendMessageOnClickMethodName and then SendMessageOnReleaseMethodName, with the item
// as argument, to sendMessageTarget when both the target and the name are set (a receiver is not required).
// sendMessageTarget is a property so that it stays null until the code sets it (the scene's own wiring is not here).
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	private GameObject target;

	public GameObject sendMessageTarget { get { return target; } set { target = value; } }
	public string SendMessageOnClickMethodName = "";
	public string SendMessageOnReleaseMethodName = "";

	// A tap reaches only an enabled item on an active object; it does nothing otherwise.
	public void SimulateClick()
	{
		if (!enabled || !IsActiveInHierarchy())
			return;
		// the toggles on this object (tk2dUIToggleButton, tk2dUIToggleControl) flip before the click is sent
		gameObject.SendMessage(ToggleMessage, this);
		Send(SendMessageOnClickMethodName);
		Send(SendMessageOnReleaseMethodName);
	}

	// Marks an item nested in another item, to which tk2d passes its presses (for scrolling); a simulated tap is not
	// passed up, as in tk2d, so there is nothing to keep.
	public void InternalSetIsChildOfAnotherUIItem(bool state) { }

	private const string ToggleMessage = "tk2dUIItemClicked";

	private void Send(string methodName)
	{
		if (target != null && !string.IsNullOrEmpty(methodName))
			target.SendMessage(methodName, this);
	}

	private bool IsActiveInHierarchy()
	{
		for (Transform t = transform; t != null; t = t.parent) {
			if (!t.gameObject.activeSelf)
				return false;
		}
		return true;
	}
}
