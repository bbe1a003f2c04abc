/*
 * Runs the first booster-purchase tutorial. Show picks the one of three booster buttons whose
 * BoosterData matches the id, attaches this object under the given parent, spawns a dimming quad
 * and starts an iTween color tween on it. When the fade ends, iTween calls
 * OnDisableQuadColorChanged, which spawns the pointing hand beside the chosen button and shows the
 * girl's bubble. DisableQuad doubles as the showing flag read by IsActive and Hide, and Hide
 * undoes the z changes and logs completion. Every frame, Update moves the bubble when the screen
 * switches between portrait and landscape.
 */
using UnityEngine;
using System.Collections;
//------------------------------------------------------------------------------
public class FirstBuyBoosterClick : MonoBehaviour 
{
	public GameObject BtnBooster1;
	public GameObject BtnBooster2;
	public GameObject BtnBooster3;
	
	public GameObject DisableQuadPrefab;
	public GameObject HandPrefab;

	public GameObject SprGirlStanding;
	public GameObject SprGirlTutorialBubble;
	public GameObject LblGirlTutorialBubble;

	/// <summary>
	/// Kept from Show so that Hide can report it to Analytics.
	/// </summary>
	private int BoosterID = 0;
	/// <summary>
	/// Button chosen by Show. OnDisableQuadColorChanged and Hide both use it, so they rely on Show
	/// having found a match.
	/// </summary>
	private GameObject BtnBooster = null;
	private GameObject DisableQuad = null;
	private GameObject Hand = null;
	/// <summary>
	/// Last orientation applied to the bubble. It starts as Portrait, so on a portrait screen the
	/// bubble keeps its scene position until the screen first turns landscape.
	/// </summary>
	private DeviceOrientation ActualDeviceOrientation = DeviceOrientation.Portrait;

	public void Show( Transform ParentTransform, int BoosterID )
    {
		this.BoosterID = BoosterID;

		BtnBooster = null;
		// A button without BoosterData is skipped by the null checks below.
		BoosterData boosterData1 = BtnBooster1.transform.GetComponent<BoosterData>();
		BoosterData boosterData2 = BtnBooster2.transform.GetComponent<BoosterData>();
		BoosterData boosterData3 = BtnBooster3.transform.GetComponent<BoosterData>();
		
		// The three tests are independent, so the last match wins. For example, buttons with ids
		// 5, 7 and 7 and a BoosterID of 7 select BtnBooster3.
		if( boosterData1 != null && boosterData1.BoosterID == BoosterID )
			BtnBooster = BtnBooster1;
		if( boosterData2 != null && boosterData2.BoosterID == BoosterID )
			BtnBooster = BtnBooster2;
		if( boosterData3 != null && boosterData3.BoosterID == BoosterID )
			BtnBooster = BtnBooster3;
		
		// No button carries this id, so Show returns before any parenting, quad or tween. IsActive
		// then stays as it was.
		if( BtnBooster == null )
			return;

		this.transform.parent = ParentTransform;
		this.transform.localPosition = new Vector3( 0.0f, 0.0f, -3.0f );

		// The reparenting and instantiation below sit between this call and
		// Util.SetScalableWindowsParents at the end. The early return comes before this call, so
		// returning there never leaves the pair half done.
		Util.ResetScalableWindowsParents();
		
		DisableQuad = Instantiate( DisableQuadPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		DisableQuad.transform.parent = this.gameObject.transform;
		DisableQuad.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		// DestroyImmediate removes the prefab's FadeIn component at once, not at the end of the
		// frame.
		DestroyImmediate( (DisableQuad.GetComponent( "FadeIn" ) as MonoBehaviour ) );
		// While the tutorial is up, the button sits at z -3 and the girl at z -2. Hide puts them
		// back to -0.1 and 0.
		BtnBooster.transform.localPosition = new Vector3( BtnBooster.transform.localPosition.x, BtnBooster.transform.localPosition.y, -3.0f );
		SprGirlStanding.transform.localPosition = new Vector3( SprGirlStanding.transform.localPosition.x, SprGirlStanding.transform.localPosition.y, -2.0f );

		Texts.useLocalisedStringInEasyFontTextMesh( LblGirlTutorialBubble.GetComponent<EasyFontTextMesh>(), 704, 21.0f );
		
		// The quad starts at the tween's "from" alpha of 0.1, so it shows at that alpha during the
		// 0.9 s delay.
		DisableQuad.GetComponent<tk2dSprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.1f );
		// iTween sends OnDisableQuadColor to this object on each step with the interpolated color.
		// It sends OnDisableQuadColorChanged once the 0.3 s fade from 0.1 to 0.6 alpha ends, about
		// 1.2 s after Show.
		Hashtable Params = new Hashtable();
		Params.Add( "from", new Color( 1.0f, 1.0f, 1.0f, 0.1f ) );
		Params.Add( "to", new Color( 1.0f, 1.0f, 1.0f, 0.6f ) );
		Params.Add( "time", 0.3f );
		Params.Add( "delay", 0.9f );
		Params.Add( "easetype", iTween.EaseType.linear );
		Params.Add( "looptype", iTween.LoopType.none );
		Params.Add( "onupdate", "OnDisableQuadColor" );
		Params.Add( "oncomplete", "OnDisableQuadColorChanged" );
		iTween.ValueTo( this.gameObject, Params );			
		
		Util.SetScalableWindowsParents();
	}

	void OnDisableQuadColor( Color updatedColor ) 
	{
		// Skips updates once Hide has cleared DisableQuad.
		if( DisableQuad != null )
			DisableQuad.GetComponent<tk2dSprite>().color = updatedColor;
	}

	void OnDisableQuadColorChanged() 
	{
		// Runs only from the tween's oncomplete, so the hand appears after the quad has reached
		// 0.6 alpha.
		Hand = Instantiate( HandPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		Hand.transform.parent = this.gameObject.transform;
		// Offset from the button in world space. A button at (100, 50, -3) puts the hand at (110,
		// 30, -4).
		Hand.transform.position = new Vector3( BtnBooster.transform.position.x + 10, BtnBooster.transform.position.y - 20.0f, BtnBooster.transform.position.z - 1.0f );
		// Zero x and y scale keeps the hand invisible until its animation or OnHandScale gives it
		// a size.
		Hand.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
		Hand.animation.Play("ruckaSpendlik");			

		SprGirlTutorialBubble.SetActive( true );
	}
	
	void OnHandScale( Vector3 updatedScale )
	{
		Hand.transform.localScale = updatedScale;
	}
	
	void OnHandScaled()
	{
		Hand.animation.Play("ruckaSpendlik");
	}

	/// <summary>
	/// True from a Show that found a button until the next Hide.
	/// </summary>
	public bool IsActive() { return ( DisableQuad != null ); }

	public void Hide()
	{
		// Makes Hide a no-op when nothing is shown, so repeated calls do nothing.
		if( DisableQuad == null )
			return;
		
		// Stopping the tween first means a Hide during the delay or the fade also stops
		// OnDisableQuadColorChanged from spawning a hand later.
		iTween.Stop( gameObject );
		Destroy( DisableQuad );
		Destroy( Hand );
		BtnBooster.transform.localPosition = new Vector3( BtnBooster.transform.localPosition.x, BtnBooster.transform.localPosition.y, -0.1f );
		SprGirlStanding.transform.localPosition = new Vector3( SprGirlStanding.transform.localPosition.x, SprGirlStanding.transform.localPosition.y, -0.0f );
		SprGirlTutorialBubble.SetActive( false );

		// Cleared last, so IsActive turns false only after the cleanup.
		DisableQuad = null;
		
        // pozn.: Analytics Tutorial (power-up)
        Analytics.getSingleton().LogTutorialPowerComplete( GameData.getSingleton().ActualLevel, BoosterID );
	}
    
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
    	// Any screen wider than tall counts as LandscapeRight, and every other shape counts as
    	// Portrait.
    	if( Screen.width > Screen.height )
    		NewDeviceOrientation = DeviceOrientation.LandscapeRight;
    	
    	// The bubble moves only when the orientation changes, not on every frame.
    	if( NewDeviceOrientation == ActualDeviceOrientation )
    		return;
        
    	UpdateControlsWithOrientation( NewDeviceOrientation );
        ActualDeviceOrientation = NewDeviceOrientation;
    }
    //--------------------------------------------------------------------------
    // metoda pro updatovani pozic komponent s tutorialem podle orientace
    //--------------------------------------------------------------------------
    void UpdateControlsWithOrientation( DeviceOrientation Orientation )
    {
    	// Only the bubble's y changes: 14 in portrait and -5 in landscape.
    	if( Orientation == DeviceOrientation.Portrait || Orientation == DeviceOrientation.PortraitUpsideDown )
    		SprGirlTutorialBubble.transform.localPosition = new Vector3( 54.0f, 14.0f, -0.1f );
    	else
    		SprGirlTutorialBubble.transform.localPosition = new Vector3( 54.0f, -5.0f, -0.1f );
    }
}
