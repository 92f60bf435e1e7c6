// Stand-in for the Unity engine's Texture: size, wrap mode and filter mode.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int widthValue, heightValue;
		TextureWrapMode wrap = TextureWrapMode.Repeat;
		FilterMode filter = FilterMode.Bilinear;

		public virtual int width { get { return widthValue; } }
		public virtual int height { get { return heightValue; } }
		public TextureWrapMode wrapMode { get { return wrap; } set { wrap = value; } }
		public FilterMode filterMode { get { return filter; } set { filter = value; } }
	}
}
