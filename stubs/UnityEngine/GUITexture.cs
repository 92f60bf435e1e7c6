// Stand-in for the Unity engine's GUITexture: a texture drawn flat on the screen, with a tint and a pixel inset.
namespace UnityEngine
{
	public sealed class GUITexture : GUIElement
	{
		Color colorValue = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		Texture textureValue;
		Rect inset;

		public Color color { get { return colorValue; } set { colorValue = value; } }
		public Texture texture { get { return textureValue; } set { textureValue = value; } }
		public Rect pixelInset { get { return inset; } set { inset = value; } }

		internal override Rect PixelInset { get { return inset; } }
	}
}
