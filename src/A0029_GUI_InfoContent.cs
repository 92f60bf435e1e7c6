using UnityEngine;

/// <summary>
/// The info text: one child per language, named by its code (sv, de, en); only the chosen one shows.
/// </summary>
public class A0029_GUI_InfoContent : MonoBehaviour
{
	// In the order of A0029_Language.
	public GUI_ModeSwitchButton[] languageButtons;

	void Start ()
	{
		// Shows the stored language at start.
		A0029_Language language = A0029_Settings.Instance.language;
		UpdateLanguage (language);
		languageButtons [(int) language].Select (true);
	}

	public void UpdateLanguage (A0029_Language language)
	{
		foreach (Transform text in transform) {
			text.gameObject.active = text.name == language.ToString ();
		}
	}
}
