// Stands in for the Unity engine (UnityEngine): Resources (the game's data under src/Assets/Resources, copied beside the
// program), Application, PlayerPrefs (a file in persistentDataPath) and WWW (there is no network).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml" };
		// Unity hands out the same asset object for the same path.
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		// A ScriptableObject from path.json (keys are its field names), null where there is no such file; a text asset
		// from its file, null where there is none; anything else (sprite collections, prefabs, textures ...) is blank.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path;
			Object found;
			if (loaded.TryGetValue(key, out found) && !Object.IsNull(found)) return found;
			string file = Path.Combine(Root, path);
			string name = Path.GetFileName(path);
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				found = File.Exists(file + ".json") ? FromJson(type, file + ".json", name) : null;
			else if (type == typeof(TextAsset) || type == typeof(Object))
			{
				found = null;
				foreach (string ext in TextExtensions)
					if (File.Exists(file + ext))
					{
						TextAsset t = new TextAsset();
						t.data = File.ReadAllBytes(file + ext);
						t.name = name;
						found = t;
						break;
					}
				if (found == null && type == typeof(Object)) found = Blank(typeof(GameObject), name);
			}
			else found = Blank(type, name);
			if (found != null) loaded[key] = found;
			return found;
		}

		static Object Blank(Type type, string name)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = new GameObject(name, true);
				go.placeholder = true;
				if (type == typeof(GameObject)) return go;
				return Scene.AddForPlaceholder(go, type);
			}
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// Public fields of int, float, bool, string, enums and arrays of them; arrays and strings missing from the file
		// are empty, as Unity deserialises an asset.
		static Object FromJson(Type type, string file, string name)
		{
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					JsonElement e;
					if (doc.RootElement.TryGetProperty(f.Name, out e)) f.SetValue(asset, Value(e, f.FieldType));
					else if (f.GetValue(asset) == null)
					{
						if (f.FieldType == typeof(string)) f.SetValue(asset, "");
						else if (f.FieldType.IsArray) f.SetValue(asset, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					}
				}
			}
			return asset;
		}

		static object Value(JsonElement e, Type t)
		{
			if (t.IsArray)
			{
				Type et = t.GetElementType();
				int n = e.ValueKind == JsonValueKind.Array ? e.GetArrayLength() : 0;
				Array a = Array.CreateInstance(et, n);
				for (int i = 0; i < n; i++) a.SetValue(Value(e[i], et), i);
				return a;
			}
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString();
			double d = e.ValueKind == JsonValueKind.Number ? e.GetDouble()
				: e.ValueKind == JsonValueKind.True ? 1 : e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : 0;
			if (t == typeof(bool)) return d != 0;
			if (t == typeof(float)) return (float)d;
			if (t == typeof(double)) return d;
			if (t.IsEnum) return Enum.ToObject(t, (long)d);
			return Convert.ChangeType((long)d, t);
		}

		internal static void Clear() { loaded.Clear(); }
	}

	public static class Application
	{
		// The folder in BALLOONS_DATA (read on each use), else ~/.balloons; made when missing.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("BALLOONS_DATA");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".balloons");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static string loadedLevelName { get { return Scene.loadedLevelName; } }

		// See EngineHost.RegisterScene; inside a frame the change happens at the end of the frame.
		public static void LoadLevel(string name) { Scene.RequestLoad(name); }

		// Nothing is opened: the URL is noted (EngineHost.OpenedUrls).
		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit() { EngineHost.QuitRequested = true; }

		// The game's server is a stand-in on this machine: always reachable.
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2,
	}

	// Kept in persistentDataPath/PlayerPrefs.json ({"String": {key: value}}), written on each change.
	public static class PlayerPrefs
	{
		sealed class Stored
		{
			public Dictionary<string, string> String { get; set; }
		}

		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				string file = FilePath;
				if (values != null && file == loadedFrom) return values;
				values = new Dictionary<string, string>();
				loadedFrom = file;
				if (File.Exists(file))
				{
					Stored s = JsonSerializer.Deserialize<Stored>(File.ReadAllText(file));
					if (s != null && s.String != null) values = s.String;
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
			Save();
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(new Stored { String = Values }));
		}
	}

	// There is no network: every request is done at once and failed.
	public class WWW
	{
		public WWW(string url)
		{
			Uri u;
			error = "Could not resolve host: " + (Uri.TryCreate(url, UriKind.Absolute, out u) ? u.Host : url);
			texture = new Texture2D();
		}

		public string error { get; private set; }
		public string text { get { return ""; } }
		public Texture2D texture { get; private set; }
	}
}
