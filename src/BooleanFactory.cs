/*
 * Computes a boolean operation between two regions by passing them to Factory after fitting both
 * into one shared bounding box. The constructor widens the bounds with both regions, checks each
 * region against them, and builds Factory with an iterator that walks a region polygon by polygon,
 * contour by contour and vertex by vertex. Each vertex the iterator yields is converted to integer
 * grid coordinates against the shared bounds, so both inputs use one scale.
 */
using ComplexA5.PolyBoolean.c20;
using System;

public class BooleanFactory {
	private Factory RealFactory;
	public readonly MyVertex BoundsMin;
	public readonly MyVertex BoundsMax;

	public BooleanFactory(MyRegion a, MyRegion b) {
		// Bounds start inverted, with min at the top of the range and max at the bottom, so the
		// first region's corners always replace them.
		BoundsMin = new MyVertex(+524287M, +524287M);
		BoundsMax = new MyVertex(-524288M, -524288M);

		AdjustBoundsByRegion(a);
		AdjustBoundsByRegion(b);

		// Both regions are checked only after the bounds cover both of them.
		if (!a.Check(BoundsMin, BoundsMax)) throw new Exception("RegionA is invalid!");
		if (!b.Check(BoundsMin, BoundsMax)) throw new Exception("RegionB is invalid!");

		var iterator = new RegionIterator(this);

		RealFactory = new Factory(
			iterator,
			a,
			b
			);
	}

	/// <summary>
	/// Widens the bounds with both corners of the region; e.g. A spanning (0,0)-(10,5) and B
	/// spanning (-3,2)-(4,8) give BoundsMin (-3,0) and BoundsMax (10,8). The readonly fields keep
	/// the same vertex objects while their coordinates change.
	/// </summary>
	private void AdjustBoundsByRegion(MyRegion region) {
		if (region.Min.x < BoundsMin.x) BoundsMin.x = region.Min.x;
		if (region.Min.x > BoundsMax.x) BoundsMax.x = region.Min.x;
		if (region.Min.y < BoundsMin.y) BoundsMin.y = region.Min.y;
		if (region.Min.y > BoundsMax.y) BoundsMax.y = region.Min.y;

		if (region.Max.x < BoundsMin.x) BoundsMin.x = region.Max.x;
		if (region.Max.x > BoundsMax.x) BoundsMax.x = region.Max.x;
		if (region.Max.y < BoundsMin.y) BoundsMin.y = region.Max.y;
		if (region.Max.y > BoundsMax.y) BoundsMax.y = region.Max.y;
	}

	public object CalculateResult(Operation operation, bool triangulateResultRegion) {
		var builder = new RegionBuilder(this);

		return RealFactory.CalculateResult(operation, builder, triangulateResultRegion);
	}

	/// <summary>
	/// Callers must Initialize, then call NextPolygon, then NextContour, before NextVertex; each
	/// Next call resets the counters below it, so a new polygon starts again at its first contour
	/// and vertex.
	/// </summary>
	private class RegionIterator : IRegionIterator {
		private BooleanFactory Factory;

		private MyRegion Region = null;
		private MyPolygon Polygon = null;
		private MyContour Contour = null;

		private int polygon = 0;
		private int contour = 0;
		private int vertex = 0;

		public RegionIterator(BooleanFactory factory) {
			Factory = factory;
		}

		void IRegionIterator.Initialize(object region) {
			Region = (MyRegion)region;

			this.polygon = 0;
			this.contour = 0;
			this.vertex = 0;
		}

		bool IRegionIterator.NextPolygon() {
			this.contour = 0;
			this.vertex = 0;

			if (this.polygon >= Region.Polygons.Count) return false;

			Polygon = Region.Polygons[this.polygon++];

			return true;
		}

		bool IRegionIterator.NextContour() {
			this.vertex = 0;

			if (this.contour >= Polygon.Count) return false;

			Contour = Polygon[this.contour++];

			return true;
		}

		bool IRegionIterator.NextVertex(out object o, out int x, out int y) {
			if (this.vertex >= Contour.Count) {
				o = null;
				x = y = 0;

				return false;
			}

			MyVertex vertex = Contour[this.vertex++];

			o = vertex;

			// Scales against the factory's combined bounds rather than this region's own, so
			// vertices of both regions land on one grid; the vertex object itself goes out through
			// o.
			vertex.ScaleToGrid(Factory.BoundsMin, Factory.BoundsMax, out x, out y);

			return true;
		}
	}
}
