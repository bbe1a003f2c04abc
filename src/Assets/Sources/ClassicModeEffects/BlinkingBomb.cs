/*
 * Makes a bomb balloon blink by fading its sprFruit sprite's alpha from 1 to about 0.5 and back
 * while the spectrum animation loops, and then hands it to the board. Start copies _bonus into
 * FruitAttribs. After the third fade-out, the component writes _bonus again, restores the original
 * color, removes itself and passes its GameObject to BoardScript.addBallonToArray.
 */
using UnityEngine;

public class BlinkingBomb : MonoBehaviour {
	
	tk2dSprite sprite;
	public int _bonus;
	Color blingigColor;
	Color defaultColor;
	float alpha = 1.0f;
	float diff = 0.0f;
	bool explode = false;
	public bool check = true;
	int counter = 0;
	
	

	void Start () {
		sprite = transform.FindChild("sprFruit").transform.GetComponent<tk2dSprite>();
		defaultColor = blingigColor = sprite.color;
		
		transform.animation.wrapMode = WrapMode.Loop;
		transform.animation.Play(AnimationController.getAnimationName(AnimationController._SPECTRUM_ANIMATION));
		
		transform.gameObject.transform.GetComponent<FruitAttribs>()._bonus = _bonus;
	}
	
	void Update ()
	{
		if(check == true)
		{
			diff = diff + 0.03f;
			// MoveTowards(0, 1, 1 - diff) gives 1 - diff here, because diff stays between 0 and
			// about 0.51; at diff 0.3 the alpha is 0.7. One fade-out takes about 17 frames at 0.03
			// per frame.
			blingigColor.a = Mathf.MoveTowards(0, 1, alpha - diff);
			sprite.color = blingigColor;
			if(diff >= 0.5f){
				check = false;
				// The first two fade-outs raise counter from 0 to 1 and then to 2, so the third
				// fade-out sets explode.
				if(counter == 2)
				{
					explode = true;
				}
				else
				{
					counter++;
				}
			}
		}
		else
		{
			diff = diff - 0.03f;
			blingigColor.a = Mathf.MoveTowards(0, 1, alpha - diff);
			sprite.color = blingigColor;
			if(diff <= 0.0f){
				check = true;
			}
		}
		
		if(explode == true)
		{
			transform.gameObject.transform.GetComponent<FruitAttribs>()._bonus = _bonus;
			sprite.color = defaultColor;
			// Destroying a component takes effect after the current frame, so the lines below
			// still run.
			Destroy(this);
			explode = false;
			
			GameObject.Find("_GameController#").GetComponent<BoardScript>().addBallonToArray(gameObject);
		}
	}
}
