/*
 * Spins this object about its local z axis at 70 degrees per second, in the negative direction.
 */
using UnityEngine;

public class RotateForever : MonoBehaviour {

    private Transform _transform;
    private GameObject _gameObject;

	void Start () {
        _gameObject = gameObject;
        _transform = transform;
	}
	
	void Update () {
        _transform.Rotate(0, 0, -Time.smoothDeltaTime * 70);

	}

    
}
