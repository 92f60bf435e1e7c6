/*
 * Turns left-button drags into strokes. While the button is held, each new pointer position is
 * projected 4 units in front of the main camera and appended to points, and LateUpdate passes that
 * list to the current StrokeRenderer to rebuild its mesh. Releasing the button finishes the
 * stroke, records it in allStrokes, registers it with RendererManager, and starts the next one.
 * The first touch of a press inside the picked canvas becomes a textured dot, which is removed if
 * the pointer then moves far in only a few moves. Pressing X destroys every finished stroke.
 */
using UnityEngine;
using System.Collections.Generic;

public class StrokeRendererMain : MonoBehaviour {

    private GameObject lineObject;
    [HideInInspector]
    public  List<Vector3> points;
    [HideInInspector]
    public List<Vector3> drawingPoints;
    private bool drawLine = false;

    private enum Mode { Line, Bezier, BezierInterpolated, BezierReduced };
    private Mode mode;

    private StrokeRenderer stroke;
    private Vector2 lastScreenPosition;

    private GameObject currentGameObject;

    [HideInInspector]
    public Color currentColor;
    [HideInInspector]
    public Texture2D currentBrush;

    [HideInInspector]
    public int currentRenderQueue = 2;
    [HideInInspector]
    public bool eraserType = false;
    private int[] layerdRenderQueue = new int[] { 4000, 5000, 6000 };

    /// <summary>
    /// Each new stroke material takes the next queue value, so the first stroke gets 4000 and the
    /// second 4001, and later strokes render above earlier ones.
    /// </summary>
    private int renderQueueHistory = 4000;

    private Transform currentPickedCanvas;

    /// <summary>
    /// Finished stroke objects, kept so ClearLines can unregister and destroy them.
    /// </summary>
    private List<GameObject> allStrokes;

    private float deltaDistance = 0;
    private Vector2 lastMpV2;

    /// <summary>
    /// Rolling window of the latest pointer movement distances; CalcDeltaMovement keeps at most 8.
    /// </summary>
    private List<float> deltaDistances;
    /// <summary>
    /// Counts recorded moves since the last release; ResetDeltaDistances sets it back to 0.
    /// </summary>
    private int moveCount = 0;

    /// <summary>
    /// Object holding the dot made on the first touch; it is cleared on release so a later press
    /// cannot remove it.
    /// </summary>
    private GameObject currentDot;

    private bool initialTouch = true;

    /// <summary>
    /// Destroy on a component removes only the StrokeRenderer, not its GameObject.
    /// </summary>
    protected void OnDestroy()
    {
        points.Clear();
        Destroy(stroke);
    }

    public void IncreseLayerEvolution()
    {
    }

    // Use this for initialization
    void Start () {
        points = new List<Vector3>();
        allStrokes = new List<GameObject>();

        mode = Mode.Line;

        // The canvas is read only once here; CheckForDrawingSpace tests raycast hits against this
        // transform.
        currentPickedCanvas = Camera.main.gameObject.GetComponent<Main>().GetCurrentPickedCanvas().transform;
    }
    
    public void DestroyCurrentStroke()
    {
        // Once Unity completes the destroy, stroke compares equal to null, so the next press makes
        // ProcessInput create a new stroke.
        Destroy(currentGameObject);
    }

    private int off = 0;
    
    /// <summary>
    /// Disables the previous renderer so it stops rebuilding, then builds a new stroke whose width
    /// comes from the selected brush. Needs currentBrush to be non-null, which CreateLineRenderer
    /// checks first.
    /// </summary>
    private void AddNewStroke()
    {
        if (currentGameObject != null)
        {
            currentGameObject.GetComponent<StrokeRenderer>().enabled = false;
        }

        currentGameObject = new GameObject("line");

        stroke = currentGameObject.AddComponent<StrokeRenderer>();

        if (eraserType)
        {
            stroke.eraserType = true;
            // The brush checks below run afterwards and can override this eraser width.
            stroke.width = 9f;
        }

        stroke.mat = SetupMaterial();
        stroke.mat.renderQueue = renderQueueHistory;
        renderQueueHistory++;

        if (currentBrush.Equals(Camera.main.gameObject.GetComponent<Main>().toolPencil))
        {
            stroke.width = 2f;
            stroke.SetInitialAndEndLength(0.01f);
        }

        if (currentBrush.Equals(Camera.main.gameObject.GetComponent<Main>().toolBrush1))
        {
            stroke.width = 4f;
        }

        if (currentBrush.Equals(Camera.main.gameObject.GetComponent<Main>().toolBrush2))
        {
            stroke.width = 10f;
        }

        if (currentBrush.Equals(Camera.main.gameObject.GetComponent<Main>().toolSprayBrush))
        {
            stroke.width = 5f;
        }

        if (currentBrush.Equals(Camera.main.gameObject.GetComponent<Main>().toolSprayBrush2))
        {
            stroke.width = 10f;
        }
    }

    /// <summary>
    /// Every call creates a separate material, so each stroke can carry its own color and render
    /// queue.
    /// </summary>
    private Material SetupMaterial()
    {
        Material material = new Material(Shader.Find("Transparent/Diffuse"));
        
        material.mainTexture = currentBrush;

        if (eraserType)
        {
            material.color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            material.color = currentColor;
        }
        return material;
    }

    /// <summary>
    /// Stops the current stroke and clears points before starting the next, so the new stroke
    /// begins with an empty list. With no brush selected, stroke stays on the stopped one.
    /// </summary>
    private void CreateLineRenderer()
    {
        if (stroke != null)
        {
            stroke.Stop();
            points.Clear();
            allStrokes.Add(currentGameObject);

            Camera.main.gameObject.GetComponent<RendererManager>().Add(currentGameObject);
        }

        if (currentBrush != null)
        {
            AddNewStroke();
        }
    }

    // Update is called once per frame
    void Update () {
        ProcessInput();
    }

    /// <summary>
    /// An empty window is first seeded with the current position, so distances are measured from
    /// here rather than from where the last stroke ended.
    /// </summary>
    private void CalcDeltaMovement()
    {
        if (deltaDistances == null)
        {
            deltaDistances = new List<float>();
        }
        if (deltaDistances.Count == 0 && lastMpV2.Equals(Input.mousePosition) == false)
        {
            lastMpV2 = Input.mousePosition;
        }
        if (lastMpV2.Equals(Input.mousePosition) == false)
        {
            // Drops the oldest entry before adding, which caps the window at 8 distances.
            if (deltaDistances.Count > 7)
            {
                deltaDistances.RemoveAt(0);
            }
            deltaDistances.Add(Vector2.Distance(lastMpV2, Input.mousePosition)); 
            
            moveCount += 1;
        }
        lastMpV2 = Input.mousePosition;
    }

    /// <summary>
    /// Returns 0 for an empty window.
    /// </summary>
    private float GetCurrentDeltaSum()
    {
        if (deltaDistances == null)
        {
            deltaDistances = new List<float>();
        }
        float sum = 0;
        for (int i = 0; i < deltaDistances.Count; i++)
        {
            sum += deltaDistances[i];
        }
        return sum;
    }

    private void ResetDeltaDistances()
    {
        deltaDistances = new List<float>();
        moveCount = 0;
    }

    /// <summary>
    /// Runs after Update, so the mesh includes the point added this frame.
    /// </summary>
    void LateUpdate()
    {
        if (stroke != null && currentBrush != null)
        {
            stroke.CalculateMesh(points);
        }
    }

    /// <summary>
    /// True only when a ray of up to 1000 units from the pointer hits the picked canvas or one of
    /// its children.
    /// </summary>
    private bool CheckForDrawingSpace()
    {
        bool triggered = false;
        RaycastHit hit;
        if (Physics.Raycast(Camera.mainCamera.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
        {
            if (hit.collider.transform.IsChildOf(currentPickedCanvas))
            {
                triggered = true;
            }
        }
        return triggered;
    }


    private void ProcessInput()
    {
        if (Input.GetMouseButton(0))
        {
            if (stroke == null)
            {
                CreateLineRenderer();
                // The new stroke gets its material and mesh in its Start, so it is drawn from the
                // next frame on; a dot made on it now would fail and be overwritten.
                return;
            }
            Vector2 screenPosition = Input.mousePosition;

            if (eraserType == false)
            {
                // The dot is tried only on the first held frame of a non-eraser press.
                // initialTouch is cleared even when the pointer is off the canvas.
                if (initialTouch == true)
                {
                    if (CheckForDrawingSpace() == true)
                    {
                        CreateInitialTouchDot();
                    }
                    initialTouch = false;
                }
            }

            // A pointer that has not moved adds no duplicate point.
            if (lastScreenPosition.Equals(screenPosition))
            {
                return;
            }

            CalcDeltaMovement();

            // A large sum reached in fewer than 5 moves counts as a quick flick, and the dot is
            // removed. For example, 3 moves of 25 pixels sum to 75 with moveCount 3, so the dot
            // goes. Ten moves of 7 pixels give a window of 8 × 7 = 56, so it stays.
            if (GetCurrentDeltaSum() > 60)
            {
                if (currentDot != null)
                {
                    if (moveCount < 5)
                    {
                        Destroy(currentDot);
                    }
                }
            }

            if (currentBrush != null)
            {
                Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 4f));
                
                points.Add(vector);

                lastScreenPosition = screenPosition;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            initialTouch = true;
            // A stroke whose drawingPoints is still empty gets the release position added to it.
            // An eraser tap first gets a dot.
            if (stroke != null && stroke.drawingPoints != null && stroke.drawingPoints.Count == 0)
            {
                if (eraserType == true)
                {
                    CreateDot();
                }
                Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 4f));
                stroke.drawingPoints.Add(vector);
            }
            if (stroke != null)
            {
                CreateLineRenderer();  
            }
            // Resets flick detection and forgets the dot before the next press.
            ResetDeltaDistances();

            currentDot = null;
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            ClearLines();
        }

    }

    /// <summary>
    /// The dot is placed on the current stroke object, and CreateLineRenderer then finishes that
    /// object as a stroke of its own and starts a fresh one for the drag.
    /// </summary>
    private void CreateInitialTouchDot()
    {
        CreateDot();
        CreateLineRenderer();
    }

    /// <summary>
    /// Moves the stroke object to the pointer's x and y while keeping its z. Non-eraser dots are
    /// turned by a random angle around z so repeated dots look different.
    /// </summary>
    private void CreateDot()
    {
        Vector2 screenPosition = Input.mousePosition;
        Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 4f));

        if (stroke == null)
        {
            return;
        }

        Vector3 posV3 = stroke.transform.position;
        posV3.x = vector.x;
        posV3.y = vector.y;
        stroke.transform.position = posV3;

        if (stroke.eraserType)
        {
            stroke.gameObject.GetComponent<MeshFilter>().mesh = CreateDotMesh(vector, stroke.eraserType);
        }
        else
        {
            stroke.gameObject.GetComponent<MeshFilter>().mesh = CreateDotMesh(vector);
            stroke.transform.Rotate(0f, 0f, Random.Range(0f, 360f));

            stroke.gameObject.renderer.material.mainTexture = currentBrush;
        }
        currentDot = stroke.gameObject;
    }

    /// <summary>
    /// Builds a square centred on the local origin; the dot's position comes from the transform set
    /// in CreateDot. Half its size is random in [width/2 - 0.5, width/2]. For brush 1 (width 4)
    /// that is [1.5, 2], scaled by 0.75 to [1.125, 1.5].
    /// </summary>
    private Mesh CreateDotMesh(Vector3 vP, bool erasorType = false)
    {
        float randomWidth = Random.Range(stroke.width * 0.5f - 0.5f, stroke.width * 0.5f);
        
        if (currentBrush.Equals(Camera.main.gameObject.GetComponent<Main>().toolBrush1))
        {
            randomWidth *= 0.75f;
        }

        if (currentBrush.Equals(Camera.main.gameObject.GetComponent<Main>().toolBrush2))
        {
            randomWidth *= 0.8f;
        }

        vP.z = Camera.main.transform.position.z;

        Mesh mesh = new Mesh();
        Vector3 v1 = new Vector3(-randomWidth, +randomWidth, vP.z);
        Vector3 v2 = new Vector3(-randomWidth, -randomWidth, vP.z);
        Vector3 v3 = new Vector3(+randomWidth, -randomWidth, vP.z);
        Vector3 v4 = new Vector3(+randomWidth, +randomWidth, vP.z);
        Vector3[] vertices = new Vector3[] { v1, v2, v3, v4 };
        
        // Zeroing z keeps the square in the object's local plane, which overrides the camera z set
        // above.
        vertices[0].z = 0.0f;
        vertices[1].z = 0.0f;
        vertices[2].z = 0.0f;
        vertices[3].z = 0.0f;

        Vector3[] newVerts = new Vector3[vertices.Length];
        newVerts[0] = vertices[3];
        newVerts[1] = vertices[2];
        newVerts[2] = vertices[1];
        newVerts[3] = vertices[0];

        mesh.vertices = newVerts;

        int[] triangles = new int[6] { 0, 1, 2, 2, 3, 0 };

        mesh.triangles = triangles;

        if (!erasorType)
        {
            // Corners (+,+), (+,-), (-,-), (-,+) map to UVs (1,1), (1,0), (0,0), (0,1), so the
            // whole texture covers the square.
            mesh.uv = new Vector2[] { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0), new Vector2(0, 1) };
        }
        else
        {
            mesh.uv = EraserUvs(stroke, mesh.vertices);
        }

        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        return mesh;
    }

    /// <summary>
    /// For each vertex, shifts it by the stroke position and the offset between the screen's
    /// world-space corners and offsetBounds. It then scales its viewport coordinates by the
    /// screen's world extent divided by the bounds' extents.
    /// </summary>
    private Vector2[] EraserUvs(StrokeRenderer stroke, Vector3[] vertices)
    {
        Bounds offsetBounds = stroke.offsetBounds;
        float screenWidth = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        float screenHeight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0f)).y;
        float screenWidth0 = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height, 0f)).x;
        float screenHeight0 = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).y;
        Vector2[] eraserUvs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 vert = vertices[i];
            vert.x += screenWidth0 - offsetBounds.min.x + stroke.transform.position.x;
            vert.y += screenHeight0 - offsetBounds.max.y + stroke.transform.position.y;
            float distanceX = 0f;
            float distanceY = 0f;
            distanceX = Camera.mainCamera.WorldToViewportPoint(vert).x * (screenWidth / offsetBounds.extents.x);
            distanceY = Camera.mainCamera.WorldToViewportPoint(vert).y * (screenHeight / offsetBounds.extents.y) * 0.992f;
            eraserUvs[i] = new Vector2(distanceX, distanceY);
        }
        return eraserUvs;
    }

    /// <summary>
    /// After the list is cleared, CreateLineRenderer stops the in-progress stroke and adds it to
    /// allStrokes, so that stroke survives this clear.
    /// </summary>
    public void ClearLines()
    {
        RendererManager man = Camera.main.gameObject.GetComponent<RendererManager>();

        if (man != null)
        {
            foreach (GameObject stroke in allStrokes)
            {
                man.Remove(stroke);
            }
        }

        foreach (GameObject stroke in allStrokes)
        {
            Destroy(stroke);
        }
        allStrokes.Clear();

        points.Clear();
        
        CreateLineRenderer();
    }
}
