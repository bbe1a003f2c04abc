/*
 * Runs the lives-recharge tutorial. Show attaches this object under the parent, spawns a dimming
 * quad, brings BtnMoreLivesNow and the balloon character forward relative to the parent's z, and
 * finds the character's speech bubble and label by name. An iTween fade on the quad then calls
 * OnDisableQuadColorChanged, which adds the pointing hand at a fixed local spot.
 * UpdateControlsWithOrientation uses the bubble references found in Show. Show calls it once at
 * the end, and the per-frame orientation check calls it on each change, to place and flip the
 * bubble. DisableQuad marks the tutorial as showing for IsActive and Hide.
 */
using UnityEngine;
using System.Collections;
//------------------------------------------------------------------------------
public class FirstTimeLivesRecharge : MonoBehaviour 
{
	public GameObject BtnMoreLivesNow;
	
	public GameObject DisableQuadPrefab;
	public GameObject ManWithBalloons;
	public GameObject HandPrefab;

	/// <summary>
	/// Found in Show and null until then. UpdateControlsWithOrientation does nothing while it is
	/// null.
	/// </summary>
	private GameObject SprManSpeechBalloon = null;
	private GameObject LblManSpeechBalloon = null;
	private GameObject DisableQuad = null;
	private GameObject Hand = null;

	/// <summary>
	/// Last orientation applied to the bubble, starting as Portrait.
	/// </summary>
	private DeviceOrientation ActualDeviceOrientation = DeviceOrientation.Portrait;

	void Start()
	{
		// inicializace iTween pluginu
		iTween.Init( this.gameObject );
	}

	public void Show( Transform ParentTransform )
    {
		this.transform.parent = ParentTransform;
		// This object sits 2 units in front of the parent in local z.
		this.transform.localPosition = new Vector3( 0.0f, 0.0f, -2.0f );
		
		DisableQuad = Instantiate( DisableQuadPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		DisableQuad.transform.parent = this.gameObject.transform;
		DisableQuad.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		DestroyImmediate( (DisableQuad.GetComponent( "FadeIn" ) as MonoBehaviour ) );
		// The button and the character get a world z relative to the parent. With the parent at z
		// 10, the button goes to 7 and the character to 5. Hide instead sets their local z to -5
		// and -60.
		BtnMoreLivesNow.transform.position = new Vector3( BtnMoreLivesNow.transform.position.x, BtnMoreLivesNow.transform.position.y, ParentTransform.position.z - 3.0f );
		ManWithBalloons.transform.position = new Vector3( ManWithBalloons.transform.position.x, ManWithBalloons.transform.position.y, ParentTransform.position.z - 5.0f );

		// The lookup uses exact child names, trailing '#' included, and the label must be a direct
		// child of the bubble. Show ends by applying the stored orientation, because before this
		// lookup the orientation code had nothing to move.
		SprManSpeechBalloon = Util.FindChildRecursively( ManWithBalloons.transform, "SprManSpeechBalloon#" ).gameObject;
		LblManSpeechBalloon = SprManSpeechBalloon.transform.FindChild( "LblManSpeechBalloon#" ).gameObject;
		
		
		// The quad shows at 0.1 alpha from the start, then fades to 0.6 over 0.3 s after a 1 s
		// delay.
		DisableQuad.GetComponent<tk2dSprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.1f );
		Hashtable Params = new Hashtable();
		Params.Add( "from", new Color( 1.0f, 1.0f, 1.0f, 0.1f ) );
		Params.Add( "to", new Color( 1.0f, 1.0f, 1.0f, 0.6f ) );
		Params.Add( "time", 0.3f );
		Params.Add( "delay", 1.0f );
		Params.Add( "easetype", iTween.EaseType.linear );
		Params.Add( "looptype", iTween.LoopType.none );
		Params.Add( "onupdate", "OnDisableQuadColor" );
		Params.Add( "oncomplete", "OnDisableQuadColorChanged" );
		iTween.ValueTo( this.gameObject, Params );
		
		// update popovaci bubliny podle orientace
		UpdateControlsWithOrientation( ActualDeviceOrientation );
	}

	void OnDisableQuadColor( Color updatedColor ) 
	{
        // pozn.: pokud by behem tutorialu byl vypnut a zapnut generator, pak je tutorial znovu inicializovan, ale disableQuad ne
        // proto tento nesmyslny test ...
		if( DisableQuad == null )
			return;

		DisableQuad.GetComponent<tk2dSprite>().color = updatedColor;
	}

	void OnDisableQuadColorChanged() 
	{
		// show touch hand near the button
		Hand = Instantiate( HandPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		Hand.transform.parent = this.gameObject.transform;
		// This is a local position under this object, so the hand follows this object rather than
		// the button.
		Hand.transform.localPosition = new Vector3( 120.0f, -140.0f, -4.0f );
		// Zero x and y scale hides the hand until its animation or OnHandScale sets a size.
		Hand.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
		Hand.animation.Play("ruckaSpendlik");
	}
	
	void OnHandScale( Vector3 updatedScale )
	{
		Hand.transform.localScale = updatedScale;
	}
	
	void OnHandScaled()
	{
		Hand.animation.Play("ruckaSpendlik");
	}

	public void Hide()
	{
		if( DisableQuad == null )
			return;

		// Stopping first means a Hide during the fade's delay also prevents the hand from being
		// spawned.
		iTween.Stop( gameObject );
		Destroy( DisableQuad );
		Destroy( Hand );
		BtnMoreLivesNow.transform.localPosition = new Vector3( BtnMoreLivesNow.transform.localPosition.x, BtnMoreLivesNow.transform.localPosition.y, -5.0f );
		ManWithBalloons.transform.localPosition = new Vector3( ManWithBalloons.transform.localPosition.x, ManWithBalloons.transform.localPosition.y, -60.0f );
		
		// Cleared last, so IsActive stays true until the cleanup is done.
		DisableQuad = null;
	}
	
	public bool IsActive() { return ( DisableQuad != null ); }
	
	//--------------------------------------------------------------------------
	// metoda pro vicenasobny update (cca 30 fps)
	//--------------------------------------------------------------------------
	void Update()
    {
		UpdateSceneOrientation();
	}
	//--------------------------------------------------------------------------
    // metoda na aktualizaci orientace sceny
    //--------------------------------------------------------------------------
    void UpdateSceneOrientation()
    {
    	DeviceOrientation NewDeviceOrientation = DeviceOrientation.Portrait;
    	// A screen wider than tall counts as landscape, and any other shape as portrait.
    	if( Screen.width > Screen.height )
    		NewDeviceOrientation = DeviceOrientation.LandscapeRight;
    	
    	// Placement runs only when the orientation changes. The call from Show is what covers the
    	// first frame.
    	if( NewDeviceOrientation == ActualDeviceOrientation )
    		return;
        
    	UpdateControlsWithOrientation( NewDeviceOrientation );
        ActualDeviceOrientation = NewDeviceOrientation;
    }
    //--------------------------------------------------------------------------
    // metoda pro updatovani pozic komponent s tutorialem, volana
    // z Show() nebo Update()
    //--------------------------------------------------------------------------
    void UpdateControlsWithOrientation( DeviceOrientation Orientation )
    {
    	// In portrait the bubble sits at y 127 with a y scale of 0.8 and the label at y 85. In
    	// landscape the bubble moves to y 144, its y scale flips to -0.8, and the label mirrors to
    	// y -85. The x scale stays -0.9 in both.
    	if( Orientation == DeviceOrientation.Portrait || Orientation == DeviceOrientation.PortraitUpsideDown )
		{
			// The label is set together with the bubble in Show, so checking the bubble covers
			// both.
			if( SprManSpeechBalloon != null)
			{
				SprManSpeechBalloon.transform.localPosition = new Vector3( -77.0f, 127.0f, -0.5f );
				SprManSpeechBalloon.GetComponent<tk2dSprite>().scale = new Vector3( -0.9f, 0.8f, 1.0f );
				LblManSpeechBalloon.transform.localPosition = new Vector3( -157.0f, 85.0f, -0.1f );
			}
		}
		else
		{
			if( SprManSpeechBalloon != null)
			{
		    	SprManSpeechBalloon.transform.localPosition = new Vector3( -77.0f, 144.0f, -0.5f );
				SprManSpeechBalloon.GetComponent<tk2dSprite>().scale = new Vector3( -0.9f, -0.8f, 1.0f );
				LblManSpeechBalloon.transform.localPosition = new Vector3( -157.0f, -85.0f, -0.1f );
			}
    	}
    }
}
