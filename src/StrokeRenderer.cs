/*
 * Builds a flat ribbon mesh along a stroke path. CalculateMesh resamples the input points through
 * a BezierPath, sizes the per-point arrays, places two vertices beside the path at each point and
 * fills UVs for plain, dashed or eraser strokes. LateUpdate copies vertices and UVs into the mesh
 * as a triangle strip every frame until Stop is called. Start, or OutlineInit when
 * defaultInitiation is false, must run first because they create the point list and the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class StrokeRenderer : MonoBehaviour
{
    public Vector3[] vertices;
    /// <summary>
    /// Length of the stroke's start and end caps in local units; DoCalculate trims a longer first
    /// segment to it and extends a shorter last one by it.
    /// </summary>
    private float INITIAL_AND_END_LENGTH = 3.0f;
    List<CustomLineVertex> m_Points;
    public List<Vector3> drawingPoints;
    bool stop = false;
    int render = 0;
    public Material mat;
    public float width = 4;
    Mesh m_Mesh;
    int[] m_Indices;
    Vector2[] m_UVs;
    public bool dashed = false;
    public bool eraserType = false;
    Vector2[] eraserUvs;
    public Bounds offsetBounds;
    public bool defaultInitiation = true;

    public void SetInitialAndEndLength(float lengd)
    {
        INITIAL_AND_END_LENGTH = lengd;
    }
    void Start()
    {
        if (defaultInitiation)
        {
            // Strokes using Main's dashed tool texture go on layer 0, all others on layer 8.
            if (Camera.main.gameObject.GetComponent<Main>().toolDashed == mat.mainTexture)
                gameObject.layer = 0;
            else
                gameObject.layer = 8;

            m_Points = new List<CustomLineVertex>();
            m_Mesh = new Mesh();
            GetComponent<MeshFilter>().sharedMesh = m_Mesh;
            renderer.material = mat;
            // Bounds of the canvas's bg renderer, used by EraserUvs to map vertices onto the
            // canvas.
            offsetBounds = Camera.main.gameObject.GetComponent<Main>().GetCurrentPickedCanvas().transform.FindChild("bg").gameObject.renderer.bounds;
        }
    }
    public void OutlineInit()
    {
        m_Points = new List<CustomLineVertex>();
        m_Mesh = new Mesh();
        GetComponent<MeshFilter>().sharedMesh = m_Mesh;
        renderer.material = mat;
        offsetBounds = Camera.main.gameObject.GetComponent<Main>().GetCurrentPickedCanvas().transform.FindChild("bg").gameObject.renderer.bounds;
    }
    public void Stop()
    {
        stop = true;
    }

    void DrawLine(List<Vector3> points)
    {
        drawingPoints = points;
        SetLinePoints(points);
    }

    /// <summary>
    /// Resamples the raw points with BezierPath, keeps the result in drawingPoints and feeds it to
    /// SetLinePoints.
    /// </summary>
    void BezierReduce(List<Vector3> points)
    {
        BezierPath bezier = new BezierPath();
        bezier.SamplePoints(points, 0.01f, 0.1f, 0.33f);
        drawingPoints = bezier.GetDrawingPoints3();
        SetLinePoints(drawingPoints);
    }

    void SetLinePoints(List<Vector3> drawingPoints)
    {
        SetVertexCount(drawingPoints.Count);
        for (int i = 0; i < drawingPoints.Count; i++)
        {
            SetPosition(i, drawingPoints[i]);
        }
    }
    public void CalculateMesh(List<Vector3> points)
    {
        // Ignored after Stop, so a finished stroke keeps its last mesh.
        if (!stop)
        {
            BezierReduce(points);
            DoCalculate(Camera.main);
        }
    }
    /// <summary>
    /// For each segment the side offset is the cross product of the segment with the direction to
    /// the camera, flattened to z 0 and scaled by half the point's width; e.g. width 4, a segment
    /// along +x and the camera along -z give offset (0, 2, 0), so point (0,0,0) yields vertices
    /// (0,-2,0) and (0,2,0). When a segment turns more than 90 degrees from the previous one, the
    /// offset follows the difference of the two directions instead.
    /// </summary>
    private void DoCalculate(Camera aCamera)
    {
        Vector3 camPos = transform.InverseTransformPoint(aCamera.transform.position);
        Vector3 lastDir = Vector3.zero;
        Vector3 dir = Vector3.forward;
        for (int n = 0; n < m_Points.Count - 1; n++)
        {
            Vector3 vToCam = camPos - m_Points[n].position;
            Vector3 vToCamNorm = vToCam.normalized;

            Vector3 vNext = m_Points[n + 1].position - m_Points[n].position;
            Vector3 vNextNorm = Vector3.Cross(vNext, vToCamNorm).normalized;

            float width = m_Points[n].width / 2;
            float vNextOrientation = Vector3.Angle(dir, vNext);
            Vector3 offset;
            if (vNextOrientation > 90.0 && vNextOrientation < 270.0)
            {
                Vector3 dept = vNext.normalized - dir.normalized;
                offset = ((dept.normalized) / 2) * width;
            }
            else
            {
                offset = new Vector3(vNextNorm.x, vNextNorm.y, 0f).normalized * width;
            }

            vertices[n * 2] = m_Points[n].position - offset;
            vertices[n * 2 + 1] = m_Points[n].position + offset;

            lastDir = vNextNorm;
            dir = vNext;

            // E.g. a 10-unit first segment with cap length 3 moves the first two vertices 7 units
            // forward, so the ribbon starts 3 units before the second point.
            if (n == 0)
            {
                Vector3 dif = m_Points[1].position - m_Points[0].position;
                float initDistance = dif.magnitude;
                if (initDistance > INITIAL_AND_END_LENGTH)
                {
                    vertices[0] += (vNext.normalized) * (initDistance - INITIAL_AND_END_LENGTH);
                    vertices[1] += (vNext.normalized) * (initDistance - INITIAL_AND_END_LENGTH);
                }
            }
            // The last point has no next segment, so it reuses this segment's offset, and the loop
            // ends here.
            if (n == (m_Points.Count - 2))
            {
                vertices[n * 2 + 2] = m_Points[n + 1].position - offset;
                vertices[n * 2 + 3] = m_Points[n + 1].position + offset;
                Vector3 dif = m_Points[n + 1].position - m_Points[n].position;
                if (dif.magnitude < INITIAL_AND_END_LENGTH)
                {
                    vertices[n * 2 + 2] += (vNext.normalized) * INITIAL_AND_END_LENGTH;
                    vertices[n * 2 + 3] += (vNext.normalized) * INITIAL_AND_END_LENGTH;
                }
                break;
            }
        }

        // Dashed u grows by 0.1 times the path length, so points 5 units apart step u by 0.5 and
        // the texture repeats along the stroke; v is 1 on the even vertex and 0 on the odd one.
        if (dashed)
        {
            float distance = 0;
            for (int j = 0; j < m_Points.Count; j++)
            {
                if (j == 0)
                {
                }
                else
                {
                    // determines the distance between points and sets those coordinates for the vectors
                    Vector3 dif = m_Points[j].position - m_Points[j - 1].position;
                    distance += dif.magnitude * 0.1f;
                }
                m_UVs[j * 2] = m_UVs[j * 2 + 1] = new Vector2(distance, 1);
                m_UVs[j * 2 + 1].y = 0;
            }
        }
        else if (eraserType)
        {
            m_UVs = EraserUvs();
        }
        else
        {
            //normal UV setting
            for (int j = 0; j < m_Points.Count; j++)
            {
                // Plain u is 0 at the first pair and 1 at the last, with inner pairs at j over the
                // point count clamped into 0.1875 to 0.8125; e.g. with 10 points, j 1 gives 0.1875
                // and j 5 gives 0.5.
                if (j == 0)
                {
                    m_UVs[0] = new Vector2(0, 0);
                    m_UVs[1] = new Vector2(0, 1);
                }
                else
                {
                    if (j == m_Points.Count - 1)
                    {
                        m_UVs[j * 2] = new Vector2(1, 0);
                        m_UVs[j * 2 + 1] = new Vector2(1, 1);
                        break;
                    }
                    m_UVs[j * 2] = m_UVs[j * 2 + 1] = new Vector2(Clamp((float)j / (float)m_Points.Count, 0.1875f, 0.8125f), 0);
                    m_UVs[j * 2 + 1].y = 1;
                }
            }
        }
    }
    /// <summary>
    /// Shifts each vertex by the gap between the screen's left and bottom world edges and the
    /// bounds' left and top, then scales its viewport position by the world x of the screen's right
    /// edge and y of its top edge, each divided by the bounds' half-size.
    /// </summary>
    Vector2[] EraserUvs()
    {
        Bounds bound = offsetBounds;
        float screenWidth = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        float screenHeight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)).y;
        float screenWidth0 = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).x;
        float screenHeight0 = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
        Vector2[] eraserUvs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            Vector3 vert = vertices[i];
            vert.x += (screenWidth0 - bound.min.x);
            vert.y += (screenHeight0 - bound.max.y);
            float distanceX = 0;
            float distanceY = 0;
            distanceX = Camera.mainCamera.WorldToViewportPoint(vert).x * (screenWidth / bound.extents.x);
            distanceY = Camera.mainCamera.WorldToViewportPoint(vert).y * (screenHeight / bound.extents.y) * 0.992f; // magic number for the proper eraser at the top
            eraserUvs[i] = new Vector2(distanceX, distanceY);
        }
        return eraserUvs;
    }
    float Clamp(float v1, float min, float max)
    {
        if (v1 < min) return min;
        if (v1 > max) return max;
        return v1;
    }

    void LateUpdate()
    {
        if (!stop)
        {
            // vertices and m_UVs both hold two entries per point, so the uv array matches the
            // vertex count as Mesh requires.
            m_Mesh.vertices = vertices;
            m_Mesh.uv = m_UVs;
            m_Mesh.SetTriangleStrip(m_Indices, 0);
            m_Mesh.RecalculateBounds();
            m_Mesh.RecalculateNormals();
        }
    }

    /// <summary>
    /// Clamps the count to 0 to 32767 and only grows m_Points, new points taking the current width;
    /// the vertex, index and UV arrays are rebuilt at two per point, e.g. 3 points give 6 vertices
    /// with strip indices 0 through 5.
    /// </summary>
    public void SetVertexCount(int aCount)
    {
        aCount = Mathf.Clamp(aCount, 0, 32767);
        while (m_Points.Count < aCount)
        {
            m_Points.Add(new CustomLineVertex(width));
        }
        vertices = new Vector3[m_Points.Count * 2];
        m_Mesh.vertices = new Vector3[m_Points.Count * 2];
        m_Indices = new int[m_Points.Count * 2];
        m_UVs = new Vector2[m_Points.Count * 2];

        for (int i = 0; i < m_Points.Count; i++)
        {
            m_Indices[i * 2] = i * 2;
            m_Indices[i * 2 + 1] = i * 2 + 1;
        }
    }

    public void SetPosition(int aIndex, Vector3 aPosition)
    {
        // Out-of-range indices return without a change here and in SetWidth and SetColor.
        if (aIndex < 0 || aIndex >= m_Points.Count)
            return;
        m_Points[aIndex].position = aPosition;
    }

    public void SetWidth(int aIndex, float aWidth)
    {
        if (aIndex < 0 || aIndex >= m_Points.Count)
            return;
        m_Points[aIndex].width = aWidth;
    }

    public void SetColor(int aIndex, Color aColor)
    {
        if (aIndex < 0 || aIndex >= m_Points.Count)
            return;
        m_Points[aIndex].color = aColor;
    }

    public void SetAllWidths(float width)
    {
        // The stored width also applies to points that SetVertexCount adds later.
        this.width = width;
        for (int i = 0; i < m_Points.Count; i++)
        {
            SetWidth(i, width);
        }
    }

    public void SetColor(Color aStart, Color aEnd)
    {
        for (int i = 0; i < m_Points.Count; i++)
        {
            // Colors blend evenly from the first point to the last; e.g. 3 points get t = 0, 0.5
            // and 1.
            m_Points[i].color = Color.Lerp(aStart, aEnd, (float)i / (float)(m_Points.Count - 1));
        }
    }
}
