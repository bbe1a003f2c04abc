// Stands in for the Unity engine (UnityEngine): the legacy Animation component playing blank clips: a clip of any name
// plays for ClipLength seconds of game time (forwards or backwards with its speed), or until Stop when it loops. A clip
// the content adds (AddClip) keeps its own wrap mode, and one that animates its object's active state sets it at its end.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		// Every clip is blank and lasts this long.
		internal const float ClipLength = 0.3f;
		// Play() without a name plays the default clip.
		const string DefaultClip = "";

		[NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		WrapMode m_WrapMode = WrapMode.Default;
		// The clips written as content (AddClip), with their own wrap modes; the clones share them.
		Dictionary<string, AnimationClip> clips;

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			AnimationState s;
			if (!states.TryGetValue(name ?? DefaultClip, out s))
			{
				s = new AnimationState();
				s.wrapMode = ClipMode(name) != WrapMode.Default ? ClipMode(name) : m_WrapMode;
				states[name ?? DefaultClip] = s;
			}
			return s;
		}

		WrapMode ClipMode(string name)
		{
			AnimationClip clip;
			return clips != null && clips.TryGetValue(name ?? DefaultClip, out clip) ? clip.wrapMode : WrapMode.Default;
		}

		// Setting it sets the wrap mode of every clip that has none of its own, as Unity does.
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set
			{
				m_WrapMode = value;
				foreach (KeyValuePair<string, AnimationState> s in states)
					if (ClipMode(s.Key) == WrapMode.Default) s.Value.wrapMode = value;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clips == null) clips = new Dictionary<string, AnimationClip>();
			clips[newName] = clip;
			states.Remove(newName);
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.Playing) return true;
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name ?? DefaultClip, out s) && s.Playing;
		}

		public bool Play() { return Play(DefaultClip); }

		// Stops the other clips and plays this one from its current time.
		public bool Play(string animation)
		{
			AnimationState target = State(animation);
			foreach (AnimationState s in states.Values)
				if (s != target) s.Stop();
			target.Play();
			AnimationClip clip;
			if (clips != null && clips.TryGetValue(animation ?? DefaultClip, out clip) && clip.activeAtEnd.HasValue)
				ending.Add(new Ending { animation = this, state = target, active = clip.activeAtEnd.Value });
			return true;
		}

		// The clips playing that set their object's active state: one that runs to its end leaves the object so.
		class Ending { public Animation animation; public AnimationState state; public bool active; }
		static readonly List<Ending> ending = new List<Ending>();

		internal static void Tick()
		{
			foreach (Ending e in ending.ToArray())
			{
				if (IsNull(e.animation)) { ending.Remove(e); continue; }
				if (e.state.Playing) continue;
				ending.Remove(e);
				if (e.state.ranOut) e.animation.gameObject.SetActive(e.active);
			}
		}

		internal static void Clear() { ending.Clear(); }

		public void Stop()
		{
			foreach (AnimationState s in states.Values) s.Stop();
		}
	}

	public class AnimationState
	{
		// Time at the game time "since"; it runs on at speed while playing.
		double baseTime, since;
		float m_Speed = 1f;
		bool playing;
		internal WrapMode wrapMode;
		internal bool ranOut;		// stopped at its end, not by Stop or another clip

		internal AnimationState() { }

		public float length { get { return Animation.ClipLength; } }

		bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

		double Current { get { return playing ? baseTime + (Player.now - since) * m_Speed : baseTime; } }

		// A clip that does not loop stops (and rewinds) when its time runs out of 0..length.
		internal bool Playing
		{
			get
			{
				if (!playing) return false;
				double t = Current;
				double e = Player.Epsilon;
				bool inside = m_Speed > 0 ? t > -e && t < length - e : m_Speed < 0 ? t > e && t < length + e : true;
				if (Loops || inside) return true;
				Stop();
				ranOut = true;
				return false;
			}
		}

		internal void Play()
		{
			if (Playing) return;
			since = Player.now;
			playing = true;
			ranOut = false;
		}

		internal void Stop()
		{
			playing = false;
			baseTime = 0;
		}

		public float time
		{
			get { return Playing ? (float)Current : (float)baseTime; }
			set { baseTime = value; since = Player.now; }
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				baseTime = Current;
				since = Player.now;
				m_Speed = value;
			}
		}
	}

	// A clip: blank, but for the wrap mode it was made with and the active state it may give its object (m_IsActive).
	public class AnimationClip : Object
	{
		public WrapMode wrapMode;
		internal bool? activeAtEnd;

		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			if (relativePath == "" && type == typeof(GameObject) && propertyName == "m_IsActive")
				activeAtEnd = curve.keys[curve.keys.Length - 1].value > 0.5f;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
	}

	// Only the value is read: the last key's gives the active state.
	public struct Keyframe
	{
		public float value;

		public Keyframe(float time, float value) { this.value = value; }
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
	}
}
