// Stand-in for the Unity engine's Texture2D: real RGBA pixels (8 bits a channel, row 0 at the bottom), PNG encoding and loading through BigGustave, and ReadPixels, which reads blank (clear) pixels since nothing is rendered.
using System;
using BigGustave;

namespace UnityEngine
{
	public sealed class Texture2D : Texture
	{
		// a new texture holds Unity's uninitialised grey, RGBA (205, 205, 205, 205)
		const byte Blank = 205;
		byte[] pixels;
		TextureFormat formatValue;

		Texture2D() { }

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			formatValue = format;
			Allocate(width, height);
		}

		void Allocate(int width, int height)
		{
			widthValue = Math.Max(width, 0);
			heightValue = Math.Max(height, 0);
			pixels = new byte[widthValue * heightValue * 4];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = HasAlpha || i % 4 != 3 ? Blank : (byte)255;
		}

		bool HasAlpha { get { return formatValue != TextureFormat.RGB24; } }

		static byte ToByte(float v) { return (byte)Math.Round(Math.Clamp(v, 0f, 1f) * 255f); }

		// a coordinate outside the texture wraps (Repeat) or clamps (Clamp), as Unity's GetPixel and SetPixel do
		int Index(int x, int y)
		{
			if (wrapMode == TextureWrapMode.Repeat)
			{
				x = ((x % widthValue) + widthValue) % widthValue;
				y = ((y % heightValue) + heightValue) % heightValue;
			}
			else
			{
				x = Math.Clamp(x, 0, widthValue - 1);
				y = Math.Clamp(y, 0, heightValue - 1);
			}
			return (y * widthValue + x) * 4;
		}

		Color Read(int i) { return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f); }

		void Write(int i, Color c)
		{
			pixels[i] = ToByte(c.r);
			pixels[i + 1] = ToByte(c.g);
			pixels[i + 2] = ToByte(c.b);
			pixels[i + 3] = HasAlpha ? ToByte(c.a) : (byte)255;
		}

		public Color GetPixel(int x, int y)
		{
			if (pixels.Length == 0) return Color.clear;
			return Read(Index(x, y));
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (pixels.Length == 0) return;
			Write(Index(x, y), color);
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < widthValue * heightValue)
			{
				Debug.LogError("Texture2D.SetPixels: size of data to be filled was larger than the size of data in the texture");
				return;
			}
			for (int i = 0; i < widthValue * heightValue; i++) Write(i * 4, colors[i]);
		}

		// uploads to the graphics card in Unity; the pixels here are already the texture
		public void Apply() { }

		// reads the screen into the texture at (destX, destY): nothing is rendered, so the screen is clear
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int x0 = (int)source.x, y0 = (int)source.y, w = (int)source.width, h = (int)source.height;
			if (x0 < 0 || y0 < 0 || x0 + w > Screen.width || y0 + h > Screen.height)
				Debug.LogError("Trying to read pixel out of bounds");
			for (int y = Math.Max(y0, 0); y < Math.Min(y0 + h, Screen.height); y++)
				for (int x = Math.Max(x0, 0); x < Math.Min(x0 + w, Screen.width); x++)
				{
					int tx = destX + x - x0, ty = destY + y - y0;
					if (tx >= 0 && ty >= 0 && tx < widthValue && ty < heightValue) Write((ty * widthValue + tx) * 4, Color.clear);
				}
		}

		public byte[] EncodeToPNG()
		{
			PngBuilder png = PngBuilder.Create(widthValue, heightValue, HasAlpha);
			for (int y = 0; y < heightValue; y++)
				for (int x = 0; x < widthValue; x++)
				{
					int i = (y * widthValue + x) * 4;
					png.SetPixel(new Pixel(pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3], false), x, heightValue - 1 - y);
				}
			return png.Save();
		}

		// replaces the size and pixels with the PNG's; the texture becomes RGBA32. False (texture unchanged) if the
		// bytes are not a PNG
		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(data); }
			catch (Exception) { return false; }
			formatValue = TextureFormat.RGBA32;
			Allocate(png.Width, png.Height);
			for (int y = 0; y < heightValue; y++)
				for (int x = 0; x < widthValue; x++)
				{
					Pixel p = png.GetPixel(x, heightValue - 1 - y);
					int i = (y * widthValue + x) * 4;
					pixels[i] = p.R; pixels[i + 1] = p.G; pixels[i + 2] = p.B; pixels[i + 3] = png.HasAlphaChannel ? p.A : (byte)255;
				}
			return true;
		}
	}
}
