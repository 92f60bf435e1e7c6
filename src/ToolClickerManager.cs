using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Added to the paint GUI when it is built. Gives each tool (the children of "Tools") and each
/// colour ("Color_*") a ToolClicker, and keeps one tool and one colour shown selected at a time.
/// It is set up in Awake, because Main selects the pencil in the frame it adds this.
/// </summary>
public class ToolClickerManager : MonoBehaviour {
	
	private List<ToolClicker> tools = new List<ToolClicker>();
	private List<ToolClicker> colors = new List<ToolClicker>();
	private ColorBlender mixer;
	
	void Awake()
	{
		Transform toolParent = transform.FindChild("Tools");
		if (toolParent!=null)
		{
			for (int i=0;i<toolParent.GetChildCount();i++)
			{
				tools.Add(AddClicker(toolParent.GetChild(i).gameObject));
			}
		}
		
		for (int i=0;i<transform.GetChildCount();i++)
		{
			GameObject g = transform.GetChild(i).gameObject;
			if (g.name.Contains("Color_"))
			{
				colors.Add(AddClicker(g));
			}
		}
		
		Transform mixerColor = transform.FindChild("MixerColor");
		if (mixerColor!=null)
		{
			mixer = mixerColor.gameObject.GetComponent<ColorBlender>();
		}
	}
	
	ToolClicker AddClicker(GameObject g)
	{
		ToolClicker t = g.GetComponent<ToolClicker>();
		if (t==null)
		{
			t = g.AddComponent<ToolClicker>();
		}
		return t;
	}
	
	// Selects g: the other tools, or the other colours and the mixer, go back to their size.
	public void Clicked(GameObject g)
	{
		if (g==null)
		{
			return;
		}
		
		ToolClicker clicked = g.GetComponent<ToolClicker>();
		
		if (colors.Contains(clicked))
		{
			foreach (ToolClicker c in colors)
			{
				if (c!=clicked && c.selected)
				{
					c.ScaleToOriginal();
				}
			}
			if (mixer!=null)
			{
				mixer.ScaleToOrgiginal();
			}
		}
		else if (tools.Contains(clicked))
		{
			foreach (ToolClicker t in tools)
			{
				if (t!=clicked && t.selected)
				{
					t.ScaleToOriginal();
				}
			}
		}
	}
	
	// Shows the first tool whose name holds the fragment as selected and returns it, or null.
	public GameObject ActivateTool(string fragment)
	{
		foreach (ToolClicker t in tools)
		{
			if (t.gameObject.name.Contains(fragment))
			{
				if (!t.selected)
				{
					t.Click();
				}
				return t.gameObject;
			}
		}
		return null;
	}
	
	// At once, without tweens: every tool and colour at its prefab size.
	public void SetAllToolsToOriginalScale()
	{
		foreach (ToolClicker t in tools)
		{
			t.SetToOriginalScale();
		}
		foreach (ToolClicker c in colors)
		{
			c.SetToOriginalScale();
		}
	}
	
	public void DeactivateAllTools()
	{
		foreach (ToolClicker t in tools)
		{
			if (t.selected)
			{
				t.ScaleToOriginal();
			}
		}
	}
}
