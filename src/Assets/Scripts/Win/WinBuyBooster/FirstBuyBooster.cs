/*
 * Shows a buy-booster tip on top of a window and removes it again, with IsActive reporting whether
 * it is showing. Show moves the tip object into the window and dims the window with a translucent
 * quad. It pulls the buy button forward above the quad, points an animated hand at the button and
 * fills the bubble label. Hide destroys the quad and hand, puts the button's saved depth back and
 * returns the tip to its original parent. DisableQuad marks the showing state, so Show must run
 * first for Hide or IsActive to see the tip.
 */
using UnityEngine;
using System.Collections;
//------------------------------------------------------------------------------
// Quick tip inside the buy-booster window: the window dims, a hand points at its buy button and the girl says "buy it"
public class FirstBuyBooster : MonoBehaviour 
{
	public GameObject DisableQuadPrefab;
	public GameObject HandPrefab;

	public GameObject SprGirlTutorialBubble;
	public GameObject LblGirlTutorialBubble;

	private GameObject DisableQuad = null;
	private GameObject Hand = null;
	private Transform BtnBuy = null;
	private float BtnBuyZ;
	private Transform HomeParent = null;

	public void Show( Transform ParentTransform, int BoosterID )
	{
		Util.WriteLog( "FirstBuyBooster.Show(" + BoosterID + ")" );

		BtnBuy = Util.FindChildRecursively( ParentTransform, "3.BtnBuyBooster#" );
		if( BtnBuy == null )
			BtnBuy = Util.FindChildRecursively( ParentTransform, "BtnPurchaseBoosterPack3x#" );
		// With neither button name found, nothing changes: IsActive stays false and Hide does
		// nothing.
		if( BtnBuy == null )
			return;

		HomeParent = this.transform.parent;
		this.transform.parent = ParentTransform;
		this.transform.localPosition = new Vector3( 0.0f, 0.0f, -3.0f );

		DisableQuad = Instantiate( DisableQuadPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		DisableQuad.transform.parent = this.transform;
		DisableQuad.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
		DisableQuad.GetComponent<tk2dSprite>().color = new Color( 1.0f, 1.0f, 1.0f, 0.6f );
		// The button's own depth is saved before it is pulled to z -4, so Hide can put it back
		// exactly.
		BtnBuyZ = BtnBuy.localPosition.z;
		BtnBuy.localPosition = new Vector3( BtnBuy.localPosition.x, BtnBuy.localPosition.y, -4.0f );

		Hand = Instantiate( HandPrefab, new Vector3( 0.0f, 0.0f, 0.0f ), Quaternion.identity ) as GameObject;
		Hand.transform.parent = this.transform;
		// The hand sits just off the button's lower right and one unit nearer in z than the
		// button.
		Hand.transform.position = new Vector3( BtnBuy.position.x + 10.0f, BtnBuy.position.y - 20.0f, BtnBuy.position.z - 1.0f );
		Hand.animation.Play( "ruckaSpendlik" );

		SprGirlTutorialBubble.SetActive( true );
		Texts.useLocalisedStringInEasyFontTextMesh( LblGirlTutorialBubble.GetComponent<EasyFontTextMesh>(), 704, 21.0f );
	}

	public bool IsActive() { return ( DisableQuad != null ); }

	public void Hide()
	{
		// Hide with no tip showing, or after a Show that found no button, returns at once, so
		// repeated calls are harmless.
		if( DisableQuad == null )
			return;

		Destroy( DisableQuad );
		Destroy( Hand );
		BtnBuy.localPosition = new Vector3( BtnBuy.localPosition.x, BtnBuy.localPosition.y, BtnBuyZ );
		SprGirlTutorialBubble.SetActive( false );
		// back out of the window, so that the tip stays findable when the window closes
		this.transform.parent = HomeParent;

		// Clearing the quad reference is what makes IsActive report false and turns a second Hide
		// into a no-op.
		DisableQuad = null;
	}
}
