using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The app's texts in the language BaseComponentsSettings.languageUsed names. They are read from
/// the text asset "Localized" (Resources/Localized.txt); a language without an entry gets the
/// English text, and a key without any entry is returned as it is.
/// </summary>
public class Localized {
	
	// key -> language code -> text
	private static Dictionary<string, Dictionary<string, string>> texts;
	
	public static string GetLocalized(string key)
	{
		if (texts==null)
		{
			Load();
		}
		
		Dictionary<string, string> entry;
		if (texts==null || !texts.TryGetValue(key, out entry))
		{
			return key;
		}
		
		string text;
		if (entry.TryGetValue(BaseComponentsSettings.languageUsed.ToString(), out text))
		{
			return text;
		}
		if (entry.TryGetValue(BaseComponentsSettings.Language.en.ToString(), out text))
		{
			return text;
		}
		return key;
	}
	
	static void Load()
	{
		TextAsset asset = Resources.Load("Localized", typeof(TextAsset)) as TextAsset;
		if (asset==null)
		{
			Debug.LogWarning("Localized: no text asset \"Localized\"");
			return;
		}
		
		texts = new Dictionary<string, Dictionary<string, string>>();
		Dictionary<string, string> entry = null;
		
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length==0 || line.StartsWith("#"))
			{
				continue;
			}
			
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				entry = new Dictionary<string, string>();
				texts[line.Substring(1, line.Length-2)] = entry;
			}
			else if (entry!=null && line.IndexOf('=')>0)
			{
				int split = line.IndexOf('=');
				entry[line.Substring(0, split)] = line.Substring(split+1).Replace("\\n", "\n");
			}
		}
	}
}
