using System;
using System.Collections.Generic;
using UnityEngine;
using ComplexA5.PolyBoolean.c20;

/// <summary>
/// Class for representing a vertex.
/// </summary>
public class MyVertex
{
	public decimal x;
	public decimal y;
	
	/// <summary>
	/// The grid spans 524287 - (-524288) = 1048575 steps. XYmin maps to BoundsMin and XYmax to
	/// BoundsMax.
	/// </summary>
	public const int XYmin = -524288;
	public const int XYmax = 524287;
	private const int Range =  XYmax - XYmin;
	public int ox;
	public int oy;
	
	/// <summary>
	/// ox and oy of int.MinValue mark vertices not created from grid coordinates.
	/// </summary>
	public MyVertex(decimal x, decimal y) { this.x = x; this.y = y; ox = int.MinValue; oy = int.MinValue; }
	public MyVertex(MyVertex BoundsMin, MyVertex BoundsMax, int X, int Y)
	{
		ox = X;
		oy = Y;
		x = BoundsMin.x + (BoundsMax.x - BoundsMin.x) * (decimal)(X - XYmin) / Range;
		y = BoundsMin.y + (BoundsMax.y - BoundsMin.y) * (decimal)(Y - XYmin) / Range;
	}

	public override string ToString() {  return "x " + x + " y " + y +" ox "+ox +" oy "+oy;}
	public void ScaleToGrid(MyVertex BoundsMin, MyVertex BoundsMax, out int X, out int Y)
	{
		// Inverse of the grid constructor, rounded to the nearest step. Zero-width bounds make the
		// decimal division throw.
		decimal Xf = ((x - BoundsMin.x) / (BoundsMax.x - BoundsMin.x)) * Range;
		X = (int)(XYmin + System.Math.Round(Xf));

		decimal Yf = ((y - BoundsMin.y) / (BoundsMax.y - BoundsMin.y)) * Range;
		Y = (int)(XYmin + System.Math.Round(Yf));
	}
}

/// <summary>
/// Class for representing a contour.
/// Class name overloads the System.Collections.Generic.List<T> template class.
/// Class name must match that given in IRegionBuilder interface.
/// </summary>
public class MyContour : List<MyVertex>
{
}

/// <summary>
/// Class for representing a polygon.
/// Class name overloads the System.Collections.Generic.List<T> template class.
/// Class name must match that given in IRegionBuilder interface.
/// </summary>
public class MyPolygon : List<MyContour>
{
}


public class MyTriangle
{

	public MyVertex v1;
	public MyVertex v2;
	public MyVertex v3;
	
	public MyTriangle(MyVertex v1, MyVertex v2, MyVertex v3)
	{
		this.v1 = v1;
		this.v2 = v2;
		this.v3 = v3;
	}

	public override string ToString()
	{
		return "v1: " + v1.ToString() + " v2: " + v2.ToString() + " v3: " + v3.ToString();
	}
}

/// <summary>
/// Class for representing a region. This class does not participate in the actual algorithm.
/// However, a region must be built as a result of an operation. Vertices in the resulting
/// region are created according to positions of input points on an integer grid. The 
/// algorithm does not use floating-point computations and thus can be very deterministic.
/// </summary>
public class MyRegion
{
	/// <summary>
	/// The two corners (as vertices) of the bounding box of a region.
	/// They are created by the AddVertex method which is called by the algorithm.
	/// </summary>
	public MyVertex Min;
	public MyVertex Max;

	/// <summary>
	/// Internal structures - not part of the algorithm, offered as a service
	/// to user code.
	/// </summary>
	public List<MyPolygon> Polygons;
	public List<MyTriangle> Triangles;

	public Vector3 originalOffset;

	public MyRegion()
	{
		// Inverted start values let the first added vertex set both corners. An empty region keeps
		// the inverted box.
		Min = new MyVertex(decimal.MaxValue, decimal.MaxValue);
		Max = new MyVertex(decimal.MinValue, decimal.MinValue);
	}
	
	/// <summary>
	/// A helper function to detect whether a contour is "outer" or "inner".
	/// </summary>
	/// <param name="contour">Contour to analyze.</param>
	/// <returns>True if a contour is "outer".</returns>
	private bool IsContourOuter(MyContour contour)
	{
		decimal sum = 0;
		MyVertex p1 = contour[contour.Count - 1];
		decimal p1X = p1.x;
		decimal p1Y = p1.y;

		foreach (MyVertex v in contour)
		{
			decimal p2X = v.x;
			decimal p2Y = v.y;
			sum += (p1X - p2X) * (p1Y + p2Y);
			p1X = p2X; p1Y = p2Y;
		}

		if (sum == 0) throw new Exception("Degenerate contour!!!");

		return (sum > 0);
	}

	/// <summary>
	/// Same ad the previous version, but scales the input points to grid before performs calculations.
	/// This is the most accurate metod, because it compared not world, but internal coordinates.
	/// </summary>
	/// <param name="BoundsMin">Minimum point of the bounding box.</param>
	/// <param name="BoundsMax">Maximum point of the bounding box.</param>
	/// <param name="contour">Contour to analyze.</param>
	/// <returns>True if a contour is "outer".</returns>
	private bool IsContourOuter(MyVertex BoundsMin, MyVertex BoundsMax, MyContour contour)
	{
		decimal sum = 0;
		MyVertex p1 = contour[contour.Count - 1];
		int p1X, p1Y;
		p1.ScaleToGrid(BoundsMin, BoundsMax, out p1X, out p1Y);

		foreach (MyVertex v in contour)
		{
			int p2X, p2Y;
			v.ScaleToGrid(BoundsMin, BoundsMax, out p2X, out p2Y);

			// The y sum is cast to decimal so the product is not computed in int. Grid values near
			// 1048575 squared exceed int range.
			sum += (p1X - p2X) * ((decimal)p1Y + (decimal)p2Y);
			p1X = p2X; p1Y = p2Y;
		}

		if (sum == 0) throw new Exception("Degenerate contour!!!");

		return (sum > 0);
	}

	/// <summary>
	/// Just check whether a region is valid. This is important for the end-user - internally in the
	/// library the order of polygons and contour is always correct.
	/// </summary>
	/// <returns>True is a region is valid.</returns>
	public bool Check()
	{
		if (Polygons == null) return false;

		for (int pIndex = 0; pIndex < Polygons.Count; pIndex++)
		{
			MyPolygon p = Polygons[pIndex];
			// Check 1 - first contour in t polygon is OUTER, all others - INNER
			for(int cIndex = 0; cIndex < p.Count; cIndex++)
			{
				MyContour c = p[cIndex];
				if (IsContourOuter(c) != (cIndex == 0))
				{
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Only contour orientation is changed. It logs instead of throwing when the region is still
	/// invalid, so callers must call Check again.
	/// </summary>
	public void CheckAndTryToFix()
	{
		if (Polygons == null) return;

		for (int pIndex = 0; pIndex < Polygons.Count; pIndex++)
		{
			MyPolygon p = Polygons[pIndex];
			// Check 1 - first contour in t polygon is OUTER, all others - INNER
			for(int cIndex = 0; cIndex < p.Count; cIndex++)
			{
				MyContour c = p[cIndex];
				if (IsContourOuter(c) != (cIndex == 0))
				{
					c.Reverse();
				}
			}
		}
		
		if(!Check())
		{
			Debug.LogError("Could not fix Region");
		}
	}
	
	/// <summary>
	/// Using a bounding box, check whether a region is valid. This is important for the end-user - internally in the
	/// library the order of polygons and contour is always correct.
	/// This method removes all contours which don't fit into a given bounding box.
	/// This can be used to clean up an invalid region returned by the library for the case of "too small" grid size.
	/// </summary>
	/// <param name="BoundsMin">Minimum point of the bounding box.</param>
	/// <param name="BoundsMax">Maximum point of the bounding box.</param>
	/// <returns>True is a region is valid.</returns>
	public bool Check(MyVertex BoundsMin, MyVertex BoundsMax)
	{
		for (int pIndex = 0; pIndex < Polygons.Count; pIndex++)
		{
			MyPolygon p = Polygons[pIndex];
			// Check 1 - first contour in t polygon is OUTER, all others - INNER
			for (int cIndex = 0; cIndex < p.Count; cIndex++)
			{
				MyContour c = p[cIndex];
				if (IsContourOuter(BoundsMin, BoundsMax, c) != (cIndex == 0)) // If condition is false, the rule isn't satisfied. The area is degenerate if it is too small.
				{
					if (cIndex == 0)
					{
						Polygons.RemoveAt(pIndex);
						pIndex--;
						break; // break to get to next polygon. continue doesn't work for inner loop, because we removed the first contour.
					}
					else
					{
						p.RemoveAt(cIndex);
						cIndex--;
					}
				}
			}
		}
		return true;
	}

}

/// <summary>
/// A class for helping the library with the structures of your class. In this example it adds outline polygons to
/// MyRegion instances and contours which belong to this polygons. You have to decide
/// what to do with the created structures. This end-user class just creates them.
/// Also it stores minimum and maximum 
/// </summary>
public class RegionBuilder : IRegionBuilder
{
	private BooleanFactory Factory;
	public MyRegion Region;
	private MyPolygon Polygon;
	private MyContour Contour;

	public RegionBuilder(BooleanFactory factory) { Factory = factory; }

	/// <summary>
	/// The algorithm calls this method to create a completely new vertex from (X, Y) which are integers such that
	/// X >= MyVertex.XYmin and X <= MyVertex.XYmax and similar for Y.
	/// The grid coordinates are mapped back into the bounding box of the factory.
	/// </summary>
	/// <param name="o">Original object.</param>
	/// <param name="x">X-coordinate</param>
	/// <param name="y">Y-coordinate</param>
	/// <returns>The added vertex.</returns>
	object IRegionBuilder.AddVertex(object o, int x, int y)
	{
		MyVertex v = new MyVertex(Factory.BoundsMin, Factory.BoundsMax, x, y);
		return AddVertex(v);
	}

	void IRegionBuilder.AddTriangle(object polygon, object v1, object v2, object v3)
	{
		// The list is created lazily, so a region that never receives triangles keeps Triangles
		// null.
		if (Region.Triangles == null) Region.Triangles = new List<MyTriangle>();
		MyTriangle t = new MyTriangle((MyVertex)v1, (MyVertex)v2, (MyVertex)v3);
		Region.Triangles.Add(t);
	}

	public object CreateNewRegion() 
	{
		Region = new MyRegion();
		return Region;
	}

	public object AddNewPolygon()
	{
		if (Region.Polygons == null) Region.Polygons = new List<MyPolygon>();
		Polygon = new MyPolygon();
		Region.Polygons.Add(Polygon);
		return Polygon;
	}

	public object AddNewContour()
	{
		Contour = new MyContour();
		Polygon.Add(Contour);
		return Contour;
	}

	/// <summary>
	/// CreateNewRegion, AddNewPolygon and AddNewContour must be called first. Each vertex also
	/// widens the region's Min/Max box.
	/// </summary>
	public object AddVertex(MyVertex v)
	{
		Contour.Add(v);

		if (v.x < Region.Min.x) Region.Min.x = v.x;
		if (v.x > Region.Max.x) Region.Max.x = v.x;
		if (v.y < Region.Min.y) Region.Min.y = v.y;
		if (v.y > Region.Max.y) Region.Max.y = v.y;


		return Contour[Contour.Count - 1];
	}
}
