/*
 * Builds a full-screen white canvas in Awake. It creates a GameObject with a quad spanning the
 * camera view, an unlit transparent material, a mesh collider and a white texture the size of the
 * screen. The canvas takes the first value from the shared render queue counter and is passed to
 * the Main component on the same object. Each read of IncreaseRenderQueueAndGetIt returns the
 * current counter value and then increments it, so every caller gets a distinct queue.
 */
using UnityEngine;

public class CanvasManager : MonoBehaviour 
{
	private Main main;
	
	private GameObject canvas;
	
	private Texture2D textureCanvas;
	
	private Camera cam;
	
	private Color currentColor = new Color(1f,1f,1f,1f);
	
	int renderQueue = 1;
	public int IncreaseRenderQueueAndGetIt {
		get {
			// Post-increment: the first read returns 1, the next 2, and so on.
			return renderQueue++;
		}
	}
	
	
	void Awake () 
	{
		// Must be set before SetupCanvas, since AddMesh projects through it.
		cam = Camera.mainCamera;
		
		canvas = SetupCanvas();
		
		// Set the renderqueue for the canvas to a low number and hence
		// it will be covered by everything.
		canvas.renderer.material.renderQueue = IncreaseRenderQueueAndGetIt;
		
		main = gameObject.GetComponent<Main>();
		
		main.SetCanvas(canvas);
	}
	
	GameObject SetupCanvas() 
	{
		GameObject tempCanvas = new GameObject("canvas");
		
		AddComponents(tempCanvas);
		
		return tempCanvas;
	}
	
	public Color GetCanvasColor() 
	{
		return currentColor;
	}
	
	MeshFilter AddMesh(MeshFilter mf) {

		// The corners are projected at screen depth 0, so the plane spans the visible area for
		// this camera's setup.
		float xMIN	= cam.ScreenToWorldPoint(Vector3.zero).x;
		float xMAX	= cam.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
		float yMIN	= cam.ScreenToWorldPoint(Vector3.zero).y;
		float yMAX	= cam.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y; 
		
		mf.mesh = CreatePlaneMesh(xMIN, xMAX, yMIN, yMAX);
		
		return mf;
	}
	
	void AddComponents(GameObject tempCanvas) 
	{
		tempCanvas.AddComponent(typeof(MeshRenderer));
		
		AddMesh((MeshFilter)tempCanvas.AddComponent(typeof(MeshFilter)));
		
		tempCanvas.renderer.material = new Material( Shader.Find("Unlit/Transparent") );
		
		// Add collidercomponent to write to raycast
		tempCanvas.AddComponent(typeof(MeshCollider));
		
		textureCanvas = White();
		
		tempCanvas.renderer.material.mainTexture = textureCanvas;
		
	}
	
	Mesh CreatePlaneMesh(float xMIN, float xMAX, float yMIN, float yMAX) 
	{
		Mesh mesh = new Mesh();
		
		// Each vertex pairs with the uv at the same index, e.g. vertex 0 (xMAX, yMAX) with (1, 1).
		// Triangles 0,1,2 and 2,1,3 cover the whole quad.
		Vector3[] vertices = new Vector3[4] 
		{
			new Vector3(xMAX, yMAX, 0),		
			new Vector3(xMAX, yMIN, 0),		
			new Vector3(xMIN, yMAX, 0),		
			new Vector3(xMIN, yMIN, 0)			
		};
		
		Vector2[] uv = new Vector2[4] 
		{
			new Vector2(1, 1),		
			new Vector2(1, 0),		
			new Vector2(0, 1),		
			new Vector2(0, 0)				
		};
		
		int[] triangles = new int[6] 
		{
			0, 1, 2, 
			2, 1, 3
		};
		
		SetMeshProperties(mesh, vertices, uv, triangles);
		
		return mesh;
	}
	
	void SetMeshProperties(Mesh mesh, Vector3[] vertices, Vector2[] uv, int[] triangles) 
	{
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		
		// Run after the triangles are assigned, so normals and bounds match the new geometry.
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		mesh.name = "canvas";
	}
	
	Texture2D White() 
	{
		// One texel per screen pixel, filled one SetPixel at a time; a 1024 by 768 screen means
		// 786,432 calls before Apply uploads the result.
		Texture2D texture = new Texture2D(Screen.width,  Screen.height, TextureFormat.RGB24, false);
		
		for (int x = 0; x < texture.width; x++) 
		{
			for (int y = 0; y < texture.height; y++) { 
			    texture.SetPixel(x, y, Color.white);
			}
		}
		
		texture.Apply();
		
		return  texture;
	}
			
	void FixedUpdate() {
		
		if (Input.GetMouseButton(0)) {
			
			
		
		} 
	
	}		
		
	void Update() {
		
		if (Input.GetMouseButton(0)) {
			
		
	
		} 

	}
	
	void LateUpdate() {

		
		if (Input.GetMouseButton(0)) {
			
	
		} 
		
	}
}
