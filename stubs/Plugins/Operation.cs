// Stand-in for the polygon-boolean plug-in's Operation: which boolean Factory computes; the work is handed on to Clipper2.
namespace ComplexA5.PolyBoolean.c20
{
	/// <summary>Intersection = A∩B, Intersection_Inverted = B minus A, UNION = A∪B.</summary>
	public enum Operation
	{
		Intersection,
		Intersection_Inverted,
		UNION
	}
}
