// Stand-in for the Unity engine's Font: a font asset and the material its glyphs are drawn with.
namespace UnityEngine
{
	public sealed class Font : Object
	{
		Material materialValue;

		public Font() { }

		public Material material { get { return materialValue; } set { materialValue = value; } }
	}
}
