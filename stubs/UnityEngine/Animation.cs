// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, WrapMode, PlayMode, QueueMode.
// Nothing is animated; states keep their values and their time runs with Time.time. The clips are not
// here, so a state is made on first use with a length of DefaultLength seconds.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each Animation keeps its named states, made on first lookup, and a queue of waiting states.
	/// Every public method first runs Sync, so a state's time only advances when the game calls in.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public class AnimationClip : Object
	{
		public float length = AnimationState.DefaultLength;
	}

	public class AnimationState
	{
		internal const float DefaultLength = 1f;

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float speed = 1f;
		public float time;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : DefaultLength; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationState> m_States = new List<AnimationState>();
		List<AnimationState> m_Queue = new List<AnimationState>();
		float m_LastTime = -1f;

		public WrapMode wrapMode;

		/// <summary>
		/// A name with no state gets a new one here, unlike Unity, whose indexer gives null for an
		/// unknown name.
		/// </summary>
		public AnimationState this[string name]
		{
			get { return GetState(name); }
		}

		AnimationState GetState(string name)
		{
			foreach (AnimationState s in m_States)
			{
				if (s.name == name) return s;
			}
			AnimationState n = new AnimationState();
			n.name = name;
			n.wrapMode = wrapMode;
			m_States.Add(n);
			return n;
		}

		// Runs the states' time up to Time.time: states that do not loop stop at their end, then
		// the queued ones start.
		void Sync()
		{
			float now = Time.time;
			float dt = m_LastTime < 0f ? 0f : now - m_LastTime;
			m_LastTime = now;
			if (dt <= 0f) return;
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if ((s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default) && (s.time >= s.length || s.time < 0f))
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
			if (m_Queue.Count > 0 && !AnyPlaying())
			{
				AnimationState next = m_Queue[0];
				m_Queue.RemoveAt(0);
				Start(next);
			}
		}

		bool AnyPlaying()
		{
			foreach (AnimationState s in m_States)
			{
				if (s.enabled) return true;
			}
			return false;
		}

		void Start(AnimationState s)
		{
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = 1f;
		}

		void StopOthers(AnimationState keep, PlayMode mode)
		{
			foreach (AnimationState s in m_States)
			{
				if (s != keep && (mode == PlayMode.StopAll || s.layer == keep.layer))
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}

		public bool IsPlaying(string name)
		{
			Sync();
			foreach (AnimationState s in m_States)
			{
				if (s.name == name) return s.enabled;
			}
			return false;
		}

		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }

		public bool Play(string animation, PlayMode mode)
		{
			Sync();
			AnimationState s = GetState(animation);
			StopOthers(s, mode);
			Start(s);
			return true;
		}

		public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
		/// <summary>
		/// The fade length is ignored and the switch is instant, unlike Unity, which fades the
		/// weights over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			Sync();
			AnimationState s = GetState(animation);
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.weight = targetWeight;
		}

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }

		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			Sync();
			AnimationState s = GetState(animation);
			if (queue == QueueMode.PlayNow || !AnyPlaying())
			{
				StopOthers(s, mode);
				Start(s);
			}
			else
			{
				m_Queue.Add(s);
			}
			return s;
		}

		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
	}
}
