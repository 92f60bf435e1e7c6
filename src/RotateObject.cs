/*
 * Spins its object every frame about its own x, y and z axes at the given speeds in degrees per
 * second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
    public int Xspeed;
    public int Yspeed;
    public int Zspeed;

    void Update() {
        transform.Rotate(Vector3.right * Time.deltaTime * Xspeed);
        transform.Rotate(Vector3.up * Time.deltaTime * Yspeed);
        transform.Rotate(Vector3.forward * Time.deltaTime * Zspeed);
    }
}
