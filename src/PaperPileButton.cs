/*
 * Pulses on click: a hit on this object's collider shrinks it to 80% of its starting scale over
 * .15s, so a scale of 1.0 becomes 0.8. The ScaleToOriginal callback then asks CutMain on the main
 * camera to create a new paper pile and grows the object back over another .15s.
 */
using UnityEngine;

public class PaperPileButton : MonoBehaviour
{
	private GameObject myGameObject;
	private Transform myTransform;
	private Vector3 originalScale;

	private void Start()
	{
		myGameObject = gameObject;
		myTransform = transform;
		originalScale = myTransform.localScale;
		// The click test in Update needs this collider enabled.
		myGameObject.GetComponent<Collider>().enabled = true;
	}


	private void Update()
	{
		if(Input.GetMouseButtonDown(0)) //mouse left pressed
		{
			RaycastHit hit;
			
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000.0f))
			{
				if(hit.collider.gameObject == myGameObject)
				{
					ScaleToLesserSize();
				}


			}
		}
	}
	
	private void ScaleToLesserSize()
	{
		iTween.ScaleTo(myGameObject, iTween.Hash("x", originalScale.x * .8f, "y", originalScale.y * .8f, "z", originalScale.z * .8f, "time", .15f, "easetype", iTween.EaseType.linear, "onComplete", "ScaleToOriginal"));
	}
	
	private void ScaleToOriginal()
	{
		CallCutterMainAndMakeNewPile();
		iTween.ScaleTo(myGameObject, iTween.Hash("x", originalScale.x, "y", originalScale.y, "z", originalScale.z, "time", .15f, "easetype", iTween.EaseType.linear, "onComplete", "StartProduct"));
	}

	private void CallCutterMainAndMakeNewPile()
	{
		Camera.main.gameObject.GetComponent<CutMain>().CreatePaperPileFromNewPaperPileButton();
	}
}
