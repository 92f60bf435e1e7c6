using UnityEngine;

public class RotationTool : MonoBehaviour {

    private EditingTools et;

    private Transform _transform;
    private GameObject _gameObject;

    // This decides that the first sample when tool is activated
    // Should be used as a reference point.
    private bool initialClicklean;
    private bool clicklean;

    // Last rotation caculated
    private Quaternion lastRotation;

    // Offset makes sure the sticker does not jump when initiation.
    private Quaternion rotationOffset;

    private Quaternion originalRotation;

    public void SetEditingTools(EditingTools editingTools)
    {
        et = editingTools;
    }

    void Start () {
        _transform = transform;
        _gameObject = gameObject;

        if (_gameObject.collider == null)
        {
            _gameObject.AddComponent<BoxCollider>();
        }

        // Reads the sticker, so EditingTools must have set et before this Start runs.
        lastRotation = et.stickerTransform.rotation;
        originalRotation = et.stickerTransform.rotation;

        et.buttonComponents.Add(_gameObject);
    }
	
	void Update () {
        if (Input.GetMouseButton(0))
        {
            if (!clicklean)
            {
                RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1000);

                foreach (RaycastHit hit in hits)
                {
                    if (hit.collider.gameObject == _gameObject)
                    {
                        clicklean = true;
                        if (initialClicklean == false)
                        {
                            initialClicklean = true;
                            SetInitial();
                            et.componentClicklean = true;
                        }
                    }
                }
            }
            else
            {
                // Force the editingtool not to close so easily
                et.componentClicklean = true;
                // Rotation follows the angle from the sticker's screen position to the pointer.
                RotateAroundVectors(Camera.main.WorldToScreenPoint(et.stickerTransform.position), Input.mousePosition);
            }
        }
        else if (clicklean)
        {
            et.componentClicklean = false;
            clicklean = false;
            initialClicklean = false;
        }
    }

    /// <summary>
    /// Fixes the offset positions and collects initial data for the calculations specefied below
    /// </summary>
    private void SetInitial()
    {
        // Vector2.Angle gives only 0 to 180 degrees, so the axis is flipped when the pointer is
        // above the sticker to cover the full circle.
        Vector2 target = Camera.main.WorldToScreenPoint(et.stickerTransform.position);
        Vector2 mouse = Input.mousePosition;
        Vector2 dis = target - mouse;

        lastRotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, dis), Vector3.forward);

        if (target.y < mouse.y)
        {
            lastRotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, dis), -Vector3.forward);
        }

        // The offset makes the sticker keep its current angle on grab instead of snapping to the
        // pointer angle.
        rotationOffset = Quaternion.Euler(et.stickerTransform.rotation.eulerAngles - lastRotation.eulerAngles);
    }

    /// <summary>
    /// Method Calculating the roation based on the distance to the target, the offset and the the V2 distance.
    /// </summary>
    /// <param name="t1"></param>
    /// <param name="t2"></param>
    private void RotateAroundVectors(Vector2 t1, Vector2 t2)
    {
        Vector2 dis = t1 - t2;

        Quaternion rot = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, dis), Vector3.forward);

        if (t1.y < t2.y)
        {
            rot = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, dis), -Vector3.forward);
        }

        // Euler angles are summed, then applied with a slerp, so the sticker trails the pointer
        // smoothly.
        Quaternion result = Quaternion.Euler(rot.eulerAngles + rotationOffset.eulerAngles);

        // The editor is parented to the sticker only during the rotation so it turns along, then
        // released so it stays free.
        et.transform.parent = et.stickerTransform;
        et.stickerTransform.rotation = Quaternion.Slerp(et.stickerTransform.rotation, result, Time.smoothDeltaTime * 9);
        et.transform.parent = null;
    }
}
