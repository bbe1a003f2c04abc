// SKELETON (generated from the catalogue): replace every body with the real behaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Facebook;
using Unibill;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public AnimationState this[string name] { get { throw new System.NotImplementedException(); } }
		public bool isPlaying { get; }
		public WrapMode wrapMode { get; set; }
		public bool Play() { throw new System.NotImplementedException(); }
		public bool Play(string animation) { throw new System.NotImplementedException(); }
		public void Stop() { throw new System.NotImplementedException(); }
		public bool IsPlaying(string name) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class AnimationState
	{
		public float length { get; }
		public float speed { get; set; }
		public float time { get; set; }
	}
}

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get; }
		public static void OpenURL(string url) { throw new System.NotImplementedException(); }
		public static void Quit() { throw new System.NotImplementedException(); }
		public static NetworkReachability internetReachability { get; }
		public static void LoadLevel(string name) { throw new System.NotImplementedException(); }
	}
}
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}
}
namespace UnityEngine
{
	public static class PlayerPrefs
	{
		public static string GetString(string key, string defaultValue) { throw new System.NotImplementedException(); }
		public static void SetString(string key, string value) { throw new System.NotImplementedException(); }
		public static void Save() { throw new System.NotImplementedException(); }
	}
}
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; }
	}
}

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public void Play() { throw new System.NotImplementedException(); }
		public void Stop() { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled { get; set; }
	}
}

namespace UnityEngine
{
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { }
		public Vector3 extents { get; set; }
		public void Encapsulate(Bounds bounds) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; }
	}
}

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main { get; }
		public Ray ScreenPointToRay(Vector3 position) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; }
	}
}

namespace UnityEngine
{
	public class Collision
	{
		public GameObject gameObject { get; }
	}
}

namespace UnityEngine
{
	public class Collision2D
	{
	}
}

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;
		public Color(float r, float g, float b, float a) { }
		public Color(float r, float g, float b) { }
		public static Color white { get; }
		public static Color blue { get; }
	}
}

namespace UnityEngine
{
	public struct Color32
	{
		public Color32(byte r, byte g, byte b, byte a) { }
		public static implicit operator Color(Color32 c) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class Component : Object
	{
		public Transform transform { get; }
		public GameObject gameObject { get; }
		public Renderer renderer { get; }
		public Animation animation { get; }
		public Collider collider { get; }
		public Component GetComponent(string type) { throw new System.NotImplementedException(); }
		public T GetComponent<T>() where T : Component { throw new System.NotImplementedException(); }
		public T GetComponentInChildren<T>() where T : Component { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class Coroutine : YieldInstruction
	{
	}
}

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild { get; }
		public static void Log(object message) { throw new System.NotImplementedException(); }
		public static void LogError(object message) { throw new System.NotImplementedException(); }
		public static void LogWarning(object message) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public enum DeviceOrientation
	{
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
	}
}

namespace UnityEngine
{
	public class ExecuteInEditMode : System.Attribute
	{
	}
}

namespace UnityEngine
{
	public class GameObject : Object
	{
		public GameObject() { }
		public GameObject(string name) { }
		public Transform transform { get; }
		public GameObject gameObject { get; }
		public Renderer renderer { get; }
		public Animation animation { get; }
		public bool activeSelf { get; }
		public string tag { get; set; }
		public static GameObject[] FindGameObjectsWithTag(string tag) { throw new System.NotImplementedException(); }
		public void SetActive(bool value) { throw new System.NotImplementedException(); }
		public Component GetComponent(Type type) { throw new System.NotImplementedException(); }
		public Component GetComponent(string type) { throw new System.NotImplementedException(); }
		public T GetComponent<T>() where T : Component { throw new System.NotImplementedException(); }
		public T GetComponentInChildren<T>() where T : Component { throw new System.NotImplementedException(); }
		public T AddComponent<T>() where T : Component { throw new System.NotImplementedException(); }
		public Component AddComponent(Type componentType) { throw new System.NotImplementedException(); }
		public Component AddComponent(string className) { throw new System.NotImplementedException(); }
		public static GameObject Find(string name) { throw new System.NotImplementedException(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { throw new System.NotImplementedException(); }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}
}

namespace UnityEngine
{
	public static class Input
	{
		public static Vector3 mousePosition { get; }
		public static int touchCount { get; }
		public static DeviceOrientation deviceOrientation { get; }
		public static Touch GetTouch(int index) { throw new System.NotImplementedException(); }
		public static bool GetKey(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetKeyUp(KeyCode key) { throw new System.NotImplementedException(); }
		public static bool GetButton(string buttonName) { throw new System.NotImplementedException(); }
		public static void ResetInputAxes() { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public enum KeyCode
	{
		B = 98,
		E = 101,
		Escape = 27,
		S = 115,
	}
}

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader { get; set; }
		public Color color { get; set; }
		public void SetColor(string name, Color color) { throw new System.NotImplementedException(); }
		public void SetTextureOffset(string name, Vector2 offset) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = 3.1415927f;
		public static float Abs(float f) { throw new System.NotImplementedException(); }
		public static int Abs(int v) { throw new System.NotImplementedException(); }
		public static float Clamp01(float value) { throw new System.NotImplementedException(); }
		public static float Cos(float f) { throw new System.NotImplementedException(); }
		public static float Sin(float f) { throw new System.NotImplementedException(); }
		public static float Lerp(float a, float b, float t) { throw new System.NotImplementedException(); }
		public static float MoveTowards(float current, float target, float maxDelta) { throw new System.NotImplementedException(); }
		public static float Round(float f) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { throw new System.NotImplementedException(); }
		public Coroutine StartCoroutine(string methodName) { throw new System.NotImplementedException(); }
		public Coroutine StartCoroutine(string methodName, object value) { throw new System.NotImplementedException(); }
		public void Invoke(string methodName, float time) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		public static void Destroy(Object obj) { throw new System.NotImplementedException(); }
		public static void Destroy(Object obj, float t) { throw new System.NotImplementedException(); }
		public static void DestroyImmediate(Object obj) { throw new System.NotImplementedException(); }
		public static void DontDestroyOnLoad(Object target) { throw new System.NotImplementedException(); }
		public static Object Instantiate(Object original) { throw new System.NotImplementedException(); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { throw new System.NotImplementedException(); }
		public static Object FindObjectOfType(Type type) { throw new System.NotImplementedException(); }
		public static bool operator ==(Object x, Object y) { throw new System.NotImplementedException(); }
		public static bool operator !=(Object x, Object y) { throw new System.NotImplementedException(); }
		public static implicit operator bool(Object exists) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; }
		public void Play() { throw new System.NotImplementedException(); }
		public void Stop() { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public struct Quaternion
	{
		public static Quaternion identity { get; }
		public Vector3 eulerAngles { get; set; }
	}
}

namespace UnityEngine
{
	public static class Random
	{
		public static float value { get; }
		public static float Range(float min, float max) { throw new System.NotImplementedException(); }
		public static int Range(int min, int max) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public struct Ray
	{
	}
}

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Collider collider { get; }
	}
}

namespace UnityEngine
{
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }
	}
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material { get; set; }
		public bool enabled { get; set; }
		public Bounds bounds { get; }
	}
}

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; }
		public static int height { get; }
	}
}

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}

namespace UnityEngine
{
	public class SerializeField : System.Attribute
	{
	}
}

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
	}
}

namespace UnityEngine
{
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; }
		public int height { get; }
	}
}

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }
		public bool Resize(int width, int height) { throw new System.NotImplementedException(); }
		public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize) { throw new System.NotImplementedException(); }
		public byte[] EncodeToPNG() { throw new System.NotImplementedException(); }
		public bool LoadImage(byte[] data) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
	}
}

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; }
		public static float deltaTime { get; }
		public static float realtimeSinceStartup { get; }
		public static float maximumDeltaTime { get; set; }
	}
}

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
	}
}

namespace UnityEngine
{
	public class TrailRenderer : Renderer
	{
		public float time { get; set; }
	}
}

namespace UnityEngine
{
	public class Transform : Component, System.Collections.IEnumerable
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 eulerAngles { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Transform parent { get; set; }
		public Quaternion localRotation { get; set; }
		public Vector3 forward { get; }
		public void Rotate(Vector3 axis, float angle) { throw new System.NotImplementedException(); }
		public int childCount { get; }
		public Transform Find(string name) { throw new System.NotImplementedException(); }
		public Transform FindChild(string name) { throw new System.NotImplementedException(); }
		public Transform GetChild(int index) { throw new System.NotImplementedException(); }
		public IEnumerator GetEnumerator() { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public Vector2(float x, float y) { }
		public static implicit operator Vector3(Vector2 v) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;
		public Vector3(float x, float y, float z) { }
		public static Vector3 zero { get; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static bool operator ==(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static bool operator !=(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static float Distance(Vector3 a, Vector3 b) { throw new System.NotImplementedException(); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { throw new System.NotImplementedException(); }
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) { throw new System.NotImplementedException(); }
		public static float Angle(Vector3 from, Vector3 to) { throw new System.NotImplementedException(); }
	}
}

namespace UnityEngine
{
	public class WWW
	{
		public WWW(string url) { }
		public Texture2D texture { get; }
		public string text { get; }
		public string error { get; }
	}
}

namespace UnityEngine
{
	public class WaitForSeconds : YieldInstruction
	{
		public WaitForSeconds(float seconds) { }
	}
}

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
	}
}

namespace UnityEngine
{
	public class YieldInstruction
	{
		// ?? VK (VKontakte) SDK Assets/Scripts/GamePlay/BoardScript.cs:7
		// ?? VK (VKontakte) SDK Assets/Scripts/GamePlay/BoardScript.cs:8
		// ?? Omniata analytics Assets/Scripts/GamePlay/BoardScript.cs:4
		// ?? SimpleDB (SQLite wrapper?) jalsano/Assets/Scripts/ControllersGUI/LoadingScreen/WinLivesController.cs:5
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.UI
{
	internal static class NamespaceMarker { }
}
