// Stands in for the Unity engine (UnityEngine): Debug (to standard error), Time (1/30 s a frame), Random (seeded), and
// Social / Game Center (nobody is signed in).
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Debug
	{
		// A release build.
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	// Game time: every frame lasts 1/30 s, so runs repeat exactly.
	public static class Time
	{
		public static float time { get { return (float)Player.now; } }
		public static float deltaTime { get { return (float)Player.Step; } }
		public static float realtimeSinceStartup { get { return (float)Player.now; } }
		// Unity's default.
		public static float maximumDeltaTime { get { return 0.333333343f; } }
	}

	// Seeded from BALLOONS_SEED when set, else from the clock.
	public static class Random
	{
		static System.Random rng;

		static Random() { Reseed(); }

		internal static void Reseed()
		{
			int s;
			rng = new System.Random(int.TryParse(Environment.GetEnvironmentVariable("BALLOONS_SEED"), out s) ? s : Environment.TickCount);
		}

		// 0 to 1, both included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// min to max, both included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// min included, max excluded; min where max is not above it.
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	// Nobody is signed in to the platform's social service.
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
		}

		static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
	}
}

namespace UnityEngine.UI
{
	internal static class NamespaceMarker { }
}
