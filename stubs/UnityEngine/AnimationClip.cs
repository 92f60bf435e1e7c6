// Stand-in for the Unity engine's AnimationClip: a named span of time (length set by the host) with a wrap mode and events; no curves.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

		public AnimationClip() { }

		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		// the clip keeps its own copy, so changing the event afterwards changes nothing, as in Unity
		public void AddEvent(AnimationEvent evt)
		{
			AnimationEvent copy = evt.Copy();
			int i = eventList.Count;
			while (i > 0 && eventList[i - 1].time > copy.time) i--;
			eventList.Insert(i, copy);
		}
	}
}
