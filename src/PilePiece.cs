using UnityEngine;

public class PilePiece : MonoBehaviour {

    public PaperPile pp;

    private GameObject myGameObject;
    private Transform myTransform;

    private Vector3 originalPosition;

    public bool clicked;

    private bool thisPieceIsDecided;

    private bool isAboutToBeRemoved;

	void Start () {
        myGameObject = gameObject;
        myTransform = transform;

        // Captured before the jump to the spread-out start position, so this is the resting spot
        // the piece returns to.
        originalPosition = myTransform.position;

        // Special case with renderqueue.
        myTransform.GetChild(0).gameObject.renderer.material.renderQueue = myGameObject.renderer.material.renderQueue - 1;
        // Starts the piece ten times farther from the pile centre so it slides back in and the
        // pile appears to fan out.
        myTransform.position = GetStartPosition();
        LerpToOriginalPosition();
	}

    /// <summary>
    /// Quick method for getting the induvidual startpostion of a pilepiece,
    /// based on its original location, to create an effect where the paperpiles
    /// spreads out when the game starts.
    /// </summary>
    /// <returns></returns>
    private Vector3 GetStartPosition()
    {
        Vector3 originalPos = myTransform.localPosition;
        // Scaling the local offset by ten spreads the pieces out; z is restored so draw order
        // stays unchanged. Example: local (3, -2, 5) becomes (30, -20, 5), taken from the pile.
        originalPos *= 10;
        originalPos.z = myTransform.localPosition.z;
        return myTransform.parent.TransformPoint(originalPos);
    }

    /// <summary>
    /// Tween for lerping to the orignal position. 
    /// </summary>
    private void LerpToOriginalPosition()
    {
        iTween.MoveTo(myGameObject,
            iTween.Hash(
                "x", originalPosition.x,
                "y", originalPosition.y,
                "z", originalPosition.z,
                "time", 0.7f,
                "easetype", iTween.EaseType.easeOutSine,
                "onComplete", "WhenInOriginalPosition")
            );
    }

    private void WhenInOriginalPosition()
    {
    }

    /// <summary>
    /// Checks for when the user bring up the pile, and
    /// follows the mouse around.
    /// </summary>
    void Update () {

        // Once EasyDestroy has run, the exit tween owns the position and nothing else may move the
        // piece.
        if (isAboutToBeRemoved)
        {
            return;
        }

        if (!clicked)
        {
            // While not held, the piece keeps easing toward its resting spot at a rate tied to
            // frame time.
            myTransform.position = Vector3.Lerp(myTransform.position, originalPosition, Time.smoothDeltaTime * 4);
        }

        // Only one piece can be grabbed at a time; a press is ignored while any piece in the pile
        // is already clicked.
        if (!pp.Clicked())
        {
            if (Input.GetMouseButton(0))
            {
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f))
                {
                    if (hit.collider.gameObject == myGameObject)
                    {
                        // Clicked the piece at top!
                        clicked = true;
                    }
                }
            }
        }
        else
        {

        }

        // After this piece is chosen the pile logic stops for it, and ChooseThis has already
        // handed it over.
        if (thisPieceIsDecided)
            return;


        if (clicked)
        {
            // follow mouse!
            if (!Input.GetMouseButton(0))
            {
                clicked = false;
                return;
            }

            Vector3 tempPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            tempPos.z = myTransform.position.z;
            myTransform.position = Vector3.Lerp(myTransform.position, tempPos, Time.smoothDeltaTime * 4);
            thisPieceIsDecided = true;
            // Choosing happens on the first held frame, so a press on a piece selects it at once
            // and removes the rest.
            pp.ChooseThis(myGameObject);
            
            if (isNotCloseToOriginalPosition())
            {
            }

        }

    }

    /// <summary>
    /// Simple check to see if the pile were moved or not
    /// </summary>
    /// <returns></returns>
    private bool isNotCloseToOriginalPosition()
    {
        bool check = false;

        // Counts as moved only past 45 world units from the resting spot.
        if (Vector3.Distance(myTransform.position, originalPosition) > 45)
        {
            check = true;
        }

        return check;
    }

    /// <summary>
    /// Opening method, the method is called EasyDestroy since I thought
    /// it would be nice to have something that could be called anytime, had too much problem doing that with OnDestroy or OnDisable
    /// </summary>
    public void EasyDestroy()
    {
        // Set before tweening so Update stops pulling the piece back while it slides out.
        isAboutToBeRemoved = true;
        iTween.MoveTo(myGameObject,
            iTween.Hash(
                "x", GetStartPosition().x,
                "y", GetStartPosition().y,
                "z", GetStartPosition().z,
                "time", 0.7f,
                "easetype", iTween.EaseType.easeOutSine,
                "onComplete", "RemoveMe")
            );
    }

    /// <summary>
    /// Tween method to remove this gameobject after it tweened to the start location
    /// </summary>
    private void RemoveMe()
    {
        // Runs as the tween's onComplete, so the object is destroyed only after it has slid out.
        Destroy(myGameObject);
    }

}
