using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Loads the pictures BeltalixSnappShot saved ("pic0" .. "pic11") for the album. Main keeps the
/// slot and the count in PlayerPrefs ("LegacyOfSavedImages", "NrofSavedImages"); they are only read
/// here.
/// </summary>
public class SaveLoadImages : MonoBehaviour {
	
	public const int MAX_SAVED_IMAGES = 12;
	
	// The pictures of the last load, in slot order; an index here is the id LoadHighResImage takes.
	public Texture2D[] savedImages = new Texture2D[0];
	
	// The slot each entry of savedImages was read from.
	private int[] savedSlots = new int[0];
	
	// Main advances the slot itself when a picture of a new paper is saved, so this only keeps
	// the counters on disc before the new painting begins.
	public void UpSaveIndex()
	{
		PlayerPrefs.Save();
	}
	
	// Frees the loaded pictures.
	public void Destroy()
	{
		for (int i=0;i<savedImages.Length;i++)
		{
			if (savedImages[i]!=null)
			{
				Destroy(savedImages[i]);
			}
		}
		savedImages = new Texture2D[0];
		savedSlots = new int[0];
	}
	
	public static string GetiPhoneDocumentsPath()
	{
		return Application.persistentDataPath;
	}
	
	static string PicturePath(int slot)
	{
		return Path.Combine(BeltalixSnappShot.GetPictureFolder(), "pic" + slot + ".png");
	}
	
	static Texture2D LoadPicture(int slot)
	{
		string path = PicturePath(slot);
		if (!File.Exists(path))
		{
			return null;
		}
		Texture2D texture = new Texture2D(2, 2);
		if (!texture.LoadImage(File.ReadAllBytes(path)))
		{
			Destroy(texture);
			return null;
		}
		texture.name = "pic" + slot;
		return texture;
	}
	
	// Reads one picture a frame; failed is called when saved pictures are counted but none can be read.
	public IEnumerator LoadSavedImages(Action done, Action<Texture2D> oneDone, Action failed)
	{
		Destroy();
		int count = Mathf.Min(PlayerPrefs.GetInt("NrofSavedImages"), MAX_SAVED_IMAGES);
		List<Texture2D> images = new List<Texture2D>();
		List<int> slots = new List<int>();
		
		for (int slot=0;slot<count;slot++)
		{
			Texture2D texture = LoadPicture(slot);
			if (texture!=null)
			{
				images.Add(texture);
				slots.Add(slot);
				oneDone(texture);
			}
			yield return null;
		}
		
		savedImages = images.ToArray();
		savedSlots = slots.ToArray();
		
		if (count>0 && images.Count==0)
		{
			failed();
		}
		else
		{
			done();
		}
	}
	
	// Reads the picture behind savedImages[index] again from disc, as a texture of its own.
	public IEnumerator LoadHighResImage(int index, Action<Texture2D> done, Action failed)
	{
		yield return null;
		
		Texture2D texture = null;
		if (index>=0 && index<savedSlots.Length)
		{
			texture = LoadPicture(savedSlots[index]);
		}
		
		if (texture!=null)
		{
			done(texture);
		}
		else
		{
			failed();
		}
	}
}
