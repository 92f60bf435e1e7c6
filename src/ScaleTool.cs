/*
 * Scale handle for the sticker: pressing it records the screen distance from the sticker's centre
 * to the pointer. Dragging then scales the sticker by the ratio of the new distance to that one,
 * kept at most 5. Like the other handles, it registers in EditingTools.buttonComponents and holds
 * componentClicklean true while held, so the editor neither closes nor tweens back.
 */
using UnityEngine;

public class ScaleTool : MonoBehaviour {

    private EditingTools et;

    private Transform _parent;
    private Transform _transform;
    private GameObject _gameObject;

    /// <summary>
    /// This decides that the first sample when tool is activated
    /// Should be used as a reference point.
    /// </summary>
    private bool initialClicklean;
    private bool clicklean;

    /// <summary>
    /// Kind of useless at the moment, due to the positionOffset
    /// </summary>
    private Vector3 positionOffset;

    /// <summary>
    /// Original scale
    /// </summary>
    private float oS;
    /// <summary>
    /// Last finger magnitude
    /// </summary>
    private float lastM;
    /// <summary>
    /// Scale to be applied
    /// </summary>
    private float s;
    private float lerpScale;

    /// <summary>
    /// Sentinel for lastM and positionOffset until the first press; SetInitial replaces lastM
    /// before any scaling frame.
    /// </summary>
    private float OUTRAGEOUS = 7777.778f;
    private float originalRenderScale;

    public void SetEditingTools(EditingTools editingTools)
    {
        et = editingTools;
    }

    void Start () {
        _transform = transform;
        _gameObject = gameObject;
        _parent = _transform.parent;

        if (_gameObject.collider == null)
        {
            _gameObject.AddComponent<BoxCollider>();
        }

        originalRenderScale = _gameObject.renderer.bounds.max.x - _gameObject.renderer.bounds.min.x;


        // Set initial
        s = et.stickerTransform.localScale.x;
        // Only the x component is read, so the sticker's scale is treated as uniform.
        oS = et.stickerTransform.localScale.x;
        lastM = OUTRAGEOUS;
        positionOffset = new Vector3(OUTRAGEOUS, OUTRAGEOUS, OUTRAGEOUS);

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
                            et.componentClicklean = true;
                            initialClicklean = true;
                            SetInitial();
                        }
                    }
                }
            }
            else
            {
                // Force the editingtool not to close so easily
                et.componentClicklean = true;
                // Scaling runs from the frame after the press is caught, so SetInitial has set
                // lastM and oS by then.
                ScaleBetweenVectors(Camera.main.WorldToScreenPoint(et.stickerTransform.position), Input.mousePosition);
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
    /// This one caculated the initial values. Clicklean and position offset
    /// Might not be used right now
    /// </summary>
    private void SetInitial()
    {
        Vector2 target = Camera.main.WorldToScreenPoint(et.stickerTransform.position);
        Vector2 mouse = Input.mousePosition;
        Vector2 dis = target - mouse;

        lastM = GetDiffMagnitude(target, mouse);

        oS = et.stickerTransform.localScale.x;

        dis = Vector3.zero;
        if (target.x < mouse.x)
        {
            // Both branches give the midpoint of the sticker centre and the pointer. Example:
            // target (100,100) and mouse (140,60) give (120,80).
            dis.x = target.x + (mouse.x - target.x) * 0.5f;
        }
        else
        {
            dis.x = mouse.x + (target.x - mouse.x) * 0.5f;
        }

        if (target.y < mouse.y)
        {
            dis.y = target.y + (mouse.y - target.y) * 0.5f;
        }
        else
        {
            dis.y = mouse.y + (target.y - mouse.y) * 0.5f;
        }
        // positionOffset keeps the handle's world offset from that midpoint, taken on the camera's
        // near plane.
        positionOffset = _transform.position - Camera.main.ScreenToWorldPoint(new Vector3(dis.x, dis.y, Camera.mainCamera.near));

    }


    private void ScaleBetweenVectors(Vector2 t1, Vector2 t2)
    {

        float m = GetDiffMagnitude(t1, t2);


        if (lastM != m)
        {
            // Scale is relative to the scale at press time. Example: oS 1, lastM 50 and m 100 give
            // s 2; pulling back to 25 gives 0.5.
            s = oS * (m / lastM);

            // The editor is parented to the sticker so it scales with it, while the scale and flip
            // handles are detached so they keep their size; both steps are undone after the
            // change.
            et.transform.parent = et.stickerTransform;
            et.DetachComponentParents();
            // The lerp moves only part of the way each frame, about ten times smoothDeltaTime.
            et.stickerTransform.localScale = Vector3.Lerp(et.stickerTransform.localScale, new Vector3(s, s, s), Time.smoothDeltaTime * 10);

            if (et.stickerTransform.localScale.x > 5)
            {
                et.stickerTransform.localScale = new Vector3(4.999f, 4.999f, 4.999f);

            }

            et.AtatchComponentParents();
            et.transform.parent = null;
        }
    }

    public void AttachParent()
    {
        _transform.position = _parent.position;
        _transform.parent = _parent;
    }

    public void DetachParent()
    {
        // Saves the current parent so AttachParent restores it and snaps this handle to its
        // position; call in Detach then Attach order.
        _parent = _transform.parent;
        _transform.parent = null;
    }

    private float GetDiffMagnitude(Vector2 t1, Vector2 t2)
    {
        return Vector2.Distance(t1, t2);
    }

}
