using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The drawing order of the painting: paper, strokes, stickers and stencil, bottom first.
/// CompresRenderQueue renumbers their render queues densely in that order, from the transparent
/// queue up, so everything stays below the GUI band (10000).
/// </summary>
public class RendererManager : MonoBehaviour {
	
	public const int FIRST_RENDER_QUEUE = 3000;
	
	private List<GameObject> renderers = new List<GameObject>();
	
	// A new object goes on top; one already listed moves to the top.
	public void Add(GameObject g)
	{
		if (g==null)
		{
			return;
		}
		renderers.Remove(g);
		renderers.Add(g);
	}
	
	public void Remove(GameObject g)
	{
		renderers.Remove(g);
	}
	
	// Destroyed objects are dropped; the rest get one queue each, in order.
	public void CompresRenderQueue()
	{
		renderers.RemoveAll(g => g==null);
		
		int queue = FIRST_RENDER_QUEUE;
		foreach (GameObject g in renderers)
		{
			if (g.renderer!=null)
			{
				g.renderer.material.renderQueue = queue;
				queue++;
			}
		}
	}
	
	public void Flush()
	{
		renderers.Clear();
	}
}
