// Stand-in for the polygon-boolean plug-in's IRegionIterator: how Factory reads the caller's regions; the work is handed on to Clipper2.
namespace ComplexA5.PolyBoolean.c20
{
	/// <summary>Walks one region's polygons, their contours and their vertices (as grid integers).</summary>
	public interface IRegionIterator
	{
		void Initialize(object region);
		bool NextPolygon();
		bool NextContour();
		/// <summary>Gives the caller's vertex object and its grid coordinates; false at the contour's end.</summary>
		bool NextVertex(out object o, out int x, out int y);
	}
}
