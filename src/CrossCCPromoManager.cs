/*
 * Runs an on-screen cross promotion panel. Init places this object, builds a hidden close button,
 * gathers this object and its direct children into crossPromoComponents, and then turns on the
 * per-frame config check. OpenPromoSite adds a full-screen fade plane and shows the close button,
 * and pressing that button in Update removes the plane and hides the button again. While the check
 * flag is set, the renderers and colliders of the gathered objects follow Config.CROSSPROMOTION
 * every frame. Init must run before OpenPromoSite, which uses closeButton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CrossCCPromoManager : MonoBehaviour {

	//class handles behaviour and visuals in the cross promo section
	public float ccObjectSize;

	//variables
	private string currentUrl;

	//visual screen adaptions
	private float paddingY;
	private float h;
	private float w;
	private float paddingX;

	//close button for promo section
	GameObject closeButton;

	//fade out plane for fullscreen promo
	GameObject fadePlane;
	Color fadeColor;

	bool checkForConfigChange;

	/// <summary>
	/// Holds this object first, then each direct child present when Init ran; children added later
	/// are not included.
	/// </summary>
	public List<GameObject> crossPromoComponents;
	bool inited;
	
	public void Init() {
		SetupScreenVars();

		//default url
		currentUrl = string.Empty;

		//set position under screen
		transform.position = new Vector3(0,Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.width / 10 * 0.5f)).y, transform.position.z);

		//Create and set close button
		closeButton = CreateCloseButton(Resources.Load("CCPromoBackButton") as Texture2D);
		closeButton.SetActive(false);

		SetupCrossPromoIconsForOnOffSwitching();

		// This is set last, so UpdateComponentsConfigState only starts looping after the component
		// list has been built above.
		checkForConfigChange = true;
	}

	/// <summary>
	/// Turning off also stops the per-frame config sync, so the objects stay hidden. Turning on
	/// restarts that sync, and the next Update then applies Config.CROSSPROMOTION over the value
	/// given here.
	/// </summary>
	public void SetRenderersAndCollidersTo(bool enable) {

		if(enable) {
			checkForConfigChange = true;
		}
		else {
			checkForConfigChange = false;
		}

		foreach(GameObject gameObject in crossPromoComponents) {
			if(gameObject.renderer != null) {
				gameObject.renderer.enabled = enable;
			}

			if(gameObject.collider != null) {
				gameObject.collider.enabled = enable;
			}
		}
	}

	/// <summary>
	/// Derives a 4:3 area from the screen height minus 20%. For example, 1024x768 gives paddingY
	/// 153.6, h 614.4, w about 819.2 and paddingX about 102.4, and all of these are halved when dpi
	/// is above 163.
	/// </summary>
	void SetupScreenVars() {
		//padding scalar
		paddingY = Screen.height * 0.2f;

		h = Screen.height - paddingY;
		w = h * 1.3333f;
		paddingX = (Screen.width - w) * 0.5f;

		if(Screen.dpi > 163) {
			paddingY = paddingY * 0.5f;
			h = h * 0.5f;
			w = w * 0.5f;
			paddingX = paddingX * 0.5f;
		}
	}

	void SetupCrossPromoIconsForOnOffSwitching() {

		crossPromoComponents = new List<GameObject>();
		crossPromoComponents.Add(gameObject);
		for(int i=0;i<transform.GetChildCount();i++) {
			GameObject child = transform.GetChild(i).gameObject;
			crossPromoComponents.Add(child);
		}
	}

	//public function to open url site
	public void OpenPromoSite(string url) {
		// A plane is made only when none is up, so the close button always removes the one plane.
		if(fadePlane == null) {
			CreateFadePlane();
		}

		//show close button
		closeButton.SetActive(true);
		
		//load new url
		if(currentUrl != url) {
			currentUrl = url;
		}
	}

	/// <summary>
	/// Coroutine that waits 0.1 seconds before showing each object in turn, so five objects take
	/// 0.5 seconds; destroyed entries are skipped.
	/// </summary>
	IEnumerator StartShowingComponents() {
		foreach(GameObject g in crossPromoComponents) {
			yield return new WaitForSeconds(0.1f);
			if(g != null) {
				g.renderer.enabled = true;
				if(g.collider != null) {
					g.collider.enabled = true;
				}
			}
		}
	}

	void Start() {
	}

	/// <summary>
	/// Builds a textured quad at depth 0 whose corners lie the texture's pixel size around the
	/// screen centre. The UVs map p0 to bottom left and p2 to top right.
	/// </summary>
	GameObject CreateCloseButton(Texture2D texture) {

		float depthValue = 0f;

		GameObject cb = new GameObject("CloseButton");
		cb.transform.position = new Vector3(0,0,0);
		cb.AddComponent<MeshRenderer>();
		MeshFilter filter = cb.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		
		//set origin in screenSpace (because all other creation scripts use pixels and it is easier to work with them)
		//works only correctly when Plane is rotated
		Vector3 p0 = Camera.main.ScreenToWorldPoint(new Vector3 ((Screen.width * 0.5f) - (texture.width * 0.5f), (Screen.height * 0.5f) - (texture.height * 0.5f), depthValue));
		Vector3 p1 = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width * 0.5f) - (texture.width * 0.5f), (Screen.height * 0.5f) + (texture.height * 0.5f), depthValue));
		Vector3 p2 = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width * 0.5f) + (texture.width * 0.5f),(Screen.height * 0.5f) + (texture.height * 0.5f), depthValue));
		Vector3 p3 = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width * 0.5f) + (texture.width * 0.5f) , (Screen.height * 0.5f) - (texture.height * 0.5f) , depthValue));
		
		mesh.vertices = new Vector3[] {  p0, p1, p2, p3 };
		
		mesh.triangles = new int[] {0, 1, 2, 0, 2, 3};
		
		mesh.uv = new Vector2[] {new Vector2(0,0), new Vector2(0,1), new Vector2(1,1), new Vector2(1,0)};
		
		filter.mesh = mesh;
		filter.mesh.RecalculateBounds();
		filter.mesh.RecalculateNormals();
		
		cb.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		cb.renderer.material.mainTexture = texture;
	    cb.name = texture.name;
		
		cb.transform.Rotate(0f,0f,-90);
		// Screen.width / 12 is integer division: at 1024 pixels s is 85, so a 128 pixel wide
		// texture gets a scale of about 0.66.
		float s = (Screen.width / 12);
		float scale = s / cb.renderer.material.mainTexture.width;
		cb.transform.localScale = new Vector3(scale, scale, scale);
		
		//top right
		cb.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(new Vector2(Screen.width,0)).x, Camera.main.ScreenToWorldPoint(new Vector2(0,Screen.height)).y, 0f);
		
		// The button's centre sits on the top right corner, and moving it back by half its
		// renderer bounds puts it fully on screen.
		Vector3 newPos = new Vector3(cb.transform.position.x,cb.transform.position.y,cb.transform.position.z);
		newPos.x -= (cb.renderer.bounds.max.x - cb.renderer.bounds.min.x) * 0.5f;
		newPos.y -= (cb.renderer.bounds.max.y - cb.renderer.bounds.min.y) * 0.5f;
		cb.transform.position = newPos;

		// The collider is added after scaling and placing, and it is what the raycast in Update
		// tests against.
		cb.AddComponent<BoxCollider>();
		cb.renderer.material.mainTexture.wrapMode = TextureWrapMode.Clamp;
		return cb;
	}
	
	/// <summary>
	/// Creates a full-screen black quad with alpha 0, scaled by 1.1 about the world origin and
	/// moved 100 units along its z axis. fadeColor holds the colour that Update raises.
	/// </summary>
	void CreateFadePlane() {
		float depthValue = 0f;
		
		fadePlane = new GameObject("FadePlane");
		fadePlane.AddComponent<MeshRenderer>();
		fadePlane.transform.position = Vector3.zero;
		MeshFilter filter = fadePlane.AddComponent<MeshFilter>();
		Mesh mesh = new Mesh();
		
		Vector3 p0 = Camera.main.ScreenToWorldPoint(new Vector3 (0, 0, depthValue));
		Vector3 p1 = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, depthValue));
		Vector3 p2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height, depthValue));
		Vector3 p3 = Camera.main.ScreenToWorldPoint(new Vector3( Screen.width , 0 , depthValue));
		
		mesh.vertices = new Vector3[] {  p0, p1, p2, p3 };
		
		mesh.triangles = new int[] {0, 1, 2, 0, 2, 3};
		
		mesh.uv = new Vector2[] {new Vector2(0,0), new Vector2(0,1), new Vector2(1,1), new Vector2(1,0)};
		
		filter.mesh = mesh;
		filter.mesh.RecalculateBounds();
		filter.mesh.RecalculateNormals();
		
		fadePlane.renderer.material = new Material(Shader.Find("Transparent/Diffuse"));
		fadePlane.gameObject.renderer.material.color = new Color(0,0,0,0);
		fadeColor = fadePlane.gameObject.renderer.material.color;
		fadePlane.transform.localScale = fadePlane.transform.localScale * 1.1f;
		fadePlane.transform.Translate(0f, 0f, 100f);

		fadePlane.AddComponent<BoxCollider>();
	}

	void Update() {

		RaycastHit hit;

		// GetMouseButton is true on every frame the button is held, so the raycast repeats; once
		// the close button is deactivated it can no longer be hit.
		if(Input.GetMouseButton(0)) {
			if (Physics.Raycast(Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 1000f)) {
				if(hit.collider.gameObject == closeButton) {
					//audio
					if(Camera.main.gameObject.GetComponent<SoundSystem>() != null) {
						// Only SoundSystem is checked here; the sound itself is read from the Main
						// component on the same camera.
						Camera.main.gameObject.GetComponent<SoundSystem>().PlaySound(Camera.main.gameObject.GetComponent<Main>().exitMenueSound);
					}

					closeButton.SetActive(false);
					currentUrl = string.Empty;
					Destroy(fadePlane);
					fadeColor = new Color(0,0,0,0);
				}
			}
		}

		if(fadePlane != null) {
			// Alpha grows by 2 per second, so it reaches 0.9 after about 0.45 seconds; the last
			// step can go slightly past 0.9.
			if(fadeColor.a < 0.9f) {
				fadeColor.a += Time.deltaTime * 2f;
			}
			fadePlane.renderer.material.color = fadeColor;
		}

		UpdateComponentsConfigState();
	}

	void UpdateComponentsConfigState() {
		if(checkForConfigChange) {
		// While checking is on, this runs every frame, so Config.CROSSPROMOTION overrides any
		// enable state set elsewhere.
		if(!Config.CROSSPROMOTION) {
			foreach(GameObject gameObject in crossPromoComponents) {
				if(gameObject.renderer != null) {
					gameObject.renderer.enabled = false;
				}
				
				if(gameObject.GetComponent<Collider>() != null) {
					gameObject.GetComponent<Collider>().enabled = false;
				}
			}
		}
		else {
			foreach(GameObject gameObject in crossPromoComponents) {
				if(gameObject.renderer != null) {
					gameObject.renderer.enabled = true;
				}
				
				if(gameObject.GetComponent<Collider>() != null) {
					gameObject.GetComponent<Collider>().enabled = true;
				}
			}
		}
		}
	}
}
