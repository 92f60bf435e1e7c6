/*
 * Horn tap target. It takes taps only while the active camera is the third-person or fixed one,
 * and a tap that picks this object honks the train's horn for one second.
 */
using UnityEngine;

public class ThirdPersonHornBlower : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        Messenger<string>.addListener(MessageType.OnActiveCameraChanged, OnActiveCameraChanged);
    }

    public void Activate()
    {
        TouchManager.AddListener(TouchType.Tap, this);
    }

    public void Deactivate()
    {
        TouchManager.RemoveListener(this);
    }

    void OnActiveCameraChanged(string cameraType)
    {
        // Any other camera type unregisters this object, so taps in other views never reach OnTap.
        bool enabled = cameraType == "3rdPersonCamera" || cameraType == "FixedCamera";
        if(enabled)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }
    }

    public bool OnTap(Vector2 fingerPos)
    {
        GameObject go = Utils.PickObject(fingerPos);
        if (go == gameObject)
        {
            GameObject.Find("/Train").GetComponent<HornHandleController>().honkHornForTime(1f);
            return true;
        }
        else
        {
            return false;
        }
    }
}
