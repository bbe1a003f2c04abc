/*
 * Runs the first-waypoint tutorial on the map. Show spawns a dimming quad under this object, pulls
 * FirstPointActive forward, sets the speech text, starts an iTween fade and turns off map swipe
 * scrolling through SceneControllerMap. When the fade ends, OnDisableQuadColorChanged spawns the
 * pointing hand beside the waypoint, pops out the balloon character, plans the bubble's grow-in
 * and forces one orientation pass. Each frame, the orientation check rescales the hand's sprite
 * and re-anchors it to the waypoint when the screen shape changes. Scrolling comes back only
 * through Hide, so every Show needs a matching Hide.
 */
using UnityEngine;
using System.Collections;
//------------------------------------------------------------------------------
public class FirstWaypointClick : MonoBehaviour 
{
	public GameObject FirstPointActive;
	
	public GameObject DisableQuadPrefab;
	public GameObject HandPrefab;

	public GameObject ManWithBalloons;
	public GameObject SprManSpeechBalloon;
	public GameObject LblManSpeechBalloon;

	private GameObject DisableQuad = null;
	private GameObject Hand = null;
	/// <summary>
	/// Last orientation applied to the hand, starting as Portrait.
	/// </summary>
	private DeviceOrientation ActualDeviceOrientation = DeviceOrientation.Portrait;

	void Start() 
	{
		// inicializace iTween pluginu
		iTween.Init( gameObject );
	}

	public void Show( Transform ParentTransform )
    {
		// Show does not reparent this object. The quad goes to local z 50 under it.
		DisableQuad = Instantiate( DisableQuadPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		DisableQuad.transform.parent = this.gameObject.transform;
		DisableQuad.transform.localPosition = new Vector3( 0.0f, 0.0f, 50.0f );
		DestroyImmediate( (DisableQuad.GetComponent( "FadeIn" ) as MonoBehaviour ) );
		// The waypoint sits at z -150 while shown, and Hide restores it to -0.1.
		FirstPointActive.transform.localPosition = new Vector3( FirstPointActive.transform.localPosition.x, FirstPointActive.transform.localPosition.y, -150.0f );

		// nastaveni textu
		Texts.useLocalisedStringInEasyFontTextMesh( LblManSpeechBalloon.GetComponent<EasyFontTextMesh>(), 700, 21.0f );

		DisableQuad.GetComponent<tk2dSprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.1f );
		Hashtable Params = new Hashtable();
		Params.Add( "from", new Color( 1.0f, 1.0f, 1.0f, 0.1f ) );
		Params.Add( "to", new Color( 1.0f, 1.0f, 1.0f, 0.6f ) );
		Params.Add( "time", 0.3f );
		// A half-second delay comes before the 0.3 s fade from 0.1 to 0.6 alpha.
		Params.Add( "delay", 0.5f );
		Params.Add( "easetype", iTween.EaseType.linear );
		Params.Add( "looptype", iTween.LoopType.none );
		Params.Add( "onupdate", "OnDisableQuadColor" );
		Params.Add( "oncomplete", "OnDisableQuadColorChanged" );
		iTween.ValueTo( this.gameObject, Params );			
		
        // disable waypoint dragging
		SceneControllerMap sceneControllerMap = (SceneControllerMap ) FindObjectOfType( typeof(SceneControllerMap) );
		// Swipe scrolling stays off until Hide turns it back on through the first
		// SceneControllerMap FindObjectOfType returns.
		sceneControllerMap.SetMapSwipeScrolling( false );
	}

	void OnDisableQuadColor( Color updatedColor ) 
	{
		DisableQuad.GetComponent<tk2dSprite>().color = updatedColor;
	}

	void OnDisableQuadColorChanged() 
	{
		Hand = Instantiate( HandPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		Hand.transform.parent = this.gameObject.transform;
		// Offset from the waypoint in world space. A waypoint at (200, 300, -150) puts the hand at
		// (226, 283, -155). UpdateControlsWithOrientation reapplies the same offset.
		Hand.transform.position = new Vector3( FirstPointActive.transform.position.x + 26.0f, FirstPointActive.transform.position.y - 17.0f, FirstPointActive.transform.position.z - 5.0f );
		Hand.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
		Hand.animation.Play("ruckaSpendlik");			

		// update popovaci bubliny podle orientace
		// pak pokud jsem v ladscape tak je nutne udelat dve zmeny
		// natoceni ruky v y ose a pak zmena pozice
		// to se musi udelat jen poprve !!! proto ta kombinace		
		if( Screen.width > Screen.height )
		{
			// The scale goes on the hand's first child sprite.
			Hand.transform.GetChild(0).GetComponent<tk2dSprite>().transform.localScale = new Vector3( -0.65f, -0.4f, 1.0f );
		}
		
		float StartX = -61.0f;
		float StartY = -5.0f;
		
        // show popped out character
		ManWithBalloons.GetComponent<PopOutCharacter>().Show( this.transform, StartX, StartY );
		
		// show balloon with text
        ( SprManSpeechBalloon.GetComponent( "MeshRenderer" ) as Renderer ).enabled = true;
        SprManSpeechBalloon.transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f );
		SprManSpeechBalloon.GetComponent<PostponedAnimation>().PlanAnimation( 0.4f, "bonusLockedBubbleFadeIn" );
        ( LblManSpeechBalloon.GetComponent( "MeshRenderer" ) as Renderer ).enabled = true;

		// The hand exists only from here on, so earlier orientation passes skipped it. Forcing the
		// pass applies the scale for the current orientation and re-anchors the hand even when the
		// stored orientation already matches. In landscape this replaces the scale set above with
		// -0.65 on both axes.
		UpdateSceneOrientation( true );
	}
	
	void OnHandScale( Vector3 updatedScale )
	{
		Hand.transform.localScale = updatedScale;
	}
	
	void OnHandScaled()
	{
		Hand.animation.Play("ruckaSpendlik");
	}

	//--------------------------------------------------------------------------
	// metoda pro vicenasobny update (cca 30 fps)
	//--------------------------------------------------------------------------
	void Update()
    {
		// The check runs every frame but acts only on a change.
		UpdateSceneOrientation();
	}
	
	public bool IsActive() { return ( DisableQuad != null ); }

    //--------------------------------------------------------------------------
    // metoda na aktualizaci orientace sceny
    //--------------------------------------------------------------------------
    void UpdateSceneOrientation( bool ForceUpdate = false )
    {
    	DeviceOrientation NewDeviceOrientation = DeviceOrientation.Portrait;
    	if( Screen.width > Screen.height )
    		NewDeviceOrientation = DeviceOrientation.LandscapeRight;
    	
    	if( ( NewDeviceOrientation == ActualDeviceOrientation ) && ( ForceUpdate == false ) )
    		return;
        
    	UpdateControlsWithOrientation( NewDeviceOrientation );
        ActualDeviceOrientation = NewDeviceOrientation;
    }
    //--------------------------------------------------------------------------
    // metoda pro updatovani pozic komponent s tutorialem podle orientace
    //--------------------------------------------------------------------------
	void UpdateControlsWithOrientation( DeviceOrientation Orientation )
    {
		// Portrait scales the child sprite to -0.4 on both axes, and landscape scales it to -0.65.
		if( Orientation == DeviceOrientation.Portrait || Orientation == DeviceOrientation.PortraitUpsideDown )
		{
			if( Hand != null )
			{
				Hand.transform.GetChild(0).GetComponent<tk2dSprite>().transform.localScale = new Vector3( -0.4f, -0.4f, 1.0f );
			}
		}
		else
		{
			if( Hand != null )
			{
				Hand.transform.GetChild(0).GetComponent<tk2dSprite>().transform.localScale = new Vector3( -0.65f, -0.65f, 1.0f );
			}
		}
		// The hand is re-anchored after every scale change, with the same offset used when it was
		// spawned.
		if( Hand != null )
		{
			Hand.transform.position = new Vector3( FirstPointActive.transform.position.x + 26.0f, FirstPointActive.transform.position.y - 17.0f, FirstPointActive.transform.position.z - 5.0f );
		}
        
    }
	
	public void Hide()
	{
		if( DisableQuad == null )
			return;

		// Stopping first keeps a Hide during the delay from spawning the hand and character
		// afterwards.
		iTween.Stop( gameObject );
		Destroy( DisableQuad );
		Destroy( Hand );
		FirstPointActive.transform.localPosition = new Vector3( FirstPointActive.transform.localPosition.x, FirstPointActive.transform.localPosition.y, -0.1f );

		// Cleared before the character is hidden and scrolling is restored, so IsActive is already
		// false during those calls.
		DisableQuad = null;
		
        ManWithBalloons.GetComponent<PopOutCharacter>().Hide();

		// enable waypoint dragging
		SceneControllerMap sceneControllerMap = (SceneControllerMap ) FindObjectOfType( typeof(SceneControllerMap) );
		sceneControllerMap.SetMapSwipeScrolling( true );
	}

}
