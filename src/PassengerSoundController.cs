/*
 * Gives a passenger a sound source on its pelvis child and offers methods that play ground or
 * floor step sounds and post the CloseDoor message.
 */
using UnityEngine;

public class PassengerSoundController : MonoBehaviour {
    AudioSource pas;

    void Awake() {
        // Add a sound source to the parent body part of the passenger
        GameObject pelvis = transform.Find("pelvis").gameObject;
        pelvis.AddComponent<AudioSource>();
        pas = pelvis.GetComponent<AudioSource>();

        // Distance range of 7 to 9 units; a Doppler level of 0 turns off pitch shift from motion.
        pas.minDistance = 7.0f;
        pas.maxDistance = 9.0f;
        pas.dopplerLevel = 0.0f;
        pas.volume = 1.0f;
    }

    public void playStepSoundGroundLeft() {
        // Each call loads the clip by path before playing it.
        pas.PlayOneShot(Resources.Load("Sounds/passenger_step_ground_left") as AudioClip);
    }

    public void playStepSoundGroundRight() {
        pas.PlayOneShot(Resources.Load("Sounds/passenger_step_ground_right") as AudioClip);
    }

    public void playStepSoundFloorLeft() {
        pas.PlayOneShot(Resources.Load("Sounds/passenger_step_floor_left") as AudioClip);
    }

    public void playStepSoundFloorRight() {
        pas.PlayOneShot(Resources.Load("Sounds/passenger_step_floor_right") as AudioClip);
    }

    public void castDoorCloseEvent() {
        Messenger.postMessage(MessageType.CloseDoor);
    }
}
