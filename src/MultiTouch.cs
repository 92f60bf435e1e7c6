/*
 * Lets the user drag, pinch-scale and twist an object on screen, and opens editing tools for it
 * after a short tap. Update runs the flow each frame: a press that hits an opaque pixel of this
 * object starts a grab, a change in the pressed count recaptures offsets, and while grabbed the
 * object follows one pointer directly or two touches through smoothed movement, rotation and
 * scale. The offsets captured at the start of a gesture are shared with the movement methods, so
 * the object keeps its position, angle and size relative to the fingers. Methods ending in 2 read
 * Input.touches instead of the mouse button.
 */
using UnityEngine;

public class MultiTouch : MonoBehaviour
{

    #region GameObject & components
    private GameObject myGameObject;
    private StickerHandler sh;
    private Transform myTransform;
    #endregion

    #region Temporary values
    /// <summary>
    /// Placeholder value for lastM and positionOffset until SetFirstTouchOffset captures real ones.
    /// </summary>
    private float OUTRAGEOUS = 7777.778f;
    /// <summary>
    /// oS is the scale at the start of a pinch, lastM the finger distance at that moment, and s the
    /// latest target scale derived from them.
    /// </summary>
    private float oS;
    private float lastM;
    private float s;
    private float lerpScale;
    public bool clicked = false;
    /// <summary>
    /// Object position minus the pointer's world point at gesture start; adding it back keeps the
    /// pivot from jumping under the finger.
    /// </summary>
    private Vector3 positionOffset;
    private int lastFingerCount;
    private bool setOffsets;
    private Quaternion originalRotation;
    private Quaternion lastRotation;
    /// <summary>
    /// Difference between the object's rotation and the finger line's angle at gesture start.
    /// </summary>
    private Quaternion rotationOffset;
    /// <summary>
    /// Screen positions at press and release, compared to tell a tap from a drag.
    /// </summary>
    private Vector2 firstVmp;
    private Vector2 latestVmp;
    #endregion

    #region Misc
    /// <summary>
    /// Editing tools instance created on the first tap; while it reports componentClicklean,
    /// presses on this object are ignored.
    /// </summary>
    private GameObject editingTools;
    #endregion

    void Awake()
    {
        SetupScriptReferences();
    }
    void SetupScriptReferences()
    {
        // Registers the current canvas's stencil object and then this object with the
        // RendererManager, and puts this object at z 0.
        Camera.main.gameObject.GetComponent<RendererManager>().Add(Camera.main.gameObject.GetComponent<Main>().GetCurrentPickedCanvas().transform.FindChild("stencil").gameObject);
        Vector3 r = transform.position;
        r.z = 0;
        transform.position = r;
 
        sh = Camera.mainCamera.gameObject.GetComponent<StickerHandler>();

        myGameObject = gameObject;
        myTransform = transform;
        // The starting scale and rotation become the baselines before the first gesture.
        s = myTransform.localScale.x;
        oS = myTransform.localScale.x;
        lastM = OUTRAGEOUS;
        positionOffset = new Vector3(OUTRAGEOUS, OUTRAGEOUS, OUTRAGEOUS);
        lastRotation = myTransform.rotation;
        originalRotation = myTransform.rotation;

        myGameObject.renderer.material.renderQueue = 30002;
        Camera.main.gameObject.GetComponent<RendererManager>().Add(myGameObject);
        Camera.main.gameObject.GetComponent<RendererManager>().CompresRenderQueue();

        // The collider is replaced with a MeshCollider because Unity fills RaycastHit.textureCoord
        // only for mesh colliders, and IsNotHittingTransparency reads it.
        if (gameObject.collider != null)
        {
            DestroyImmediate(gameObject.collider);
            gameObject.AddComponent<MeshCollider>();
        }
    }
    /// <summary>
    /// Maps the hit's texture coordinate to a pixel and reports whether its alpha is nonzero; e.g.
    /// on a 256x128 texture, uv (0.5, 0.25) reads pixel (128, 32). Presses on transparent pixels
    /// therefore do not grab the object.
    /// </summary>
    bool IsNotHittingTransparency(RaycastHit hit)
    {
        bool isNotHittingAlpha = false;
        Texture2D tex = (Texture2D)gameObject.renderer.material.mainTexture;
        if (tex.GetPixel((int)(tex.width * hit.textureCoord.x), (int)(tex.height * hit.textureCoord.y)).a != 0)
            isNotHittingAlpha = true;
        return isNotHittingAlpha;
    }
    void Update()
    {
        // Nothing is grabbed or moved while the StickerHandler is in its slider phase.
        if (!sh.inSliderPhase)
        {
            if (IsClicked())
            {
                // A grab starts only when the StickerHandler reports no other sticker held and
                // this one is not already grabbed; the press position is kept for the tap test.
                if (!sh.AStickerIsClicked() && !sh.AMultiTouchStickerIsClicked() && !clicked)
                {
                    clicked = true;
                    firstVmp = Input.mousePosition;
                }
            }
            else if (IsReleased())
            {
                if (clicked)
                {
                    clicked = false;
                    latestVmp = Input.mousePosition;
                    // Less than 10 screen pixels between press and release counts as a tap and
                    // opens the editing tools; longer moves are treated as drags.
                    if (Vector2.Distance(firstVmp, latestVmp) < 10.0f)
                    {
                        SpawnIndicationForEditingObject();
                    }
                }
                // The render queue is compressed on every frame the button is up, not only on the
                // release frame.
                Camera.main.gameObject.GetComponent<RendererManager>().CompresRenderQueue();
            }

            // Must be called once per frame because it also stores the count; e.g. going from 0 to
            // 1 pressed returns false and forces new offsets before the first move.
            if (!IsLastfingerCountSameAsFingerCount())
            {
                setOffsets = true;
            }
            if (clicked)
            {
                // Offsets are recaptured before moving, so a finger added or lifted mid-gesture
                // does not make the object jump.
                if (setOffsets)
                {
                    SetFirstTouchOffset();
                }
                Ipadtouch();

            }
        }
    }
    /// <summary>
    /// Released means the mouse button is up this frame; IsReleased2 instead needs no touch still
    /// active.
    /// </summary>
    bool IsReleased()
    {
        bool isReleased = false;
        if (!Input.GetMouseButton(0))
        {
            isReleased = true;
        }
        return isReleased;
    }
    bool IsReleased2()
    {
        bool isReleased = false;
        int fingerPhaseCount = 0;
        foreach (Touch t in Input.touches)
        {
            if (!(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
            {
                fingerPhaseCount++;
            }
        }
        if (fingerPhaseCount == 0)
        {
            isReleased = true;
        }

        return isReleased;
    }
    bool IsClicked()
    {
        bool returnval = false;
        if (editingTools != null && editingTools.GetComponent<EditingTools>().componentClicklean)
        {
            return false;
        }
        if (Input.GetMouseButton(0))
        {
            RaycastHit hit;
            // Casts from the mouse position at the camera's near plane up to 1000 units; only the
            // first hit counts, so another object in front blocks the grab.
            if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.mainCamera.near)), out hit, 1000f))
            {

                if (hit.collider.gameObject == myGameObject && IsNotHittingTransparency(hit))
                {
                    returnval = true;
                }
                else
                {
                    returnval = false;
                }
            }
            else
            {
                returnval = false;
            }
        }
        return returnval;
    }
    public bool IsEditing()
    {
        if (editingTools != null && editingTools.GetComponent<EditingTools>().componentClicklean)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Touch variant: true as soon as any active touch hits an opaque pixel of this object, false
    /// when there are no touches.
    /// </summary>
    bool IsClicked2()
    {
        bool returnval = false;
        int phaseCountHitCastCount = 0;
        if (Input.touches == null || Input.touches.Length == 0)
        {
            return false;
        }
        foreach (Touch t in Input.touches)
        {
            if (!(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
            {
                RaycastHit hit;
                // Each active touch casts from its own position.
                if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(new Vector3(t.position.x, t.position.y, Camera.mainCamera.near)), out hit, 1000f))
                {

                    if (hit.collider.gameObject == myGameObject && IsNotHittingTransparency(hit))
                    {
                        return true;
                    }
                    else
                    {
                        returnval = false;
                    }
                }
                else
                {
                    returnval = false;
                }
                phaseCountHitCastCount++;
            }
        }
        return returnval;
    }

    void LateUpdate()
    {
    }

    /// <summary>
    /// Compares this frame's pressed count, 0 or 1 for the mouse, with the stored one and then
    /// stores it, so a second call in the same frame returns true.
    /// </summary>
    bool IsLastfingerCountSameAsFingerCount()
    {
        bool returnval = false;

        int c = 0;
        if (Input.GetMouseButton(0))
        {
            c++;
        }

        if (lastFingerCount == c)
        {
            returnval = true;
        }
        lastFingerCount = c;
        return returnval;
    }
    bool IsLastfingerCountSameAsFingerCount2()
    {
        bool returnval = false;
        //count phases that are not ended and canceled
        int c = 0;
        foreach (Touch t in Input.touches)
        {
            if (!(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
            {
                c++;
            }
        }

        if (lastFingerCount == c)
        {
            returnval = true;
        }
        lastFingerCount = c;
        return returnval;
    }

    /// <summary>
    /// Creates the tools only while editingTools is null, so later taps do nothing. They are placed
    /// one unit lower in z than this object and given its transform, and objects whose name
    /// contains "aaa" lose their FlipTool child.
    /// </summary>
    void SpawnIndicationForEditingObject()
    {
        bool spawnTools = false;
        if (editingTools == null)
        {
            editingTools = Instantiate(Resources.Load("EditingTools/EditingTools")) as GameObject;
            Vector3 pos = transform.position;
            pos.z--;
            editingTools.transform.position = pos;
            editingTools.GetComponent<EditingTools>().stickerTransform = transform;
            if (gameObject.name.Contains("aaa"))
            {
                FlipTool flipt = editingTools.GetComponentInChildren<FlipTool>();
                DestroyImmediate(flipt.gameObject);
            }
        }
    }
    /// <summary>
    /// Captures gesture baselines for the current pressed count. One pointer stores only the
    /// position offset; two store the starting finger distance, the object's scale, the finger-line
    /// angle with the rotation offset, and the offset from their midpoint. Clears setOffsets either
    /// way.
    /// </summary>
    void SetFirstTouchOffset()
    {
        int c = 0;
        if (Input.GetMouseButton(0))
        {
            c++;
        }
        if (c == 1)
        {
            Vector2 fingerPos = Input.mousePosition;
            positionOffset = myTransform.position - Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Camera.mainCamera.near));
        }
        else if (c == 2)
        {
            Vector2 touch1 = Input.touches[0].position; Vector2 touch2 = Input.touches[1].position;
            lastM = GetDiffMagnitude(touch1, touch2);
            oS = myTransform.localScale.x;
            Vector2 diff = touch1 - touch2;
            // Vector2.Angle gives only 0 to 180 degrees, so the axis is flipped when touch1 is
            // below touch2 to keep which side the line points to; RotateAroundFingers uses the
            // same rule, so both angles are comparable.
            lastRotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, diff), Vector3.forward);
            if (touch1.y < touch2.y)
            {
                lastRotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, diff), -Vector3.forward);
            }
            // Later rotation is finger angle plus this offset, so the object keeps the angle it
            // had to the finger line when the gesture began.
            rotationOffset = Quaternion.Euler(myTransform.rotation.eulerAngles - lastRotation.eulerAngles);

            Vector2 fingerPos = Vector3.zero;
            // Midpoint of the two touches; e.g. (100, 200) and (300, 100) give (200, 150).
            if (touch1.x < touch2.x)
            {
                fingerPos.x = touch1.x + (touch2.x - touch1.x) * 0.5f;
            }
            else
            {
                fingerPos.x = touch2.x + (touch1.x - touch2.x) * 0.5f;
            }
            if (touch1.y < touch2.y)
            {
                fingerPos.y = touch1.y + (touch2.y - touch1.y) * 0.5f;
            }
            else
            {
                fingerPos.y = touch2.y + (touch1.y - touch2.y) * 0.5f;
            }
            positionOffset = myTransform.position - Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Camera.mainCamera.near));
        }
        setOffsets = false;
    }
    /// <summary>
    /// Same as SetFirstTouchOffset, but counts touches that are not ended or canceled and takes the
    /// single pointer from Input.touches[0].
    /// </summary>
    void SetFirstTouchOffset2()
    {
        int c = 0;

        foreach (Touch t in Input.touches)
        {
            if (!(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
            {
                c++;
            }
        }

        if (c == 1)
        {
            Vector2 fingerPos = Input.touches[0].position;
            positionOffset = myTransform.position - Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Camera.mainCamera.near));
        }
        else if (c == 2)
        {
            Vector2 touch1 = Input.touches[0].position; Vector2 touch2 = Input.touches[1].position;
            lastM = GetDiffMagnitude(touch1, touch2);
            oS = myTransform.localScale.x;
            Vector2 diff = touch1 - touch2;
            lastRotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, diff), Vector3.forward);
            if (touch1.y < touch2.y)
            {
                lastRotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, diff), -Vector3.forward);
            }
            rotationOffset = Quaternion.Euler(myTransform.rotation.eulerAngles - lastRotation.eulerAngles);

            Vector2 fingerPos = Vector3.zero;
            if (touch1.x < touch2.x)
            {
                fingerPos.x = touch1.x + (touch2.x - touch1.x) * 0.5f;
            }
            else
            {
                fingerPos.x = touch2.x + (touch1.x - touch2.x) * 0.5f;
            }
            if (touch1.y < touch2.y)
            {
                fingerPos.y = touch1.y + (touch2.y - touch1.y) * 0.5f;
            }
            else
            {
                fingerPos.y = touch2.y + (touch1.y - touch2.y) * 0.5f;
            }
            positionOffset = myTransform.position - Camera.main.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, Camera.mainCamera.near));
        }
        setOffsets = false;
    }

    /// <summary>
    /// One pressed pointer moves the object straight to the pointer's world point plus
    /// positionOffset; two go to TwoFingerLogic with the first two touches.
    /// </summary>
    void Ipadtouch()
    {
        int c = 0;
        if (Input.GetMouseButton(0))
        {
            c++;
        }


        if (c == 1)
        {
            Vector2 fingerPos = Input.mousePosition;
            Vector3 touchPos = new Vector3(fingerPos.x, fingerPos.y, Camera.mainCamera.near);
            myTransform.position = Camera.mainCamera.ScreenToWorldPoint(touchPos) + positionOffset;
        }
        else if (c == 2)
        {

            TwoFingerLogic(Input.touches[0].position, Input.touches[1].position);
        }
    }
    void Ipadtouch2()
    {
        int c = 0;

        foreach (Touch t in Input.touches)
        {
            if (!(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled))
            {
                c++;
            }
        }

        if (c == 1)
        {
            Vector2 fingerPos = Input.touches[0].position;
            Vector3 touchPos = new Vector3(fingerPos.x, fingerPos.y, Camera.mainCamera.near);
            myTransform.position = Camera.mainCamera.ScreenToWorldPoint(touchPos) + positionOffset;
        }
        else if (c == 2)
        {

            TwoFingerLogic(Input.touches[0].position, Input.touches[1].position);
        }
    }

    /// <summary>
    /// Moves, then rotates, then scales, each eased toward targets built from the baselines of
    /// SetFirstTouchOffset.
    /// </summary>
    void TwoFingerLogic(Vector2 t1, Vector2 t2)
    {
        TwoFingerMovement(t1, t2);
        RotateAroundFingers(t1, t2);
        FingerScale(t1, t2);
    }
    void TwoFingerMovement(Vector2 t1, Vector2 t2)
    {
        Vector2 fingerPos = Vector3.zero;
        if (t1.x < t2.x)
        {
            fingerPos.x = t1.x + (t2.x - t1.x) * 0.5f;
        }
        else
        {
            fingerPos.x = t2.x + (t1.x - t2.x) * 0.5f;
        }
        if (t1.y < t2.y)
        {
            fingerPos.y = t1.y + (t2.y - t1.y) * 0.5f;
        }
        else
        {
            fingerPos.y = t2.y + (t1.y - t2.y) * 0.5f;
        }
        Vector3 touchPos = new Vector3(fingerPos.x, fingerPos.y, Camera.mainCamera.near);

        Vector3 target = Camera.mainCamera.ScreenToWorldPoint(touchPos) + positionOffset;
        // Covers a share of the gap each frame; at about 60 frames per second smoothDeltaTime
        // times 9 is about 0.15, so roughly 15% of the remaining distance per frame.
        myTransform.position = Vector3.Lerp(myTransform.position, target, (Time.smoothDeltaTime * 9));
    }
    void RotateAroundFingers(Vector2 t1, Vector2 t2)
    {
        Vector2 diff = t1 - t2;
        Quaternion rotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, diff), Vector3.forward);
        if (t1.y < t2.y)
        {
            rotation = Quaternion.AngleAxis(Vector2.Angle(Vector2.right, diff), -Vector3.forward);
        }
        // Adds the stored rotationOffset to the current finger angle, the inverse of how
        // SetFirstTouchOffset built it.
        Quaternion r = Quaternion.Euler(rotation.eulerAngles + rotationOffset.eulerAngles);

        myTransform.rotation = Quaternion.Slerp(myTransform.rotation, r, (Time.smoothDeltaTime * 9));
    }
    void FingerScale(Vector2 t1, Vector2 t2)
    {
        float m = GetDiffMagnitude(t1, t2);
        if (lastM != m)
        {
            // Scale follows the ratio of finger distances; e.g. a pinch begun 100 pixels apart at
            // scale 1 and now 150 apart gives s = 1.5, approached by a lerp of smoothDeltaTime
            // times 10 per frame.
            s = oS * (m / lastM);
            myTransform.localScale = Vector3.Lerp(myTransform.localScale, new Vector3(s, s, s), (Time.smoothDeltaTime * 10));
        }
    }
    /// <summary>
    /// Distance in screen pixels between two touch points.
    /// </summary>
    float GetDiffMagnitude(Vector2 t1, Vector2 t2)
    {
        return Vector2.Distance(t1, t2);
    }
}
