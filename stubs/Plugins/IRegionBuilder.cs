// Stand-in for the polygon-boolean plug-in's IRegionBuilder: how Factory builds the caller's result region; the work is handed on to Clipper2.
namespace ComplexA5.PolyBoolean.c20
{
	/// <summary>
	/// Called in the order CreateNewRegion, then per polygon AddNewPolygon, per contour AddNewContour and AddVertex,
	/// then AddTriangle with vertex objects AddVertex returned.
	/// </summary>
	public interface IRegionBuilder
	{
		object CreateNewRegion();
		object AddNewPolygon();
		object AddNewContour();
		/// <summary>original is the input vertex at the same grid point, or null for a new point.</summary>
		object AddVertex(object original, int x, int y);
		void AddTriangle(object polygon, object v1, object v2, object v3);
	}
}
