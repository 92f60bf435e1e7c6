using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the path its object has travelled as a flat strip, as the TrailRenderer it replaces would
/// have (width 0.05, never fading). The strip lives in a child object, so it goes with its owner.
/// </summary>
public class BrushStroke : MonoBehaviour
{
	public Texture2D mainTexture;

	private float width = 0.05f;
	private float minVertexDistance = 0.01f;
	private List<Vector3> points = new List<Vector3>();
	private GameObject strokeObject;
	private Mesh mesh;

	/// <summary>
	/// Start rather than Awake: the owner's material and render queue are set after this is added.
	/// </summary>
	void Start()
	{
		strokeObject = new GameObject("brushStroke");
		strokeObject.transform.parent = transform;
		strokeObject.transform.localPosition = Vector3.zero;
		strokeObject.transform.localRotation = Quaternion.identity;
		strokeObject.transform.localScale = Vector3.one;
		mesh = new Mesh();
		strokeObject.AddComponent<MeshFilter>().mesh = mesh;
		strokeObject.AddComponent<MeshRenderer>();
		Material material = new Material(renderer.material);
		if (mainTexture != null)
		{
			material.mainTexture = mainTexture;
		}
		strokeObject.renderer.material = material;
	}

	/// <summary>
	/// A point is added when the object has moved at least minVertexDistance; the strip is then
	/// rebuilt in the child's space, since the owner itself moves.
	/// </summary>
	void LateUpdate()
	{
		if (strokeObject == null)
		{
			return;
		}
		Vector3 position = transform.position;
		if (points.Count > 0 && (position - points[points.Count - 1]).sqrMagnitude < minVertexDistance * minVertexDistance)
		{
			return;
		}
		points.Add(position);
		if (points.Count < 2)
		{
			return;
		}

		Vector3[] vertices = new Vector3[points.Count * 2];
		Vector2[] uvs = new Vector2[points.Count * 2];
		int[] triangles = new int[(points.Count - 1) * 6];
		for (int i = 0; i < points.Count; i++)
		{
			Vector3 direction = points[Mathf.Min(i + 1, points.Count - 1)] - points[Mathf.Max(i - 1, 0)];
			// The side offset is perpendicular to the path in the x/y plane, half the width each way.
			Vector3 side = new Vector3(-direction.y, direction.x, 0f).normalized * (width * 0.5f);
			vertices[i * 2] = strokeObject.transform.InverseTransformPoint(points[i] - side);
			vertices[i * 2 + 1] = strokeObject.transform.InverseTransformPoint(points[i] + side);
			float u = (float)i / (points.Count - 1);
			uvs[i * 2] = new Vector2(u, 0);
			uvs[i * 2 + 1] = new Vector2(u, 1);
			if (i < points.Count - 1)
			{
				triangles[i * 6] = i * 2;
				triangles[i * 6 + 1] = i * 2 + 1;
				triangles[i * 6 + 2] = i * 2 + 2;
				triangles[i * 6 + 3] = i * 2 + 2;
				triangles[i * 6 + 4] = i * 2 + 1;
				triangles[i * 6 + 5] = i * 2 + 3;
			}
		}
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
	}
}
