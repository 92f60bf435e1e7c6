/*
 * Base for track event objects: Arriving on approach, Stopped when the train halts, Departing on
 * leaving.
 */
using UnityEngine;

public abstract class TrackEventController : MonoBehaviour {
    public abstract void Arriving();
    public abstract void Stopped();
    public abstract void Departing();
}
