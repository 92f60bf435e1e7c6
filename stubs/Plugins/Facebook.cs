// Stand-in for the social-network plug-in's Facebook: posting an image writes it and its caption under the data folder and calls back with the result.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public class Facebook
{
	static Facebook shared;
	int posts;

	public static Facebook instance { get { return shared ?? (shared = new Facebook()); } }

	// the handler gets (error, null) or (null, the result: the post's id and the files written)
	public void postImage(byte[] image, string message, Action<string, object> completionHandler)
	{
		string error = null;
		Hashtable result = null;
		if (!FacebookBinding.isSessionValid()) error = "Facebook: no valid session";
		else if (image == null || image.Length == 0) error = "Facebook: no image to post";
		else
		{
			try
			{
				string folder = Path.Combine(Application.persistentDataPath, "Facebook");
				Directory.CreateDirectory(folder);
				string id = DateTime.UtcNow.ToString("yyyyMMddHHmmss") + "-" + (++posts);
				string imageFile = Path.Combine(folder, "post-" + id + ".png");
				string captionFile = Path.Combine(folder, "post-" + id + ".txt");
				File.WriteAllBytes(imageFile, image);
				File.WriteAllText(captionFile, message ?? string.Empty);
				result = new Hashtable();
				result["id"] = id;
				result["image"] = imageFile;
				result["caption"] = captionFile;
			}
			catch (Exception e) { error = "Facebook: " + e.Message; }
		}
		if (completionHandler != null) completionHandler(error, result);
	}
}
