/*
 * Language selector button: a press on it sets the shared language and calls
 * Main.ChangeLanguageSetting, and every frame it shows onTexture while the current language's name
 * appears in offTexture's name, else offTexture.
 */
using UnityEngine;

public class BeltalixSettingsButton : MonoBehaviour {

    bool clicklean = false;

    public bool on;
    public Texture2D onTexture;
    public Texture2D offTexture;

    public BaseComponentsSettings.Language myLang;


	void Start () {
        // The match is by substring of the enum name, so the texture names decide which button
        // lights for which language.
        if (offTexture.name.Contains(BaseComponentsSettings.languageUsed.ToString()))
        {
            on = true;
            gameObject.renderer.material.mainTexture = onTexture;
        }
        else
        {
            gameObject.renderer.material.mainTexture = offTexture;
        }

        if (gameObject.collider != null)
        {
            // Any existing collider is removed at once, so only the BoxCollider added next remains
            // on the object.
            DestroyImmediate(gameObject.collider);
        }

        gameObject.AddComponent<BoxCollider>();

	}
	
	void Update () {

        if (Input.GetMouseButton(0))
        {
            if (!clicklean)
            {
                clicklean = true;
                RaycastHit hit;

                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
                {
                    if (hit.collider.gameObject == gameObject)
                    {

                        // Change into the proper setting
                        BaseComponentsSettings.languageUsed = myLang;
                        Main.ChangeLanguageSetting(myLang);

                        // The sound clip is loaded by path from Resources on each press.
                        AudioSource.PlayClipAtPoint(Resources.Load("Sounds/SFX/Knapp 1") as AudioClip, Vector3.zero);
                    }
                }
            }
        }
        else if (clicklean)
        {
            clicklean = false;
        }

        // Runs every frame, so a press on another language button turns this one off.
        CheckForLanguage();

	}

    /// <summary>
    /// Make sure the glow-effect are correspodent with the language currently used.
    /// </summary>
    private void CheckForLanguage()
    {
        if (offTexture.name.Contains(BaseComponentsSettings.languageUsed.ToString()))
        {
            on = true;
            gameObject.renderer.material.mainTexture = onTexture;
        }
        else
        {
            on = false;
            gameObject.renderer.material.mainTexture = offTexture;
        }
    }
}
