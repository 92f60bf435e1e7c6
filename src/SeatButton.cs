/*
 * Flips a car seat button's icon between vacant and occupied and passes releases to PassengerGui.
 * Its state string chooses both the animation and whether the button listens for touches: the two
 * pending states stop listening, the settled ones listen again.
 */
using UnityEngine;
using System.Collections;

public class SeatButton : NiceButton {
    public const string willBeOccupied = "willBeOccupied";
    public const string occupied = "occupied";
    public const string willBeVacant = "willBeVacant";
    public const string vacant = "vacant";

    public int seatNumber;
    public string passengerName;
    private string state;
    /// <summary>
    /// When true, entering vacant plays no flip sound.
    /// </summary>
    public bool silent;

    void Awake() {
        // An AudioSource is added only if none exists, for the flip sound.
        if (GetComponent<AudioSource>() == null) {
            gameObject.AddComponent<AudioSource>();
            gameObject.GetComponent<AudioSource>().priority = 128;
        }
    }

    /// <summary>
    /// The state is stored before the switch; a string matching none of the four constants is kept
    /// but changes no listener or animation.
    /// </summary>
    public void setState(string inState) {
        state = inState;

        switch (inState) {
            case willBeOccupied:
                TouchManager.RemoveListener(this);
                goToWillBeOccupiedState();
                break;
            case occupied:
                TouchManager.AddListener((int)TouchPriority.GUIControls, this);
                goToOccupiedState();
                break;
            case willBeVacant:
                TouchManager.RemoveListener(this);
                goToWillBeVacantState();
                break;
            case vacant:
                TouchManager.AddListener((int)TouchPriority.GUIControls, this);
                goToVacantState();
                break;
        }
    }

    public string getState() {
        return state;
    }

    void goToWillBeOccupiedState() {
        jump();
        rotateToAngle(180);

        AudioClip flipSound = Resources.Load("Sounds/btn_flip") as AudioClip;
        audio.PlayOneShot(flipSound);
    }

    void goToOccupiedState() {
        // The icon is the first child; its looping bounce stops and its local position resets,
        // since the bounce moved it.
        GameObject icon = transform.GetChild(0).gameObject;
        iTween.StopByName(icon, "bounce");
        icon.transform.localPosition = Vector3.zero;

        rotateToAngle(180);
    }

    void goToWillBeVacantState() {
        jump();
    }

    void goToVacantState() {
        rotateToAngle(0);

        GameObject icon = transform.GetChild(0).gameObject;
        iTween.StopByName(icon, "bounce");
        icon.transform.localPosition = Vector3.zero;

        if (!silent) {
            AudioClip flipSound = Resources.Load("Sounds/btn_flip") as AudioClip;
            audio.PlayOneShot(flipSound);
        }
    }

    /// <summary>
    /// Loops a 0.5 upward punch on the icon every 1.2 seconds under the name bounce, which the
    /// settled states stop.
    /// </summary>
    void jump() {
        GameObject icon = transform.GetChild(0).gameObject;

        Hashtable args = new Hashtable();
        args.Add("y", 0.5f);
        args.Add("isLocal", true);
        args.Add("time", 1.2f);
        args.Add("looptype", "loop");
        args.Add("name", "bounce");
        iTween.PunchPosition(icon, args);
    }

    /// <summary>
    /// Turns the icon's y to the angle over 0.8 seconds with a bouncing ease; occupied states use
    /// 180, vacant uses 0.
    /// </summary>
    void rotateToAngle(int angle) {
        GameObject icon = transform.GetChild(0).gameObject;

        Hashtable args = new Hashtable();
        args.Add("rotation", new Vector3(gameObject.transform.localRotation.x, angle, gameObject.transform.localRotation.z));
        args.Add("isLocal", true);
        args.Add("time", 0.8f);
        args.Add("easeType", "easeOutBounce");
        args.Add("name", "turn");
        iTween.RotateTo(icon, args);
    }

    public bool isVacant() {
        return state == vacant;
    }

    /// <summary>
    /// Finds the PassengerGui by object name on each release and hands it this button.
    /// </summary>
    public override void buttonReleased() {
        GameObject.Find("PassengerCarageGroup").GetComponent<PassengerGui>().SeatButtonPressed(this);
    }
}
