using UnityEngine;

/// <summary>
/// Just a cheap way to make sure the editor tools keep the scale
/// </summary>
public class StayInScale : MonoBehaviour {

    private Transform _transform;
    private GameObject _gameObject;

    private Vector3 originalScale;

	void Start () {
        _transform = transform;
        _gameObject = gameObject;
        originalScale = _transform.localScale;
	}
	
	void Update () {
        // Reapplied every frame, so parent scaling never changes this object's own local scale.
        _transform.localScale = originalScale;
	}
}
