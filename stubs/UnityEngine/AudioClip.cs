// Stand-in for the Unity engine's AudioClip: a sound of a given length in samples at a frequency; its samples are silence.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		int samplesValue, channelsValue = 1, frequencyValue = 44100;

		AudioClip() { }

		public float length { get { return frequencyValue > 0 ? (float)samplesValue / frequencyValue : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samplesValue = System.Math.Max(lengthSamples, 0);
			clip.channelsValue = channels;
			clip.frequencyValue = frequency;
			return clip;
		}
	}
}
