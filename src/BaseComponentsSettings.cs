using UnityEngine;

/// <summary>
/// Settings shared by the base components: the language the texts are shown in and the scene the
/// credits exit goes back to.
/// </summary>
public class BaseComponentsSettings {
	
	// The names are stored in PlayerPrefs ("langSet") and matched inside texture names, so they must
	// stay these two-letter codes.
	public enum Language { none, en, sv, de, it, fr, es, kr }
	
	public static Language languageUsed = Language.none;
	
	// The scene holding the MainCamera with Main, loaded again when the info scene is left.
	public static string appStartScene = "PaintApp";
}
