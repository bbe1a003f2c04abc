/*
 * Runs the level-unlock tutorial. Show attaches this object under the given parent, pulls
 * BtnUnlockNow forward, sets the speech text and starts an iTween fade on a new dimming quad. When
 * the fade completes, OnDisableQuadColorChanged spawns the pointing hand by the button, pops out
 * the balloon character and plans the speech bubble's grow-in. DisableQuad marks the tutorial as
 * showing for IsActive and Hide. Hide stops the tween, destroys the quad and hand, and tells the
 * caller through its return value whether anything was shown.
 */
using UnityEngine;
using System.Collections;
//------------------------------------------------------------------------------
public class FirstLevelUnlock : MonoBehaviour 
{
	public GameObject BtnUnlockNow;
	
	public GameObject DisableQuadPrefab;
	public GameObject HandPrefab;

	public GameObject ManWithBalloons;
	public GameObject SprManSpeechBalloon;
	public GameObject LblManSpeechBalloon;

	private GameObject DisableQuad = null;
	private GameObject Hand = null;

	void Start() 
	{
		// inicializace iTween pluginu
		iTween.Init( gameObject );
	}

	public void Show( Transform ParentTransform )
    {
		this.transform.parent = ParentTransform;
		this.transform.localPosition = new Vector3( 0.0f, 0.0f, -2.0f );
		
		DisableQuad = Instantiate( DisableQuadPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		DisableQuad.transform.parent = this.gameObject.transform;
		DisableQuad.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		DestroyImmediate( (DisableQuad.GetComponent( "FadeIn" ) as MonoBehaviour ) );
		// The button sits at z -40 while shown, and Hide restores it to -5.
		BtnUnlockNow.transform.localPosition = new Vector3( BtnUnlockNow.transform.localPosition.x, BtnUnlockNow.transform.localPosition.y, -40.0f );

		// nastaveni textu
		Texts.useLocalisedStringInEasyFontTextMesh( LblManSpeechBalloon.GetComponent<EasyFontTextMesh>(), 702, 21.0f );
		
		DisableQuad.GetComponent<tk2dSprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.1f );
		Hashtable Params = new Hashtable();
		Params.Add( "from", new Color( 1.0f, 1.0f, 1.0f, 0.1f ) );
		Params.Add( "to", new Color( 1.0f, 1.0f, 1.0f, 0.6f ) );
		Params.Add( "time", 0.3f );
		// The fade waits 1 s, then takes 0.3 s to go from alpha 0.1 to 0.6, and ends with
		// OnDisableQuadColorChanged.
		Params.Add( "delay", 1.0f );
		Params.Add( "easetype", iTween.EaseType.linear );
		Params.Add( "looptype", iTween.LoopType.none );
		Params.Add( "onupdate", "OnDisableQuadColor" );
		Params.Add( "oncomplete", "OnDisableQuadColorChanged" );
		iTween.ValueTo( this.gameObject, Params );			
	}

	void OnDisableQuadColor( Color updatedColor ) 
	{
		// Ignores tween steps once Hide has cleared the quad.
		if( DisableQuad == null )
			return;

		DisableQuad.GetComponent<tk2dSprite>().color = updatedColor;
	}

	void OnDisableQuadColorChanged() 
	{
		Hand = Instantiate( HandPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		Hand.transform.parent = this.gameObject.transform;
		// The hand's x is a fixed world value of 106, and only y and z follow the button. A button
		// at y 40 and z -10 puts the hand at (106, 16, -12.5).
		Hand.transform.position = new Vector3( 106.0f, BtnUnlockNow.transform.position.y - 24.0f, BtnUnlockNow.transform.position.z - 2.5f );
		Hand.transform.localScale = new Vector3( 0.0f, 0.0f, 1.0f );
		Hand.animation.Play("ruckaSpendlik");			

		float StartX = -61.0f;
		float StartY = -25.0f;
		
        // show popped out character
		ManWithBalloons.GetComponent<PopOutCharacter>().Show( BtnUnlockNow.transform, StartX, StartY );
		
		// show balloon with text
        ( SprManSpeechBalloon.GetComponent( "MeshRenderer" ) as Renderer ).enabled = true;
        // The bubble renderer is switched on but at zero scale, and PostponedAnimation is told to
        // run bonusLockedBubbleFadeIn with a 0.4 delay.
        SprManSpeechBalloon.transform.localScale = new Vector3( 0.0f, 0.0f, 0.0f );
		SprManSpeechBalloon.GetComponent<PostponedAnimation>().PlanAnimation( 0.4f, "bonusLockedBubbleFadeIn" );
        ( LblManSpeechBalloon.GetComponent( "MeshRenderer" ) as Renderer ).enabled = true;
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
	/// True between Show and Hide.
	/// </summary>
	public bool IsActive() { return ( DisableQuad != null ); }

	/// <summary>
	/// Returns false when nothing was showing, and true after tearing the tutorial down.
	/// </summary>
	public bool Hide()
	{
		if( DisableQuad == null )
			return false;

		// Stopping the tween first keeps a Hide during the 1 s delay from spawning the hand
		// afterwards.
		iTween.Stop( gameObject );
		Destroy( DisableQuad );
		Destroy( Hand );
		BtnUnlockNow.transform.localPosition = new Vector3( BtnUnlockNow.transform.localPosition.x, BtnUnlockNow.transform.localPosition.y, -5.0f );

		DisableQuad = null;
		
        // The character is hidden through its own PopOutCharacter component.
        ManWithBalloons.GetComponent<PopOutCharacter>().Hide();

        return true;
	}
}
