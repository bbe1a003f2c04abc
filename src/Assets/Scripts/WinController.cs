/*
 * Base for popup controllers: shared animation state, the owning window controller and an
 * overridable back-key hook.
 */
using UnityEngine;

public abstract class WinControllerBase : MonoBehaviour
{
	public GameObject AnimatedButtons;
	public bool ShowAnimated = false;
	public float ShowAnimatedTime = 0.0f;
	
	protected tk2dUIMyBaseController WindowsController;
	
	public virtual void Update() { }
	
	public virtual bool HandleBackKey() { return false; }
}
