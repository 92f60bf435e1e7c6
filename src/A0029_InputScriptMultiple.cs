/*
 * Routes single-pointer input to A0029_UserInputHandler components under the pointer. A press
 * raycasts up to 20 units from the main camera and stores the hit handler in slot 0. Moves are
 * sent to that handler as drags, and a release sends it a motion vector and clears the slot. Mouse
 * handling runs because useMouse starts true; the touch path reacts only when exactly one touch is
 * present. Slot 0 is the only slot written, although the array holds five.
 */
using UnityEngine;

public class A0029_InputScriptMultiple : MonoBehaviour
{
	A0029_UserInputHandler currentInputHandler;
	Vector3 lastMousePos;
	Vector3 currentMousePos;
	bool useMouse = true;

	A0029_UserInputHandler[] currentInputHandlers = new A0029_UserInputHandler[5];

	void Start ()
	{
	}

	void Update ()
	{
		if (useMouse)
        {
			HandleMouseInput ();
		}

        else
        {
			HandleIPadInput ();
		}
	}

	bool DetectInput (Vector3 screenPoint)
	{
        Ray ray = Camera.main.ScreenPointToRay (screenPoint);
        RaycastHit hit = new RaycastHit();

        if (Physics.Raycast (ray, out hit, 20f))
        {
            // Stores the found handler in currentInputHandler, which is separate from the slot
            // array the press path fills.
            currentInputHandler = hit.collider.gameObject.GetComponent<A0029_UserInputHandler>();

            if (currentInputHandler != null)
            {
                return true;
            }
        }

		return false;
	}

	private void HandleMouseInput ()
	{
        if (Input.GetMouseButtonDown(0))
        {
			// A new gesture starts from the press point.
			lastMousePos = currentMousePos = Input.mousePosition;
            RaycastObjects (0, Input.mousePosition);
		}

        else if (Input.GetMouseButtonUp(0))
        {
			// The release vector runs from the last sampled drag position to the release point in
			// world space; with no drag frames between press and release, it is the
			// press-to-release offset.
			lastMousePos = currentMousePos;
			currentMousePos = Input.mousePosition;

			Vector3 vPos1 = Camera.main.ScreenToWorldPoint (lastMousePos);
			Vector3 vPos2 = Camera.main.ScreenToWorldPoint (currentMousePos);

			if(currentInputHandlers[0] != null) {
				currentInputHandlers[0].OnRelease(vPos2-vPos1);
                currentInputHandlers[0] = null;
            }
		}

        else if (Input.GetMouseButton(0))
        {
            if (currentInputHandlers[0] != null)
            {
				// Positions are sampled only while a handler is held, so with no handler the
				// release still compares against the press point.
				currentInputHandlers[0].OnDrag(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
				lastMousePos = currentMousePos;
				currentMousePos = Input.mousePosition;
			}
		}
	}

	void HandleIpadInputUnity4Solver ()
	{
		if (Input.touchCount == 1) {
			if (Input.touches [0].phase == TouchPhase.Began ) {
				RaycastObjects (0, Input.touches [0].position);
			} else if (Input.touches [0].phase == TouchPhase.Ended) {
				if (currentInputHandlers [0] != null) {
					// Unlike the mouse path, this passes the touch's own deltaPosition in screen
					// pixels, not a world-space offset.
					currentInputHandlers [0].OnRelease (Input.touches [0].deltaPosition);
					currentInputHandlers [0] = null;
				}
			} else if (Input.touches [0].phase == TouchPhase.Moved) {
				if (currentInputHandlers [0] != null) {
					currentInputHandlers [0].OnDrag (Input.touches [0].position, Input.touches [0].deltaPosition);
				}
			}
		}
	}

	void HandleIPadInput ()
	{
		HandleIpadInputUnity4Solver ();
	}

	private void RaycastObjects (int fingerId, Vector3 pos) {
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit = new RaycastHit();

		if (Physics.Raycast(ray, out hit, 20f)) {
			if (hit.collider != null) {
				A0029_UserInputHandler handler = hit.collider.gameObject.GetComponent<A0029_UserInputHandler>();

				if (handler != null) {
					currentInputHandlers[fingerId] = handler;
					currentInputHandlers[fingerId].OnPress();
				}
			}
		}
	}
}
