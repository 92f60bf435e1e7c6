/*
 * Holds one paper piece: its mesh, the region it came from, and a translucent black outline child
 * that shares the mesh and is offset behind it. Meshes arrive from MeshCutTools as MeshComposite
 * objects, and the region kept from each feeds the next cut.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class CutoutPiece : MonoBehaviour {
	
	private Material mat;
	private MyRegion region;
	private StrokeRenderer outline;
	private GameObject outlineGO;
	public string id = "" + 0;
	private bool boolean = false;

	private void Awake() {
		mat = new Material(Shader.Find("Transparent/Diffuse"));
		mat.color = Color.white;
		renderer.material = mat;

		outlineGO = new GameObject ("outline");
		outlineGO.transform.parent = transform;
		outlineGO.AddComponent<MeshFilter>();
		outlineGO.AddComponent<MeshRenderer>();
		outlineGO.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		// The outline is shifted one unit right, one down and slightly toward the camera, and
		// drawn at half opacity.
		outlineGO.transform.Translate (1f, -1f, -0.6f);
		outlineGO.renderer.material.color = new Color (0, 0, 0, 0.5f);
	}
	public GameObject GetOutLine(){
		return outlineGO;
	}
	
	private void Start () {
		AddOutline ();
	}
	
	public void AddOutline () {
		outlineGO.GetComponent<MeshFilter>().mesh = gameObject.GetComponent<MeshFilter>().mesh;
		outlineGO.renderer.material.color = new Color (0, 0, 0, 0.5f);
		// One render queue below the piece, so the outline is drawn before it.
		outlineGO.renderer.material.renderQueue = gameObject.renderer.material.renderQueue - 1;
	}
	
	private List<Vector3> OffsetListWithOriginalOffset(List<Vector3> points){
		List<Vector3> vertices = new List<Vector3>();
		for (int x = 0; x < points.Count; x++ )	{
		}
		return vertices;
	}
	public void RemoveOutline () {
		// The outline's own material goes with it; the piece's material stays, since a piece kept
		// as a custom sticker still draws with it.
		if (outlineGO != null)
			Destroy(outlineGO.renderer.sharedMaterial);
		Destroy(outlineGO);
	}
	public void AddMesh(MeshComposite composite) {
		this.GetComponent<MeshFilter>().mesh = composite.GetMesh();
		// The region is kept so later cuts can read it through GetRegion.
		region = composite.GetRegion();
		
		AddOutline();
	}
	public void AddInitialMesh(){
		try { MeshComposite mc = MeshCutTools.CreateInitialComposite();
			this.GetComponent<MeshFilter>().mesh = mc.GetMesh();
			region = mc.GetRegion();
			AddOutline();
		} catch ( System.Exception ex ) { Debug.LogWarning("Bad composite " + ex ); };
	}
	public void AddInitialMesh(int w, int h){
		AddInitialMesh ();
	}
	
	public MyRegion GetRegion()
	{
		return region;
	}
	private void OnDestroy() {
		RemoveOutline ();
	}
}
