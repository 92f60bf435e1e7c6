using UnityEngine;
using System.Collections;

/// <summary>
/// Uploads what the screen shows as a PNG. The address is set from outside; none is built in.
/// </summary>
public class Save : MonoBehaviour
{
	public string uploadUrl = "";

	/// <summary>
	/// Waits for the end of the frame so the screen is fully drawn before it is read.
	/// </summary>
	public IEnumerator UploadPNG()
	{
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);

		WWW w = new WWW(uploadUrl, bytes);
		yield return w;
		if (w.error != null)
		{
			Debug.Log(w.error);
		}
		else
		{
			Debug.Log("Finished Uploading Screenshot");
		}
	}
}
