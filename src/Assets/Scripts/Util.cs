/*
 * Shared static helpers with no state of their own except the epoch constant. They search the
 * scene hierarchy, fit text into labels and rescale the window parents for the screen orientation.
 * They also start scale tweens, place a player's picture over an avatar and convert between
 * DateTime and Unix seconds. Other helpers build picture paths, turn parsed JSON into plain
 * dictionaries, lists and numbers, and keep pictures as PNG files. The picture helpers work
 * together: loadTexture, saveTexture and DeleteTexture all resolve the same file through
 * TexturePath.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SimpleJSON;


////////////////////////////////////////////////////////////////////////////////
// Util: helpers for logging, labels, windows, time and the players' pictures.
////////////////////////////////////////////////////////////////////////////////
public static class Util
{
	public static void WriteLog(string message)
	{
		Debug.Log(message);
	}

	// Depth first through the whole subtree.
	public static Transform FindChildRecursively(Transform parent, string name)
	{
		Transform found = FindInChildren(parent, name);
		if (found == null)
		{
			found = parent.Find(name);		// null as well, unless the scene supplies the missing child
		}
		return found;
	}

	private static Transform FindInChildren(Transform parent, string name)
	{
		// Pre-order: a child is checked, then its whole subtree, before the next sibling, so a
		// match deep under an earlier sibling wins over a later direct child with the same name.
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
			Transform found = FindInChildren(child, name);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	// size 0 keeps the label's size; with maxWidth the size shrinks until the text fits.
	public static void SetEasyFontText(EasyFontTextMesh label, string text, float size = 0, float maxWidth = 0)
	{
		if (label == null)
		{
			return;
		}

		label.Text = text;
		if (size > 0)
		{
			label.Size = (int)size;
		}
		label.RefreshMesh();

		MeshRenderer meshRenderer = label.GetComponent<MeshRenderer>();
		// Renderer bounds are in world units, so maxWidth is too. The size drops one step at a
		// time with a mesh rebuild each step, until the text fits or the size reaches 1; a
		// 30-point label that measures 220 against a maxWidth of 200 shrinks until it measures 200
		// or less.
		while (maxWidth > 0 && meshRenderer != null && label.Size > 1 && meshRenderer.bounds.extents.x * 2 > maxWidth)
		{
			label.Size = label.Size - 1;
			label.RefreshMesh();
		}
	}

	public static void SetEasyFontText(string labelName, string text, float size = 0, float maxWidth = 0)
	{
		GameObject label = GameObject.Find(labelName);
		if (label != null)
		{
			SetEasyFontText(label.GetComponent<EasyFontTextMesh>(), text, size, maxWidth);
		}
	}

	public static void SetTextMeshText(string labelName, string text)
	{
		GameObject label = GameObject.Find(labelName);
		if (label != null)
		{
			tk2dTextMesh textMesh = label.GetComponent<tk2dTextMesh>();
			// A tk2dTextMesh shows a new text only after Commit rebuilds its mesh.
			textMesh.text = text;
			textMesh.Commit();
		}
	}

	// The window's buttons shrink to nothing; UpdateWindows pops them in as showAnimatedTime runs.
	public static void HideAnimatedWindowButtons(Transform buttons, ref float showAnimatedTime)
	{
		foreach (Transform button in buttons)
		{
			button.localScale = new Vector3(0, 0, 1);
		}
		showAnimatedTime = 0;
	}

	// Windows are laid out at scale 1; then back to the scale of the orientation.
	public static void ResetScalableWindowsParents()
	{
		SetScale("ScalableWindows12#", 1f);
		SetScale("ScalableWindows14#", 1f);
	}

	public static void SetScalableWindowsParents()
	{
		// A square screen counts as portrait and keeps scale 1.
		bool landscape = Screen.width > Screen.height;
		SetScale("ScalableWindows12#", landscape ? 1.2f : 1f);
		SetScale("ScalableWindows14#", landscape ? 1.4f : 1f);
	}

	private static void SetScale(string name, float scale)
	{
		// GameObject.Find only sees active objects, so both window parents must be active when
		// these run.
		GameObject.Find(name).transform.localScale = new Vector3(scale, scale, 1f);
	}

	public static void StartScaleTween(GameObject target, Vector3 from, Vector3 to, float time, float delay, iTween.EaseType easeType)
	{
		// The start scale is set at once, so during the delay the object already sits at 'from'
		// instead of its previous scale.
		target.transform.localScale = from;

		Hashtable args = new Hashtable();
		args.Add("scale", to);
		args.Add("time", time);
		args.Add("delay", delay);
		args.Add("easetype", easeType);
		iTween.ScaleTo(target, args);
	}

	// The player's picture over the avatar's "DefaultPicture#" (which stays until the picture is loaded).
	public static void UseFriendPicture(GameObject target, string playerUID)
	{
		foreach (Transform child in target.transform)
		{
			if (child.gameObject.tag == "FriendPicture" && child.name != "DefaultPicture#")
			{
				// Destroy takes effect at the end of the frame, so removing children while walking
				// the transform does not disturb the loop; any earlier picture is cleared before a
				// new one is made.
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}

		Transform defaultPicture = target.transform.FindChild("DefaultPicture#");
		Vector3 position = defaultPicture.localPosition;
		// The target must have a "DefaultPicture#" child; the new picture takes its scale and sits
		// 0.1 nearer in z so it covers the default one.
		GameData.getSingleton().CreatePlayerSprite(target, playerUID, new Vector3(position.x, position.y, position.z - 0.1f), defaultPicture.localScale);
	}

	public static bool AreWeOnline()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	public static DateTime ConvertFromUnixTimestamp(double timestamp)
	{
		// A timestamp of 86400 gives 2 January 1970, 00:00; the epoch has no time zone kind, so no
		// zone conversion happens in either direction.
		return UnixEpoch.AddSeconds(timestamp);
	}

	public static double ConvertToUnixTimestamp(DateTime date)
	{
		return (date - UnixEpoch).TotalSeconds;
	}

	// Graph API path of a profile picture.
	public static string GetPictureURL(string facebookID, int? width = null, int? height = null, string type = null)
	{
		string query = string.Empty;
		if (width != null)
		{
			query += "&width=" + width;
		}
		if (height != null)
		{
			query += "&height=" + height;
		}
		if (type != null)
		{
			query += "&type=" + type;
		}

		string url = "/" + facebookID + "/picture";
		if (query.Length > 0)
		{
			// Each parameter is added with a leading '&' and the first one is cut: id "123", width
			// 50, type "square" gives "/123/picture?width=50&type=square"; with no parameters
			// there is no '?'.
			url += "?" + query.Substring(1);
		}
		return url;
	}

	public static Dictionary<string, object> FacebookDeserialize(string json)
	{
		// A document whose top level is not an object comes back as null through the 'as' cast.
		return JsonValue(JSON.Parse(json)) as Dictionary<string, object>;
	}

	// objects as dictionaries, arrays as lists, numbers as long or double
	private static object JsonValue(JSONNode node)
	{
		if (node is JSONClass)
		{
			Dictionary<string, object> values = new Dictionary<string, object>();
			// A repeated key keeps its last value, because the indexer overwrites.
			for (int i = 0; i < node.Count; i++)
			{
				values[node[i].Key] = JsonValue(node[i]);
			}
			return values;
		}
		if (node is JSONArray)
		{
			List<object> items = new List<object>();
			for (int i = 0; i < node.Count; i++)
			{
				items.Add(JsonValue(node[i]));
			}
			return items;
		}
		string text = node;
		if (text == null || node.ToString().StartsWith("\""))		// null, or a string (written in quotes)
		{
			return text;
		}
		if (text == "true" || text == "false")
		{
			return node.AsBool;
		}
		long number;
		// Unquoted values: "42" becomes the long 42, while "4.5" or "1e3" fail the integer parse
		// and become doubles.
		if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
		{
			return number;
		}
		return node.AsDouble;
	}

	// The players' pictures are kept as PNG files in the persistent data folder.
	private static string TexturePath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name + ".png");
	}

	public static Texture2D loadTexture(string name)
	{
		if (!File.Exists(TexturePath(name)))
		{
			return null;
		}

		// LoadImage replaces the 64 x 64 placeholder size with the size of the stored image.
		Texture2D texture = new Texture2D(64, 64, TextureFormat.RGB24, false);
		texture.LoadImage(File.ReadAllBytes(TexturePath(name)));
		return texture;
	}

	public static void saveTexture(Texture2D texture, string name)
	{
		File.WriteAllBytes(TexturePath(name), texture.EncodeToPNG());
	}

	public static void DeleteTexture(string name)
	{
		File.Delete(TexturePath(name));
	}
}
