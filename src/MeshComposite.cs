/*
 * Pairs a mesh with the region it was built from, passed from MeshCutTools to CutoutPiece.
 */
using UnityEngine;

public class MeshComposite {
	
	private Mesh mesh;
	private MyRegion region;
	
	public MeshComposite( Mesh mesh, MyRegion region ) {
		this.mesh = mesh;
		this.region = region;
	}
	
	public Mesh GetMesh() {
		return mesh;
	}
	
	public MyRegion GetRegion() {
		return region;
	}
	
}
