using UnityEngine;

/// <summary>
/// Reads what a camera shows into a new texture of the camera's pixel size.
/// </summary>
public class ScreenCapture
{
	public static Texture ScreenShotToTexture(Camera camera)
	{
		Rect rect = camera.pixelRect;
		return BeltalixSnappShot.ScreenToTexture2D(camera, rect.xMin, rect.yMin, rect.xMax, rect.yMax);
	}
}
