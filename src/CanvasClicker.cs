/*
 * Animates one selectable canvas on a chooser screen. In Start it records its position and
 * rotation, pushes itself outward and flips itself. After its delay it tweens back and gets a
 * collider. Once settled, a mouse press that hits it on top of the render order marks it clicked.
 * That press sends every other canvas in the CanvasChooser's canvases array flying off to be
 * destroyed. This one then tweens to a fixed spot, turns upright and scales up. When that ends it
 * hands itself to the RendererManager and CanvasChooser and removes its own collider and
 * component.
 */
using UnityEngine;

public class CanvasClicker: MonoBehaviour  {
	
	CanvasChooser cc;
	
	public GameObject myGameObject;
	public Transform myTransform;
	
	public bool removeMe;
	public bool clicked;
	
	/// <summary>
	/// Recorded in Start before the outward push, so the return tween and
	/// MakeAllStickersAriveAtStartPosition use the real layout spot.
	/// </summary>
	public Vector3 originalPosition;
	/// <summary>
	/// Stored as Euler angles; only the z value is used, when rotating back.
	/// </summary>
	public Vector3 originalRotation;
	/// <summary>
	/// Tween target: the fixed spot for the clicked canvas, or the seed position that LerpAway
	/// shifts sideways for a discarded one.
	/// </summary>
	public Vector3 lerp;
	public Vector3 lerpScale;
	public Vector3 rotateLerpAway;
	
	/// <summary>
	/// While true, Update only runs the countdown and arrival tween, so clicks are ignored until
	/// CompletedStartingPosition or a click elsewhere clears it.
	/// </summary>
	public bool moveToStartingPosition = true;
	
	/// <summary>
	/// Counts down by frame time; the return tween starts only once it is below zero.
	/// </summary>
	public float delay;
	Collider collider;
	
	void Start () {
		
		cc = Camera.main.gameObject.GetComponent<CanvasChooser>();
		myTransform = transform;
		myGameObject = gameObject;
		
		originalPosition = myTransform.position;
		
		originalRotation = myTransform.rotation.eulerAngles;
		
		// Example: a canvas recorded at (1, 2, 5) starts at (7, 14, 5), seven times farther from
		// the world origin at the same depth.
		Vector3 t = myTransform.position*7f;
		t.z = originalPosition.z;
		
		myTransform.position = t;
		
		// Half a turn about z, undone when MoveToStartingPosition rotates back to
		// originalRotation.z.
		myTransform.Rotate(0,0,180);
		
	}
	
	/// <summary>
	/// Cleared by MoveToStartingPosition so its tweens are started once, not every frame after the
	/// delay runs out.
	/// </summary>
	bool callMoveFunction = true;
	
	/// <summary>
	/// Run by the clicked canvas. It snaps every canvas to its recorded position and stops its
	/// arrival. Every other canvas loses its collider and is flagged removeMe, so its own Update
	/// then calls LerpAway.
	/// </summary>
	void MakeAllStickersAriveAtStartPosition () {
		
		for (int i  = 0; i < (cc.canvases.Length); i++) {
			
			// Canvases already destroyed compare equal to null in Unity and are skipped.
			if (cc.canvases[i] == null)
				continue;
			
			CanvasClicker cli = cc.canvases[i].GetComponent<CanvasClicker>();
			
			cli.moveToStartingPosition = false;
			
			cc.canvases[i].transform.position = cli.originalPosition;
			
			GameObject c = cc.canvases[i];
			
			if (c != myGameObject) {
			
				cli.RemoveCollider();
				
				cli.removeMe = true;
				
				cli.lerp = cli.myTransform.localPosition;
				cli.lerp.z = cli.myTransform.localPosition.z;
				
				cli.rotateLerpAway = new Vector3(
							cli.myTransform.rotation.x,
							cli.myTransform.rotation.y,
							300f
						);
				
			}
						
		} // end for
		
	}
	
	void AddCollider () {
		
		// DestroyImmediate removes any old collider on the first child before a new BoxCollider is
		// added. That leaves one collider, which RemoveCollider can later destroy through the
		// stored field.
		if (myTransform.GetChild(0).gameObject.GetComponent<Collider>() != null)
			DestroyImmediate(myTransform.GetChild(0).gameObject.GetComponent<Collider>());
		
		collider = myTransform.GetChild(0).gameObject.AddComponent(typeof(BoxCollider)) as Collider;
		
	}
	
	void RemoveCollider () {
		
		DestroyImmediate(collider);
		
	}
	
	void MoveToStartingPosition () {
		
		// The move takes 0.35 s and the rotation 0.44 s, so the rotation's onComplete fires after
		// both have landed.
		iTween.MoveTo(
				myGameObject,
				iTween.Hash(
					"x",	originalPosition.x,
					"y",	originalPosition.y,
					"z",	originalPosition.z,
					"time",		0.35f,
					"easetype", iTween.EaseType.easeOutSine
				)
			);
		
		iTween.RotateTo(
				myGameObject,
				iTween.Hash(
					"x",	0,
					"y",	0,
					"z",	originalRotation.z,
					"time",		0.44f,
					"easetype", iTween.EaseType.easeOutSine,
					"onComplete", "CompletedStartingPosition"
				)
			);
		
		callMoveFunction = false;
		
	}
	
	void CompletedStartingPosition () {
		
		AddCollider ();
		
		moveToStartingPosition = false;
		
	}
	
	void Update () {
		
		if (moveToStartingPosition) {
			
			// The check comes before the decrement; with delay 0.5 at 60 frames per second the
			// tween starts after about 31 frames.
			if (delay < 0 && callMoveFunction)
				MoveToStartingPosition();
			
			delay -= Time.deltaTime;
			
		} else {
		
			if (!clicked && !removeMe) {
				if (Input.GetMouseButton(0)) {
					 
					// 7777 means "no part of this canvas was hit" and survives only if no ray hit
					// is a descendant of this transform.
					int hitQueue = 7777;
					
					 // RaycastAll returns every collider within 1000 units in no set order, so the
					 // code compares render queues instead of distance.
					 RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.near)), 1000);
				 
					//If we hit this object isn't the clicked one we wont check it further.
					foreach (RaycastHit hit in hits) {
						
						if (hit.collider.transform.IsChildOf(myTransform)) {
							hitQueue = hit.collider.gameObject.renderer.material.renderQueue;
							break;
						}
						
					}
					
					if (hitQueue != 7777) {
					
						// if something bigger is in the front
						bool callOrigin = true;
						// Any hit with a higher render queue means something is drawn over this
						// canvas and the click is dropped. Example: this canvas at queue 5 and
						// another hit at 6 gives false.
						foreach (RaycastHit hit in hits) {
							if (hit.collider.gameObject.renderer.material.renderQueue > hitQueue) {
								callOrigin = false;
								break;
							} else
								callOrigin = true;
						}
						
						
						if (callOrigin) {
						
							clicked = true;
		
							Vector3 pos = myTransform.position;
							// The target is always x -4.0, y -4.55, whatever the canvas's own
							// position; the move tween keeps the current z.
							pos.y = -4.55f;
							pos.x = -4.0f;
							lerp = new Vector3(pos.x, pos.y, Camera.main.near);
							lerpScale = myTransform.localScale * 3.035f;
		
							// Raising the bg and stencil queues makes the chosen canvas draw above
							// the others and win later render-queue checks.
							myTransform.FindChild("bg").gameObject.renderer.material.renderQueue = 4000;
		
							myTransform.FindChild("stencil").gameObject.renderer.material.renderQueue = 30001;
		
							MakeAllStickersAriveAtStartPosition();
							
						} // end if we found hit.
						
					} // end if hit 7777
					
				} // end if mousebutton
				
			} // end if
			
			// callOnlyOnce and lerpedToCenterOnce latch, so each animation starts once although
			// Update keeps running.
			if (removeMe && !callOnlyOnce) {
				
				LerpAway ();
				
			}
			
			if (clicked && !lerpedToCenterOnce) {
				
				LerpToCenterOfScreen ();
				
			}

				
		} // end else
		
		
	}
	
	float RandomOutPositions () {
		
		float z;
		
		// Integer Random.Range excludes the maximum, so i is 0 to 3 and the offset is 10, -10, -5
		// or 5; LerpAway multiplies it to ±800 or ±400 on x.
		int i = Random.Range(0,4);
		
		if (i == 0)
			z = 10f;
		else if (i == 1)
			z = -10f;
		else if (i == 2)
			z = -5f;
		else
			z = 5f;
		
		return z;
		
	}
	
	bool callOnlyOnce;
	
	void LerpAway () {
		
		callOnlyOnce = true;
		
		lerp.x += RandomOutPositions()*80f;
		
		iTween.MoveTo(
				myGameObject,
				iTween.Hash(
					"x",	lerp.x,
					"y",	lerp.y,
					"z",	myTransform.position.z,
					"time",		0.5f,
					"easetype", iTween.EaseType.easeOutSine,
					"onComplete", "CompletedLerpAway"
				)
			);
		
		// Destruction is also scheduled 1 s ahead, independently of the 0.5 s tween's onComplete.
		Object.Destroy(myGameObject, 1f);
		
	}
	
	void CompletedLerpAway () {
		
		Object.Destroy(myGameObject);
		
	}
	
	bool lerpedToCenterOnce;
	
	void LerpToCenterOfScreen () {
		
		Camera.main.gameObject.GetComponent<SoundSystem>().PlaySwipe3();
		
		lerpedToCenterOnce = true;
		
		iTween.MoveTo(
				myGameObject,
				iTween.Hash(
					"x",	lerp.x,
					"y",	lerp.y,
					"z",	myTransform.position.z,
					"time",		0.35f,
					"easetype", iTween.EaseType.easeOutSine
				)
			);
		
		iTween.RotateTo(
				myGameObject,
				iTween.Hash(
					"x",	Vector3.zero.x,
					"y",	Vector3.zero.y,
					"z",	Vector3.zero.z,
					"time",		0.35f,
					"easetype", iTween.EaseType.easeOutSine
				)
			);
		
		// Scale runs 0.7 s against 0.35 s for move and rotate, so its onComplete fires last;
		// easeOutBack overshoots before settling at 3.035 times the scale.
		iTween.ScaleTo(
				myGameObject,
				iTween.Hash(
					"x",	lerpScale.x,
					"y",	lerpScale.y,
					"z",	lerpScale.z,
					"time",		0.7f,
					"easetype", iTween.EaseType.easeOutBack,
					"onComplete", "EndCanvasChooserState"
				)
			);
		
	}
	
	/// <summary>
	/// The children are looked up and registered before the component removes itself;
	/// DestroyImmediate(this) goes last since nothing here runs after it.
	/// </summary>
	void EndCanvasChooserState () {
		
		Camera.main.gameObject.GetComponent<SoundSystem>().fadeOutMusic = true;
		
		Camera.main.gameObject.GetComponent<RendererManager>().Add(myGameObject.transform.FindChild("DropShadow").gameObject);
		
		Camera.main.gameObject.GetComponent<RendererManager>().Add(myGameObject.transform.FindChild("bg").gameObject);
		
		cc.EndCanvasChooserState(myGameObject);
		
		DestroyImmediate(myGameObject.GetComponent<Collider>());
		
		DestroyImmediate(this);
		
	}
	
}
