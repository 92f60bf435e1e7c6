// Stand-in for the Unity engine's TextAsset: a text file of the project; the host makes one from its text.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		string content = "";

		public TextAsset() { }

		public TextAsset(string text) { content = text ?? ""; }

		public string text { get { return content; } }

		public override string ToString() { return content; }
	}
}
