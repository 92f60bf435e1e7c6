/*
 * Gives this object a 100 by 100 quad mesh centred on its origin in the z=0 plane, then a box
 * collider and a MultiTouch component.
 */
using UnityEngine;

public class MultiTouchAbleObject : MonoBehaviour
{
    private void Start()
    {
        MeshFilter filter = gameObject.AddComponent<MeshFilter>();
        gameObject.AddComponent<MeshRenderer>();
        Mesh mesh = new Mesh();

        mesh.vertices = new Vector3[] {
            new Vector3(-50, -50, 0), new Vector3(-50, 50, 0),
            new Vector3(50, 50, 0), new Vector3(50, -50, 0)};
        mesh.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
        // All four UVs are (0,0), so the whole quad samples one texel.
        mesh.uv = new Vector2[] {
            new Vector2(0, 0), new Vector2(0, 0),
            new Vector2(0, 0), new Vector2(0, 0)};

        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        filter.mesh = mesh;


        gameObject.AddComponent<BoxCollider>();
        gameObject.AddComponent<MultiTouch>();
    }

    private void Update()
    {
    }
}
