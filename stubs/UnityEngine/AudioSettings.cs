// Stand-in for the Unity engine's AudioSettings: the mixer's output sample rate.
namespace UnityEngine
{
	public sealed class AudioSettings
	{
		internal const int DefaultSampleRate = 44100;
		static int sampleRate = DefaultSampleRate;

		public static int outputSampleRate { get { return sampleRate; } set { sampleRate = value; } }
	}
}
