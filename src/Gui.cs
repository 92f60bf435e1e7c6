/*
 * Builds the painting HUD from generated quads. Four tool buttons are stacked down the left edge
 * from the top, and seven colour spots are stacked below them. Pixel sizes are fractions of the
 * screen, converted to world units through the main camera. Start hands the button list to Main,
 * and GetColors exposes the palette.
 */
using UnityEngine;
using System.Collections;

public class Gui : MonoBehaviour
{
	private GameObject button1;
	private GameObject button2;
	private GameObject button3;
	
	private Rect buttonSize;
	private Rect colorSpotSize;
	
	public Material buttonTex1;
	public Material buttonTex2;
	public Material buttonTex3;
	public Material buttonTex4;
	
	private ArrayList buttons;
	private ArrayList colorSpots;
	
	//the colors we have
	private ArrayList colors;

	void Start ()
	{
		// Buttons must exist first: colour spots are placed below them using buttons.Count.
		CreateButtons();
		CreateColorSpots();
		
		gameObject.GetComponent<Main>().SetGui(buttons);
	}
	
	void CreateButtons()
	{
		buttons=new ArrayList();
		
		// Each button is 15% of the screen in each axis; on 1024x768 that is 153.6 by 115.2
		// pixels.
		buttonSize=new Rect(0,0,Screen.width*0.15f,Screen.height*0.15f);

		CreateButton(button1,"RegularBrush");
		CreateButton(button2,"CoalBrush");
		CreateButton(button3,"Eraser");
		// After these calls buttons.Count is 4, which is how many slots the colour spots skip.
		CreateButton(button3,"WaterBrush");
	}
	
	void CreateColorSpots()
	{
		DefineColors();
		
		// Spots are square, sized from screen height only; 768 pixels high gives 38.4 by 38.4.
		colorSpotSize=new Rect(0,0,Screen.height*0.05f,Screen.height*0.05f);
		
		colorSpots=new ArrayList();
		for(int i=0;i<colors.Count;i++)
		{
			// The index fixes both the name suffix and the vertical slot of each spot.
			colorSpots.Add(CreateColorSpot("Color"+i,(Color)colors[i],i));
		}
	}
	
	void DefineColors()
	{
		// The list order is the top-to-bottom order of the spots, starting with black and white.
		colors=new ArrayList();
		
		colors.Add(new Color(0,0,0,1));
		colors.Add(new Color(1,1,1,1));
		colors.Add(new Color(1,0,0,1));
		colors.Add(new Color(0,1,0,1));
		colors.Add(new Color(0,0,1,1));
		colors.Add(new Color(0,1,1,1));
		colors.Add(new Color(1,1,0,1));
	}
	
	public ArrayList GetColors()
	{
		return colors;
	}
    
	void CreateButton(GameObject button,string name)
	{
		button=new GameObject(name);
		button.AddComponent<MeshFilter>();
		button.AddComponent<MeshRenderer>();
		
		float[] worldUnits=UseSizeOf(buttonSize);
		button.GetComponent<MeshFilter>().mesh=CreatePlaneMesh(name,worldUnits[0],worldUnits[1],worldUnits[2],worldUnits[3]);
		
		// The button is placed and textured using the count before it is added, so the first
		// button takes slot 0 and buttonTex1; a fifth would keep its default material.
		PositionLeftByIndex(button,buttons);
		
		//set texture
		if(buttons.Count==0)
		{
			button.renderer.material=buttonTex1;
		}else if(buttons.Count==1)
		{
			button.renderer.material=buttonTex2;
		}else if(buttons.Count==2)
		{
			button.renderer.material=buttonTex3;
		}else if(buttons.Count==3)
		{
			button.renderer.material=buttonTex4;
		}else
		{
		} 
		
		//hold button
		buttons.Add(button);
		
		button.AddComponent<BoxCollider>();
	}
	
	GameObject CreateColorSpot(string name,Color color,int index)
	{
		GameObject colorSpot=new GameObject(name);
		colorSpot.AddComponent<MeshFilter>();
		colorSpot.AddComponent<MeshRenderer>();
		
		float[] worldUnits=UseSizeOf(colorSpotSize);
		colorSpot.GetComponent<MeshFilter>().mesh=CreatePlaneMesh(name,worldUnits[0],worldUnits[1],worldUnits[2],worldUnits[3]);
		
		PositionColorSpotLeftByCountOfButtonsAndIndexOfFunction(colorSpot,buttons,index);
		
		colorSpot.renderer.material=new Material(Shader.Find("Unlit/Transparent"));
		colorSpot.renderer.material.color=color;
		
		 // The 2x2 texture is filled with the same colour as the material tint.
		 Texture2D texture = new Texture2D(2,2,TextureFormat.RGB24,false);
        texture.SetPixels(new Color[] {color, color, color, color});
        texture.Apply();
        colorSpot.renderer.material.mainTexture = texture;
		
		colorSpot.AddComponent<BoxCollider>();
		
		//add the color of the spot to a color information
		ColorInformation ci=colorSpot.AddComponent<ColorInformation>();
		// ColorInformation carries the spot's colour on the object itself.
		ci.SetColor(color);
		
		return colorSpot;
	}
	
    //converts 2D rectangles into the world unit sizes of rects
    float[] UseSizeOf(Rect rect)
    {
        // calculate mesh limits (closer to the camera)
        float xMIN = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f - rect.width * 0.5f, 0, 0)).x;
        // The limits are symmetric around the screen centre, so the quad is centred on its
        // object's origin; for 153.6 pixels on a 1024 wide screen they sample x at 435.2 and
        // 588.8.
        float xMAX = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f + rect.width * 0.5f, 0, 0)).x;
        float yMIN = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f  - rect.height * 0.5f, 0)).y;
        float yMAX = Camera.mainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f + rect.height * 0.5f, 0)).y;

		return new float[]{xMIN,xMAX,yMIN,yMAX};
    }
    
	//Creates a simple quad which always faces the camera
    Mesh CreatePlaneMesh(string name,float xMIN,float xMAX,float yMIN,float yMAX)
    {
        Mesh mesh = new Mesh();
 
        //  P1        P2
        //  ________
        // |       /|
        // |      / |
        // |     /  |
        // |    /   |
        // |   /    |
        // |  /     |
        // | /      |
        // |/_______|
        // 
        // P3        P4
 
        // calculate mesh vertices
        Vector3[] vertices = new Vector3[4] {
              new Vector3(xMAX,yMAX,0),		// P1
              new Vector3(xMAX,yMIN,0),		// P2
              new Vector3(xMIN,yMAX,0),		// P3
              new Vector3(xMIN,yMIN,0)		// P4
        };
 
        // calculate mesh UVs
        Vector2[] uv = new Vector2[4] {
              new Vector2(1,1),				// P1
              new Vector2(1,0),				// P2
              new Vector2(0,1),				// P3
              new Vector2(0,0)				// P4
        };
 
        // calculate mesh triangles
        int[] triangles = new int[2 * 3] {
              0, 1, 2, // P1, P2, P3
              2, 1, 3  // P3, P2, P4
        };
 
        //pass the properties
        SetMeshProperties(mesh, vertices, uv, triangles, name);
 
        // return mesh
        return mesh;
    }
     
    //assigns properties
    void SetMeshProperties(Mesh mesh, Vector3[] vertices, Vector2[] uv, int[] triangles, string name)
    {
        // Bounds are recalculated so renderer.bounds, read when placing the colour spots, matches
        // these vertices.
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.name = name;
    }
    
	void PositionLeftByIndex(GameObject button, ArrayList buttons)
	{
		//position
		button.transform.position=Camera.mainCamera.ScreenToWorldPoint(new Vector3(0 + buttonSize.width * 0.5f, Screen.height - buttonSize.height * 0.5f - (buttons.Count * (buttonSize.height)), Camera.mainCamera.near+0.1f));		
	}
	
	void PositionColorSpotLeftByCountOfButtonsAndIndexOfFunction(GameObject colorSpot, ArrayList buttons, int index)
	{
		// x uses the spot width so the spots hug the left edge. The starting y is the slot after
		// the last button.
		Vector3 worldPosition=Camera.mainCamera.ScreenToWorldPoint(new Vector3(0 + colorSpotSize.width * 0.5f, Screen.height - buttonSize.height * 0.5f - (buttons.Count * (buttonSize.height)), Camera.mainCamera.near+0.1f));
		
		// Each index moves down one full spot height (twice the extents), so index 2 sits two spot
		// heights lower.
		worldPosition.y-=colorSpot.renderer.bounds.extents.y*2*index;
		
		colorSpot.transform.position=worldPosition;
		Debug.Log(colorSpot.transform.position);
	}
	
	
	void Update ()
	{
	}
}
