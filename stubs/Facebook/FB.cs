// Stand-in for the Facebook Unity SDK 6 (sign-in, Graph API, app requests, canvas payments).
// Nobody is signed in until FB.Login; it then signs in the player and the friends listed in facebook.json beside this
// file (copied to the output): {"me": {id, first_name, last_name}, "friends": [{id, first_name, last_name, installed}]},
// "installed" marking the friends who play. FB.API answers "me", "me/friends" and "<id>/picture" (a blank texture)
// from that file and gives every POST (Open Graph stories) a new id; FB.AppRequest records its request in Requests.
// FB.Canvas.Pay refuses: nothing is ever paid.
using System;
using System.Collections.Generic;
using System.IO;
using SimpleJSON;
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public static class FB
{
	// For tests only: while set, FB.Login refuses to sign in.
	public static bool RefuseLogin;

	// The app requests the game sent: {request, from, to: [...], message, title, data}.
	public static readonly List<JSONNode> Requests = new List<JSONNode>();
	static int posts;

	static JSONNode settings;
	static JSONNode Settings {
		get {
			if (settings == null) {
				settings = JSONNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Facebook", "facebook.json")));
			}
			return settings;
		}
	}

	public static string UserId { get; private set; } = "";
	public static bool IsLoggedIn { get { return UserId.Length > 0; } }

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (RefuseLogin) {
			Answer(callback, new FBResult("{\"is_logged_in\":false}", "The user refused to sign in"));
			return;
		}
		UserId = Settings["me"]["id"];
		JSONNode answer = new JSONClass();
		answer["is_logged_in"].AsBool = true;
		answer["user_id"] = UserId;
		Answer(callback, new FBResult(answer.ToString()));
	}

	public static void Logout()
	{
		UserId = "";
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		string path = query.Replace("https://graph.facebook.com", "");
		string args = string.Empty;
		if (path.IndexOf('?') >= 0) {
			args = path.Substring(path.IndexOf('?') + 1);
			path = path.Substring(0, path.IndexOf('?'));
		}
		path = path.Trim('/');

		if (!IsLoggedIn) {
			Answer(callback, new FBResult(null, "No user is signed in"));
		} else if (method == Facebook.HttpMethod.POST) {
			posts++;
			Answer(callback, new FBResult("{\"id\":\"" + UserId + "_" + posts + "\"}"));
		} else if (path == "me") {
			Answer(callback, new FBResult(Settings["me"].ToString()));
		} else if (path == "me/friends") {
			Answer(callback, new FBResult("{\"data\":" + Settings["friends"].ToString() + "}"));
		} else if (path.EndsWith("/picture")) {
			Answer(callback, new FBResult(new Texture2D(Argument(args, "width", 50), Argument(args, "height", 50), TextureFormat.RGB24, false)));
		} else {
			Answer(callback, new FBResult(null, "Unsupported request: " + query));
		}
	}

	// Sends an app request; without recipients the friend selector opens and, with nobody to tick, sends it to every
	// friend of the settings file who is not excluded.
	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn) {
			Answer(callback, new FBResult(null, "No user is signed in"));
			return;
		}
		List<string> recipients = new List<string>();
		if (to != null && to.Length > 0) {
			recipients.AddRange(to);
		} else {
			for (int i = 0; i < Settings["friends"].Count; i++) {
				string friend = Settings["friends"][i]["id"];
				if (excludeIds == null || Array.IndexOf(excludeIds, friend) < 0) {
					recipients.Add(friend);
				}
			}
		}
		JSONNode request = new JSONClass();
		request["request"] = "" + (Requests.Count + 1);
		request["from"] = UserId;
		for (int i = 0; i < recipients.Count; i++) {
			request["to"][i] = recipients[i];
		}
		request["message"] = message;
		request["title"] = title;
		request["data"] = data;
		Requests.Add(request);
		Answer(callback, new FBResult(request.ToString()));
	}

	static int Argument(string args, string name, int defaultValue)
	{
		foreach (string arg in args.Split('&')) {
			int value;
			if (arg.StartsWith(name + "=") && int.TryParse(arg.Substring(name.Length + 1), out value)) {
				return value;
			}
		}
		return defaultValue;
	}

	static void Answer(FacebookDelegate callback, FBResult result)
	{
		if (callback != null) {
			callback(result);
		}
	}

	public static class Canvas
	{
		public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate callback = null)
		{
			Answer(callback, new FBResult(null, "Payments are not available"));
		}
	}
}

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public FBResult(Texture2D texture)
	{
		Text = string.Empty;
		Texture = texture;
	}

	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }
}

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
	}
}

namespace com.facebook.unity.sdk.VK
{
	internal static class NamespaceMarker { }
}

namespace com.facebook.unity.sdk.VK.ApiResponseParams
{
	internal static class NamespaceMarker { }
}
