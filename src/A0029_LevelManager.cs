using UnityEngine;

/// <summary>
/// Scene-persistent record of the level being played and the one before it; 0 is the intro screen.
/// </summary>
public class A0029_LevelManager : MonoBehaviour
{
	private static A0029_LevelManager instance;

	public static A0029_LevelManager Instance
	{
		get { return instance;}
	}

	public int PreviousLevel { get; set; }
	public int CurrentLevel { get; set; }

	void Awake ()
	{
		// A copy in a re-entered scene leaves the first one in place.
		if (instance != null) {
			return;
		}

		instance = this;
		DontDestroyOnLoad (gameObject);
	}
}
