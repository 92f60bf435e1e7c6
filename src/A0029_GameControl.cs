/*
 * Persistent singleton that owns the fade overlay. The first instance spawns it from the fade
 * prefab and fades the screen in, and later duplicates destroy themselves. FadeScreen(1) arms a
 * scene load while other directions do not. FreezeScreen and FreeScreen add and remove a collider
 * on the overlay.
 */
using UnityEngine;
using System.Collections.Generic;

public class A0029_GameControl : MonoBehaviour
{
	private int currentInvention;
	private int solvedCount;

	public Transform fade;
	private A0029_FadeScreen fadeScreen;

	private static A0029_GameControl instance;
	private Dictionary<int, A0029_Cogwheel> wheelPos = new Dictionary<int, A0029_Cogwheel> ();

	public static A0029_GameControl Instance
	{
		get { return instance;}
	}

    private void Start()
	{
		if (Instance == null) {
			instance = this;
			// FadeScreen, FreezeScreen and FreeScreen all use this overlay, so they must not be
			// called before this Start has run.
			fadeScreen = ((Transform) Instantiate (fade)).GetComponent<A0029_FadeScreen> ();
			fadeScreen.name = "FadeScreen";
			DontDestroyOnLoad(gameObject);
			FadeScreen(0);
		} else {
			Destroy(gameObject);
		}
	}
	
	private void OnApplicationQuit() {}

	public void FadeScreen (int direction)
	{
		fadeScreen.gameObject.active = true;

		if (direction == 1) {
			fadeScreen.IsLoadNewScene = true;
		} else {
			fadeScreen.IsLoadNewScene = false;
		}

		fadeScreen.Fade (direction);
	}

	public void LoadNewScene ()
	{
		FreeScreen ();
		Application.LoadLevel ("A0029_TransitScene");
	}

	public void FreezeScreen ()
	{
		fadeScreen.gameObject.AddComponent<BoxCollider>();
	}

	public void FreeScreen ()
	{
		// Removes the collider added by FreezeScreen, so the overlay stops catching raycasts.
		Destroy (fadeScreen.collider);
	}
}
