// Stand-in for the Unity engine's WaitForSeconds: resumes a coroutine once that much scaled time has passed.
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		internal float until = -1f;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
		internal override bool keepWaiting
		{
			get
			{
				if (until < 0f) until = Time.time + seconds;
				return Time.time < until;
			}
		}
	}
}
