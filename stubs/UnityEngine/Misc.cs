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
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}

	// Game time: every frame lasts 1/30 s, so runs repeat exactly.
	public static class Time
	{
		static float maxDelta = 0.333333343f;

		public static float time { get { return (float)Player.now; } }
		public static float deltaTime { get { return (float)Player.Step; } }
		public static float realtimeSinceStartup { get { return (float)Player.now; } }
		public static int frameCount { get { return Player.frame; } }
		public static float maximumDeltaTime { get { return maxDelta; } set { maxDelta = value; } }
	}

	// Seeded from BALLOONS_SEED when set (else from the clock), or by setting Random.seed.
	public static class Random
	{
		static System.Random rng;
		static int m_Seed;

		static Random() { Reseed(); }

		internal static void Reseed()
		{
			int s;
			seed = int.TryParse(Environment.GetEnvironmentVariable("BALLOONS_SEED"), out s) ? s : Environment.TickCount;
		}

		public static int seed
		{
			get { return m_Seed; }
			set { m_Seed = value; rng = new System.Random(value); }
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
			public bool authenticated { get { return false; } }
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
		bool authenticated { get; }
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
