// Stand-in for the Unity engine's Material: a shader, a render queue, and named colour and texture properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Shader shaderValue;
		int customQueue = -1;
		List<string> colorNames = new List<string>();
		List<Color> colorValues = new List<Color>();
		List<string> textureNames = new List<string>();
		List<Texture> textureValues = new List<Texture>();
		List<Vector2> textureOffsets = new List<Vector2>();
		// the Renderer that made this copy through its `material` property (not copied by Instantiate)
		internal Object owner;

		Material() { }

		public Material(Shader shader) { shaderValue = shader; }

		public Material(Material source)
		{
			name = source.name;
			shaderValue = source.shaderValue;
			customQueue = source.customQueue;
			colorNames = new List<string>(source.colorNames);
			colorValues = new List<Color>(source.colorValues);
			textureNames = new List<string>(source.textureNames);
			textureValues = new List<Texture>(source.textureValues);
			textureOffsets = new List<Vector2>(source.textureOffsets);
		}

		// the shader's queue unless one was set; setting -1 goes back to the shader's
		public int renderQueue
		{
			get { return customQueue >= 0 ? customQueue : (IsNull(shaderValue) ? 2000 : shaderValue.renderQueue); }
			set { customQueue = value; }
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string propertyName, Color color)
		{
			int i = colorNames.IndexOf(propertyName);
			if (i < 0) { colorNames.Add(propertyName); colorValues.Add(color); }
			else colorValues[i] = color;
		}

		// a colour never set reads as the built-in shaders' default: white for _Color, clear for the others
		public Color GetColor(string propertyName)
		{
			int i = colorNames.IndexOf(propertyName);
			if (i >= 0) return colorValues[i];
			return propertyName == "_Color" ? Color.white : Color.clear;
		}

		int TextureSlot(string propertyName)
		{
			int i = textureNames.IndexOf(propertyName);
			if (i >= 0) return i;
			textureNames.Add(propertyName);
			textureValues.Add(null);
			textureOffsets.Add(Vector2.zero);
			return textureNames.Count - 1;
		}

		internal void SetTexture(string propertyName, Texture texture) { textureValues[TextureSlot(propertyName)] = texture; }

		internal Texture GetTexture(string propertyName)
		{
			int i = textureNames.IndexOf(propertyName);
			return i >= 0 ? textureValues[i] : null;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffsets[TextureSlot(propertyName)] = offset; }

		public Vector2 GetTextureOffset(string propertyName)
		{
			int i = textureNames.IndexOf(propertyName);
			return i >= 0 ? textureOffsets[i] : Vector2.zero;
		}
	}
}
