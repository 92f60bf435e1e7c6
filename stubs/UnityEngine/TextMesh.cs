// Stand-in for the Unity engine's TextMesh: the text an object shows, its anchor and font.
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		string textValue = "Hello World";
		TextAnchor anchorValue = TextAnchor.UpperLeft;
		Font fontValue;

		public string text { get { return textValue; } set { textValue = value; } }
		public TextAnchor anchor { get { return anchorValue; } set { anchorValue = value; } }
		public Font font { get { return fontValue; } set { fontValue = value; } }
	}
}
