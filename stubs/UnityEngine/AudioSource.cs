// Stand-in for the Unity engine's AudioSource: plays its clip and one-shots in scaled time (silently), so it knows what it plays and until when.
using System;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		AudioClip clipValue;
		float pitchValue = 1f;
		bool playing;
		float position;
		float oneShotLeft;
		float syncedAt;
		AudioClip lastOneShotClip;
		float lastOneShotAt = -1f;
		float volumeValue = 1f;

		public bool loop;
		public bool playOnAwake = true;
		public int priority = 128;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;

		public AudioClip clip { get { return clipValue; } set { Sync(); clipValue = value; } }
		// clamped to 0..1, as Unity does
		public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }
		public float pitch { get { return pitchValue; } set { Sync(); pitchValue = value; } }

		// true from Play until the clip has run (pitch scales it), for ever when looping, and while a one-shot runs
		public bool isPlaying { get { return Running && Sync() && (playing || oneShotLeft > 0f); } }

		// the clip of the last PlayOneShot and the Time.time it was played at (-1 if none), for the host and the tests
		public AudioClip lastOneShot { get { return lastOneShotClip; } }
		public float lastOneShotTime { get { return lastOneShotAt; } }

		bool Running { get { return !isDestroyed && !isAsset && isEnabled && owner != null && owner.activeInHierarchy; } }

		// advances the play position by the scaled time passed since the last look, and ends a clip that has run out
		bool Sync()
		{
			float passed = Time.time - syncedAt;
			syncedAt = Time.time;
			if (passed <= 0f) return true;
			float rate = Math.Abs(pitchValue);
			if (playing)
			{
				position += passed * rate;
				if (!loop && (Object.IsNull(clipValue) || position >= clipValue.length)) { playing = false; position = 0f; }
			}
			if (oneShotLeft > 0f) oneShotLeft -= passed * rate;
			return true;
		}

		public void Play()
		{
			if (!Running) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			Sync();
			position = 0f;
			playing = !Object.IsNull(clipValue);
		}

		public void Stop()
		{
			Sync();
			playing = false;
			position = 0f;
			oneShotLeft = 0f;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (Object.IsNull(clip)) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
			if (!Running) { Debug.LogWarning("Can not play a disabled audio source"); return; }
			Sync();
			oneShotLeft = Math.Max(oneShotLeft, clip.length);
			lastOneShotClip = clip;
			lastOneShotAt = Time.time;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			GameObject go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			// Destroy counts scaled time here, as the clip does
			Destroy(go, clip.length);
		}

		internal override void EngineEnable()
		{
			syncedAt = Time.time;
			if (playOnAwake && !Object.IsNull(clipValue)) Play();
		}

		internal override void EngineDisable()
		{
			playing = false;
			position = 0f;
			oneShotLeft = 0f;
		}

		internal override void AfterClone()
		{
			playing = false;
			position = 0f;
			oneShotLeft = 0f;
			lastOneShotClip = null;
			lastOneShotAt = -1f;
		}
	}
}
