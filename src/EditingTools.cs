using UnityEngine;
using System.Collections.Generic;

public class EditingTools : MonoBehaviour {

    private Vector3 originalScale;
    private Quaternion originalRotation;

    private Transform _transform;
    private GameObject _gameObject;

    public Transform stickerTransform;

    public bool componentClicklean;

    public List<GameObject> buttonComponents;

    private bool clicklean;

	/// <summary>
	/// Tools register themselves into buttonComponents in their own Start, so the list and each
	/// tool's reference are made here in Awake, before any Start runs.
	/// </summary>
	void Awake () {
        buttonComponents = new List<GameObject>();
        _transform = transform;
        _gameObject = gameObject;

        // Need the defaults to "reset" the game object later
        originalScale = _transform.localScale;
        originalRotation = _transform.rotation;

        // The rotation and scale tools must be children, or their lookup returns null and the next
        // call throws; cut-out stickers get no flip tool (MultiTouch removes it).
        RotationTool r = _gameObject.GetComponentInChildren<RotationTool>();
        r.SetEditingTools(this);
        ScaleTool s = _gameObject.GetComponentInChildren<ScaleTool>();
        s.SetEditingTools(this);
        FlipTool f = _gameObject.GetComponentInChildren<FlipTool>();
        if (f != null)
            f.SetEditingTools(this);

    }

    /// <summary>
    /// Save this for later if I need special cases
    /// </summary>
    private void SetRenderQueueComponents()
    {
    }

    /// <summary>
    /// If the user drags from within a tool, stickan should stay closed.
    /// </summary>
    /// <returns></returns>
    private bool DidIHitAEditorTool()
    {
        bool check = false;

        // Uses RaycastAll so a tool counts even when the sticker or another collider lies in front
        // of it.
        RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition), 1000);

        foreach (RaycastHit hit in hits)
        {
            if (buttonComponents.Contains(hit.collider.gameObject))
            {
                check = true;
            }
        }

        return check;
    }

    /// <summary>
    /// To get around a problem with the tweening of editor tools
    /// </summary>
    public void DetachComponentParents()
    {
        // Tools are unparented while this transform is scaled, so their own scale and position are
        // not dragged along.
        foreach (GameObject g in buttonComponents)
        {
            if (g.GetComponent<ScaleTool>() != null)
            {
                g.GetComponent<ScaleTool>().DetachParent();
            }
            if (g.GetComponent<FlipTool>() != null)
            {
                g.GetComponent<FlipTool>().DetachParent();
            }
        }
    }

    /// <summary>
    /// To get around a problem with the tweening of editor tools
    /// </summary>
    public void AtatchComponentParents()
    {
        foreach (GameObject g in buttonComponents)
        {
            if (g.GetComponent<ScaleTool>() != null)
            {
                g.GetComponent<ScaleTool>().AttachParent();
            }
            if (g.GetComponent<FlipTool>() != null)
            {
                g.GetComponent<FlipTool>().AttachParent();
            }
        }
    }

    void Update () {

        // The check runs only on the first frame of a press; holding or dragging afterwards never
        // closes the editor.
        if (Input.GetMouseButton(0))
        {
            if (!clicklean)
            {
                // A press that starts outside every registered tool closes the editor by
                // destroying it.
                if (DidIHitAEditorTool() == false)
                {
                    // Destroying all of the editor
                    Destroy(_gameObject);
                    return;
                }

                // Did hit an area of the editorTool
                clicklean = true;
            }
        }
        else if (clicklean)
        {
            clicklean = false;
        }

        // Position Update
        // The editor follows the sticker's position every frame but keeps its own rotation and
        // scale.
        _transform.position = stickerTransform.position;

        // While no tool is held, rotation and scale ease back to the values recorded at Start.
        if (componentClicklean == false)
        {
            /// Part where we tween back the transform to an "normal" state
            _transform.rotation = Quaternion.Slerp(_transform.rotation, originalRotation, Time.smoothDeltaTime * 7);
            // Detaching around the scale step keeps the tool buttons at their own size while this
            // transform shrinks or grows.
            DetachComponentParents();
            _transform.localScale = Vector3.Lerp(_transform.localScale, originalScale, Time.smoothDeltaTime * 7);
            AtatchComponentParents();
        }
    }
}
