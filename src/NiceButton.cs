/*
 * Base for animated 3D buttons. A face prefab loaded from Resources is parented under the button,
 * and show and hide register or unregister the button with TouchManager while iTween pops the
 * first child in or out. Touch callbacks grow the face while a finger is on the button and shrink
 * it when the finger slides off or lifts. Subclasses override buttonPressed, which fires on finger
 * down over the button, and buttonReleased, which fires on finger up over it.
 */
using UnityEngine;
using System.Collections;

public class NiceButton  : MonoBehaviour {
    public GameObject currentFace;
    bool isGrown;
    void Awake() {
		// Adds an AudioSource when none exists, so playShowSound and playHideSound have a source
		// to play through.
		if (GetComponent<AudioSource>() == null) {
			gameObject.AddComponent<AudioSource>();
			gameObject.audio.volume = 0.2f;
		}
	}
    public void setButtonFace(string type) {
        // The new face is created and parented before the old one is destroyed, and it is named
        // after its prefab path so getButtonFace can compare against that path.
        GameObject go = Instantiate(Resources.Load(type, typeof(GameObject)), transform.position, transform.rotation) as GameObject;
        go.transform.parent =  transform;
        go.name = type;
        if (currentFace) {
            Destroy(currentFace);
        }
        currentFace = go;
    }

    public string getButtonFace() {
        // Returns the prefab path stored as the face's name, or an empty string when there is no
        // face.
        return (currentFace) ? currentFace.name : string.Empty;
    }

    public void Activate() {
        TouchManager.AddListener(TouchType.Tap, this);
    }

    public void Deactivate() {
        TouchManager.RemoveListener(this);
    }

    public bool OnFingerDown(int fingerIndex, Vector2 fingerPos) {
        GameObject go = Utils.PickObject(fingerPos);
        if (!go) {
            return false;
        }		
        if (gameObject == null) {
			return false;
		}
        // grow runs before buttonPressed, so the face is already scaling up when the subclass
        // reacts.
        if (go == gameObject) {
            grow();			
            buttonPressed();
            return true;
        } else {
            return false;
        }
    }

    public bool OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
        GameObject go = Utils.PickObject(fingerPos);
        // A finger lifted away from the button fires no release; in that case OnFingerMove has
        // already shrunk the face when the finger slid off.
        if (go == gameObject) {
            shrink();
            buttonReleased();
            return true;
        }
        return false;
    }

    public bool OnFingerMove(int fingerIndex, Vector2 fingerPos) {
        GameObject go = Utils.PickObject(fingerPos);
        // Starts a tween only when the state changes, with isGrown recording which way the last
        // tween went, so moves that stay on or off the button add no tweens.
        if (go != gameObject && isGrown) {
            shrink();
            return true;
        } else if (go == gameObject && !isGrown) {
            grow();
            return true;
        }
        return false;
    }
    
    public virtual void buttonPressed() {
    }

    public virtual void buttonReleased() {
    }

    public void show(float inDelay) {
        // Activate runs before the child check, so the button takes taps even when it has no face
        // to animate.
        Activate();
        if (transform.GetChildCount() == 0) {
            return;
        }

        GameObject go = transform.GetChild(0).gameObject;
        if (!go) {
            return;
        }

        // The face starts at the pivot with zero scale, so the ScaleTo below grows it from nothing
        // to full size.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.zero;

        // Stopping every named show and hide tween lets a show interrupt a hide that is still
        // running, so the two never pull the scale in opposite directions.
        iTween.StopByName(go, "showScale");
        iTween.StopByName(go, "showJump");
        iTween.StopByName(go, "hideScale");
        iTween.StopByName(go, "hideJump");

        Hashtable ht = new Hashtable();
        ht.Add("y", 0.5f);
        ht.Add("isLocal", true);
        ht.Add("time", 1.3f);
        ht.Add("delay", inDelay);
        ht.Add("name", "showJump");
        // Punches the face 0.5 up in local space, settling over 1.3 s after the same delay as the
        // scale tween.
        iTween.PunchPosition(go, ht);

        Hashtable ht2 = new Hashtable();
        // The sound is triggered by the scale tween's start, so it waits out the delay as well.
        ht2.Add("onstart", "playShowSound");
        ht2.Add("onstarttarget", gameObject);
        ht2.Add("x", 1f);
        ht2.Add("y", 1f);
        ht2.Add("z", 1f);
        ht2.Add("delay", inDelay);
        ht2.Add("time", 1f);
        ht2.Add("easeType", "easeOutBack");
        ht2.Add("name", "showScale");
        iTween.ScaleTo(go, ht2);
    }

    void playShowSound() {
        AudioClip clip = Resources.Load("Sounds/btn_appear") as AudioClip;
        audio.PlayOneShot(clip);
    }

    void playHideSound() {
        AudioClip clip = Resources.Load("Sounds/btn_disappear") as AudioClip;
        audio.PlayOneShot(clip);
    }

    public void hide(float inDelay) {
        Deactivate();
        if (transform.GetChildCount() == 0) {
            return;
        }

        GameObject go = transform.GetChild(0).gameObject;
        if (!go) {
            return;
        }
        go.transform.localPosition = Vector3.zero;

        iTween.StopByName(go, "showScale");
        iTween.StopByName(go, "showJump");
        iTween.StopByName(go, "hideScale");
        iTween.StopByName(go, "hideJump");
        // Hide also stops buttonScale, so a grow or shrink from a touch cannot keep scaling the
        // face while it shrinks away.
        iTween.StopByName(go, "buttonScale");

        Hashtable ht = new Hashtable();
        ht.Add("y", 0.5f);
        ht.Add("isLocal", true);
        ht.Add("time", 1.3f);
        ht.Add("delay", inDelay);
        ht.Add("name", "hideJump");
        iTween.PunchPosition(go, ht);

        Hashtable ht2 = new Hashtable();
        ht2.Add("onstart", "playHideSound");
        ht2.Add("onstarttarget", gameObject);
        ht2.Add("x", 0f);
        ht2.Add("y", 0f);
        ht2.Add("z", 0f);
        ht2.Add("delay", inDelay);
        ht2.Add("time", 1f);
        ht2.Add("name", "hideScale");
        iTween.ScaleTo(go, ht2);
    }

    public void hideQuick() {
        Deactivate();
        if (transform.GetChildCount() == 0) {
            return;
        }

        GameObject go = transform.GetChild(0).gameObject;
        if (!go) {
            return;
        }
        iTween.StopByName(go, "showScale");
        iTween.StopByName(go, "showJump");
        iTween.StopByName(go, "hideScale");
        iTween.StopByName(go, "hideJump");
        iTween.StopByName(go, "buttonScale");
        // Same stops as hide, but with no tween or sound, so the face vanishes at once.
        go.transform.localScale = Vector3.zero;
        go.transform.localPosition = Vector3.zero;
    }

    void grow() {
        // Needs at least one child, because GetChild(0) is used here without the checks that show
        // and hide make; grow and shrink share the tween name buttonScale, which hide and
        // hideQuick stop.
        GameObject go = transform.GetChild(0).gameObject;
        Hashtable ht = new Hashtable();
        // Grows the face to 115% over 0.4 s; shrink returns it to 100% over 0.6 s.
        ht.Add("x", 1.15f);
        ht.Add("y", 1.15f);
        ht.Add("z", 1.15f);
        ht.Add("time", 0.4f);
        ht.Add("easeType", "easeOutBack");
        ht.Add("name", "buttonScale");
        iTween.ScaleTo(go, ht);
        isGrown = true;
    }

    void shrink() {
        GameObject go = transform.GetChild(0).gameObject;
        Hashtable ht = new Hashtable();
        ht.Add("x", 1f);
        ht.Add("y", 1f);
        ht.Add("z", 1f);
        ht.Add("time", 0.6f);
        ht.Add("easeType", "easeOutBack");
        ht.Add("name", "buttonScale");
        iTween.ScaleTo(go, ht);
        isGrown = false;
    }
}
