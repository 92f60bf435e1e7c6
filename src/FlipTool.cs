/*
 * Mirrors the sticker's texture horizontally once per press on this handle, by swapping the two x
 * values in the sticker mesh's UVs. It registers itself in the EditingTools button list so a press
 * on it does not close the editor. It holds componentClicklean true while held, so the editor does
 * not tween back. EditingTools detaches and reattaches it around scaling.
 */
using UnityEngine;

public class FlipTool : MonoBehaviour {

    private EditingTools et;

    private Transform _parent;
    private Transform _transform;
    private GameObject _gameObject;

    private bool initialClicklean;
    private bool clicklean;

    private Vector3 positionOffset;
    private float originalRenderScale;

    /// <summary>
    /// Must be called before Start, which reads et.buttonComponents.
    /// </summary>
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
                        // initialClicklean makes a press flip only once; it is cleared with
                        // clicklean on release.
                        if (initialClicklean == false)
                        {
                            et.componentClicklean = true;
                            initialClicklean = true;
                            FlippLogic();
                        }
                    }
                }
            }
            else
            {
                // Force the editingtool not to close so easily
                et.componentClicklean = true;
            }
        }
        else if (clicklean)
        {
            et.componentClicklean = false;
            clicklean = false;
            initialClicklean = false;
        }
    }

    private void FlippLogic()
    {
        et.stickerTransform.gameObject.GetComponent<MeshFilter>().mesh = FlippMesh();

    }

    private Mesh FlippMesh()
    {
        Mesh mesh = et.stickerTransform.gameObject.GetComponent<MeshFilter>().mesh;

        Vector2[] uv = mesh.uv;

        // first is the x of UV 0, and second is the last x that differs from it; the second loop
        // swaps the two. Example: x values 0,0,1,1 become 1,1,0,0, mirroring the texture.
        float first = uv[0].x;
        float second = 0;
        for (int i = 0; i < uv.Length; i++)
        {
            if (first != uv[i].x)
            {
                second = uv[i].x;
            }
        }
        for (int i = 0; i < uv.Length; i++)
        {
            if (first == uv[i].x)
            {
                uv[i].x = second;
            }
            else
            {
                uv[i].x = first;
            }
        }

        mesh.uv = uv;

        return mesh;
    }

    public void AttachParent()
    {
        _transform.position = _parent.position;
        _transform.parent = _parent;
    }

    /// <summary>
    /// Records the current parent before clearing it, so AttachParent restores that one and snaps
    /// this handle to its position.
    /// </summary>
    public void DetachParent()
    {
        _parent = _transform.parent;
        _transform.parent = null;
    }

    private float GetDiffMagnitude(Vector2 t1, Vector2 t2)
    {
        return Vector2.Distance(t1, t2);
    }

}
