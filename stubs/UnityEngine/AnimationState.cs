// Stand-in for the Unity engine's AnimationState: a clip's playback, advanced by deltaTime × speed, wrapped, faded, firing the clip's events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		internal Animation animation;
		internal bool playing;
		internal float fadeTarget = -1f, fadeRate;
		WrapMode wrapModeValue;

		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			this.animation = animation;
			this.clip = clip;
			this.name = name;
		}

		internal AnimationState CopyFor(Animation owner)
		{
			AnimationState copy = (AnimationState)MemberwiseClone();
			copy.animation = owner;
			return copy;
		}

		public float length { get { return Object.IsNull(clip) ? 0f : clip.length; } }

		// time over length; it keeps growing past 1 on a looping state
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		// the state's own mode, else its clip's, else its Animation's; Once when none says
		public WrapMode wrapMode
		{
			get
			{
				if (wrapModeValue != WrapMode.Default) return wrapModeValue;
				if (!Object.IsNull(clip) && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				if (animation != null && animation.wrapMode != WrapMode.Default) return animation.wrapMode;
				return WrapMode.Once;
			}
			set { wrapModeValue = value; }
		}

		internal void Halt()
		{
			playing = false;
			time = 0f;
			weight = 0f;
			fadeTarget = -1f;
		}

		internal void FadeTo(float target, float fadeLength)
		{
			if (fadeLength <= 0f) { weight = target; fadeTarget = -1f; if (target <= 0f) Halt(); return; }
			fadeTarget = target;
			fadeRate = 1f / fadeLength;
		}

		// one frame: the weight fade, then the time, with the events passed on the way
		internal void Advance(float dt, GameObject target)
		{
			if (fadeTarget >= 0f)
			{
				weight = weight < fadeTarget ? Math.Min(fadeTarget, weight + fadeRate * dt) : Math.Max(fadeTarget, weight - fadeRate * dt);
				if (weight == fadeTarget)
				{
					bool stop = fadeTarget <= 0f;
					fadeTarget = -1f;
					if (stop) { Halt(); return; }
				}
			}
			float from = time, to = time + dt * speed, len = length;
			WrapMode mode = wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || len <= 0f)
			{
				time = to;
				if (len > 0f) Fire(from, to, len, mode, target, false);
				return;
			}
			bool ended = to >= len || (speed < 0f && to <= 0f);
			to = Math.Clamp(to, 0f, len);
			time = to;
			Fire(from, to, len, mode, target, ended && from != to);
			if (ended && mode != WrapMode.ClampForever && playing) Halt();
		}

		// sends the events whose times the span [from, to) crosses (on a loop, on each lap; the end counts on a span that stops there)
		void Fire(float from, float to, float len, WrapMode mode, GameObject target, bool includeEnd)
		{
			if (from == to || Object.IsNull(clip) || clip.eventList.Count == 0) return;
			bool forward = to > from;
			float lo = Math.Min(from, to), hi = Math.Max(from, to);
			bool pingPong = mode == WrapMode.PingPong, wraps = mode == WrapMode.Loop || pingPong;
			float period = pingPong ? 2f * len : len;
			List<KeyValuePair<float, AnimationEvent>> due = new List<KeyValuePair<float, AnimationEvent>>();
			foreach (AnimationEvent e in clip.eventList.ToArray())
			{
				if (!wraps) { if (Crossed(e.time, lo, hi, forward, includeEnd)) due.Add(new KeyValuePair<float, AnimationEvent>(e.time, e)); continue; }
				float[] offsets = pingPong && e.time != 0f && e.time != len ? new float[] { e.time, period - e.time } : new float[] { e.time };
				foreach (float offset in offsets)
					for (double k = Math.Floor((lo - offset) / period); offset + k * period <= hi; k++)
					{
						float at = (float)(offset + k * period);
						if (Crossed(at, lo, hi, forward, false)) due.Add(new KeyValuePair<float, AnimationEvent>(at, e));
					}
			}
			due.Sort((a, b) => forward ? a.Key.CompareTo(b.Key) : b.Key.CompareTo(a.Key));
			foreach (KeyValuePair<float, AnimationEvent> d in due)
			{
				if (Object.IsNull(target)) return;
				object arg = d.Value.Argument;
				if (arg == null) target.SendMessage(d.Value.functionName, d.Value.messageOptions);
				else target.SendMessage(d.Value.functionName, arg, d.Value.messageOptions);
			}
		}

		// forward spans hold their start and not their end, backward spans the other way round
		static bool Crossed(float at, float lo, float hi, bool forward, bool includeEnd)
		{
			if (forward) return at >= lo && (at < hi || (includeEnd && at == hi));
			return at <= hi && (at > lo || (includeEnd && at == lo));
		}
	}
}
