// Stand-in for the polygon-boolean plug-in's Factory: boolean operations on two regions on an integer grid; the work is handed on to Clipper2.
using System;
using System.Collections.Generic;
using Clipper2Lib;

namespace ComplexA5.PolyBoolean.c20
{
	/// <summary>
	/// Reads regions A and B through the iterator and builds the result through a builder: each polygon's first
	/// contour is the outer one (counter-clockwise, positive area), holes follow clockwise; optional triangles are
	/// counter-clockwise and use the vertex objects the builder returned. Failures throw.
	/// </summary>
	public class Factory
	{
		private readonly IRegionIterator iterator;
		private readonly object regionA;
		private readonly object regionB;
		private readonly Dictionary<Point64, object> originals = new Dictionary<Point64, object>();

		public Factory(IRegionIterator iterator, object regionA, object regionB)
		{
			this.iterator = iterator ?? throw new ArgumentNullException(nameof(iterator));
			this.regionA = regionA;
			this.regionB = regionB;
		}

		public object CalculateResult(Operation operation, IRegionBuilder builder, bool triangulate)
		{
			if (builder == null) throw new ArgumentNullException(nameof(builder));
			originals.Clear();
			Paths64 a = Read(regionA), b = Read(regionB);

			var clipper = new Clipper64 { PreserveCollinear = true };
			ClipType clipType;
			switch (operation)
			{
				case Operation.Intersection: clipType = ClipType.Intersection; clipper.AddSubject(a); clipper.AddClip(b); break;
				case Operation.Intersection_Inverted: clipType = ClipType.Difference; clipper.AddSubject(b); clipper.AddClip(a); break;
				case Operation.UNION: clipType = ClipType.Union; clipper.AddSubject(a); clipper.AddClip(b); break;
				default: throw new ArgumentOutOfRangeException(nameof(operation));
			}
			var tree = new PolyTree64();
			if (!clipper.Execute(clipType, FillRule.NonZero, tree)) throw new InvalidOperationException("Polygon boolean operation failed.");

			object region = builder.CreateNewRegion();
			AddPolygons(tree, builder, triangulate);
			return region;
		}

		private Paths64 Read(object region)
		{
			var paths = new Paths64();
			iterator.Initialize(region);
			while (iterator.NextPolygon())
				while (iterator.NextContour())
				{
					var path = new Path64();
					while (iterator.NextVertex(out object o, out int x, out int y))
					{
						var pt = new Point64(x, y);
						path.Add(pt);
						if (!originals.ContainsKey(pt)) originals.Add(pt, o);
					}
					if (path.Count >= 3) paths.Add(path);
				}
			return paths;
		}

		/// <summary>Each child of parent is an outer contour; its children are holes, whose children are islands.</summary>
		private void AddPolygons(PolyPath64 parent, IRegionBuilder builder, bool triangulate)
		{
			for (int i = 0; i < parent.Count; i++)
			{
				PolyPath64 outer = parent[i];
				if (Clipper.Area(outer.Polygon) != 0)
				{
					object polygon = builder.AddNewPolygon();
					var vertices = new Dictionary<Point64, object>();
					var rings = new Paths64();
					AddContour(outer.Polygon, true, builder, vertices, rings);
					for (int h = 0; h < outer.Count; h++)
						if (Clipper.Area(outer[h].Polygon) != 0) AddContour(outer[h].Polygon, false, builder, vertices, rings);
					if (triangulate) Triangulate(polygon, rings, builder, vertices);
				}
				for (int h = 0; h < outer.Count; h++) AddPolygons(outer[h], builder, triangulate);
			}
		}

		private void AddContour(Path64 path, bool outer, IRegionBuilder builder, Dictionary<Point64, object> vertices, Paths64 rings)
		{
			var ring = new Path64(path);
			if (Clipper.IsPositive(ring) != outer) ring.Reverse();
			builder.AddNewContour();
			foreach (Point64 pt in ring)
			{
				originals.TryGetValue(pt, out object original);
				object vertex = builder.AddVertex(original, (int)pt.X, (int)pt.Y);
				if (!vertices.ContainsKey(pt)) vertices.Add(pt, vertex);
			}
			rings.Add(ring);
		}

		private static void Triangulate(object polygon, Paths64 rings, IRegionBuilder builder, Dictionary<Point64, object> vertices)
		{
			// Clipper2 2.0.0 can report success with overlapping triangles when a hole touches the outer contour where it
			// runs straight, or a contour touches itself, so the covered area is checked; touching holes are then spliced
			// into the outer contour and tried again, and what still fails throws.
			double area = 0;
			foreach (Path64 ring in rings) area += Clipper.Area(ring);
			if (!TryTriangulate(rings, area, out Paths64 triangles) && !TryTriangulate(SpliceTouchingHoles(rings), area, out triangles))
				throw new InvalidOperationException("Triangulation failed.");
			foreach (Path64 triangle in triangles)
			{
				double signedArea = Clipper.Area(triangle);
				if (triangle.Count != 3 || signedArea == 0) continue;
				if (signedArea < 0) triangle.Reverse();
				var corners = new object[3];
				for (int k = 0; k < 3; k++)
					if (!vertices.TryGetValue(triangle[k], out corners[k])) throw new InvalidOperationException("Triangulation added a point not on the polygon.");
				builder.AddTriangle(polygon, corners[0], corners[1], corners[2]);
			}
		}

		/// <summary>True when Clipper2 succeeds and its triangles cover the polygon's area (grid areas are exact in double), to a
		/// millionth: a spike one grid step wide, as a cut along the contour can leave, may overlap by a few grid squares.</summary>
		private static bool TryTriangulate(Paths64 rings, double area, out Paths64 triangles)
		{
			if (Clipper.Triangulate(rings, out triangles) != TriangulateResult.success) return false;
			double covered = 0;
			foreach (Path64 triangle in triangles) covered += Math.Abs(Clipper.Area(triangle));
			return Math.Abs(covered - area) < 0.25 + area * 1e-6;
		}

		/// <summary>Walks each hole that touches the outer contour (at a corner or on an edge) into it there, as a keyhole.</summary>
		private static Paths64 SpliceTouchingHoles(Paths64 rings)
		{
			var outer = new Path64(rings[0]);
			var holes = new List<Path64>(rings.GetRange(1, rings.Count - 1));
			for (bool spliced = true; spliced; )
			{
				spliced = false;
				for (int h = 0; !spliced && h < holes.Count; h++)
					for (int i = 0; !spliced && i < outer.Count; i++)
						for (int j = 0; !spliced && j < holes[h].Count; j++)
						{
							Point64 a = outer[i], b = outer[(i + 1) % outer.Count], p = holes[h][j];
							if (!OnSegment(a, b, p)) continue;
							var walk = new Path64();
							if (p != a) walk.Add(p);
							walk.AddRange(holes[h].GetRange(j + 1, holes[h].Count - j - 1));
							walk.AddRange(holes[h].GetRange(0, j + 1));
							outer.InsertRange(i + 1, walk);
							holes.RemoveAt(h);
							spliced = true;
						}
			}
			var result = new Paths64 { outer };
			result.AddRange(holes);
			return result;
		}

		/// <summary>True when p is a or lies on the segment from a to b, before b.</summary>
		private static bool OnSegment(Point64 a, Point64 b, Point64 p)
		{
			if (p == a) return true;
			if (p == b || (b.X - a.X) * (p.Y - a.Y) != (b.Y - a.Y) * (p.X - a.X)) return false;
			return Math.Min(a.X, b.X) <= p.X && p.X <= Math.Max(a.X, b.X) && Math.Min(a.Y, b.Y) <= p.Y && p.Y <= Math.Max(a.Y, b.Y);
		}
	}
}
