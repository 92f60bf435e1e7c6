/*
 * Drives one sticker on the shelf. A press whose raycast hits this sticker claims it, vertical
 * movement then drags the parent StickerGroup, and a move far enough left spawns a MultiTouch copy
 * that follows the pointer. Each frame, DecisionHeuristics sets clicked before MovementHeurustics
 * acts on it. After release, FixedUpdate hands the last vertical motion to StickerGroup.Slide. The
 * handler's inSliderPhase and allMultiTouchStickers are shared with StickerHandler.
 */
using UnityEngine;

public class StickerScript : MonoBehaviour
{
    private StickerHandler sh;
    private GameObject myGameObject;
    private Transform myTransform;
    private Vector3 lerpToVector;
    
    public bool clicked;
    
    private Vector3 lastPosition;

    private Vector3 positionOffset;
    
    private bool wasInitialPhase;

    private float lastMouseY;
    private bool slide;
    private bool dragStateLock;
    private GameObject myMultiTouchObject;
    private bool createOnce;
    
    private bool setPositionBool = true;
    private void Start()
    {
        sh = Camera.mainCamera.GetComponent<StickerHandler>();

        myGameObject = gameObject;
        myTransform= transform;

        //Delete any CutModeSlider scripts since the sticker is not a custom sticker at this point
        
        if(myGameObject.GetComponent<CutModeSliderStickerScript>() != null)
        {
            CutModeSliderStickerScript[] cm = myGameObject.GetComponentsInChildren<CutModeSliderStickerScript>();
            foreach(CutModeSliderStickerScript s in cm)
            {
                Destroy(s);
            }
        }
        
        lerpToVector = Vector3.zero;


        if (myGameObject.GetComponent<Collider>() != null)
        {
            DestroyImmediate(myGameObject.GetComponent<Collider>());
        }
        

        // The new box is scaled 1.3 times in x and y, so a 10 by 4 box becomes 13 by 5.2.
        BoxCollider bc = myGameObject.AddComponent<BoxCollider>();
        
        Vector3 tmp = bc.size;
        tmp.x *= 1.3f;
        tmp.y *= 1.3f;
        bc.size = tmp;
        
        
        myGameObject.GetComponent<Collider>().enabled = true;
    }

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            wasInitialPhase = true;
        }
        // wasInitialPhase is set only on the press frame and is cleared on the first frame this
        // sticker is not clicked. A sticker can therefore only be claimed on the frame the press
        // begins, not by sliding onto it later.
        if(wasInitialPhase)
        {
            DecisionHeuristics();
        }


        if(clicked)
        {
			sh.inSliderPhase = true;
            MovementHeurustics();
        }
        else
        {
            wasInitialPhase = false;
            setPositionBool = true;
        }
		if(!Input.GetMouseButton(0))
		{
			sh.inSliderPhase = false;
            createOnce = false;
		}
    }

    private void DecisionHeuristics()
    {
        if(Input.GetMouseButton(0))
        {
            Vector3 inputV = Input.mousePosition;
            inputV.z = Camera.mainCamera.near;
            RaycastHit hit;
            if(Physics.Raycast(Camera.mainCamera.ScreenPointToRay(inputV), out hit, 1000))
            {
                if(hit.collider.gameObject == myGameObject)
                {
                    lastMouseY = Input.mousePosition.y;
                    if(!clicked)
                    {
                            initialX = Input.mousePosition.x;
                    }
                    clicked = true;
                    slide = true;
                    if(setPositionBool == true)
                    {
                        // The offset between the group and the pointer's world point is taken once
                        // per grab, so DragState keeps that distance instead of jumping the group
                        // to the pointer.
                        positionOffset = myTransform.parent.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.mainCamera.near));
                        setPositionBool = false;
                    }
                }
            }
        }
        else
        {
            // On release, the drag lock, the press x and createOnce all reset for the next grab.
            if(clicked)
            {
                createOnce = false;
                clicked = false;
            }
            dragStateLock = false;
            initialX = 0;
            createOnce = false;
        }
    }
    private float initialX;
    private void MovementHeurustics()
    {
        Vector3 tmpVector = Input.mousePosition;
        float mPosX = Camera.mainCamera.ScreenToWorldPoint(tmpVector).x;
        // The group is dragged while the pointer stays within 55 pixels left of the press x, or
        // while its world x is right of the sticker. Further left, and beyond screen x 100, the
        // copy takes over, and the lock holds until release. Example: a press at x 600 still drags
        // at 550, and at 500, once left of the sticker, it spawns the copy.
        if(dragStateLock == false && initialX - 55 <= Input.mousePosition.x)
        {
            DragState();
        }
        else if(dragStateLock == false && mPosX > myTransform.position.x)
        {
            DragState();
        }
        else if(Input.mousePosition.x > 100)
        {
            dragStateLock = true;
            if(createOnce == false)
            {
                myMultiTouchObject = (GameObject)Instantiate(myGameObject);
                Vector3 tmp = Camera.mainCamera.ScreenToWorldPoint(tmpVector);
                tmp.z = Camera.mainCamera.near + 1;
                myMultiTouchObject.transform.position = tmp;
                
                // The clone carries this script, so it is removed at once to keep the copy from
                // running grab logic. The copy draws 7 queues above the original.
                DestroyImmediate(myMultiTouchObject.GetComponent<StickerScript>());
                myMultiTouchObject.AddComponent<MultiTouch>();
                sh.allMultiTouchStickers.Add(myMultiTouchObject);
                
                myMultiTouchObject.renderer.material.renderQueue = myGameObject.renderer.material.renderQueue + 7;
                sh.inSliderPhase = false;
                slide = false;
                lastMouseY = 0;
                // Slide(0,0) moves nothing but runs the group's bounds check.
                myTransform.parent.gameObject.GetComponent<StickerGroup>().Slide(new Vector2(0,0));
                createOnce = true;
            }
            Vector3 copyPosition = Camera.mainCamera.ScreenToWorldPoint(tmpVector);
            copyPosition.z = Camera.mainCamera.near + 1;
            myMultiTouchObject.transform.position = copyPosition;
            sh.inSliderPhase = false;
            slide = false;
            lastMouseY = 0;
            myTransform.parent.gameObject.GetComponent<StickerGroup>().Slide(new Vector2(0,0));
        }
    }

    // a translation wrapper thingy
    private void DragState()
    {
        Vector3 tmpVector = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.mainCamera.near);
        Vector3 worldPoints = Camera.mainCamera.ScreenToWorldPoint(tmpVector) + positionOffset;
        // Only y follows the pointer; x and z stay the group's.
        worldPoints.x = myTransform.parent.position.x;
        worldPoints.z = myTransform.parent.position.z;
        myTransform.parent.position = worldPoints;
        
    }
    
    //since we need to sync states with the slider, the slide is triggered here once the button is released
    private void FixedUpdate()
    {
        // lastMouseY is the last pointer y seen over this sticker, so Slide continues the group by
        // the movement since then.
        if(!Input.GetMouseButton(0) && slide)
        {
            myTransform.parent.gameObject.GetComponent<StickerGroup>().Slide(new Vector2(lastMouseY, Input.mousePosition.y));
            slide = false;
        }
    }
}
