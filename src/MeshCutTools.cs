using UnityEngine;
using System.Collections;
using ComplexA5.PolyBoolean.c20;
using System;
using System.Collections.Generic;

public class MeshCutTools {

	private static uint PAPER_WIDTH = 68;
	private static uint PAPER_HEIGHT = 68;
	private static float TOLERANCE = 2;
	private static float EXTRA_MARGIN = 0.1f;

	/// <summary>
	/// Runs op between the outline in vertices and regionToCutFrom. Returns a region that passes
	/// Check, or throws when an input or the result cannot be made valid.
	/// </summary>
	public static MyRegion CutMesh(Vector4[] vertices, MyRegion regionToCutFrom, Operation op)
	{
		MyRegion cutRegion = CreateRegion(vertices);
		// Check requires each polygon's first contour to be outer and the rest inner.
		// CheckAndTryToFix only reverses contours, so a second Check decides whether to throw.
		if(!cutRegion.Check())
		{
			cutRegion.CheckAndTryToFix();
			if(!cutRegion.Check())
			{
				Debug.LogWarning("Invalid cutregion error...");
				throw new Exception("Invalid cutregion error...");
			}
		}
			
		if(!regionToCutFrom.Check())
		{
			regionToCutFrom.CheckAndTryToFix();
			
			if(!regionToCutFrom.Check())
			{
				Debug.LogWarning("Invalid region to cut from error...");
				throw new Exception("Invalid region to cut from error...");
			}
		}
	
		BooleanFactory factory = new BooleanFactory(cutRegion, regionToCutFrom);
		MyRegion resultRegion = new MyRegion();
		
		
		try
		{
			// If CalculateResult throws, the exception is only logged. resultRegion then stays the
			// empty region built above, whose Polygons is null, so the Check below fails and the
			// invalid-result exception is thrown.
			resultRegion = (MyRegion) factory.CalculateResult(op, true);
		}
		catch(Exception e)
		{
			Debug.Log("Exception " + e);
		}
		
		if(resultRegion == null)
		{
			Debug.LogWarning("No result error...");
			throw new Exception("No result error...");
		}
		if(!resultRegion.Check())
		{
			resultRegion.CheckAndTryToFix();
			if(!resultRegion.Check())
			{	
				Debug.LogWarning("Invalid result error...");
				throw new Exception("Invalid result error...");
			}
		}
		else
		{
			// Only a region that passed Check on the first try is reduced to one polygon. A region
			// fixed by reversing contours is returned with all its polygons.
			if(resultRegion.Polygons.Count > 1)
			{
				//we should NEVER end with tho polygons...
				Debug.LogWarning("Multi polygon...");
				resultRegion = SelectBiggestPolygonContour(resultRegion);
			}
		}

		return resultRegion;
	}


	/// <summary>
	/// Keeps the polygon whose outer contour has the most vertices, not the largest area. Ties keep
	/// the earlier polygon because the comparison is strict. With one polygon, index 0 is used
	/// without comparing.
	/// </summary>
	public static MyRegion SelectBiggestPolygonContour (MyRegion region)
	{
		RegionBuilder builder = new RegionBuilder(null);
		builder.CreateNewRegion();
		builder.AddNewPolygon();
		builder.AddNewContour();
		
		int biggestPolygonIndex = 0;
		int mostPoints = 0;
		if(region.Polygons.Count > 1)
		{
			for(int i = 0; i < region.Polygons.Count; i++)
			{
				if(mostPoints < region.Polygons[i][0].Count)
				{
					mostPoints = region.Polygons[i][0].Count;
					biggestPolygonIndex = i;
				}
			}
		}
		// Only contour 0 of the chosen polygon is copied, so its holes are dropped.
		for(int i = 0; i < region.Polygons[biggestPolygonIndex][0].Count; i++)
		{
			builder.AddVertex(new MyVertex(region.Polygons[biggestPolygonIndex][0][i].x,region.Polygons[biggestPolygonIndex][0][i].y));
		}
		
		//this is to counter the error of only the first contour beeing added as an
		//outer contour!
		MyRegion distilledPolyResult = CutMesh(ConvertVertexToVector3List(builder.Region.Polygons[0][0]).ToArray(),
		                                       builder.Region, 
		                                       Operation.UNION);
		
		return distilledPolyResult;
	}

	/// <summary>
	/// Three unshared vertices per triangle, so each triangle keeps its own normals and UVs. UVs
	/// are viewport positions from Camera.main, so they depend on that camera at call time and need
	/// it to exist.
	/// </summary>
	public static Mesh DrawMeshFromRegion(MyRegion region)
	{
		MyTriangle[] trianglesResult = region.Triangles.ToArray();
		Vector3[] v = new Vector3[trianglesResult.Length * 3];
		int[] ind = new int[trianglesResult.Length * 3];
		Vector2[] uv = new Vector2[trianglesResult.Length * 3];
		
		for (int i = 0; i < trianglesResult.Length; i++)
		{
			v[i * 3] = new Vector3((float)trianglesResult[i].v1.x, (float)trianglesResult[i].v1.y, 0);
			v[i * 3 + 1] = new Vector3((float)trianglesResult[i].v2.x, (float)trianglesResult[i].v2.y, 0);
			v[i * 3 + 2] = new Vector3((float)trianglesResult[i].v3.x, (float)trianglesResult[i].v3.y, 0);
			// Index triangle i points at the vertices of triangle n-1-i in reverse order. For 2
			// triangles (6 vertices) the indices are 5,4,3 then 2,1,0. Every triangle is still
			// drawn once, but as v3,v2,v1, the reverse of the library's order.
			ind[i * 3] = ind.Length - 1 - (i * 3);
			ind[i * 3 + 1] = ind.Length - 1 - (i * 3) - 1;
			ind[i * 3 + 2] = ind.Length - 1 - (i * 3) - 2;
			Vector3 viewPointV1 = Camera.main.WorldToViewportPoint(v[i*3]);
			uv[i * 3] = new Vector2(viewPointV1.x, viewPointV1.y);
			Vector3 viewPointV2 = Camera.main.WorldToViewportPoint(v[i*3 + 1]);
			uv[i * 3 + 1] = new Vector2(viewPointV2.x,viewPointV2.y); 
			Vector3 viewPointV3 = Camera.main.WorldToViewportPoint(v[i*3 + 2]);
			uv[i * 3 + 2] = new Vector2(viewPointV3.x, viewPointV3.y);
		}
		
		
		
		Mesh m = new Mesh();
		m.vertices = v;
		m.triangles = ind;
		m.uv = uv;
		m.RecalculateBounds();
		// originalOffset keeps the bounds centre in region coordinates before recentring. The
		// composite builders subtract it so contours line up with the centred mesh.
		region.originalOffset = m.bounds.center;
		
		// Example: bounds x from 10 to 30 give xmiddle 20, and every x is shifted by -20.
		float xmiddle = m.bounds.min.x + (m.bounds.max.x - m.bounds.min.x) * 0.5f;
		float ymiddle = m.bounds.min.y + (m.bounds.max.y - m.bounds.min.y) * 0.5f;
		Vector3 middlePoint = new Vector2(xmiddle, ymiddle);
		middlePoint = new Vector3(middlePoint.x, middlePoint.y, m.bounds.center.z);
		for(int i = 0; i < v.Length; i++)
		{
			v[i] = new Vector3(v[i].x - middlePoint.x, v[i].y - middlePoint.y, v[i].z);
		}
		
		
		m.vertices = v;
		// Bounds are recalculated so they match the shifted vertices.
		m.RecalculateBounds();
		m.RecalculateNormals();

		return m;
	}
	

	/// <summary>
	/// Only x and y are used, converted to decimal. Vertex order is kept, and Check decides the
	/// orientation later.
	/// </summary>
	private static MyRegion CreateRegion(Vector4[] vertices)
	{
		RegionBuilder builder = new RegionBuilder(null);
		builder.CreateNewRegion();
		builder.AddNewPolygon();
		builder.AddNewContour();

		for(int i = 0; i < vertices.Length; i++)
		{
			decimal xVal = (decimal)vertices[i].x;
			decimal yVal = (decimal)vertices[i].y;

			builder.AddVertex(new MyVertex(xVal, yVal));
		}
		
		return builder.Region;
	}

	/// <summary>
	/// Rectangle from -w..w and -h..h, so the sheet is 2w by 2h. For example, w=3, h=2 gives
	/// corners (-3,-2), (-3,2), (3,2), (3,-2).
	/// </summary>
	public static MyRegion CreateInitialPlaneFromSize(int w, int h)
	{
		RegionBuilder builder = new RegionBuilder(null);
		builder.CreateNewRegion();
		builder.AddNewPolygon();
		builder.AddNewContour();
		
		List<Vector4> drawingdata = new List<Vector4>();
		drawingdata.Add(new Vector4(-w, -h, 0f));
		drawingdata.Add(new Vector4(-w,h, 0f));
		drawingdata.Add(new Vector4(w, h, 0f));
		drawingdata.Add(new Vector4(w,-h, 0f));
		
		for(int i = 0; i < drawingdata.Count; i++)
		{
			builder.AddVertex(new MyVertex((decimal)drawingdata[i].x,(decimal)drawingdata[i].y));
		}

		return CutMesh(drawingdata.ToArray(), builder.Region, Operation.UNION);
	}

	/// <summary>
	/// Square sheet spanning ±PAPER_WIDTH by ±PAPER_HEIGHT, traced left side up, top right, right
	/// side down, bottom left. It has 78+77+77+76 = 308 vertices.
	/// </summary>
	public static MyRegion CreateInitialPlane() 
	{

		RegionBuilder builder = new RegionBuilder(null);
		builder.CreateNewRegion();
		builder.AddNewPolygon();
		builder.AddNewContour();

		List<Vector4> drawingdata = new List<Vector4>();
		int detail = 77;
		float incrementalAdding = 0;
		// Each point on a side drifts by a further 0.0001. On the left side the first x is
		// -68+0.0001 and the 78th is -68+0.0078.
		ArrayList currentList = ProduceYPointsBetween(new Vector3(-PAPER_WIDTH, -PAPER_HEIGHT, 0), new Vector3(-PAPER_WIDTH, PAPER_HEIGHT, 0), detail);
		for(int i = 0; i < currentList.Count; i++)
		{
			Vector3 v = (Vector3)currentList[i];
			incrementalAdding += 0.0001f;
			v.x += incrementalAdding;
			drawingdata.Add(v);
		}
		incrementalAdding = 0;
		currentList = ProduceXPointsBetween(new Vector3(-PAPER_WIDTH, PAPER_HEIGHT, 0), new Vector3(PAPER_WIDTH, PAPER_HEIGHT, 0), detail);
		// Starting at 1 skips the corner the previous side already added.
		for(int i = 1; i < currentList.Count; i++)
		{
			Vector3 v = (Vector3)currentList[i];
			incrementalAdding += 0.0001f;
			v.y += incrementalAdding;
			drawingdata.Add(v);
		}
		incrementalAdding = 0f;
		currentList = ProduceYPointsBetween(new Vector3(PAPER_WIDTH, PAPER_HEIGHT, 0), new Vector3(PAPER_WIDTH, -PAPER_HEIGHT, 0), detail);
		for(int i = 1; i < currentList.Count; i++)
		{
			Vector3 v = (Vector3)currentList[i];
			incrementalAdding += 0.0001f;
			v.x += incrementalAdding;
			drawingdata.Add(v);
		}
		incrementalAdding = 0f;
		currentList = ProduceXPointsBetween(new Vector3(PAPER_WIDTH, -PAPER_HEIGHT, 0), new Vector3(-PAPER_WIDTH, -PAPER_HEIGHT, 0), detail);
		// Skipping both ends drops the corner shared with the top side and the first vertex of the
		// left side.
		for(int i = 1; i < currentList.Count - 1; i++)
		{
			Vector3 v = (Vector3)currentList[i];
			incrementalAdding += 0.0001f;
			v.y += incrementalAdding;
			drawingdata.Add(v);
		}

		for(int i = 0; i < drawingdata.Count; i++)
		{
			builder.AddVertex(new MyVertex((decimal)drawingdata[i].x,(decimal)drawingdata[i].y));
		}

		return CutMesh(drawingdata.ToArray(), builder.Region, Operation.UNION);
	}
	
	/// <summary>
	/// Returns amount+1 points from s to e inclusive, changing only y. amount must be positive.
	/// Example: -68 to 68 with 77 gives a step of 136/77, about 1.766.
	/// </summary>
	public static ArrayList ProduceYPointsBetween(Vector3 s, Vector3 e, int amount)
	{	
		ArrayList list = new ArrayList();
		for(int i = 0; i <= amount; i++)
		{
			Vector3 v = new Vector3(s.x, s.y + ((e.y - s.y)/amount) * i, s.z);
			list.Add(v);
		}
		return list;
	}
	
	public static ArrayList ProduceXPointsBetween(Vector3 s, Vector3 e, int amount)
	{	
		ArrayList list = new ArrayList();
		for(int i = 0; i <= amount; i++)
		{
			Vector3 v = new Vector3(s.x + ((e.x - s.x)/amount) * i, s.y, s.z);
			list.Add(v);
			
		}
		return list;
	}
	
	
	public static MeshComposite CutAndCreateComposite(Vector4[] points, MyRegion cutRegion, Operation operation)
	{
		MyRegion newRegion = CutMesh(points, cutRegion, operation);
		Mesh m = DrawMeshFromRegion(newRegion);
		return new MeshComposite(m, newRegion);
	}

	public static MeshComposite CreateInitialCompositeFromSize(int w, int h)
	{
		MyRegion region = CreateInitialPlaneFromSize(w, h);
		Mesh m = DrawMeshFromRegion(region);
		return new MeshComposite(m, region);
	}

	public static MeshComposite CreateInitialComposite()
	{
		MyRegion region = CreateInitialPlane();
		Mesh m = DrawMeshFromRegion(region);

		return new MeshComposite(m, region);
	}

	/// <summary>
	/// Outline of the piece's polygon with the longest outer contour, shifted by -originalOffset.
	/// The composite holds that shifted builder region, while the mesh is drawn from the UNION
	/// result.
	/// </summary>
	public static MeshComposite CreateCompositeFromPiece(CutoutPiece piece)
	{
		RegionBuilder builder = new RegionBuilder(null);
		
		float scale = piece.transform.localScale.x;
		float xOffset = -piece.GetRegion().originalOffset.x;
		float yOffset = -piece.GetRegion().originalOffset.y;
		
		builder.CreateNewRegion();
		builder.AddNewPolygon();
		builder.AddNewContour();

		int biggestPolygonIndex = 0;
		int mostPoints = 0;
		if(piece.GetRegion().Polygons.Count > 1)
		{
			for(int i = 0; i < piece.GetRegion().Polygons.Count; i++)
			{
				if(mostPoints < piece.GetRegion().Polygons[i][0].Count)
				{
					mostPoints = piece.GetRegion().Polygons[i][0].Count;
					biggestPolygonIndex = i;
				}
			}
		}
		
		
		
		for(int i = 0; i < piece.GetRegion().Polygons[biggestPolygonIndex][0].Count; i++)
		{//we should be using the first contour !!!!
			builder.AddVertex(new MyVertex(
				piece.GetRegion().Polygons[biggestPolygonIndex][0][i].x + (decimal)xOffset,
				piece.GetRegion().Polygons[biggestPolygonIndex][0][i].y + (decimal)yOffset));
		}
		
		// The UNION with itself is what gives a drawable region. Hand-built regions leave
		// Triangles null, and DrawMeshFromRegion calls Triangles.ToArray().
		MyRegion newRegion = CutMesh(ConvertVertexToVector3List(builder.Region.Polygons[0][0]).ToArray(), builder.Region, Operation.UNION);
		
		Mesh m = DrawMeshFromRegion(newRegion);
		return new MeshComposite(m, builder.Region);
	}
	
	public static MeshComposite CreateCompositeFromBiggestContourInComposite(MeshComposite composite)
	{
		RegionBuilder builder = new RegionBuilder(null);
		
		float xOffset = -composite.GetRegion().originalOffset.x;
		float yOffset = -composite.GetRegion().originalOffset.y;
		
		builder.CreateNewRegion();
		builder.AddNewPolygon();
		builder.AddNewContour();

		int biggestPolygonIndex = 0;
		int mostPoints = 0;
		if(composite.GetRegion().Polygons.Count > 1)
		{
			for(int i = 0; i < composite.GetRegion().Polygons.Count; i++)
			{
				if(mostPoints < composite.GetRegion().Polygons[i][0].Count)
				{
					mostPoints = composite.GetRegion().Polygons[i][0].Count;
					biggestPolygonIndex = i;
				}
			}

			Debug.Log(biggestPolygonIndex + ": was biggest, it had count of: " + mostPoints);
		}
		
		
		
		for(int i = 0; i < composite.GetRegion().Polygons[biggestPolygonIndex][0].Count; i++)
		{//we should be using the first contour !!!!
			builder.AddVertex(new MyVertex(
				composite.GetRegion().Polygons[biggestPolygonIndex][0][i].x + (decimal)xOffset,
				composite.GetRegion().Polygons[biggestPolygonIndex][0][i].y + (decimal)yOffset));
		}
		
		MyRegion newRegion = CutMesh(ConvertVertexToVector3List(builder.Region.Polygons[0][0]).ToArray(), builder.Region, Operation.UNION);
		
		Mesh m = DrawMeshFromRegion(newRegion);
		return new MeshComposite(m, builder.Region);
	}

	public static List<Vector4> ConvertVertexToVector3List(List<MyVertex> list)
	{
		List<Vector4> newList = new List<Vector4>();
		for(int i = 0; i < list.Count; i++)
		{
			newList.Add(new Vector4((float)list[i].x, (float)list[i].y, 0, 0));
		}
		return newList;
	}
	
	
	//#####################################################
	//#####################################################
	/**
	 * checks if a point is laying ontop of an edge of the given region
	 */
	public static Vector3 CheckIfPointOnEdgeOfRegion (Vector2 point, MyRegion region)
	{
		for(int polyIndex = 0; polyIndex < region.Polygons.Count; polyIndex++)
		{
			MyPolygon currentPolygon = region.Polygons[polyIndex];
			for(int contourIndex = 0; contourIndex < currentPolygon.Count; contourIndex++)
			{
				MyContour currentContour = currentPolygon[contourIndex];
				for(int vertexIndex = 0; vertexIndex < currentContour.Count; vertexIndex++)
				{
					if(vertexIndex == currentContour.Count - 1)
					{
						if(IsValueBetweenValuesWithTolerance(point.x, (float)currentContour[vertexIndex].x, (float)currentContour[0].x, TOLERANCE) && 
						   IsValueBetweenValuesWithTolerance(point.y, (float)currentContour[vertexIndex].y, (float)currentContour[0].y, TOLERANCE) &&
						   IsPointNearLine(point, currentContour[vertexIndex], currentContour[0]))
						{
							return new Vector3(polyIndex, contourIndex, vertexIndex);
						}
					}
					else
					{
						if(IsValueBetweenValuesWithTolerance(point.x, (float)currentContour[vertexIndex].x, (float)currentContour[vertexIndex + 1].x, TOLERANCE) && 
						   IsValueBetweenValuesWithTolerance(point.y, (float)currentContour[vertexIndex].y, (float)currentContour[vertexIndex + 1].y, TOLERANCE) &&
						   IsPointNearLine(point, currentContour[vertexIndex], currentContour[vertexIndex + 1]))
						{
							return new Vector3(polyIndex, contourIndex, vertexIndex);
						}
					}
				}
			}
		}
		return -Vector3.one;
	} 
	
	/// <summary>
	/// True when point lies within TOLERANCE of the line through a and b, so that a point inside a
	/// diagonal edge's box but away from the edge itself does not count as on it.
	/// </summary>
	private static bool IsPointNearLine (Vector2 point, MyVertex a, MyVertex b)
	{
		Vector2 edge = new Vector2((float)(b.x - a.x), (float)(b.y - a.y));
		Vector2 toPoint = new Vector2(point.x - (float)a.x, point.y - (float)a.y);
		return Mathf.Abs(edge.x * toPoint.y - edge.y * toPoint.x) <= TOLERANCE * edge.magnitude;
	}
	
	/// <summary>
	/// True when controlValue is within tolerance of the midpoint of value1 and value2, or strictly
	/// between them in either order. With 0, 10 and tolerance 2, the values 4 and 9 pass and 10
	/// fails. A controlValue of 0 makes the threshold NaN, so only the between checks can pass.
	/// </summary>
	public static bool IsValueBetweenValuesWithTolerance (float controlValue, float value1, float value2, float tolerance)
	{
		//this check if the value is within a margin of error from the middle point between val1 and val2
		if(Mathf.Abs(controlValue - ((value1 + value2) * 0.5f)) < Mathf.Abs((tolerance/controlValue) * controlValue))
		{
			return true;
		}
		
		if(controlValue > value1 && controlValue < value2)
		{//this check if the value is strictly betwen the two values
			return true;
		}
		if(controlValue < value1 && controlValue > value2)
		{//this check if the value is strictly betwen the two values REVERSED!
			return true;
		}
		if(controlValue > value1 && controlValue < value2)
		{//this check if the value has the same magnitude as any value between val1 and val2
			return true;
		}
		if(controlValue < value1 && controlValue > value2)
		{//this check if the value has the same magnitude as any value between val1 and val2 REVERSED!
			return true;
		}
		return false; 
	}
	
	public static void FindAndAddWayToStartingPoint(Vector4 crossingPoint, List<Vector4> points, MyRegion region)
	{
		points.Add(crossingPoint);
		doFindWayAndAddPoints(points, region);
	}
	
	/// <summary>
	/// Searches for where the stroke crosses the first outer contour of the region, checking stroke
	/// points from the newest down to index 2. Returns (x, y, k, next), where k and next are the
	/// indices of the crossed edge's vertices, or -Vector4.one when nothing crosses. z and w are
	/// what doFindWayAndAddPoints reads.
	/// </summary>
	public static Vector4 CheckIfPointsHasCrossedEdge(Vector3 lastPoint, List<Vector4> points, MyRegion region)
	{
		if(points.Count == 0)
		{
			return -Vector4.one;
		}
		List<Vector4> listOfRegionEdgeVertices = ConvertVertexToVector3List(region.Polygons[0][0]);
		Vector3 p1 = lastPoint;
		
		//go from the end of the list and backwards, skipping the first 2 points
		//since checking agains these situations means we will always add an intersection.
		for(int i = points.Count - 1; i > 1; i--)
		{
			p1 = lastPoint;
			Vector3 p2 = points[i];
			//we need to check if the x values are in the right order. 
			//the math formula requires the left most x value to be of point p1
			if(p1.x > p2.x)
			{//if the formula is wrong, we just reverse the points
				Vector3 p = p1;
				p1 = p2;
				p2 = p;
			}
			
			//here we should iterate to see if we find an intersection between
			//our mesh and the new line. If we find any, we cut it of at that point
			for(int k = 0; k < listOfRegionEdgeVertices.Count; k++)
			{
				// The modulo closes the contour: for n vertices, edge n-1 runs back to vertex 0.
				// The p3/p4 swap below does not change the k and next that get returned.
				int nextPointIndex = (k + 1) % listOfRegionEdgeVertices.Count;
				Vector3 p3 = listOfRegionEdgeVertices[k];
				Vector3 p4 = listOfRegionEdgeVertices[nextPointIndex];
				
				//we need to check if the x values are in the right order. 
				//the math formula requires the left most x value to be of point p3
				if(p3.x > p4.x)
				{//if the formula is wrong, we just reverse the points
					Vector3 p = p3;
					p3 = p4;
					p4 = p;
				}
				//prepare the numerator and denominator for equation:
				float numerator = ( (p1.x*p2.y - p1.y*p2.x)*(p3.x - p4.x) - (p1.x - p2.x)*(p3.x*p4.y - p3.y*p4.x) );
				float denominator = ( (p1.x - p2.x)*(p3.y - p4.y) - (p1.y - p2.y)*(p3.x - p4.x) );
				float xIntersect;
				
				//check for asymptotes... maybe unneccecary, but what the heck...
				if(denominator != 0)
				{
					xIntersect = numerator / denominator;
				}
				else
				{
					continue;
				}
				
				
				//prepare the second numerator and denominator for the second equation:
				float numeratorY = ( (p1.x*p2.y - p1.y*p2.x)*(p3.y - p4.y) - (p1.y - p2.y)*(p3.x*p4.y - p3.y*p4.x) );
				float denominatorY = ( (p1.x - p2.x)*(p3.y - p4.y) - (p1.y - p2.y)*(p3.x - p4.x) );
				float yIntersect;
				
				//check for asymptotes... maybe unneccecary, but what the heck...
				if(denominatorY != 0)
				{
					yIntersect = numeratorY / denominatorY;
				}
				else
				{
					continue;
				}

				float p1_x_MinimumForCheck = (p1.x <= p2.x ? p1.x : p2.x);
				float p1_x_MaximumForCheck = (p1.x >= p2.x ? p1.x : p2.x);
				float p1_y_MinimumForCheck = (p1.y <= p2.y ? p1.y : p2.y);
				float p1_y_MaximumForCheck = (p1.y >= p2.y ? p1.y : p2.y);
				
				// Both boxes grow by EXTRA_MARGIN (0.1). A vertical or horizontal segment has a
				// zero-width box, and a hit at an endpoint lands on its edge; without the margin,
				// float error could reject either.
				p1_x_MinimumForCheck -= EXTRA_MARGIN;
				p1_x_MaximumForCheck += EXTRA_MARGIN;
				p1_y_MinimumForCheck -= EXTRA_MARGIN;
				p1_y_MaximumForCheck += EXTRA_MARGIN;

				// The point lies on both lines, so being inside both segments' boxes puts it on
				// both segments, within the margin.
				if(xIntersect >= p1_x_MinimumForCheck && 
				   xIntersect <= p1_x_MaximumForCheck && 
				   yIntersect >= p1_y_MinimumForCheck && 
				   yIntersect <= p1_y_MaximumForCheck)
				{//we need to make split up the new line and check the intersection against a turned equation
					//If the intersection point passes this check, we found the point where they intersect
					
					p1_x_MinimumForCheck = (p3.x <= p4.x ? p3.x : p4.x);
					p1_x_MaximumForCheck = (p3.x >= p4.x ? p3.x : p4.x);
					p1_y_MinimumForCheck = (p3.y <= p4.y ? p3.y : p4.y);
					p1_y_MaximumForCheck = (p3.y >= p4.y ? p3.y : p4.y);
					
					p1_x_MinimumForCheck -= EXTRA_MARGIN;
					p1_x_MaximumForCheck += EXTRA_MARGIN;
					p1_y_MinimumForCheck -= EXTRA_MARGIN;
					p1_y_MaximumForCheck += EXTRA_MARGIN;
					
					if(xIntersect >= p1_x_MinimumForCheck && 
						xIntersect <= p1_x_MaximumForCheck && 
						yIntersect >= p1_y_MinimumForCheck && 
						yIntersect <= p1_y_MaximumForCheck)
					{//this will be our "where two lines intersect" point
						Debug.Log("found intersection at " + new Vector4(xIntersect, yIntersect,k,nextPointIndex));
						return new Vector4(xIntersect, yIntersect,k,nextPointIndex);
					}
				}
			}
		}
		return -Vector4.one;//we had no crossing at all.
	}
	
	/// <summary>
	/// Returns 0 for an empty list. On ties the first vertex wins.
	/// </summary>
	private static int findClosestPoint(Vector3 point, List<Vector3> vertices)
	{
		float closestSqrDistance = float.MaxValue;
		int closestPointIndex = 0;
		for(int i = 0; i < vertices.Count; i++)
		{
			Vector3 difference = point - vertices[i];
			float sqrDistance = difference.sqrMagnitude;
			
			if(sqrDistance < closestSqrDistance)
			{
				closestPointIndex = i;
				closestSqrDistance = sqrDistance;
			}
		}
		
		return closestPointIndex;
	}
	
	/// <summary>
	/// Reads z and w of the first and last stroke points as edge vertex indices on contour 0, then
	/// appends contour vertices between the two crossings. For the first point w of 0 means index
	/// 0; for the last point it means z is used. Example: first edge (10,11) and last edge (3,4)
	/// give min 11 and max 3, so vertices 4..10 are appended in contour order. First edge (3,4) and
	/// last edge (9,10) give vertices 9 down to 4.
	/// </summary>
	private static void doFindWayAndAddPoints(List<Vector4> points, MyRegion region)
	{
		List<MyVertex> region_vertices = region.Polygons[0][0];
		
		Vector4 firstPoint = points[0];
		Vector4 lastPoint = points[points.Count - 1];
		
		int min;
		if(firstPoint.w == 0)
		{
			min = 0;
		}
		else 
		{
			min = (int)Mathf.Max(firstPoint.z, firstPoint.w);
		}
		
		int max;
		if(lastPoint.w == 0)
		{
			max = (int)lastPoint.z;
		}
		else 
		{
			max = (int)Mathf.Min(lastPoint.z, lastPoint.w);
		}
		
		if(min > max)
		{
			List<Vector4> list = ConvertVertexToVector3List(region_vertices.GetRange(max + 1, (min - max) - 1));
			
			points.AddRange(list);
		}
		else if(min == max)
		{
			points.Add(new Vector4((float)region_vertices[min].x, (float)region_vertices[min].y,0,0));
		}
		else 
		{
			List<Vector4> list = ConvertVertexToVector3List(region_vertices.GetRange(min, (max - min) + 1));
			list.Reverse();
			
			points.AddRange(list);
		}
	}
	
	/// <summary>
	/// True when the segment from the last stroke point to worldPosition crosses a segment (i, i+1)
	/// of the stroke for i from 2 to Count-6. The loop only runs with 7 or more points.
	/// </summary>
	public static bool CheckIfPointIsOnItsOwnEdge(Vector2 worldPosition, List<Vector4> points)
	{
		//assume its okey for points with less than 3 points...
		if(points.Count < 3)
		{
			return false;
		}
		
		Vector2 p1 = worldPosition;
		Vector2 lastp = new Vector2(points[points.Count-1].x, points[points.Count-1].y);
		
		//assume its okey to cut off at least 4 points from the back...
		//we dont need to iterate all the way to the front, since cuts
		//on lines in the front will probably contain the points.
		for(int i = 2; i < points.Count - 4; i++)
		{
			Vector2 p2 = new Vector2(points[i].x,points[i].y);
			Vector2 p3 = new Vector2(points[i+1].x, points[i+1].y);
			
			// Each value is twice the signed area of a triangle. Differing signs put the two
			// points on opposite sides of a line. Unity's Mathf.Sign returns 1 for 0, so a point
			// exactly on the line counts as the positive side.
			float valuep2 = ( p1.x*lastp.y + p1.y*p2.x + lastp.x*p2.y ) - (lastp.y*p2.x + p1.y*lastp.x + p1.x*p2.y);
			float valuep3 = ( p1.x*lastp.y + p1.y*p3.x + lastp.x*p3.y ) - (lastp.y*p3.x + p1.y*lastp.x + p1.x*p3.y);
			
			//if our lastPoint and the point we are controlling are on the same side
			//of the checking point, we can for sure throw out the check. 
			if(Mathf.Sign(valuep2) != Mathf.Sign(valuep3))
			{
				float valuep1 = ( p1.x*p2.y + p1.y*p3.x + p2.x*p3.y ) - (p2.y*p3.x + p1.y*p2.x + p1.x*p3.y);
				float valuelastPoint = ( lastp.x*p2.y + lastp.y*p3.x + p2.x*p3.y ) - (p2.y*p3.x + lastp.y*p2.x + lastp.x*p3.y);
				
				if(Mathf.Sign(valuelastPoint) != Mathf.Sign(valuep1))
				{
					return true;
				}
			}
		}
		return false;
	}
}
