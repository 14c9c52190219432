// Stand-in for the Unity engine (headless): legacy Animation with named states whose time runs with deltaTime x speed.
// Clips are blank placeholders: a name, a length, a wrap mode and events.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in clips)
						if (c != null)
							AddClip(c, c.name);
					if (clip != null && !states.ContainsKey(clip.name))
						AddClip(clip, clip.name);
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				return States.TryGetValue(name, out state) ? state : null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States.Values)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			States[newName] = new AnimationState(this, clip, newName);
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in States.Values)
				if (s != state)
					s.Halt();
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values)
				s.Halt();
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
				state.Halt();
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States.Values).GetEnumerator();
		}
	}

	public sealed class AnimationState
	{
		internal readonly Animation owner;
		public AnimationClip clip { get; private set; }
		public string name { get; private set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			this.owner = owner;
			this.clip = clip;
			this.name = name;
			speed = 1f;
			wrapMode = clip.wrapMode;
		}

		internal void Halt()
		{
			enabled = false;
			time = 0f;
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}
}
