using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using ComplexA5.PolyBoolean.c20;

// The cutter's rules through the polygon-boolean stand-in: cutting the first sheet along a closed path, a path that
// misses it, contour orientation, where a stroke crosses the sheet's edge and how the path is closed along it.
public class CuttingRulesTests
{
	const float Sheet = 136f * 136f;

	public CuttingRulesTests() { Driver.Reset(Path.Combine(Path.GetTempPath(), "cutting-rules")); }

	static Vector4[] Square(float x0, float y0, float x1, float y1)
	{
		return new[] { new Vector4(x0, y0, 0, 0), new Vector4(x1, y0, 0, 0), new Vector4(x1, y1, 0, 0), new Vector4(x0, y1, 0, 0) };
	}

	// the triangles' signed areas: the sum, and whether all are counter-clockwise
	static double Area(MyRegion r, out bool allCounterClockwise)
	{
		double sum = 0;
		allCounterClockwise = true;
		foreach (MyTriangle t in r.Triangles)
		{
			double a = (double)((t.v2.x - t.v1.x) * (t.v3.y - t.v1.y) - (t.v3.x - t.v1.x) * (t.v2.y - t.v1.y)) / 2;
			if (a <= 0) allCounterClockwise = false;
			sum += a;
		}
		return sum;
	}

	static MyRegion Contour(params float[] xy)
	{
		RegionBuilder b = new RegionBuilder(null);
		b.CreateNewRegion(); b.AddNewPolygon(); b.AddNewContour();
		for (int i = 0; i < xy.Length; i += 2) b.AddVertex(new MyVertex((decimal)xy[i], (decimal)xy[i + 1]));
		return b.Region;
	}

	[Fact]
	public void ClosedPathAcrossTheSheetCutsItIntoAnInsideAndAnOutsidePiece()
	{
		MyRegion sheet = MeshCutTools.CreateInitialPlane();
		bool ccw;
		Assert.True(sheet.Check());
		Assert.Equal(308, sheet.Polygons[0][0].Count);
		Assert.Equal(Sheet, Area(sheet, out ccw), 0);
		Assert.True(ccw);

		// the left part of the sheet lies inside the path, which reaches past the sheet on three sides
		Vector4[] path = Square(-100, -100, -20, 100);
		MyRegion inside = MeshCutTools.CutMesh(path, sheet, Operation.Intersection);
		MyRegion outside = MeshCutTools.CutMesh(path, sheet, Operation.Intersection_Inverted);
		double a = Area(inside, out bool ccwIn), b = Area(outside, out bool ccwOut);
		Assert.InRange(a, 47.99 * 135.99, 48.01 * 136.01);
		Assert.Equal(Area(sheet, out ccw), a + b, 1);
		Assert.True(ccwIn && ccwOut);
		Assert.True(inside.Check() && outside.Check());
		Assert.True((double)inside.Max.x < -19.9 && (double)outside.Min.x > -20.1);
	}

	[Fact]
	public void PathThatMissesTheSheetIsAFailedCut()
	{
		MyRegion sheet = MeshCutTools.CreateInitialPlane();
		Vector4[] away = Square(100, 100, 150, 150);
		Exception e = Assert.Throws<Exception>(() => MeshCutTools.CutMesh(away, sheet, Operation.Intersection));
		Assert.Equal("Invalid result error...", e.Message);
		// CutMain's CreatePiece catches what CutAndCreateComposite throws and reports the cut as failed
		Assert.ThrowsAny<Exception>(() => MeshCutTools.CutAndCreateComposite(away, sheet, Operation.Intersection));
	}

	[Fact]
	public void ContourGivenTheWrongWayRoundIsReversedByCheckAndTryToFix()
	{
		MyRegion clockwise = Contour(0, 0, 0, 10, 10, 10, 10, 0);
		Assert.False(clockwise.Check());
		clockwise.CheckAndTryToFix();
		Assert.True(clockwise.Check());
		Assert.Equal(new[] { 10m, 10m, 0m, 0m }, clockwise.Polygons[0][0].ConvertAll(v => v.x));

		// a hole must run clockwise: one given counter-clockwise is turned, the outer contour is kept
		MyRegion holed = Contour(0, 0, 10, 0, 10, 10, 0, 10);
		holed.Polygons[0].Add(new MyContour { new MyVertex(2, 2), new MyVertex(4, 2), new MyVertex(4, 4) });
		Assert.False(holed.Check());
		holed.CheckAndTryToFix();
		Assert.True(holed.Check());
		Assert.Equal(new[] { 0m, 10m, 10m, 0m }, holed.Polygons[0][0].ConvertAll(v => v.x));
		Assert.Equal(new[] { 4m, 4m, 2m }, holed.Polygons[0][1].ConvertAll(v => v.x));

		// a cut path drawn clockwise is fixed before the operation, so it cuts as well as a counter-clockwise one
		MyRegion sheet = MeshCutTools.CreateInitialPlane();
		Vector4[] path = Square(-100, -100, -20, 100);
		Array.Reverse(path);
		Assert.InRange(Area(MeshCutTools.CutMesh(path, sheet, Operation.Intersection), out bool ccw), 47.99 * 135.99, 48.01 * 136.01);
	}

	[Fact]
	public void StrokeCrossingTheEdgeGivesThePointAndTheCrossedContourEdge()
	{
		MyRegion sheet = MeshCutTools.CreateInitialPlane();
		List<Vector4> outsideLeft = new List<Vector4> { new Vector4(-90, 0, 0, 0), new Vector4(-85, 0, 0, 0), new Vector4(-80, 0, 0, 0) };
		Vector4 entry = MeshCutTools.CheckIfPointsHasCrossedEdge(new Vector3(-60, 0, 0), outsideLeft, sheet);
		// the sheet's contour runs counter-clockwise in steps of 136/77 from the foot of the right side, so on the
		// left side y 0 lies between vertices 191 and 192
		Assert.Equal(-68f, entry.x, 2);
		Assert.Equal(0f, entry.y, 3);
		Assert.Equal(new Vector2(191, 192), new Vector2(entry.z, entry.w));

		List<Vector4> inside = new List<Vector4> { new Vector4(-10, 5, 0, 0), new Vector4(0, 5, 0, 0), new Vector4(10, 5, 0, 0) };
		Assert.Equal(-Vector4.one, MeshCutTools.CheckIfPointsHasCrossedEdge(new Vector3(20, 5, 0), inside, sheet));
		// the first two points are never tested against: a stroke of two points has not crossed yet
		Assert.Equal(-Vector4.one, MeshCutTools.CheckIfPointsHasCrossedEdge(new Vector3(-60, 0, 0), outsideLeft.GetRange(0, 2), sheet));
		// each earlier point is tested against the newest one, also after a point left of the newest: a stroke
		// dipping to (-64, -4) inside the sheet crosses on the line from (-80, 0) to the newest point (-60, 0)
		List<Vector4> dipping = new List<Vector4>(outsideLeft) { new Vector4(-64, -4, 0, 0) };
		entry = MeshCutTools.CheckIfPointsHasCrossedEdge(new Vector3(-60, 0, 0), dipping, sheet);
		Assert.Equal(-68f, entry.x, 2);
		Assert.Equal(0f, entry.y, 3);
	}

	[Fact]
	public void PointIsOnAnEdgeOnlyNearItsLine()
	{
		// a triangle whose long edge runs diagonally from (100, 0) to (0, 100)
		MyRegion triangle = Contour(0, 0, 100, 0, 0, 100);
		Assert.Equal(new Vector3(0, 0, 1), MeshCutTools.CheckIfPointOnEdgeOfRegion(new Vector2(50, 50.5f), triangle));
		Assert.Equal(new Vector3(0, 0, 0), MeshCutTools.CheckIfPointOnEdgeOfRegion(new Vector2(30, 1), triangle));
		// inside the diagonal edge's box, but 28 away from it
		Assert.Equal(-Vector3.one, MeshCutTools.CheckIfPointOnEdgeOfRegion(new Vector2(30, 30), triangle));
	}

	[Fact]
	public void PathIsClosedAlongTheSheetContourAndCutsTheUpperHalf()
	{
		MyRegion sheet = MeshCutTools.CreateInitialPlane();
		Vector4 entry = MeshCutTools.CheckIfPointsHasCrossedEdge(new Vector3(-60, 0, 0),
			new List<Vector4> { new Vector4(-90, 0, 0, 0), new Vector4(-85, 0, 0, 0), new Vector4(-80, 0, 0, 0) }, sheet);
		Vector4 exit = MeshCutTools.CheckIfPointsHasCrossedEdge(new Vector3(80, 0, 0),
			new List<Vector4> { new Vector4(40, 0, 0, 0), new Vector4(50, 0, 0, 0), new Vector4(60, 0, 0, 0) }, sheet);
		Assert.Equal(new Vector2(37, 38), new Vector2(exit.z, exit.w));

		List<Vector4> path = new List<Vector4> { entry, new Vector4(0, 0, 4, 0) };
		MeshCutTools.FindAndAddWayToStartingPoint(exit, path, sheet);
		// entry, stroke point, exit, then the contour from the exit's edge (vertex 38) up round the top to vertex 191
		Assert.Equal(3 + 154, path.Count);
		Assert.Equal((float)sheet.Polygons[0][0][38].y, path[3].y);
		Assert.Equal((float)sheet.Polygons[0][0][191].y, path[path.Count - 1].y);
		Assert.True(path.GetRange(3, 154).TrueForAll(p => p.y > 0));

		MyRegion upper = MeshCutTools.CutMesh(path.ToArray(), sheet, Operation.Intersection);
		MyRegion lower = MeshCutTools.CutMesh(path.ToArray(), sheet, Operation.Intersection_Inverted);
		Assert.InRange(Area(upper, out bool a), Sheet / 2 - 1, Sheet / 2 + 1);
		Assert.Equal(Area(sheet, out a), Area(upper, out a) + Area(lower, out bool b), 1);
		Assert.True((double)upper.Min.y > -0.01 && (double)lower.Max.y < 0.01);
	}
}
