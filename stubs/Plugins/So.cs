// Stand-in for the sound-manager plug-in (So.und): one object kept across scenes, playing sound effects and background music through its audio sources.
using UnityEngine;

public class So : MonoBehaviour
{
	static So shared;
	AudioSource effects, music;

	public static So und
	{
		get
		{
			if (shared == null)
			{
				GameObject go = new GameObject("So.und");
				DontDestroyOnLoad(go);
				shared = go.AddComponent<So>();
				shared.effects = go.AddComponent<AudioSource>();
				shared.music = go.AddComponent<AudioSource>();
			}
			return shared;
		}
	}

	public void playSound(AudioClip clip)
	{
		if (clip == null) { Debug.LogWarning("So.und: playSound without a clip"); return; }
		effects.PlayOneShot(clip);
	}

	public void playBGMusic(AudioClip clip, float volume, bool loop)
	{
		music.Stop();
		music.clip = clip;
		music.volume = volume;
		music.loop = loop;
		if (clip == null) { Debug.LogWarning("So.und: playBGMusic without a clip"); return; }
		music.Play();
	}
}
