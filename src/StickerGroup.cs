/*
 * Keeps a column of sticker children in view as it scrolls. Drags and flicks from the sticker
 * scripts move the whole group vertically, and iTween animates each slide. The slide flag blocks a
 * new slide until a tween's completion callback clears it. CompleteSlide clears it only when
 * IsInsideBounds still finds the children spanning both screen limits; otherwise that check has
 * already started a corrective tween. Several methods find the highest and lowest child by world y
 * and compare their screen y with fractions of Screen.height, and LateUpdate uses that same search
 * to show or hide the shared scroll arrows.
 */
using UnityEngine;

public class StickerGroup : MonoBehaviour
{
	private GameObject myGameObject;
	private Transform myTransform;

	private Vector3 oPos;

	//variables for installing a slider mechanic
	private bool movePhase;
	public bool slide;

	//tmp object that i used as the trashbin object
	private GameObject trashbin;

	private bool leftSideSlider;//left side sticker group changes the way that the slider moves

	private Vector3 initialMovementY = Vector3.zero;


	private void Start()
	{
        //this is to prevent having 2 of the same objects in the view
        
        string cleanName = gameObject.name;
        // The temporary name lets GameObject.Find(cleanName) return another object that still
        // carries the original name. A name without "(Clone)" is left unchanged, so the result is
        // also compared with this object.
        gameObject.name = gameObject.name.Replace("(Clone)", "checking");
        if(GameObject.Find(cleanName) != null)
        {
            if(GameObject.Find(cleanName) != gameObject)
            {
                // The older duplicate is removed at once, before the original name is given back.
                DestroyImmediate(GameObject.Find(cleanName));
            }
        }
        gameObject.name = cleanName;
        
	
		myGameObject = gameObject;  //set the variable to the getgameObject according to the lecture
		myTransform = transform;    //same here
		// oPos is the anchor MoveAll offsets from, not the group's current position.
		oPos = myTransform.position;//same here
        
		if(gameObject.name.Contains("CustomContainer"))
		{
			leftSideSlider = true;
		}
		//this line references the trashbin
		trashbin = Camera.main.gameObject.GetComponent<Main>().GetPaintGui().transform.FindChild("TrashButton").gameObject;
		trashbin.GetComponent<Collider>().enabled = true;
        
        
        SetupScrollArrows();
	}

    
    private GameObject scrollArrowUp;
    private GameObject scrollArrowDown;
    private bool lastArrowRenderState;
    /// <summary>
    /// Arrows are shared by name: an existing ScrollArrowUp or ScrollArrowDown is reused, and the
    /// prefab is loaded only when none is found.
    /// </summary>
    private void SetupScrollArrows()
    {
        scrollArrowUp = GameObject.Find("ScrollArrowUp");
        if(scrollArrowUp == null)
        {
            scrollArrowUp = Instantiate(Resources.Load("ScrollArrowUp")) as GameObject;
            scrollArrowUp.name = "ScrollArrowUp";
            // paintGui/CutterButton must exist, or this line throws. The down arrow then copies
            // the up arrow's queue.
            scrollArrowUp.renderer.material.renderQueue = GameObject.Find("paintGui/CutterButton").gameObject.renderer.material.renderQueue;
            
        }
        scrollArrowDown = GameObject.Find("ScrollArrowDown");
        if(scrollArrowDown == null)
        {
            scrollArrowDown = Instantiate(Resources.Load("ScrollArrowDown")) as GameObject;
            scrollArrowDown.name = "ScrollArrowDown";
            scrollArrowDown.renderer.material.renderQueue = scrollArrowUp.renderer.material.renderQueue;

        }
        

        scrollArrowUp.renderer.enabled = false;

		//if the group is instantiated and there are no stickers, hide the down arrow
		if(transform.GetChildCount() == 0)
		{
			scrollArrowDown.renderer.enabled = false;
		}
    }

	public GameObject TrashBin()
	{
		return trashbin;
	}

	/// <summary>
	/// Sets y to oPos.y plus the pointer's world-space travel from last to now, and keeps x and z.
	/// Example: last maps to world y 10 and now to 14, so tmpPos.y is -4, flipped to +4, and the
	/// group sits at oPos.y + 4 wherever it was before.
	/// </summary>
	public void MoveAll(Vector3 last, Vector3 now)
	{
		Vector3 tmpPos = myTransform.position;
		Vector3 lastWorldPosition = Camera.main.ScreenToWorldPoint(last);
		Vector3 currentWorldPosition = Camera.main.ScreenToWorldPoint(now);
		tmpPos.y = lastWorldPosition.y - currentWorldPosition.y;
		tmpPos.x = myTransform.position.x;
		tmpPos.z = myTransform.position.z;
		tmpPos.y = oPos.y + tmpPos.y * -1;
		myTransform.position = tmpPos;
	}

    /// <summary>
    /// The bounds correction runs only while no CutModeSliderStickerScript child reports Clicked(),
    /// so the group is not moved while one of its stickers is held.
    /// </summary>
    private void EnvelopeInToSliderIfCutModeStickersIsNotNull()
    {
        CutModeSliderStickerScript[] cs = myGameObject.GetComponentsInChildren<CutModeSliderStickerScript>();
        bool stickerBeingDraggged = false;
        if(cs != null)
        {
            foreach(CutModeSliderStickerScript clicked in cs)
            {
                if(clicked.Clicked())
                {
                    stickerBeingDraggged = true;
                }
            }
        }
        
		if(!stickerBeingDraggged)
		{
			EnvelopPositions();
		}
    }


	/// <summary>
	/// Only the side effect matters here: IsInsideBounds starts a corrective tween when the
	/// children no longer span both limits.
	/// </summary>
	public void EnvelopPositions()
    {
        if(!IsInsideBounds())
        {
        }
    }

	public void SlideToLatestPiceInsertedToTheCustomStickerGroup(float stickerPositionY)
	{
		if(!slide)
		{
			if(StickerGroupHasOverFlow())
			{
				// The target is the world y of a point 13% up from the bottom of the screen, so
				// the tween brings that sticker onto that line. Example: a target of world y -50
				// and stickerPositionY of -80 give +30, moving the group up 30.
				float adjustment = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height*0.13f)).y - stickerPositionY;
				Vector3 position = myTransform.position;
				position.y += adjustment;
				iTween.MoveTo(myGameObject,iTween.Hash("x",position.x,"y",position.y,"z",position.z,"time",0.35f,"easetype",iTween.EaseType.easeOutExpo, "onComplete", "CompleteSlide"));			
				slide = true;
			}
		}
	}
	
	
	
	/// <summary>
	/// lastCurrent holds two screen y values, the last and the current pointer y, not a point. The
	/// group slides only while IsInsideBounds holds; otherwise that call has already started its
	/// own correction.
	/// </summary>
	public void Slide(Vector2 lastCurrent)
	{
		if(!slide)
		{
			if(IsInsideBounds())
			{
				float lAdjust = lastCurrent.x;
				float rAdjust = lastCurrent.y;
				Vector3 position = myTransform.position;
	
				// Moves by 0.42 world units per pixel of (current - last). Example: last 300 and
				// current 400 give +42. A call with (0,0) tweens nowhere but still sets slide and
				// runs the bounds check in CompleteSlide.
				position.y += (lAdjust-rAdjust)*0.42f*-1;
				
				iTween.MoveTo(myGameObject,iTween.Hash("x",position.x,"y",position.y,"z",position.z,"time",0.35f,"easetype",iTween.EaseType.easeOutExpo, "onComplete", "CompleteSlide"));			
				slide = true;			
			}
		}
	}

	/// <summary>
	/// True when the top child's screen y is at or above 85% of Screen.height, or the bottom
	/// child's is at or below 10%. Example with a height of 1000: top 900 is true; top 800 with
	/// bottom 50 is true; top 800 with bottom 200 is false.
	/// </summary>
	private bool StickerGroupHasOverFlow()
	{
		bool ret = false;

		Transform highest, lowest;
		// The ±7777 starting values assume every child's world y lies inside that range. With no
		// children, both searches return the group's own transform.
		float highestY = -7777;
		Transform tmpTransform = myTransform;
		for(int i = 0; i < myTransform.GetChildCount();i++)
		{
			if(highestY < myTransform.GetChild(i).position.y)
			{
				highestY = myTransform.GetChild(i).position.y;
				tmpTransform = myTransform.GetChild(i);
			}
		}
		highest = tmpTransform;
		highestY = 7777;
		for(int i = 0; i < myTransform.GetChildCount();i++)
		{
			if(highestY > myTransform.GetChild(i).position.y)
			{
				highestY = myTransform.GetChild(i).position.y;
				tmpTransform = myTransform.GetChild(i);
			}
		}
		lowest = tmpTransform;

		if(highest.transform.position.y < lowest.transform.position.y)
		{
			Transform tmp = highest;
			highest = lowest;
			lowest = tmp;
		}
		
		if(Camera.main.WorldToScreenPoint(highest.position).y < Screen.height - Screen.height*0.15f)
		{
			if(Camera.main.WorldToScreenPoint(lowest.position).y > Screen.height*0.1f)
			{
				ret = false;
			}
			else
			{
				ret = true;
			}
		}
		else
		{
			ret = true;
		}
		
		return ret;	
	
	
	}
	/// <summary>
	/// Shows the up arrow while the top child is past the 85% line and the down arrow while the
	/// bottom child is under the 10% line. These are the same limits StickerGroupHasOverFlow uses.
	/// </summary>
	private void ScrollArrowLogic()
	{
		Transform highest, lowest;
		float highestY = -7777;
		Transform tmpTransform = myTransform;
		for(int i = 0; i < myTransform.GetChildCount();i++)
		{
			if(highestY < myTransform.GetChild(i).position.y)
			{
				highestY = myTransform.GetChild(i).position.y;
				tmpTransform = myTransform.GetChild(i);
			}
		}
		highest = tmpTransform;
		highestY = 7777;
		for(int i = 0; i < myTransform.GetChildCount();i++)
		{
			if(highestY > myTransform.GetChild(i).position.y)
			{
				highestY = myTransform.GetChild(i).position.y;
				tmpTransform = myTransform.GetChild(i);
			}
		}
		lowest = tmpTransform;

		if(highest.transform.position.y < lowest.transform.position.y)
		{
			Transform tmp = highest;
			highest = lowest;
			lowest = tmp;
		}
		
		if(Camera.main.WorldToScreenPoint(highest.position).y > Screen.height - Screen.height*0.15f)
		{
			scrollArrowUp.renderer.enabled = true;
		}
		else
		{
			scrollArrowUp.renderer.enabled = false;
		}
		if(Camera.main.WorldToScreenPoint(lowest.position).y < Screen.height*0.1f)
		{
			scrollArrowDown.renderer.enabled = true;
		}

		else
		{
			scrollArrowDown.renderer.enabled = false;
		}		
	}

	/// <summary>
	/// True only when the top child sits above 80% of Screen.height and the bottom child below 15%.
	/// When an edge fails, the group's y is reduced by the world y of the pixel gap to that limit
	/// plus 100, tweened linearly over 0.15 s, and false is returned at once. The lower edge is
	/// checked only after the upper one passes.
	/// </summary>
	private bool IsInsideBounds()
	{
		bool ret = false;

		Transform highest, lowest;
		float highestY = -7777;
		Transform tmpTransform = myTransform;
		for(int i = 0; i < myTransform.GetChildCount();i++)
		{
			if(highestY < myTransform.GetChild(i).position.y)
			{
				highestY = myTransform.GetChild(i).position.y;
				tmpTransform = myTransform.GetChild(i);
			}
		}
		highest = tmpTransform;
		highestY = 7777;
		for(int i = 0; i < myTransform.GetChildCount();i++)
		{
			if(highestY > myTransform.GetChild(i).position.y)
			{
				highestY = myTransform.GetChild(i).position.y;
				tmpTransform = myTransform.GetChild(i);
			}
		}
		lowest = tmpTransform;

		if(highest.transform.position.y < lowest.transform.position.y)
		{
			Transform tmp = highest;
			highest = lowest;
			lowest = tmp;
		}
		
		if(Camera.main.WorldToScreenPoint(highest.position).y > Screen.height - Screen.height*0.2f)
		{
			ret = true;
		}
		else
		{
			Vector3 position = myTransform.position;
			position.y -= Camera.main.ScreenToWorldPoint(new Vector3(0,Camera.main.WorldToScreenPoint(highest.position).y - (Screen.height - Screen.height*0.2f),Camera.main.near)).y + 100;
			// Its callback, CompletedOutsideSlideAdjust, clears slide without another bounds
			// check.
			iTween.MoveTo(myGameObject,iTween.Hash("x",position.x,"y",position.y,"z",position.z,"time",0.15f,"easetype",iTween.EaseType.linear, "onComplete", "CompletedOutsideSlideAdjust"));
			return false;
		}
		if(Camera.main.WorldToScreenPoint(lowest.position).y < Screen.height*0.15f)
		{
			ret = true;
		}
		else
		{
			Vector3 position = myTransform.position;
			position.y -= Camera.main.ScreenToWorldPoint(new Vector3(0,Camera.main.WorldToScreenPoint(lowest.position).y - Screen.height*0.15f,Camera.main.near)).y + 100;
			iTween.MoveTo(myGameObject,iTween.Hash("x",position.x,"y",position.y,"z",position.z,"time",0.15f,"easetype",iTween.EaseType.linear, "onComplete", "CompletedOutsideSlideAdjust"));
			return false;
		}
		return ret;
	}
	private void CompletedOutsideSlideAdjust()
	{
		slide = false;
	}
	/// <summary>
	/// While out of bounds, slide stays true until the correction that IsInsideBounds started
	/// finishes.
	/// </summary>
	private void CompleteSlide()
	{
		if(IsInsideBounds())
		{
			slide = false;
		}
		else
		{
			Debug.Log("not inside");
		}
	}






	/// <summary>
	/// Stops at the first CutModeSliderStickerScript child whose IsClicked() is true; with no such
	/// child it returns false.
	/// </summary>
	public bool IsAStickerClicked()
	{
		bool returnBool = false;
		foreach(CutModeSliderStickerScript ss in gameObject.GetComponentsInChildren<CutModeSliderStickerScript>())
		{
			if(ss.IsClicked())
			{
				returnBool = true;
				break;
			}
		}
		return returnBool;
	}
	
	private void Update()
	{
	}


	/// <summary>
	/// With children, the arrows update every frame and the flag resets. Once the group is empty,
	/// ScrollArrowLogic runs a single time, measuring the group's own transform, until children
	/// return.
	/// </summary>
	private void LateUpdate()
	{
		if(transform.GetChildCount() != 0)//if this becomes true, it means that we have stickers to scroll over...
		{
			ScrollArrowLogic(); //this visually indicates that you can scroll over the stickergroup
			lastArrowRenderState = false;
		}
		else if(!lastArrowRenderState)
		{
            ScrollArrowLogic();
            lastArrowRenderState = true;
		}
	}
}
