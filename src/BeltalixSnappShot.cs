using UnityEngine;
using System.IO;

/// <summary>
/// Reads a part of the screen into a texture and writes textures as PNG files into the picture
/// folder, where SaveLoadImages reads them back.
/// </summary>
public class BeltalixSnappShot {
	
	// The folder of the saved pictures, under the app's documents folder.
	public static string GetPictureFolder()
	{
		string path = Path.Combine(Application.persistentDataPath, "CreativeCorner");
		Directory.CreateDirectory(path);
		return path;
	}
	
	// The rectangle is in screen pixels; what lies outside the camera's view is left out.
	public static Texture2D ScreenToTexture2D(Camera cam, float xMin, float yMin, float xMax, float yMax)
	{
		Rect view = cam.pixelRect;
		int x0 = Mathf.Max((int)xMin, (int)view.xMin);
		int y0 = Mathf.Max((int)yMin, (int)view.yMin);
		int x1 = Mathf.Min((int)xMax, (int)view.xMax);
		int y1 = Mathf.Min((int)yMax, (int)view.yMax);
		int width = Mathf.Max(1, x1 - x0);
		int height = Mathf.Max(1, y1 - y0);
		
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(x0, y0, width, height), 0, 0);
		texture.Apply();
		return texture;
	}
	
	// Writes the texture as name.png (an older file of that name is replaced) and returns it.
	public static Texture2D SaveTexture2DToDisc(Texture2D texture, string name)
	{
		File.WriteAllBytes(Path.Combine(GetPictureFolder(), name + ".png"), texture.EncodeToPNG());
		return texture;
	}
}
