/*
 * Handles clicks on the info screen through the input manager's mouse event, subscribed in Awake
 * and removed in OnDestroy. Language buttons set and apply a language, and a toggle flips the
 * fake-components setting and its texture. A button press starts a two-second hold check before
 * the button's page is opened. Press events act by collider name and set hold or clicked flags,
 * and release events clear those flags.
 */
using UnityEngine;
using System.Collections;

public class A0029_InfoScreen : MonoBehaviour 
{
	public A0029_GUI_InfoContent infoContent;
	public GameObject fbButtonsChildLockText;
	public GameObject difficultyToggle;

	public Texture toggleOn;
	public Texture toggleOff;

	bool toggleClicked = false;
	bool fbButtonHold = false;
	bool appButtonHold = false;

	bool toggleValue = true;

	void Awake ()
	{
		InputManager.Instance.ThrowMouseEvent += MouseLogic;
	}

    void Start()
    {

		// Seeds the toggle from the stored setting so its texture matches before any click.
		toggleValue = A0029_Settings.Instance.allowFakeComponents;
		SetToggleTexture ();

		if (A0029_Cogwheel.Instance != null){
			// Cogwheels are disabled while this screen is shown; the null check covers scenes with
			// no cogwheel instance.
			A0029_Cogwheel.Instance.EnableAll(false);
		}

		fbButtonsChildLockText.renderer.enabled = false;
	}

	private void MouseLogic (GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType, RaycastHit hit)
	{
		switch (eventType) 
		{
			case MouseEventType.IsClicked:
				if (hit.collider == null){
					return;
				}

				// The content object is looked up by name on each click instead of relying on the
				// serialized field.
				infoContent = GameObject.Find("INFO_CONTENT").GetComponent<A0029_GUI_InfoContent>();

				if (hit.collider.name == "Swedish"){
					A0029_Settings.Instance.SetLanguage(A0029_Language.sv);
					infoContent.UpdateLanguage(A0029_Language.sv);
					hit.collider.transform.GetComponent<GUI_ModeSwitchButton>().Select(true);
				} else if (hit.collider.name == "German"){
					A0029_Settings.Instance.SetLanguage(A0029_Language.de);
					infoContent.UpdateLanguage(A0029_Language.de);
					hit.collider.transform.GetComponent<GUI_ModeSwitchButton>().Select(true);
				} else if (hit.collider.name == "English"){
					A0029_Settings.Instance.SetLanguage(A0029_Language.en);
					infoContent.UpdateLanguage(A0029_Language.en);
					hit.collider.transform.GetComponent<GUI_ModeSwitchButton>().Select(true);
				} else if (hit.collider.name == "_ToggleButton"){
					// Only one flip happens per press; a release over the toggle clears
					// toggleClicked and allows the next flip.
					if (!toggleClicked){
						toggleClicked = true;
						print ("toggle?");

						if (toggleValue){
							toggleValue = false;
						} else {
							toggleValue = true;
						}

						SetToggleTexture();
						A0029_Settings.Instance.AllowFakeComponents(toggleValue);
					}
				}

				else if (hit.collider.name == "FaceBookButton")
				{
                    if (!fbButtonHold)
                    {
						fbButtonHold = true;
						FacebookButton facebookButton = hit.transform.parent.GetComponent<FacebookButton>();
						hit.transform.parent.animation.Play();
						hit.transform.parent.audio.Play();
						// fbButtonHold is cleared only by a release over this button, and the
						// coroutine polls it to decide whether the hold lasted long enough.
						StartCoroutine(FacebookChildLockRoutine(facebookButton));
					}
				}

				break;
			case MouseEventType.IsNotClicked:
				if (hit.collider == null){
					return;
				}

				if (hit.collider.name == "FaceBookButton"){
					fbButtonHold = false; 
				}
				else if (hit.collider.name == "UnlockInventionsButton"){
					appButtonHold = false;
				} else if (hit.collider.name == "_ToggleButton"){
					toggleClicked = false;
				}

				break;
		}
	}

	void OnDestroy ()
	{
		InputManager.Instance.ThrowMouseEvent -= MouseLogic;
	}

	void SetToggleTexture()
	{
		print ("toggleValue: " + toggleValue.ToString());
		if (toggleValue){
			difficultyToggle.renderer.material.mainTexture = toggleOn;
		} else {
			difficultyToggle.renderer.material.mainTexture = toggleOff;
		}
	}

    private IEnumerator FacebookChildLockRoutine(FacebookButton fbButton)
    {
		// Example: pressed at t = 5, the page opens only if the flag is still set at t ≥ 7; an
		// earlier release ends the loop and just hides the text.
		float endTime = Time.time + 2;
		StartCoroutine ("FlashChildLockText");

        while (Time.time < endTime && fbButtonHold == true)
        {
			yield return null;
		}

		if (Time.time >= endTime && fbButtonHold == true)
        {
			StopCoroutine ("FlashChildLockText");
			fbButtonsChildLockText.renderer.enabled = false;

			fbButton.GoToFacebook ();
		}

		// Reached on both paths, so the flashing stops and the text is hidden even when the hold
		// is cut short.
		StopCoroutine ("FlashChildLockText");
		fbButtonsChildLockText.renderer.enabled = false;

		print ("child lock routine ended");
	}

	private IEnumerator FlashChildLockText()
	{
		print ("flash child lock!");

		// Alternates until stopped by name from the hold routine: 0.3 s visible, then 0.2 s
		// hidden.
		while (true)
        {
            if (fbButtonsChildLockText.renderer.enabled == true)
            {
				fbButtonsChildLockText.renderer.enabled = false;
				print ("turn off");
				yield return new WaitForSeconds (0.2f);
			}

            else
            {
				fbButtonsChildLockText.renderer.enabled = true;
				print ("turn on");
				yield return new WaitForSeconds (0.3f);
			}
		}
	}
}
