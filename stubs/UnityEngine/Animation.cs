// Stand-in for the Unity engine's Animation (legacy): named AnimationStates played, cross-faded and stopped, advanced each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		internal List<AnimationState> states = new List<AnimationState>();
		AnimationClip defaultClip;

		public bool playAutomatically = true;
		public WrapMode wrapMode;

		// the default clip, played by Play() and on waking when playAutomatically is set; it gets a state of its name
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (!Object.IsNull(value) && states.Find(s => s.clip == (object)value) == null) AddClip(value, value.name);
			}
		}

		public AnimationState this[string name] { get { return Find(name); } }

		public bool IsPlaying(string name)
		{
			AnimationState state = Find(name);
			return state != null && state.playing;
		}

		AnimationState Find(string name) { return states.Find(s => s.name == name); }

		public void AddClip(AnimationClip clip, string newName)
		{
			if (Object.IsNull(clip)) { Debug.LogError("AddClip: the clip is null"); return; }
			AnimationState state = Find(newName);
			if (state != null) state.clip = clip;
			else states.Add(new AnimationState(this, clip, newName));
		}

		public bool Play()
		{
			if (Object.IsNull(defaultClip)) return false;
			AnimationState state = states.Find(s => s.clip == (object)defaultClip);
			return state != null && Play(state.name);
		}

		// plays the state at once and stops the others; a state already playing goes on from where it is
		public bool Play(string animation)
		{
			AnimationState state = Lookup(animation);
			if (state == null) return false;
			foreach (AnimationState other in states) if (other != state) other.Halt();
			state.playing = true;
			state.weight = 1f;
			state.fadeTarget = -1f;
			return true;
		}

		// fades the state in and the others out over fadeLength seconds; the others stop once faded out
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = Lookup(animation);
			if (state == null) return;
			foreach (AnimationState other in states) if (other != state && other.playing) other.FadeTo(0f, fadeLength);
			if (!state.playing) { state.playing = true; state.weight = 0f; }
			state.FadeTo(1f, fadeLength);
		}

		AnimationState Lookup(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!\nPlease attach an animation clip with the name '" + animation + "' or call this function only for existing animations.");
			return state;
		}

		// stopping rewinds
		public void Stop() { foreach (AnimationState state in states) state.Halt(); }

		internal override void EngineEnable()
		{
			if (playAutomatically && !Object.IsNull(defaultClip)) Play();
		}

		internal override void EngineUpdate()
		{
			foreach (AnimationState state in states.ToArray())
			{
				if (isDestroyed || !owner.activeInHierarchy || !isEnabled) return;
				if (state.playing) state.Advance(Time.deltaTime, owner);
			}
		}

		internal override void AfterClone() { states = states.ConvertAll(s => s.CopyFor(this)); }
	}
}
