// Stand-in for the Unity engine (UnityEngine): sound, animation and particles. Nothing is heard
// or drawn: a source, an animation or a particle system keeps what is set on it and counts as
// playing until it is stopped or its clip's length has passed; a clip keyed to show a child
// object shows it when it starts.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		float startedAt = float.NegativeInfinity;
		bool playing;
		public AudioClip clip;
		float vol = 1f;
		public float pitch = 1f;
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public bool loop, mute, playOnAwake = true;

		public bool isPlaying
		{
			get { return playing && (loop || clip != null && Time.realtimeSinceStartup - startedAt < clip.length); }
		}
		public float time { get { return isPlaying ? Time.realtimeSinceStartup - startedAt : 0f; } set { startedAt = Time.realtimeSinceStartup - value; } }
		public void Play() { playing = true; startedAt = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { }
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		internal readonly List<KeyValuePair<string, AnimationCurve>> activeCurves = new List<KeyValuePair<string, AnimationCurve>>();

		/// <summary>Keys a property of an object under the clip's own; the one the stand-in plays is
		/// a child's m_IsActive, set from its first key when the clip starts.</summary>
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			if (type == typeof(GameObject) && propertyName == "m_IsActive") activeCurves.Add(new KeyValuePair<string, AnimationCurve>(relativePath, curve));
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
	}

	public class AnimationState
	{
		internal float startedAt;
		internal bool playing;
		public AnimationClip clip;
		public string name;
		public float speed = 1f;
		public float time;
		public float normalizedTime;
		public WrapMode wrapMode;
		public bool enabled;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public string lastPlayed;

		/// <summary>The state of a clip; a clip that no asset holds is a blank one of length 0.</summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
				{
					AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
					states[name] = s = new AnimationState { clip = c, name = name, wrapMode = c.wrapMode };
				}
				return s;
			}
		}
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name)
		{
			foreach (AnimationState o in states.Values) o.playing = false;
			AnimationState s = this[name];
			s.playing = true; s.startedAt = Time.time; s.time = 0;
			lastPlayed = name;
			foreach (KeyValuePair<string, AnimationCurve> c in s.clip.activeCurves)
			{
				Transform t = transform.Find(c.Key);
				if (t != null) t.gameObject.SetActive(c.Value.keys[0].value > 0.5f);
			}
			return true;
		}
		public void Stop() { foreach (AnimationState s in states.Values) s.playing = false; }
		public void Stop(string name) { this[name].playing = false; }
		public void Sample() { }
		public bool IsPlaying(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) && s.playing && (s.wrapMode == WrapMode.Loop || Time.time - s.startedAt < s.length / Mathf.Max(s.speed, 0.0001f));
		}
		public bool isPlaying { get { foreach (string n in states.Keys) if (IsPlaying(n)) return true; return false; } }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public float speed = 1f;
		/// <summary>The state last asked for by Play.</summary>
		public string currentState;
		public void Play(string stateName) { currentState = stateName; }
		public void SetBool(string name, bool v) { parameters[name] = v; }
		public void SetInteger(string name, int v) { parameters[name] = v; }
		public void SetTrigger(string name) { parameters[name] = true; }
	}

	/// <summary>Draws a particle system; Unity adds one with every ParticleSystem.</summary>
	public class ParticleSystemRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		float startedAt = float.NegativeInfinity;
		bool playing;
		public float duration;
		public bool loop;
		public float emissionRate = 10f;
		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }
		public void Play() { playing = true; startedAt = Time.time; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Pause() { playing = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
	}
}
