/*
 * Each instance is one thumbnail in the canvas chooser. It waits out its delay, then adds a
 * collider to its first child. After that, a mouse press whose ray hits one of its children shows
 * the preloader and starts the image controller's coroutine with two callbacks. On success the
 * loaded texture opens in a new picture window. On failure the window shows the texture of the
 * "bg" child instead, and that texture is kept so OnDestroy can destroy it.
 */
using UnityEngine;

public class CameraCanvasClicker : MonoBehaviour {
	CanvasChooser cc;
	public GameObject myGameObject;
	public Transform myTransform;
	public bool removeMe;
	public bool clicked;
	public Vector3 originalPosition;
	public Vector3 originalRotation;
	public Vector3 lerp;
	public Vector3 lerpScale;
	public Vector3 rotateLerpAway;
	public float delay;
	Collider collider;
	public Texture2D backgroundTexture;
	
	private int imageId;
	 
	public bool moveToStartingPosition=true;
	
	void Start()
	{
			cc=Camera.main.gameObject.GetComponent<CanvasChooser>();
			myTransform=transform;
			myGameObject=gameObject;
			// The local position is stored before any movement, so
			// MakeAllStickersAriveAtStartPosition can snap every canvas back to it.
			originalPosition=myTransform.localPosition;
			originalRotation=myTransform.rotation.eulerAngles;
	}
	
	/// <summary>
	/// The id is later passed to LoadHighResImage on click; if this is never called it stays 0.
	/// </summary>
	public void SetImageId(int imageId)
	{
		this.imageId=imageId;
	}

	protected void OnDestroy()
	{
		// backgroundTexture is only assigned in highResImageFailed, so on the success path nothing
		// is destroyed here.
		if(backgroundTexture!=null) 		
		{
			// destroy background based on instance variable
			Destroy(backgroundTexture);
		}
	}
	
	/// <summary>
	/// Resets every canvas to its stored local position and ends its start phase. Every canvas
	/// except this one gets an x target offset by one of ±5 or ±10 times 60 (for example 10 gives
	/// +600) and a z rotation target of 300.
	/// </summary>
	void MakeAllStickersAriveAtStartPosition()
	{
		for(int i=0;i<cc.canvases.Length;i++)
		{
			CameraCanvasClicker ccc=cc.canvases[i].GetComponent<CameraCanvasClicker>();
			ccc.moveToStartingPosition=false;
			
			cc.canvases[i].transform.localPosition=(ccc.originalPosition);
			
			GameObject picB=cc.canvases[i];
			//down
			if(picB!=myGameObject)
			{
				ccc.lerp=ccc.myTransform.localPosition;
				ccc.lerp.x=ccc.lerp.x+RandomOutPositions()*60f;
				ccc.lerp.z=ccc.myTransform.localPosition.z;
				ccc.rotateLerpAway=new Vector3(ccc.myTransform.rotation.x,ccc.myTransform.rotation.y,300f);
			}
		}
	}
	
	void AddCollider()
	{
		// The collider sits on the child, not on this object, which is why Update tests IsChildOf
		// instead of comparing with the hit object.
		collider=myTransform.GetChild(0).gameObject.AddComponent<BoxCollider>();
	}
	
	void RemoveCollider()
	{
		DestroyImmediate(collider);
	}
	
	void Update()
	{
		// The check runs before the decrement, so a delay of 0 adds the collider on the second
		// frame, once it has gone below zero.
		if(moveToStartingPosition)
		{
			if(delay<0)
			{
				AddCollider();
				moveToStartingPosition=false;
			}
			delay-=Time.deltaTime;
		}else
		{
			if (removeMe==false)
			{
				if(Input.GetMouseButtonDown(0))
				{
					RaycastHit hit;
					// Physics.Raycast reports only the nearest hit, so a collider in front of this
					// thumbnail takes the click.
					if(Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x,Input.mousePosition.y,Camera.main.near)),out hit))
					{
						if(hit.collider.gameObject.transform.IsChildOf(myTransform))
						{
							Camera.main.gameObject.GetComponent<Main>().ShowPreloader();
							SaveLoadImages slic=Camera.main.gameObject.GetComponent<Main>().imageController;
							StartCoroutine(slic.LoadHighResImage(imageId,highResImageDone,highResImageFailed));
						}
					}
				}
			}
		}
	}
	
	void highResImageDone(Texture2D image)
	{
		//show the big size image from our image dir in a tween window
		GameObject pw=(GameObject)Instantiate(Camera.main.gameObject.GetComponent<Main>().pictureWindow);
		CameraCanvasWindow cws=pw.AddComponent<CameraCanvasWindow>();
		cws.SetPictureTexture(image);
		
		cws.dontRemove=false;
		
		Camera.main.gameObject.GetComponent<Main>().HidePreloader();
	}
	
	void highResImageFailed()
	{
		Debug.LogWarning("high res image load failed, trying low res");
		
		//show the big size image from our image dir in a tween window
		GameObject pw=(GameObject)Instantiate(Camera.main.gameObject.GetComponent<Main>().pictureWindow);
		CameraCanvasWindow cws=pw.AddComponent<CameraCanvasWindow>();
		backgroundTexture=(Texture2D)myTransform.FindChild("bg").gameObject.renderer.material.mainTexture;
		cws.SetPictureTexture(backgroundTexture);
		
		cws.dontRemove=true;
		
		Camera.main.gameObject.GetComponent<Main>().HidePreloader();
	}
	
	/// <summary>
	/// Range with int arguments excludes the maximum, so index is 0 to 3 and each of the four
	/// offsets is equally likely.
	/// </summary>
	float RandomOutPositions()
	{
		float indexPosition;
		int index=UnityEngine.Random.Range(0, 4);
		if(index==0)
		{
			indexPosition=10f;
		}else
		if(index==1)
		{
			indexPosition=-10f;
		}else
		if(index==2)
		{
			indexPosition=-5f;
		}else
		{
			indexPosition=5f;
		}
		
		return indexPosition;
	}
}
