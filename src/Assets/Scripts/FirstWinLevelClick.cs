/*
 * Runs the first-win tutorial that points at BtnPlay. Show attaches this object under the parent,
 * pulls the button and the standing girl forward, sets the bubble text and starts an iTween fade
 * on a new dimming quad. When the fade ends, OnDisableQuadColorChanged spawns the pointing hand
 * beside the button and shows the girl's bubble. DisableQuad marks the tutorial as showing. Hide
 * stops the tween, removes the quad and hand, and restores the z values.
 */
using UnityEngine;
using System.Collections;
//------------------------------------------------------------------------------
public class FirstWinLevelClick : MonoBehaviour 
{
	public GameObject BtnPlay;
	public GameObject DisableQuadPrefab;
	public GameObject HandPrefab;

	public GameObject SprGirlStanding;
	public GameObject SprGirlTutorialBubble;
	public GameObject LblGirlTutorialBubble;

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
		this.transform.localPosition = new Vector3( 0.0f, 0.0f, -3.0f );
		
		DisableQuad = Instantiate( DisableQuadPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		DisableQuad.transform.parent = this.gameObject.transform;
		DisableQuad.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		// DestroyImmediate removes the prefab's FadeIn component at once rather than at the end of
		// the frame.
		DestroyImmediate( (DisableQuad.GetComponent( "FadeIn" ) as MonoBehaviour ) );
		// While shown, the button sits at z -3 and the girl at -40. Hide restores -0.1 and 0.
		BtnPlay.transform.localPosition = new Vector3( BtnPlay.transform.localPosition.x, BtnPlay.transform.localPosition.y, -3.0f );
		SprGirlStanding.transform.localPosition = new Vector3( SprGirlStanding.transform.localPosition.x, SprGirlStanding.transform.localPosition.y, -40.0f );

		// nastaveni textu
		Texts.useLocalisedStringInEasyFontTextMesh( LblGirlTutorialBubble.GetComponent<EasyFontTextMesh>(), 701, 21.0f );
		
		DisableQuad.GetComponent<tk2dSprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.1f );
		Hashtable Params = new Hashtable();
		Params.Add( "from", new Color( 1.0f, 1.0f, 1.0f, 0.1f ) );
		Params.Add( "to", new Color( 1.0f, 1.0f, 1.0f, 0.6f ) );
		Params.Add( "time", 0.3f );
		// The fade waits 0.9 s, then takes 0.3 s to go from alpha 0.1 to 0.6.
		Params.Add( "delay", 0.9f );
		Params.Add( "easetype", iTween.EaseType.linear );
		Params.Add( "looptype", iTween.LoopType.none );
		Params.Add( "onupdate", "OnDisableQuadColor" );
		Params.Add( "oncomplete", "OnDisableQuadColorChanged" );
		iTween.ValueTo( this.gameObject, Params );	
					
	}

	void OnDisableQuadColor( Color updatedColor ) 
	{
		// Ignores tween steps that arrive after Hide has cleared the quad.
		if( DisableQuad != null )
			DisableQuad.GetComponent<tk2dSprite>().color = updatedColor;
	}

	void OnDisableQuadColorChanged() 
	{
		Hand = Instantiate( HandPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		Hand.transform.parent = this.gameObject.transform;
		// Offset from the button in world space. A button at (0, -100, -3) puts the hand at (55,
		// -117, -4).
		Hand.transform.position = new Vector3( BtnPlay.transform.position.x + 55.0f, BtnPlay.transform.position.y - 17.0f, BtnPlay.transform.position.z - 1.0f );
		// Zero x and y scale hides the hand until its animation or OnHandScale gives it a size.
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

	public bool IsActive() { return ( DisableQuad != null ); }

	public void Hide()
	{
		if( DisableQuad == null )
			return;

		// Stopping first keeps a Hide during the delay from spawning the hand later.
		iTween.Stop( gameObject );
		// Unlike the Hide in the other tutorials, the quad and hand are removed at once rather
		// than at the end of the frame.
		DestroyImmediate( DisableQuad );
		DestroyImmediate( Hand );
		BtnPlay.transform.localPosition = new Vector3( BtnPlay.transform.localPosition.x, BtnPlay.transform.localPosition.y, -0.1f );
		SprGirlStanding.transform.localPosition = new Vector3( SprGirlStanding.transform.localPosition.x, SprGirlStanding.transform.localPosition.y, -0.0f );
		SprGirlTutorialBubble.SetActive( false );

		// Cleared last, so IsActive turns false only after the cleanup.
		DisableQuad = null;
	}

}
