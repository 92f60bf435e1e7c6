using UnityEngine;
using System.Collections;

/// <summary>
/// Back button. From PAINT it returns to the canvas chooser, from CUT to the painter, and from
/// CHOOSECANVAS to the menu.
/// </summary>
public class BackButton : MonoBehaviour {

	private Main main;
	private GameObject myGameObject;
	private Transform myTransform;
	
	// holds a reference to the componen that handles the canvase chooser canvases
	private CanvasChooser canvasChooser;
	
	private bool clicklean;
	private bool shownAfterLoading;
	
	void Start () 
	{
		myGameObject=gameObject;
		myTransform=transform;
		//reference to main cam
		main=Camera.main.gameObject.GetComponent<Main>();
		
		//register for mouse events
		InputManager.Instance.ThrowMouseEvent += MouseLogic;  
		
		//add collider
		myGameObject.AddComponent<BoxCollider>();
		
		//set render queue of the material
		gameObject.renderer.material.renderQueue=30007;
		
		//if we are in the camera mode / xviz mode we want to hide the back button until the camera image is totaly loaded
		IfInCameraAlbumModeSwitchOfBackButtonInitialy();
		
		//find button to the left of the screen and put it there
		PutButtonLeftTopCorner();
		
	}
	
	void PutButtonLeftTopCorner()
	{
		//check distance from middle to left most outer part of the back button
		float distance=myGameObject.renderer.bounds.max.x-myGameObject.renderer.bounds.min.x;
		//get real world coordinates of left top corner
		Vector3 worldCoordinates=Camera.main.ScreenToWorldPoint(new Vector3(0f,Screen.height,0f));
		//add to world position on x the distance from the middle of the button to the left screen, so that the button touches the left if the middle is in the middle of the screen
		worldCoordinates.x+=distance*0.5f;
		Vector3 newPosition=myTransform.position;
		//only modify the x, the rest stays the same
		newPosition.x=worldCoordinates.x;
		//commit the changes
		myTransform.position=newPosition;
	}
	
	void IfInCameraAlbumModeSwitchOfBackButtonInitialy()
	{
		//hide the back button when we are in the CAMERA or XVIZ loading mode and have chosen the button before the op was finished
		if(main.currentState.Equals(Main.CHOOSECANVAS))
		{
			canvasChooser=Camera.main.gameObject.GetComponent<CanvasChooser>();
			if(canvasChooser.mode.Contains("camera")==true)
			{
				myGameObject.renderer.enabled=false;
				myGameObject.collider.enabled=false;
			}
		}
	}
	
	Vector3 SetXAdjustmentDependingOnIphoneGeneration(Vector3 original, float iphone)
	{
		float heightInPixel=0;
		
		return new Vector3(original.x,original.y,original.z){x=heightInPixel};
	}
	
	// touch detection through custom MouseClick()
	void MouseLogic(GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType, RaycastHit hit)
	{
		if (triggeringObject==myGameObject && eventType == MouseEventType.IsClicked && !Camera.main.gameObject.GetComponent<CanvasChooser>().canvasChoosingLock)
		{
		}
	}
	
	public IEnumerator PlaySoundThenLogin(GameObject triggeringObject, MouseEventType eventType, ButtonType buttonType, RaycastHit hit)
	{
		Camera.main.gameObject.GetComponent<SoundSystem>().PlaySound(Camera.main.gameObject.GetComponent<Main>().exitMenueSound);
		
		// Waiting a frame lets the sound start before the state switch.
		yield return new WaitForEndOfFrame();
		
		if(main.currentState.Equals(Main.PAINT))
		{
			if(Camera.main.gameObject.GetComponent<Main>().lastProductName.Contains("streetart"))
			{
				Camera.main.gameObject.GetComponent<SoundSystem>().PlayMusic2();
			}else
			{
				//restart the main loop
				Camera.main.GetComponent<SoundSystem>().FadeinMenueMusic();
			}
			
			Camera.main.gameObject.GetComponent<RendererManager>().Flush();
	
			main.StartCanvasChooserState(main.lastProductName);
			if(Camera.main.gameObject.GetComponent<Main>().customStickers!=null)
			{
				Camera.main.gameObject.GetComponent<Main>().customStickers.Clear();
			}
		}else if(main.currentState.Equals(Main.CUT))
		{
			main.StartPainterState(main.GetCurrentPickedCanvas());
		}else if(main.currentState.Equals(Main.CHOOSECANVAS))
		{
			main.StartMenueState();
		}
	}
	
	public IEnumerator PlaySoundThenStartState()
	{
		// Presses are ignored while canvasChoosingLock is set.
		if(!Camera.main.gameObject.GetComponent<CanvasChooser>().canvasChoosingLock)
		{
			Camera.main.gameObject.GetComponent<SoundSystem>().PlaySound(Camera.main.gameObject.GetComponent<Main>().exitMenueSound);
			
			yield return new WaitForEndOfFrame();
			
			if(main.currentState.Equals(Main.PAINT))
			{
				
				if(Camera.main.gameObject.GetComponent<Main>().lastProductName.Contains("streetart"))
				{
					Camera.main.gameObject.GetComponent<SoundSystem>().PlayMusic2();
				}else
				{
					//restart the main loop
					Camera.main.GetComponent<SoundSystem>().FadeinMenueMusic();
				}
				
				Camera.main.gameObject.GetComponent<RendererManager>().Flush();
		
				main.StartCanvasChooserState(main.lastProductName);
				if(Camera.main.gameObject.GetComponent<Main>().customStickers!=null)
				{
					Camera.main.gameObject.GetComponent<Main>().customStickers.Clear();
				}
			}else if(main.currentState.Equals(Main.CUT))
			{
				main.StartPainterState(main.GetCurrentPickedCanvas());
			}else if(main.currentState.Equals(Main.CHOOSECANVAS))
			{
				main.StartMenueState();
			}
		}
	}
	
	void Update ()
	{
		if(Input.GetMouseButton(0))
		{
			// clicklean latches, so a held press fires only once. It resets on release.
			if(clicklean==false)
			{
				clicklean=true;
				// RaycastAll means colliders in front of the button do not block it.
				RaycastHit[] hits=Physics.RaycastAll(Camera.main.ScreenPointToRay(Input.mousePosition),1000f);
				for(int i=0;i<hits.Length;i++)
				{
					if(hits[i].collider.gameObject==myGameObject)
					{
						StartCoroutine(PlaySoundThenStartState());
						break;
					}
				}
			}
		}else
		{
			if(clicklean==true)
			{
				clicklean=false;
			}
		}
	}
	
	void LateUpdate()
	{
		IfCameraLoadIsDoneThenShowBackButton();
	}
	
	//shows the back button once the camera images are done loading from disc
	void IfCameraLoadIsDoneThenShowBackButton()
	{
		// shownAfterLoading latches after the first reveal, so the button is enabled only once.
		if(shownAfterLoading==false)
		{
			if(canvasChooser!=null)
			{
				if(canvasChooser.mode.Contains("camera") && canvasChooser.isDoneLoadingImagesFromDisc)
				{
					myGameObject.renderer.enabled=true;
					myGameObject.collider.enabled=true;
					shownAfterLoading=true;
				}
			}
		}
	}

	void OnDestroy()
	{
		//deregister from mouse events
		InputManager.Instance.ThrowMouseEvent -= MouseLogic; 
	}
}
