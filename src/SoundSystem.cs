using UnityEngine;

/// <summary>
/// The app's sounds, added to the camera at start. It loads its own clips from Resources and plays
/// them through three audio sources on its object: one for effects, one for the menu music and one
/// for the second (streetart) track, so the two tracks never share a source.
/// </summary>
public class SoundSystem : MonoBehaviour {
	
	// Set to true to fade the music out; it clears itself once the music is silent.
	public bool fadeOutMusic;
	
	private AudioSource effects;
	private AudioSource menueMusic;
	private AudioSource music2;
	
	private AudioClip buttonPress;
	private AudioClip exitWindowPress;
	private AudioClip slideShutterPress;
	private AudioClip cameraSound;
	private AudioClip swipe3;
	private AudioClip cutFail;
	private AudioClip smallCut;
	private Object[] productSounds;
	
	private bool fadeInMenueMusic;
	
	// Volume change per second while fading.
	private float fadeSpeed = 1.0f;
	
	void Awake()
	{
		effects = gameObject.AddComponent<AudioSource>();
		menueMusic = gameObject.AddComponent<AudioSource>();
		music2 = gameObject.AddComponent<AudioSource>();
		
		effects.playOnAwake = false;
		menueMusic.playOnAwake = false;
		music2.playOnAwake = false;
		menueMusic.loop = true;
		music2.loop = true;
		
		menueMusic.clip = Resources.Load("Sounds/Music/MenueMusic") as AudioClip;
		music2.clip = Resources.Load("Sounds/Music/Music2") as AudioClip;
		buttonPress = Resources.Load("Sounds/SFX/Knapp 1") as AudioClip;
		exitWindowPress = Resources.Load("Sounds/SFX/ExitWindow") as AudioClip;
		slideShutterPress = Resources.Load("Sounds/SFX/SlideShutter") as AudioClip;
		cameraSound = Resources.Load("Sounds/SFX/Camera") as AudioClip;
		swipe3 = Resources.Load("Sounds/SFX/Swipe3") as AudioClip;
		cutFail = Resources.Load("Sounds/SFX/CutFail") as AudioClip;
		smallCut = Resources.Load("Sounds/SFX/SmallCut") as AudioClip;
		productSounds = Resources.LoadAll("Sounds/Products", typeof(AudioClip));
	}
	
	public void PlayMenueMusic()
	{
		PlayTrack(menueMusic, music2);
	}
	
	public void PlayMusic2()
	{
		PlayTrack(music2, menueMusic);
	}
	
	// Plays one track at full volume (its clip, if it has one) and stops the other.
	void PlayTrack(AudioSource track, AudioSource other)
	{
		fadeOutMusic = false;
		fadeInMenueMusic = false;
		other.Stop();
		track.volume = 1.0f;
		if (!track.isPlaying && track.clip!=null)
		{
			track.Play();
		}
	}
	
	// Starts the menu music silent and raises it to full volume.
	public void FadeinMenueMusic()
	{
		fadeOutMusic = false;
		music2.Stop();
		if (!menueMusic.isPlaying && menueMusic.clip!=null)
		{
			menueMusic.volume = 0.0f;
			menueMusic.Play();
		}
		fadeInMenueMusic = true;
	}
	
	public void PlayButtonPress()
	{
		PlaySound(buttonPress);
	}
	
	public void PlayExitWindowPress()
	{
		PlaySound(exitWindowPress);
	}
	
	public void PlaySlideShutterPress()
	{
		PlaySound(slideShutterPress);
	}
	
	public void PlayCameraSound()
	{
		PlaySound(cameraSound);
	}
	
	public void PlaySwipe3()
	{
		PlaySound(swipe3);
	}
	
	public void PlayCutFail()
	{
		PlaySound(cutFail);
	}
	
	public void PlaySmallCut()
	{
		PlaySound(smallCut);
	}
	
	// One time in three one of the product sounds is played.
	public void PlayRandomProductSoundSometimes()
	{
		if (productSounds.Length>0 && Random.Range(0,3)==0)
		{
			PlaySound((AudioClip)productSounds[Random.Range(0,productSounds.Length)]);
		}
	}
	
	// A missing clip plays nothing.
	public void PlaySound(AudioClip clip)
	{
		if (clip!=null)
		{
			effects.PlayOneShot(clip);
		}
	}
	
	void Update()
	{
		if (fadeOutMusic)
		{
			fadeInMenueMusic = false;
			menueMusic.volume = Mathf.Max(0.0f, menueMusic.volume - fadeSpeed*Time.deltaTime);
			music2.volume = Mathf.Max(0.0f, music2.volume - fadeSpeed*Time.deltaTime);
			
			if (menueMusic.volume<=0.0f && music2.volume<=0.0f)
			{
				menueMusic.Stop();
				music2.Stop();
				fadeOutMusic = false;
			}
		}
		else if (fadeInMenueMusic)
		{
			menueMusic.volume = Mathf.Min(1.0f, menueMusic.volume + fadeSpeed*Time.deltaTime);
			if (menueMusic.volume>=1.0f)
			{
				fadeInMenueMusic = false;
			}
		}
	}
}
