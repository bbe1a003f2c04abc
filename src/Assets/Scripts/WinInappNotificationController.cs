/*
 * Shows an in-app notification fetched through Mixpanel, or hands it off elsewhere. Show returns
 * false when there is no notification. It also returns false when the notification carries a
 * non-empty callToActionUrl, which goes to the game data as remote settings instead. A
 * notification of type "mini" is passed to the mini window controller. Otherwise the full window
 * animates in with a title and wrapped body text, and a coroutine downloads the image, swapping
 * the loading indicator for it when it arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WinInappNotificationController : WinControllerBase
{
	public GameObject WinInappNotifMini;
	
	// Constructor
	public WinInappNotificationController() : base()
	{
	}
	

	// Returns true if it has to be shown and Inapp message is processed
	public bool Show( tk2dUIMyBaseController _WindowsController )
	{
		Dictionary<string, string> properties = Mixpanel.CheckInAppNotification();
		
		if (properties == null)
		{
			return false;
		} 
		// an URL to serve
		if (properties.ContainsKey("callToActionUrl"))
		{
			string callToActionUrl = properties["callToActionUrl"];
			if (callToActionUrl.Length > 0)
			{
				GameData.getSingleton().ProcessRemoteSettingsJSON( callToActionUrl );
				return false;
			}
		}
		if (properties.ContainsKey("type"))
		{
			string type = properties["type"];
			if (type == "mini")
			{
				// The mini window counts as shown, so true is returned without running the
				// full-window setup below.
				WinInappNotifMini.GetComponent<WinInappNotifMiniController>().Show(_WindowsController, properties);
				return true;
			}
				
		}
		
		
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController = _WindowsController;
		
		WindowsController.AnimateShowWindow( transform, 0.0f, 0.3f, 800.0f );
				
		SetLocalisedLabels();
		
		// Show loading indicator
		GameObject.Find("SprInappNotificationLoading#").GetComponent<MeshRenderer>().enabled = true;
		
		GameObject.Find("LblInappNotificationTitle#").GetComponent<EasyFontTextMesh>().Text = properties["title"];
		GameObject.Find("LblInappNotificationBody#").GetComponent<EasyFontTextMesh>().Text = Texts.AddNewLinesByLength(properties["body"], 34);
			
		// Starting the coroutine by name lets the image load across frames while Show carries on
		// and returns at once.
		StartCoroutine("LoadRemotePicture", properties["imageUrl"]);
		
		ShowAnimated = true;
		
		if (AnimatedButtons != null)
		{
			Util.HideAnimatedWindowButtons(AnimatedButtons.transform, ref ShowAnimatedTime);
		}
		
		return true;
	}
	
	private IEnumerator LoadRemotePicture (string url)
	{
	    WWW www = new WWW(url);
		yield return www;
		// On a download error, the loading indicator stays visible and no image is set.
		if (www.error != null)
			yield break;
		   
		Sprite LoadedSprite = Sprite.Create(www.texture, new Rect(0,0,www.texture.width,www.texture.height),new Vector2(0.5f,0.5f));
		
		GameObject.Find("SprInappNotificationLoading#").GetComponent<MeshRenderer>().enabled = false;
		SpriteRenderer SprInappNotificationImage = GameObject.Find("SprInappNotificationImage#").GetComponent<SpriteRenderer>();
		SprInappNotificationImage.sprite = LoadedSprite;
		
		// Resize image to WIN's scale (110)
		SprInappNotificationImage.transform.localScale = new Vector3(110f, 110f, 1f);
	}
	
	private void SetLocalisedLabels()
	{
	}
	
	public override bool HandleBackKey()
	{
		Hide();	
		return true;
	}
	
	public void Hide()
	{
		Util.WriteLog("WinInappNotificationsController.Hide()");		
		
		Audio.PlaySoundClip("SoundClick");
		
		WindowsController.AnimateHideWindow( transform, 0.3f );
		ShowAnimated = false;
	}

}
