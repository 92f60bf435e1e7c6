/*
 * Flips a textured object horizontally on a double click. Each release that follows a press on an
 * opaque pixel advances the click count, and a second release within 2 seconds of the previous one
 * flips the UVs if the object did not move during the press. Counts are reset by moving between
 * press and release, by waiting more than 2 seconds, or by flipping.
 */
using UnityEngine;

public class FlipperClickerLogic : MonoBehaviour
{	
	private GameObject myGameObject;
	private Transform myTransform;
	
	private float flippTimer;
	private bool clicklean;
	private int clicks;
	private bool flipped;
	
	private Vector3 lastPosition = Vector3.zero;
	
	void Start()
	{
		myGameObject = this.gameObject;
		myTransform = this.transform;
	}
	
	private void FlippLogic()
	{
		myGameObject.GetComponent<MeshFilter>().mesh = FlippMesh();
	}
	
	/// <summary>
	/// Values equal to the first u become the last differing u, and all others become the first u.
	/// Example: u values {0,1,0,1} become {1,0,1,0}.
	/// </summary>
	private Mesh FlippMesh()
	{
		Mesh mesh = myGameObject.GetComponent<MeshFilter>().mesh;
		Vector2[] uvs = mesh.uv;
		float lastu = uvs[0].x;
		float newu = 0f;
		
		for(int i = 0; i < uvs.Length; i++)
		{
			if(lastu != uvs[i].x)
			{
				newu = uvs[i].x;
			}
		}
		
		for(int i = 0; i < uvs.Length; i++)
		{
			if(lastu == uvs[i].x)
			{
				uvs[i].x = newu;
			}
			else
			{
				uvs[i].x = lastu;
			}
		}
		
		mesh.uv = uvs;
		return mesh;
	}
	
	/// <summary>
	/// The count cycles 0, 1, 2, 0, so the second release in a sequence sees 2.
	/// </summary>
	private void ClicksLogic()
	{
		if(clicks == 2)
		{
			clicks = 0;
		}
		else
		{
			clicks++;
		}
	}

	private bool IsNotHittingTransparency(RaycastHit hit)
	{
		bool notHittingTransparency = false;

		Texture2D texture = myGameObject.renderer.material.mainTexture as Texture2D;
		
		// Samples the texture at the hit's UV, scaled to pixels; any alpha above zero counts as a
		// hit.
		if(texture.GetPixel((int)(texture.width * hit.textureCoord.x), (int)(texture.height*hit.textureCoord.y)).a != 0)
		{
			notHittingTransparency = true;
		}

		return notHittingTransparency;
	}
	
	void LateUpdate() 
	{
		flippTimer += Time.deltaTime;
		
		if(Input.GetMouseButton(0)) 
		{
			RaycastHit clickRay;

			if( !clicklean && Physics.Raycast( Camera.main.ScreenPointToRay( Input.mousePosition ), out clickRay, 1000.0f) && clickRay.collider.gameObject == myGameObject && IsNotHittingTransparency(clickRay))
			{
				clicklean = true;
				lastPosition = myTransform.position;
			}
		}
		else if(clicklean)
		{
			ClicksLogic();
			clicklean = false;
			
			// The timer was reset at the previous release, so it measures the gap between
			// releases.
			if(flippTimer < 2f)
			{
				if(clicks == 2)
				{
					if(lastPosition == myTransform.position)
					{
						FlippLogic();
						clicks = 0;
					}
					else
					{
						clicks = 0;
					}
				}
				else
				{
					if(lastPosition != myTransform.position)
					{
						clicks = 0;
					}
				}
			}
			
			flippTimer = 0f;
		}
		
		// After 2 seconds with no release, a pending single click is dropped.
		if(flippTimer > 2f)
		{
			clicks = 0;
		}
	}
}
