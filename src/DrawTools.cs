/*
 * Turns mouse drags into brush strokes on a canvas. While interaction is on, a press instantiates
 * mousePrefab as a stroke object with a small quad, the shared brush material and a BrushStroke
 * component, and LateUpdate eases that object toward the pointer. Release stores the stroke in
 * history and steps the depth for the next one. Activate switches the brush kind or takes a colour
 * from a ColorInformation, and ChangeColorOnCurrentBrush rebuilds the brush's 8x8 texture and
 * colours to match. SetEnableInteraction must switch drawing on again after each release, because
 * any frame without the button clears it; key S flattens strokes into the canvas texture and key D
 * starts a Save upload.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class DrawTools : MonoBehaviour
{
	private const string REGULARBRUSH = "RegularBrush";
	private const string COALBRUSH = "CoalBrush";
	private const string ERASER = "Eraser";
	private const string WATERBRUSH = "WaterBrush";

	private Save save;
	private bool interactive;
	private GameObject myGameObject;
	private Transform myTransform;
	/// <summary>
	/// Target that LateUpdate eases the stroke toward; OUTRAGEOUSVECTOR3 here means there is no
	/// target.
	/// </summary>
	private Vector3 mousePos = new Vector3(0,0,-1);
	private GameObject mouse;
	public GameObject mousePrefab;
	public Texture brush;

	public Material brush1;
	public Material brush2;
	public Material brush3;
	public Material brush4;
	
	/// <summary>
	/// Finished stroke objects in creation order; emptied when S is pressed.
	/// </summary>
	private ArrayList history;
	private Texture2D savedTexture;
	/// <summary>
	/// A single material whose name selects the colour rule in ChangeColorOnCurrentBrush, so
	/// Activate changes the brush kind by renaming it.
	/// </summary>
	private Material currentBrush;
	private Color currentColor;
	
	/// <summary>
	/// Stroke quad size in screen pixels, converted to world units in CreateMouseMesh.
	/// </summary>
	int width = 11;
	int height = 11;
	
	private Vector3 OUTRAGEOUSVECTOR3 = new Vector3(7777, 7777, 7777);
	
	public Texture2D lineRendererTexture;
	
	/// <summary>
	/// z for the stroke being drawn, lowered 0.001 after each finished stroke so later strokes
	/// differ in depth.
	/// </summary>
	private float depthIndex = -1f;
	
	void Start ()
	{
		save = gameObject.AddComponent<Save>();
		history = new ArrayList();
		currentBrush = new Material(Shader.Find("Transparent/VertexLit"));
		currentBrush.name = REGULARBRUSH;
		
		myTransform = transform;
		myGameObject = gameObject;

		currentColor = new Color(0f,0f,0f,1f);
		ChangeColorOnCurrentBrush(currentColor);
	}
	
	/// <summary>
	/// Maps an 11-pixel square around the screen centre to world x and y at the camera's z and uses
	/// those extents as the quad's vertices.
	/// </summary>
	private void CreateMouseMesh(GameObject m)
	{
		float minX = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f - width * 0.5f, 0, Camera.mainCamera.transform.position.z)).x;
		float maxX = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f + width * 0.5f, 0, Camera.mainCamera.transform.position.z)).x;
			
		float minY = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f - height * 0.5f, Camera.mainCamera.transform.position.z)).y;
		float maxY = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f + height * 0.5f, Camera.mainCamera.transform.position.z)).y;
			
		mouse.GetComponent<MeshFilter>().mesh = CreatePlaneMesh(minX,maxX,minY,maxY);
	}
	
	public void SetEnableInteraction(bool enable)
	{
		interactive = enable;
	}
	
	private void FixedUpdate ()
	{
		if(interactive)
		{
			// Only reached while interaction is on; a new stroke starts on the first held frame
			// when none exists.
			if (Input.GetMouseButton(0)) 
			{
				mousePos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,Input.mousePosition.z));
				// Depth comes from depthIndex rather than the pointer, so each stroke stays on its
				// own layer.
				mousePos.z = depthIndex;
				
				if(mouse == null)
				{
					StartDrawFace();
				}
			}
			else
			{
				if(mouse != null)
				{
					history.Add(mouse);
					depthIndex -= 0.001f;
				}
				mouse = null;
				mousePos = OUTRAGEOUSVECTOR3;
			}
		}
		
		// Runs whether or not drawing is on; if the block above already stored the stroke, mouse
		// is null here, so it is added to history only once.
		if(!Input.GetMouseButton(0))
		{
			// Drawing stays off until SetEnableInteraction(true) is called again.
			interactive = false;
			
			if(mouse != null)
			{
				history.Add(mouse);
				depthIndex -= 0.001f;
			}
			
			mouse = null;
			mousePos = OUTRAGEOUSVECTOR3;
		}
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.D))
		{
			StartCoroutine(save.UploadPNG());
		}

		if(interactive)
		{
			if(Input.GetKeyDown(KeyCode.S))
			{
				// The screenshot replaces the canvas texture first, and the stroke objects are
				// destroyed after; walking backwards keeps the remaining indices valid while
				// removing.
				GameObject.Find("canvas").gameObject.renderer.material.mainTexture = ScreenCapture.ScreenShotToTexture(Camera.mainCamera);
				for(int i = history.Count - 1; i >= 0; i--)
				{
					GameObject currentTrail = (GameObject)(history[i]);
					history.Remove(currentTrail);
					Destroy(currentTrail);
				}
			}
		}
	}
		
	void LateUpdate ()
	{
		if(interactive)
		{
			if(mousePos != OUTRAGEOUSVECTOR3)
			{
				// Example: at 60 frames per second the factor is about 0.33, so each frame covers
				// roughly a third of the remaining distance.
				mouse.transform.position = Vector3.Lerp(mouse.transform.position, mousePos, Time.smoothDeltaTime * 20f);
			}
		}
	}
		
	private void StartDrawFace()
	{
		CreateNewStroke();
	}
		
	private void CreateNewStroke()
	{
		SetupBrush();
	}
		
	/// <summary>
	/// The order is mesh, material, position, BrushStroke, render queue, and finally the quad's own
	/// renderer is hidden.
	/// </summary>
	private void SetupBrush()
	{
		mouse = (GameObject)Instantiate(mousePrefab);
		mouse.name = "mouse";
		CreateMouseMesh(mouse);
		mouse.renderer.material = currentBrush;
		
		mouse.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,-1f));
		mousePos = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,Input.mousePosition.z));
		// Position is set twice; the later value uses z of -1, and FixedUpdate then moves the
		// target to depthIndex.
		mousePos.z = -1;
		
		mouse.transform.position = mousePos;
		SetupTrailRenderer(mouse);
		
		mouse.renderer.material.renderQueue = myGameObject.GetComponent<CanvasManager>().IncreaseRenderQueueAndGetIt;

		mouse.renderer.enabled = false;
	}
	
	
	/// <summary>
	/// Clones m eight times as its children: four at 0.05 along plus and minus x and y, then four
	/// at 0.025 on each diagonal. For example, child3 takes child2's x of -0.05, adds 0.05 and
	/// lowers y, ending at (0, -0.05).
	/// </summary>
	private void CreateChildRenderers(GameObject m)
	{
		GameObject child = (GameObject)Instantiate(m);
		GameObject child1 = (GameObject)Instantiate(m);
		
		GameObject child2 = (GameObject)Instantiate(m);
		GameObject child3 = (GameObject)Instantiate(m);
		
		Vector3 myPos = new Vector3(m.transform.position.x, m.transform.position.y, m.transform.position.z);
		
		child.transform.parent = m.transform;
		myPos.x += 0.05f;
		child.transform.position = myPos;
		
		child1.transform.parent = m.transform;
		myPos.x -= 0.05f;
		myPos.y += 0.05f;
		child1.transform.position = myPos;
		
		child2.transform.parent = m.transform;
		myPos = new Vector3(m.transform.position.x, m.transform.position.y, m.transform.position.z);
		myPos.x -= 0.05f;
		child2.transform.position = myPos;
		
		child3.transform.parent = m.transform;
		myPos.y -= 0.05f;
		myPos.x += 0.05f;
		child3.transform.position = myPos;
		
		GameObject child4 = (GameObject)Instantiate(m);
		GameObject child5 = (GameObject)Instantiate(m);
		GameObject child6 = (GameObject)Instantiate(m);
		GameObject child7 = (GameObject)Instantiate(m);
		
		myPos = new Vector3(m.transform.position.x, m.transform.position.y, m.transform.position.z);
		myPos.x += 0.025f;
		myPos.y += 0.025f;
		
		child4.transform.parent = m.transform;
		child4.transform.position = myPos;
		
		myPos = new Vector3(m.transform.position.x, m.transform.position.y, m.transform.position.z);
		myPos.x -= 0.025f;
		myPos.y += 0.025f;
		
		child5.transform.parent = m.transform;
		child5.transform.position = myPos;
		
		myPos = new Vector3(m.transform.position.x, m.transform.position.y, m.transform.position.z);
		myPos.x -= 0.025f;
		myPos.y -= 0.025f;
		
		child6.transform.parent = m.transform;
		child6.transform.position = myPos;
		
		myPos = new Vector3(m.transform.position.x, m.transform.position.y, m.transform.position.z);
		myPos.x += 0.025f;
		myPos.y -= 0.025f;
		
		child7.transform.parent = m.transform;
		child7.transform.position = myPos;
	}
	
	
	private void SetupTrailRenderer(GameObject m)
	{
		TrailRenderer trailRenderer = mouse.GetComponent<TrailRenderer>();

		trailRenderer.material = mouse.renderer.material;
		trailRenderer.endWidth = 0.05f;
		trailRenderer.startWidth = 0.05f;
		trailRenderer.time = 9999;
		trailRenderer.castShadows = false;
		trailRenderer.receiveShadows = false;

		// The prefab's TrailRenderer is removed straight away, and a BrushStroke given
		// lineRendererTexture is added to the stroke.
		GameObject.DestroyImmediate(trailRenderer);

		BrushStroke brushStroke = m.AddComponent<BrushStroke>();
		brushStroke.mainTexture = lineRendererTexture;
	}
	
	private Mesh CreatePlaneMesh(float xMIN, float xMAX, float yMIN, float yMAX)
	{
		Mesh mesh = new Mesh();
		
		// The corners are ordered max/max, max/min, min/max, min/min, and the uv array matches
		// them index for index.
		Vector3[] vertices = new Vector3[] {
			new Vector3(xMAX, yMAX, 0),
			new Vector3(xMAX, yMIN, 0),
			new Vector3(xMIN, yMAX, 0),
			new Vector3(xMIN, yMIN, 0)
		};
		
		Vector2[] uv = new Vector2[] {
			new Vector2(1, 1),
			new Vector2(1, 0),
			new Vector2(0, 1),
			new Vector2(0, 0)
		};
		
		// Two triangles share the edge from vertex 1 to vertex 2, covering the whole rectangle.
		int[] triangles = new int[] {
			0, 1, 2,
			2, 1, 3
		};
		
		SetMeshProperties(mesh, vertices, uv, triangles);

		return mesh;
	}
	
	private void SetMeshProperties(Mesh mesh, Vector3[] vertices, Vector2[] uv, int[] triangles)
	{
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		mesh.name = "canvas";
	}

	/// <summary>
	/// The three brush names only rename the material; any name containing "Color" takes the colour
	/// from the trigger's ColorInformation; other names change nothing. In every case the colour is
	/// reapplied.
	/// </summary>
	public void Activate(string objectName, GameObject triggeringObject)
	{
		if(objectName.Equals(REGULARBRUSH))
		{
			currentBrush.name = objectName;
		}
		else if(objectName.Equals(COALBRUSH))
		{
			currentBrush.name = objectName;
		}
		else if(objectName.Equals(ERASER))
		{
			currentBrush.name = objectName;
		}
		else if(objectName.Contains("Color"))
		{
			currentColor = triggeringObject.GetComponent<ColorInformation>().MainColor;
		}

		ChangeColorOnCurrentBrush(currentColor);
	}

	/// <summary>
	/// Builds a separate material filled with the canvas colour, using the same 8x8 texture method
	/// as ChangeColorOnCurrentBrush.
	/// </summary>
	private Material Brush3()
	{
		Material material = new Material(Shader.Find("Transparent/VertexLit"));
		material.name = "Brush3";
		
		Texture2D main = new Texture2D(8, 8);
		Color[] cols = new Color[64];
		Color col = myGameObject.GetComponent<CanvasManager>().GetCanvasColor();
		
		for (int i = 0; i < main.width*main.height; i++)
		{	
			cols[i] = col;
		}
		
		main.SetPixels(cols);
		main.Apply();
		
		material.mainTexture = main;
		
		material.SetColor("_Emission", col);
		material.color = col;
		
		return material;
	}

	/// <summary>
	/// Builds a separate material in the current colour; reassigning currentColor at the end leaves
	/// it unchanged.
	/// </summary>
	private Material RegularBrush()
	{
		Material material = new Material(Shader.Find("Transparent/VertexLit"));
		material.name = REGULARBRUSH;
		
		Texture2D main = new Texture2D(8, 8);
		Color[] cols = new Color[64];
		Color col = currentColor;
		
		for (int i = 0; i < main.width*main.height; i++)
		{	
			cols[i] = col;
		}
		
		main.SetPixels(cols);
		main.Apply();
		
		material.mainTexture = main;
		
		material.SetColor("_Emission", col);
		material.color = col;
		
		currentColor = col;
		
		return material;
	}

	/// <summary>
	/// Regular brush and unknown names keep the colour; Coal and Water set alpha to 0.5; Eraser
	/// uses the canvas colour. Example: black (0,0,0,1) on CoalBrush becomes (0,0,0,0.5).
	/// </summary>
	private void ChangeColorOnCurrentBrush(Color color)
	{
		Debug.Log(currentBrush.name);
		Color col = color;
		
		Material currentActivatedBrush = currentBrush;

		if(currentBrush.name.Equals(REGULARBRUSH))
		{
		}
		else if(currentBrush.name.Equals(COALBRUSH))
		{
			col.a = 0.5f;
		}
		else if(currentBrush.name.Equals(WATERBRUSH))
		{
			col.a = 0.5f;
		}
		else if(currentBrush.name.Equals(ERASER))
		{
			col = myGameObject.GetComponent<CanvasManager>().GetCanvasColor();
		}

		// RGBA32 without mipmaps keeps the alpha value in every pixel of the 8x8 fill.
		Texture2D main = new Texture2D(8, 8, TextureFormat.RGBA32, false);
		Color[] cols = new Color[64];

		for (int i = 0; i < main.width*main.height; i++)
			cols[i] = col;
		
		main.SetPixels(cols);
		main.Apply();
		
		currentActivatedBrush.mainTexture = main;
		
		currentActivatedBrush.color = col;
		
		currentActivatedBrush.SetColor("_Emission", col);
	}

	void SaveCanvas()
	{
	}
}
