/*
 * Scene name constants for the start menu scene and the game scene.
 */
using UnityEngine;

public struct Scenes {
	
	public const string StartSceneName = "start_menu";
	public const string GameSceneName = "island";
	
}
