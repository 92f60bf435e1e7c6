using UnityEngine;

/// <summary>
/// Scales the mesh uniformly so its left edge reaches the screen's left edge.
/// </summary>
public class AllwaysFullScreen : MonoBehaviour
{
	void Start()
	{
		//usualy the mesh coordinates should fit the screen coordinates, but because of ios hud and retina displays retina and other rendering differencies of the target platform we must modify the it a little
		float leftScreenOfCurrentRenderSystem=Camera.main.ScreenToWorldPoint(new Vector3(0f,0f,0f)).x;
		float leftScreenOfMesh=gameObject.renderer.bounds.min.x;
		// The gap is doubled below, which assumes the mesh is centred on the screen. A 10 unit
		// mesh with a 0.5 gap wants 11 units, a factor of 1.1. The distance is absolute, so the
		// mesh always grows.
		float diffBetweenWorldAndMesh=Vector2.Distance(new Vector2(leftScreenOfCurrentRenderSystem,0f),new Vector2(leftScreenOfMesh,0f));
				
		Vector3 actual=transform.localScale;
		
		float meshX=Vector2.Distance(new Vector2(gameObject.renderer.bounds.max.x,0f),new Vector2(gameObject.renderer.bounds.min.x,0f));
		float wantedX=meshX+diffBetweenWorldAndMesh*2f;
		float prozent=wantedX/meshX;
		
		transform.localScale=new Vector3(transform.localScale.x*prozent,transform.localScale.y*prozent,transform.localScale.z*prozent);
	}
	
	void Update()
	{
	}
}
