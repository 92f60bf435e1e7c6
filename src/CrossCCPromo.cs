/*
 * Downloads a comma-separated list of base URLs and fetches "icon.png" under each one. Each loaded
 * texture becomes a quad, laid out in a horizontally centred row, with a CrossCCObjectClicker
 * whose url is that base URL. The flow runs GetXPPromo, GetIconUrls, GetIcons, CreateIcons and
 * then AlignIcons. AlignIcons creates a parent object, attaches a CrossCCPromoManager and keeps it
 * in cccpm.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrossCCPromo : MonoBehaviour {

	private WWW wwwXP;
	
	private List<Texture2D> icons;
	
	public CrossCCPromoManager cccpm;
	
	/// <summary>
	/// Callers must allow for null, returned while there is no manager or it has no list.
	/// </summary>
	public List<GameObject> CrossCCPromoObjects () {
		if (cccpm == null || cccpm.crossPromoComponents == null)
			return null;
		return cccpm.crossPromoComponents;
	}
	
	void Start () {
		
	}
	
	bool inited;
	
	public void Init () {
		
	}
	
	void GetXPPromo (WWW www) {
		StartCoroutine(GetIconUrls(www));
	}
	
	IEnumerator GetIconUrls (WWW www) {
		
		// Yielding the request resumes the coroutine only after the download has finished.
		yield return www;
		if(www.error == null){
			// An empty reply is ignored; a list holding a single URL loads its one icon.
			if (www.text.Trim().Length > 0) {
				StartCoroutine(GetIcons(www.text.Trim()));
			}
		}else{
			Debug.Log (www.error);	
		}
	}
	
	IEnumerator GetIcons (string urls) {
		
		icons = new List<Texture2D> ();
		
		// Seperate the files
		string[] iconUrls = urls.Split(",".ToCharArray());
		
		for (int i = 0; i < iconUrls.Length; i++) {
		
    		WWW www = new WWW(iconUrls[i]+"icon.png");
   
    		yield return www;
			
			// Waits one more frame after the download before the texture is read.
			yield return new WaitForEndOfFrame();
			
			// A failed download adds no icon.
			if (www.error == null) {
				icons.Add(www.texture);
				// The base URL is stored as the texture name; CreateCCObject copies it to the
				// object name and AttachScript reads it back as the url.
				icons[icons.Count-1].name = iconUrls[i];
			}
			
		}
		
		
		// With no icon loaded nothing is built, and cccpm is left as it was.
		if (icons.Count != 0) 
			CreateIcons(icons);
		
	}
	
	void CreateIcons (List<Texture2D> icons) {
		
		List<GameObject> ccObjects = new List<GameObject> ();
		
		for (int i = 0; i < icons.Count; i++) {
			ccObjects.Add(CreateCCObject(icons[i]));
		}
		
		AlignIcons(ccObjects);
	}
	
	GameObject CreateCCObject (Texture2D icon) {
		
		float z = 0f;
		
		GameObject g = new GameObject("CCObject");
		
		g.transform.position = new Vector3(0f, 0f, 0f);

		g.AddComponent<MeshRenderer>();
		
	    MeshFilter mf = g.AddComponent<MeshFilter>();
		
		Mesh mesh = new Mesh();
		
		// The corners form a rectangle the icon's pixel size, centred on the screen and projected
		// at depth 0. Vertex 0 is the lower-left screen corner with uv (0, 0), so the texture
		// appears upright.
		Vector3 topLeft =  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f-icon.width*0.5f, Screen.height*0.5f-icon.height*0.5f, z));
		Vector3 bottomLeft =  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f-icon.width*0.5f, Screen.height*0.5f+icon.height*0.5f, z));
		Vector3 bottomRight =  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f+icon.width*0.5f, Screen.height*0.5f+icon.height*0.5f, z));
		Vector3 topRight =  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width*0.5f+icon.width*0.5f, Screen.height*0.5f-icon.height*0.5f, z));
		
		mesh.vertices = new Vector3[4] 
		{
			topLeft,
			bottomLeft,
			bottomRight,
			topRight
		};
		
		mesh.triangles = new int[6] 
		{
			0,1,2,
			0,2,3
		};
		
		mesh.uv = new Vector2[4] 
		{
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0)	
		};
		
		mf.mesh = mesh;
		mf.mesh.RecalculateBounds();
		mf.mesh.RecalculateNormals();
		
		g.renderer.material = new Material( Shader.Find("Transparent/Diffuse") );
		
		g.renderer.material.mainTexture = icon;
		
		g.name = icon.name;
		
		return g;
	}
	
	GameObject CreateMenueFrameForIcons () {
		
		float z = 0f;
		
		GameObject g = new GameObject("CCObjectFrame");
		
		g.transform.position = new Vector3(0f, 0f, 0f);

		g.AddComponent<MeshRenderer>();
		
	    MeshFilter mf = g.AddComponent<MeshFilter>();
		
		Mesh mesh = new Mesh();
		
		Vector3 topLeft =  Camera.main.ScreenToWorldPoint(new Vector3((Screen.width/10.5f), Screen.height*0.5f-Screen.width/18, z));
		Vector3 bottomLeft =  Camera.main.ScreenToWorldPoint(new Vector3((Screen.width/10.5f), Screen.height*0.5f+Screen.width/18, z));
		Vector3 bottomRight =  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width-(Screen.width/10.5f), Screen.height*0.5f+Screen.width/18, z));
		Vector3 topRight =  Camera.main.ScreenToWorldPoint(new Vector3(Screen.width-(Screen.width/10.5f), Screen.height*0.5f-Screen.width/18, z));
		
		mesh.vertices = new Vector3[4] 
		{
			topLeft,
			bottomLeft,
			bottomRight,
			topRight
		};
		
		mesh.triangles = new int[6] 
		{
			0,1,2,
			0,2,3
		};
		
		mesh.uv = new Vector2[4] 
		{
			new Vector2(0, 0),
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(1, 0)	
		};
		
		mf.mesh = mesh;
		mf.mesh.RecalculateBounds();
		mf.mesh.RecalculateNormals();
		
		g.renderer.material = new Material( Shader.Find("Transparent/Diffuse") );
		
		g.renderer.material.color = new Color(0f, 0f, 0f, 0.8f);
		
		g.transform.position = new Vector3(0f, Camera.main.ScreenToWorldPoint(new Vector2(0f, Screen.height/10)).y, 822f);
		
		return g;
	}
	
	void AlignIcons (List<GameObject> ccObjects) {
		
		GameObject ccParent = new GameObject("CCObjectsParent");
		ccParent.transform.position = Vector3.zero;
		
		// Integer division happens before the float conversion: a width of 1024 gives 102, not
		// 102.4.
		float ccObjectWidth = Screen.width/10;
		
		for (int i = 0; i < ccObjects.Count; i++) {
			
			GameObject ccObject = ccObjects[i];
			
			Vector3 newPosition = new Vector3 (0f,0f,0f);
			
			// Scale:
			ccObject.transform.localScale = new Vector3(ccObjectWidth/ccObject.renderer.material.mainTexture.width,ccObjectWidth/ccObject.renderer.material.mainTexture.width, ccObjectWidth/ccObject.renderer.material.mainTexture.width);
			
			// widthOfIcon therefore equals ccObjectWidth. Icon i is centred at (i + 0.5) times
			// that width in screen pixels; i = 2 at 102 gives 255.
			float widthOfIcon = (ccObject.renderer.material.mainTexture.width*ccObject.transform.localScale.x);
			
			float totalWidthSoFar = widthOfIcon*i;
			
			totalWidthSoFar += widthOfIcon*0.5f;
			
			newPosition.x = Camera.main.ScreenToWorldPoint(new Vector2 (totalWidthSoFar, 0)).x;
			
			Transform ccObjectTransform = ccObject.transform;
			ccObjectTransform.position = new Vector3(newPosition.x, 0f, 800f);
			ccObjectTransform.parent = ccParent.transform;
			
			AttachScript(ccObject);
		
		}
		
		// Place it so its centere
		ccParent.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(ccObjects.Count*0.5f*ccObjectWidth,0)).x*-1f,0f,0f);

		// Added after every icon is parented; ccObjectSize must be set before Init.
		cccpm = ccParent.AddComponent<CrossCCPromoManager>();
		
		cccpm.ccObjectSize = ccObjectWidth;
		cccpm.Init();
		
	}
	
	void AttachScript (GameObject g) {
		
		CrossCCObjectClicker cco = g.AddComponent<CrossCCObjectClicker>();
		
		cco.url = g.name;
		
	}
}
