/*
 * Holds one line point's position, color and width; each keeps its default unless a constructor
 * sets it.
 */
using UnityEngine;

public class CustomLineVertex
{
	public Vector3 position = Vector3.zero;
	public Color color = Color.white;
	public float width = 4.0f;

	public CustomLineVertex(Vector3 position)
	{
		this.position = position;
	}
	
	public CustomLineVertex(float width)
	{
		this.width = width;
	}

	public CustomLineVertex()
	{
	}
}
