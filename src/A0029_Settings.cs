using UnityEngine;

/// <summary>
/// Scene-persistent settings: the info language, the difficulty toggle and the scene the transit
/// scene goes on to. Language and toggle are stored in PlayerPrefs and read back at start.
/// </summary>
public class A0029_Settings : MonoBehaviour
{
	public string nextLevelToLoad;
	public bool allowFakeComponents = true;
	public A0029_Language language = A0029_Language.en;

	private static A0029_Settings instance;

	public static A0029_Settings Instance
	{
		get { return instance;}
	}

	void Awake ()
	{
		// A copy in a re-entered scene leaves the first one in place.
		if (instance != null) {
			return;
		}

		instance = this;
		DontDestroyOnLoad (gameObject);
		language = (A0029_Language) PlayerPrefs.GetInt ("A0029_Language", (int) language);
		allowFakeComponents = PlayerPrefs.GetInt ("A0029_AllowFakeComponents", allowFakeComponents ? 1 : 0) == 1;
	}

	void OnLevelWasLoaded (int level)
	{
		// The transit scene only passes on to the scene chosen before the fade.
		if (Application.loadedLevelName == "A0029_TransitScene") {
			Application.LoadLevel (nextLevelToLoad);
		}
	}

	public void SetLanguage (A0029_Language newLanguage)
	{
		language = newLanguage;
		PlayerPrefs.SetInt ("A0029_Language", (int) language);
	}

	public void AllowFakeComponents (bool allow)
	{
		allowFakeComponents = allow;
		PlayerPrefs.SetInt ("A0029_AllowFakeComponents", allow ? 1 : 0);
	}
}
