using UnityEngine;

/// <summary>
/// Reads what a camera shows into a new texture of the camera's pixel size.
/// </summary>
public class ScreenCapture
{
	public static Texture ScreenShotToTexture(Camera camera)
	{
		Rect rect = camera.pixelRect;
		Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
		texture.ReadPixels(rect, 0, 0);
		texture.Apply();
		return texture;
	}
}
