// Stand-in for the Unity engine (headless): legacy Animation with named states whose time runs with deltaTime x speed.
// Clips are blank placeholders: a name, a length, a wrap mode and events.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public AnimationClip[] clips = new AnimationClip[0];
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states;
		bool wasActive;

		internal static void Animate(float dt)
		{
			foreach (GameObject go in Runtime.Scene())
				foreach (Animation a in go.GetComponents(typeof(Animation)))
					a.Tick(dt);
		}

		// Plays the default clip when its object becomes active, and moves each playing state on.
		void Tick(float dt)
		{
			bool active = go.activeSelf && enabled;
			if (active && !wasActive && playAutomatically)
				Play();
			wasActive = active;
			if (!active)
				return;
			foreach (AnimationState s in new List<AnimationState>(States.Values))
				if (s.enabled)
					s.Advance(dt);
		}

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

		public void AddClip(AnimationClip clip, string newName)
		{
			States[newName] = new AnimationState(this, clip);
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>
		/// Every other state is halted here, since this stub has no layers; Unity's default play
		/// mode stops only the states on the same layer.
		/// </summary>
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
	}

	public sealed class AnimationState
	{
		internal readonly Animation owner;
		public AnimationClip clip { get; private set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		internal AnimationState(Animation owner, AnimationClip clip)
		{
			this.owner = owner;
			this.clip = clip;
			speed = 1f;
			wrapMode = clip.wrapMode;
		}

		internal void Advance(float dt)
		{
			float from = time;
			time += dt * speed;
			foreach (AnimationEvent e in clip.events)
				if (speed >= 0f ? Passed(from, time, e.time) : Passed(time, from, e.time))
					owner.gameObject.SendMessage(e.functionName, null, SendMessageOptions.DontRequireReceiver);
			WrapMode mode = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
			if ((mode == WrapMode.Once || mode == WrapMode.Default) && (time >= length || time < 0f))
				Halt();
		}

		// Whether an event at `at` lies in (from, to], counting each loop of the clip.
		bool Passed(float from, float to, float at)
		{
			WrapMode mode = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
			if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && length > 0f)
				return Mathf.Floor((to - at) / length) > Mathf.Floor((from - at) / length);
			return from < at && at <= to || from == 0f && at == 0f && to > 0f;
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
