// Stand-in for the game engine's animation (Unity 4 API): legacy Animation keeps which clip plays and
// fires the clip's events as playback passes them; Animator keeps its parameters and current state;
// AnimationCurve interpolates its keys. Nothing moves on screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	[Serializable]
	public class AnimationEvent
	{
		public string functionName = "";
		public float time;
	}

	// A placeholder clip lasts 1 s; the host may set name, length, wrapMode and events.
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public List<AnimationEvent> events = new List<AnimationEvent>();
	}

	public class AnimationState
	{
		internal AnimationClip _clip;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode;

		public string name { get { return _clip.name; } }
		public float length { get { return _clip.length; } }
		public AnimationClip clip { get { return _clip; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		[NonSerialized] private bool _live;
		internal List<AnimationClip> _clips = new List<AnimationClip>();
		[NonSerialized] private Dictionary<string, AnimationState> _states;
		[NonSerialized] private AnimationState _playing;
		[NonSerialized] private bool _fresh;
		[NonSerialized] private Queue<AnimationState> _queue = new Queue<AnimationState>();

		public void AddClip (AnimationClip clip, string newName)
		{
			AnimationClip named = clip;
			if (clip.name != newName)
			{
				named = new AnimationClip { name = newName, length = clip.length, wrapMode = clip.wrapMode, events = clip.events };
			}
			_clips.RemoveAll(c => c.name == newName);
			_clips.Add(named);
			_states = null;
		}

		// Made on demand: a 1-s placeholder for a clip that was never added.
		public AnimationState this[string name]
		{
			get
			{
				if (_states == null)
				{
					_states = new Dictionary<string, AnimationState>();
					if (clip != null && !_clips.Exists(c => c.name == clip.name))
					{
						_clips.Insert(0, clip);
					}
					foreach (AnimationClip c in _clips)
					{
						_states[c.name] = new AnimationState { _clip = c, wrapMode = c.wrapMode };
					}
				}
				AnimationState s;
				// Here an unknown name gets a new placeholder clip added to the list; Unity's
				// indexer returns null for a name that has no clip.
				if (!_states.TryGetValue(name, out s))
				{
					AnimationClip c = new AnimationClip { name = name };
					_clips.Add(c);
					s = new AnimationState { _clip = c };
					_states[name] = s;
				}
				return s;
			}
		}

		public bool Play ()
		{
			AnimationClip c = clip ?? (_clips.Count > 0 ? _clips[0] : null);
			return c != null && Play(c.name);
		}

		public bool Play (string animation)
		{
			_queue.Clear();
			Start(this[animation]);
			// This is true even for a name with no clip, while Unity's Play returns false when the
			// animation cannot be played.
			return true;
		}

		public void CrossFade (string animation)
		{
			Play(animation);
		}

		public void CrossFade (string animation, float fadeLength)
		{
			// The fadeLength is ignored and the clip switches at once, while Unity blends the old
			// and new clips over fadeLength seconds.
			Play(animation);
		}

		public void PlayQueued (string animation)
		{
			if (_playing == null)
			{
				Start(this[animation]);
			}
			else
			{
				_queue.Enqueue(this[animation]);
			}
		}

		public void Stop ()
		{
			_queue.Clear();
			if (_playing != null)
			{
				_playing.time = 0;
			}
			_playing = null;
		}

		// The default clip starts by itself when the animation comes alive.
		internal void Refresh ()
		{
			bool live = !_destroyed && enabled && _gameObject.alive;
			if (live && !_live && playAutomatically && clip != null)
			{
				Play(clip.name);
			}
			_live = live;
		}

		private void Start (AnimationState s)
		{
			s.time = 0;
			_playing = s;
			_fresh = true;
		}

		// Plays on by dt (scaled time) and fires the events passed.
		internal void Advance (float dt)
		{
			if (_playing == null || dt == 0 || !enabled || _destroyed || !_gameObject.alive)
			{
				return;
			}
			AnimationState s = _playing;
			float length = Math.Max(s.length, 1e-4f);
			float from = s.time;
			float to = from + dt * s.speed;
			if (float.IsNaN(to) || float.IsInfinity(to))
			{
				to = length;
			}
			// Only Loop wraps. PingPong ends at the clip's length like Once, while Unity plays it
			// forward and back without end.
			bool loop = s.wrapMode == WrapMode.Loop;
			bool fresh = _fresh;
			_fresh = false;
			while (true)
			{
				float end = loop ? Math.Min(to, length) : to;
				foreach (AnimationEvent e in s._clip.events.ToArray())
				{
					if ((fresh ? e.time >= from : e.time > from) && e.time <= end)
					{
						Fire(e);
						if (_playing != s || _destroyed)
						{
							return;
						}
					}
				}
				if (!loop || to < length)
				{
					break;
				}
				to -= length;
				from = 0;
				fresh = true;
			}
			s.time = to;
			if (!loop && to >= length && s.wrapMode != WrapMode.ClampForever)
			{
				s.time = 0;
				_playing = null;
				if (_queue.Count > 0)
				{
					Start(_queue.Dequeue());
				}
			}
		}

		private void Fire (AnimationEvent e)
		{
			// The event's function gets no value from the event, while Unity passes the event's
			// parameter when the function takes one.
			_gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class RuntimeAnimatorController : Object
	{
	}

	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		private Dictionary<AnimationClip, AnimationClip> _overrides = new Dictionary<AnimationClip, AnimationClip>();

		public AnimationClip this[AnimationClip original]
		{
			get
			{
				AnimationClip c;
				return _overrides.TryGetValue(original, out c) ? c : original;
			}
			set { _overrides[original] = value; }
		}
	}

	public struct AnimatorStateInfo
	{
		internal string _name;

		public bool IsName (string name)
		{
			return _name != null && _name == name;
		}
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] private Dictionary<string, object> _parameters = new Dictionary<string, object>();
		[NonSerialized] private string _state;

		public void Play (string stateName)
		{
			_state = stateName;
		}

		public void Play (string stateName, int layer)
		{
			_state = stateName;
		}

		public void CrossFade (string stateName, float transitionDuration)
		{
			_state = stateName;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo { _name = _state };
		}

		// Cross fades take effect at once, so there is no next state.
		public AnimatorStateInfo GetNextAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo();
		}

		public void SetBool (string name, bool value)
		{
			_parameters[name] = value;
		}

		public bool GetBool (string name)
		{
			object v;
			return _parameters.TryGetValue(name, out v) && v is bool && (bool)v;
		}

		public void SetInteger (string name, int value)
		{
			_parameters[name] = value;
		}

		public void SetTrigger (string name)
		{
			_parameters[name] = true;
		}

		// Head IK: nothing is posed.
		public void SetLookAtPosition (Vector3 lookAtPosition)
		{
		}

		public void SetLookAtWeight (float weight)
		{
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe (float time, float value)
		{
			this.time = time;
			this.value = value;
		}
	}

	// Straight lines between keys, held flat before the first and after the last.
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve ()
		{
			this.keys = new Keyframe[0];
		}

		public AnimationCurve (params Keyframe[] keys)
		{
			this.keys = keys;
		}

		/// <summary>
		/// Unity interpolates between keys along their tangents. Here keys have no tangents and the
		/// segments are straight.
		/// </summary>
		public float Evaluate (float time)
		{
			if (keys == null || keys.Length == 0)
			{
				return 0f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].value;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
				}
			}
			return keys[keys.Length - 1].value;
		}
	}
}
