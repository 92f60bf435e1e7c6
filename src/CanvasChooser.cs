/*
 * Builds the screen where a canvas is picked. It loads texture sets for the current mode,
 * instantiates a prefab whose children mark thumbnail positions, and turns each position into a
 * background quad under a stencil quad with a click component. LoadResourcesAndCreateSurfaces
 * serves the themed modes: it fills the texture arrays from Resources, copies them into decks,
 * calls SplashOutSurfaces to build the surfaces, and lets CleanUpResources drop every texture not
 * recorded in notTrash. CreateSurfaces serves camera mode: it waits for Main's image controller to
 * load saved images, and the completion callback trims the framed layout to one slot per image.
 * EndCanvasChooserState hands the chosen canvas to Main.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CanvasChooser : MonoBehaviour {
	public bool standardResources = true;
	public bool pippiResources = true;
	public bool pettsonResources = true;
	public bool mammamuResources = true;
	public bool streetartResources = true;
	/// <summary>
	/// Compared against "standard", "camera" and the upgrade identifiers below; any other value
	/// matches no loading branch.
	/// </summary>
	public string mode = "standard";
	public GameObject thumbnailPositionsPrefab;
	public GameObject thumbnailPositionsPrefabForStreetart;
	public GameObject thumbnailPositionsPrefabFramed;

	public string[] standardPapers, standardBgs, standardBgStencils, standardStencils;
	public string[] pippiPapers, pippiBgs, pippiBgsStencils, pippiStencils;
	public string[] pettsonPapers, pettsonBgs, pettsonBgsStencils, pettsonStencils;
	public string[] mammamuPapers, mammamuBgs, mammamuBgsStencils, mammamuStencils;
	public string[] streetartPapers, streetartBgs, streetartBgsStencils, streetartStencils;

	/// <summary>
	/// Rebuilt by SplashOutSurfaces with one slot per child of the current position layout.
	/// </summary>
	public GameObject[] canvases;
	private Texture2D[] papers;
	private Texture2D[] bgsStencils;
	private Texture2D[] bgs;
	private Texture2D[] stencils;
	private GameObject canvasPositions;
	/// <summary>
	/// Textures actually shown on surfaces; CleanUpResources keeps only these in the arrays before
	/// unloading assets.
	/// </summary>
	private ArrayList notTrash;
	private ArrayList legacyRandomMemory, randomMem, paperDeck, bgsDeck, bgsStencilsDeck, stencilsDeck, white, overlays, backgrounds, legacyBackgrounds;
	/// <summary>
	/// True from the start of LoadResourcesAndCreateSurfaces until its surfaces exist.
	/// </summary>
	public bool canvasChoosingLock;
	public bool isDoneLoadingImagesFromDisc;
	public GameObject photoAlbumBackground;
	/// <summary>
	/// Camera images already given to a slot; created lazily and never cleared in this class.
	/// </summary>
	private List<Texture2D> pickMem;

	void Start () {
	}

	//Load in the necessery resources and "create" a canvaschooser.
	public IEnumerator LoadResourcesAndCreateSurfaces(){
		PlayerPrefs.SetInt("ShowHandIndicator", 1);
		// Raised before the first yield, so the lock covers every frame spent loading.
		canvasChoosingLock = true;
		Main main = this.gameObject.GetComponent<Main>();
		main.ShowpreloaderImmediatly();

		notTrash = new ArrayList();
		legacyRandomMemory = new ArrayList();

		bgs = new Texture2D[0];
		stencils = new Texture2D[0];
		bgsStencils = new Texture2D[0];
		papers = new Texture2D[0];
		// A mode that matches no branch leaves all four arrays empty.
		if(mode.Equals("se.zenvotia.CreativeCorner.pippiUpgrade")){
			papers = GetAllTexturesFrom(pippiPapers);
			// Each WaitForEndOfFrame spreads the four loads over separate frames while the
			// preloader is shown.
			yield return new WaitForEndOfFrame();
			bgs = GetAllTexturesFrom(pippiBgs);
			yield return new WaitForEndOfFrame();
			bgsStencils = GetAllTexturesFrom(pippiBgsStencils);
			yield return new WaitForEndOfFrame();
			stencils = GetAllTexturesFrom(pippiStencils);
			yield return new WaitForEndOfFrame();
		}
		else if(mode.Equals("se.zenvotia.CreativeCorner.pettsonUpgrade")){
			papers = GetAllTexturesFrom(pettsonPapers);
			yield return new WaitForEndOfFrame();
			bgs = GetAllTexturesFrom(pettsonBgs);
			yield return new WaitForEndOfFrame();
			bgsStencils = GetAllTexturesFrom(pettsonBgsStencils);
			yield return new WaitForEndOfFrame();
			stencils = GetAllTexturesFrom(pettsonStencils);
			yield return new WaitForEndOfFrame();
		}
		else if(mode.Equals("se.zenvotia.CreativeCorner.mammamuUpgrade")){
			papers = GetAllTexturesFrom(mammamuPapers);
			yield return new WaitForEndOfFrame();
			bgs = GetAllTexturesFrom(mammamuBgs);
			yield return new WaitForEndOfFrame();
			bgsStencils = GetAllTexturesFrom(mammamuBgsStencils);
			yield return new WaitForEndOfFrame();
			stencils = GetAllTexturesFrom(mammamuStencils);
			yield return new WaitForEndOfFrame();
		}
		else if(mode.Equals("se.zenvotia.CreativeCorner.streetartUpgrade")){
			papers = GetAllTexturesFrom(streetartPapers);
			yield return new WaitForEndOfFrame();
			bgs = GetAllTexturesFrom(streetartBgs);
			yield return new WaitForEndOfFrame();
			bgsStencils = GetAllTexturesFrom(streetartBgsStencils);
			yield return new WaitForEndOfFrame();
			stencils = GetAllTexturesFrom(streetartStencils);
			yield return new WaitForEndOfFrame();
		}
		else if(mode.Equals("standard")){
			papers = GetAllTexturesFrom(standardPapers);
			yield return new WaitForEndOfFrame();
			bgs = GetAllTexturesFrom(standardBgs);
			yield return new WaitForEndOfFrame();
			bgsStencils = GetAllTexturesFrom(standardBgStencils);
			yield return new WaitForEndOfFrame();
			stencils = GetAllTexturesFrom(standardStencils);
			yield return new WaitForEndOfFrame();
		}

		// Decks are consumed from the front, so slots receive textures in the order the path
		// arrays list them.
		white = new ArrayList();
		for(int i = 0; i < papers.Length; i++){
			white.Add(papers[i]);
		}

		overlays = new ArrayList();
		for(int i = 0; i < stencils.Length; i++){
			overlays.Add(stencils[i]);
		}

		backgrounds = new ArrayList();
		for(int i = 0; i < bgs.Length; i++){
			backgrounds.Add(bgs[i]);
		}

		legacyBackgrounds = new ArrayList();
		for(int i = 0; i < bgsStencils.Length; i++){
			legacyBackgrounds.Add(bgsStencils[i]);
		}

		if(mode.Contains("se.zenvotia.CreativeCorner.streetartUpgrade")){
			canvasPositions = (GameObject)Instantiate(thumbnailPositionsPrefabForStreetart);
		}
		else{
			canvasPositions = (GameObject)Instantiate(thumbnailPositionsPrefab);
		}
		main.HidePreloader();
		// Must run after canvasPositions and the decks are set; it nulls the decks via
		// CleanUpResources, so a later rebuild needs this method again.
		SplashOutSurfaces();
		canvasChoosingLock = false;
	}

	/// <summary>
	/// Loads each path from Resources; a path that finds no texture leaves a null entry at its
	/// index.
	/// </summary>
	public Texture2D[] GetAllTexturesFrom(string[] s){
		Texture2D[] textures = new Texture2D[s.Length];
		for(int i = 0; i < s.Length; i++){
			textures[i] = (Texture2D)Resources.Load(s[i], typeof(Texture2D));
		}
		return textures;
	}

	//create canvaschooser if its not camera mode, otherwise take the images from the camera images and create thay with new background and no standardstencils.
	public IEnumerator CreateSurfaces(){
		// Cleared for each visit, so the back button waits for this load.
		isDoneLoadingImagesFromDisc = false;
		yield return new WaitForEndOfFrame();
		// Camera mode gets the album background and localized headline, while other modes only get
		// a fresh position layout; the mode branches below are empty except camera, so for other
		// modes the load flag stays false.
		if(mode.Equals("camera")){
			photoAlbumBackground = (GameObject)Instantiate(Resources.Load("PhotoAlbumBG"));
			TextMesh creationsHeadline = photoAlbumBackground.transform.FindChild("12LatestText").gameObject.GetComponent<TextMesh>();
			creationsHeadline.text = Localized.GetLocalized("MY_CREATIONS_TEXT");
		}
		else{
			canvasPositions = (GameObject)Instantiate(thumbnailPositionsPrefab);
		}

		if(mode.Equals("se.zenvotia.CreativeCorner.pippiUpgrade")){
		}
		else if(mode.Equals("se.zenvotia.CreativeCorner.pettsonUpgrade")){
		}
		else if(mode.Equals("se.zenvotia.CreativeCorner.mammamuUpgrade")){
		}
		else if(mode.Equals("se.zenvotia.CreativeCorner.streetartUpgrade")){
		}
		else if(mode.Equals("standard")){
		}
		else if(mode.Equals("camera")){
			Main main = Camera.main.GetComponent<Main>();
			main.ShowPreloader();
			// Waits until LoadSavedImages finishes; the success or failure callback runs inside
			// it, and the flag below is set either way.
			yield return StartCoroutine(main.imageController.LoadSavedImages(
				loadImagesDone,
				loadOneImageDone,
				loadImagesFailed
				));
			isDoneLoadingImagesFromDisc = true;
		}

	}

	// start when all images are loaded. show the canvaschooser.
	private void loadImagesDone(){
		//Load images into bgs here. stencils should be clear at all time on camera
		Main main = Camera.main.GetComponent<Main>();

		// Saved camera images take the role of backgrounds; no stencils are used in camera mode.
		bgs = main.imageController.savedImages;
		stencils = new Texture2D[0];
		// Trimming must come first because SplashOutSurfaces sizes canvases from the layout's
		// child count.
		DeletCameraCanvasesDeppendingOnImages();
		SplashOutSurfaces();
		main.HidePreloader();
	}
	private void loadOneImageDone(Texture2D image){
	}

	/// <summary>
	/// Only hides the preloader; no surfaces are built.
	/// </summary>
	private void loadImagesFailed(){
		print("load images failed");
		Main main = Camera.main.GetComponent<Main>();
		main.HidePreloader();
	}

	/// <summary>
	/// Same loading as GetAllTexturesFrom: one Resources.Load per path, null where nothing is
	/// found.
	/// </summary>
	private Texture2D[] GetPettsonResources(string[] s){
		Texture2D[] textures = new Texture2D[s.Length];
		for(int i = 0; i < s.Length; i++){
			textures[i] = (Texture2D)Resources.Load(s[i], typeof(Texture2D));
		}
		return textures;
	}

	//delete and "remove" all of the unnessecary canvases in camera mode
	private void DeletCameraCanvasesDeppendingOnImages(){
		ArrayList cansToRemove = new ArrayList();
		// Camera mode uses the framed layout. With 12 children and 5 images, children 5 to 11 are
		// removed and slots 0 to 4 remain.
		canvasPositions = (GameObject)Instantiate(thumbnailPositionsPrefabFramed);
		for(int i = 0; i < canvasPositions.transform.GetChildCount(); i++){
			if(i >= bgs.Length){
				cansToRemove.Add(canvasPositions.transform.GetChild(i).gameObject);
			}
		}
		// Children are collected first and destroyed afterwards, because destroying during the
		// index loop would shift the remaining child indices; DestroyImmediate makes the child
		// count drop before SplashOutSurfaces reads it.
		for(int i = 0; i < cansToRemove.Count; i++){
			GameObject removalCan = (GameObject)cansToRemove[i];
			DestroyImmediate(removalCan);
		}
		cansToRemove.Clear();

	}
	//Create and "splash" out all necessary resources and set them to the positions on empty canvases.
	private void SplashOutSurfaces(){
		// Create a "dummy" texture
		Texture2D emptyTexture = new Texture2D(2, 2);
		// Two opaque black pixels on one diagonal and two transparent ones on the other; point
		// filtering keeps hard pixel edges. It is the initial stencil texture, which most slots
		// replace.
		emptyTexture.SetPixel(0, 0, Color.black);
		emptyTexture.SetPixel(1, 1, Color.black);
		emptyTexture.SetPixel(0, 1, new Color(0f, 0f, 0f, 0f));
		emptyTexture.SetPixel(1, 0, new Color(0f, 0f, 0f, 0f));
		emptyTexture.Apply();
		emptyTexture.filterMode = FilterMode.Point;

		// Initial background texture; it stays visible wherever nothing replaces it, such as a
		// Stencil slot with no matching legacy background.
		Texture2D usedIndicator = new Texture2D(2, 2);

		randomMem = new ArrayList();
		canvases = new GameObject[canvasPositions.transform.GetChildCount()];
		// Themed modes use every child with renderOffset i + 1; camera mode uses only the first
		// bgs.Length children with renderOffset i.
		if(!mode.Equals("camera")){
			for (int i = 0; i < canvasPositions.transform.GetChildCount(); i++) {
				GameObject original = canvasPositions.transform.GetChild(i).gameObject;
				// We position the new spawned object
				CreateSurfaceFromCanvasPosition(original, emptyTexture, usedIndicator, i + 1, bgs, stencils);

				canvases[i] = original;
			}
			// Runs only after every slot has added its textures to notTrash.
			CleanUpResources();
		}
		else{
			for(int i = 0; i < bgs.Length; i++){
				GameObject original = canvasPositions.transform.GetChild(i).gameObject;
				CreateSurfaceFromCanvasPosition(original, emptyTexture, usedIndicator, i, bgs, stencils);
				canvases[i] = original;
				print(original.name);
			}
			// Camera mode skips CleanUpResources, which would destroy the saved images now shown
			// on the surfaces.
			Resources.UnloadUnusedAssets();
		}
	}

	//this function is the only one that takes care of what resources shouldnt be removed. Therefor it's very dependant on the gameworkflow.
	private void CleanUpResources(){
		// Must run before notTrash is reset below; it nulls every array entry not shown on a
		// surface.
		RecycleTrash(papers);
		RecycleTrash(bgs);
		RecycleTrash(stencils);
		RecycleTrash(bgsStencils);
		Main main = Camera.main.GetComponent<Main>();
		// Saved camera images are destroyed whenever a themed screen is built.
		if(main.imageController != null){
			for(int i = 0; i < main.imageController.savedImages.Length; i++){
				Destroy(main.imageController.savedImages[i]);
			}
		}
		bgs = null;
		papers = null;
		stencils = null;
		bgsStencils = null;
		white = null;
		overlays = null;
		backgrounds = null;
		legacyBackgrounds = null;
		notTrash.Clear();
		notTrash = new ArrayList();
		paperDeck = null;
		bgsDeck = null;
		bgsStencils = null;
		stencilsDeck = null;
		// Unloads assets no longer referenced; textures on surface materials stay loaded.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Nulls entries in place, so the caller's array itself is changed.
	/// </summary>
	private void RecycleTrash(Texture2D[] t){
		for(int i = 0; i < t.Length; i++){
			if(!notTrash.Contains(t[i])){
				t[i] = null;
			}
		}
	}

	//This function will call the right function depending on mode. All surfaces should be created with all the resources needed at start of game.
	private void CreateSurfaceFromCanvasPosition(GameObject original, Texture2D st, Texture2D ba, int renderOffset, Texture2D[] bgs, Texture2D[] stencils){
		//get some info about the original and remove the quad-"components" from it.
		float z = Camera.main.near + 1;
		float width = original.renderer.bounds.extents.x;
		float height = original.renderer.bounds.extents.y;
		Vector3 pos = original.transform.position;

		//get the mesh-"component" from the dummy mesh holder and apply it to new gameobjects.
		Mesh mesh = new Mesh();
		// Copies the placeholder's geometry into a new mesh, so it survives the placeholder's
		// MeshFilter being destroyed below.
		mesh.vertices = original.GetComponent<MeshFilter>().mesh.vertices;
		mesh.triangles = original.GetComponent<MeshFilter>().mesh.triangles;
		mesh.uv = original.GetComponent<MeshFilter>().mesh.uv;

		GameObject bg = new GameObject("bg");
		GameObject stencil = new GameObject("stencil");
		bg.AddComponent<MeshRenderer>();
		stencil.AddComponent<MeshRenderer>();
		MeshFilter bgFilter = bg.AddComponent<MeshFilter>();
		MeshFilter stencilFilter = stencil.AddComponent<MeshFilter>();
		bgFilter.mesh = mesh;
		// The stencil gets its own mesh copy rather than sharing the background's.
		stencilFilter.mesh = new Mesh();
		stencilFilter.mesh.vertices = mesh.vertices;
		stencilFilter.mesh.triangles = mesh.triangles;
		stencilFilter.mesh.uv = mesh.uv;

		bgFilter.mesh.RecalculateBounds();
		bgFilter.mesh.RecalculateNormals();
		stencilFilter.mesh.RecalculateBounds();
		stencilFilter.mesh.RecalculateNormals();
		//set materials.
		bg.renderer.material = new Material(Shader.Find ("Transparent/Diffuse"));
		stencil.renderer.material = new Material(Shader.Find ("Transparent/Diffuse"));
		bg.renderer.material.mainTexture = ba;
		stencil.renderer.material.mainTexture = st;
		bg.transform.Translate(0, 0, 1);
		//delete dummymesh
		DestroyImmediate(original.GetComponent<MeshFilter>());
		DestroyImmediate(original.GetComponent<MeshRenderer>());
		//"attach" all of the now created object to the right position.
		bg.transform.parent = original.transform;
		// Zero local position and unit scale make both quads coincide with the former placeholder.
		bg.transform.localPosition = Vector3.zero;
		bg.transform.localScale = new Vector3(1, 1, 1);
		bg.transform.rotation = new Quaternion(0, 0, 0, 0);

		stencil.transform.parent = original.transform;
		stencil.transform.parent = original.transform;
		stencil.transform.localPosition = Vector3.zero;
		stencil.transform.localScale = new Vector3(1, 1, 1);
		stencil.transform.rotation = new Quaternion(0, 0, 0, 0);

		if(mode.Equals("camera")){
			CameraCanvasClicker cc = original.AddComponent<CameraCanvasClicker>();
			// The delay grows with slot order: renderOffset 4 gives 0.12 seconds.
			cc.delay = 0.03f * renderOffset;
			cc.SetImageId(AddPictureToCameraCanvasClicker(stencil, bg, bgs));
		}
		else{
			CanvasClicker cc = original.AddComponent<CanvasClicker>();
			cc.delay = 0.03f * renderOffset;
			RandomizeTexturesForCanvasClicker(original, stencil, bg);
		}
		// Each slot gets its own block of ten render queue values. With renderOffset 3, the drop
		// shadow, frame, background and stencil get 30, 31, 32 and 33, drawn in that order. Every
		// position needs a DropShadow child; a Frame child is optional.
		renderOffset *= 10;
		original.transform.FindChild("DropShadow").gameObject.renderer.material.renderQueue = renderOffset;
		Transform frame = original.transform.FindChild("Frame");
		if(frame != null){
			frame.gameObject.renderer.material.renderQueue = renderOffset + 1;
		}
		bg.renderer.material.renderQueue = renderOffset + 2;
		stencil.renderer.material.renderQueue = renderOffset + 3;

	}

	//adding btexture to the canvas and returning the array "id"
	private int AddPictureToCameraCanvasClicker(GameObject st, GameObject ba, Texture2D[] bs){

		//empty stencil
		Texture2D emptyTexture = new Texture2D(2, 2);
		emptyTexture.SetPixel(0, 0, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(1, 1, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(0, 1, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(1, 0, new Color(0, 0, 0, 0));
		emptyTexture.Apply();
		emptyTexture.filterMode = FilterMode.Point;

		st.renderer.material.mainTexture  = emptyTexture;

		// Each call walks bs from the start and takes the first image not yet picked; with three
		// images, successive calls return 0, 1 and 2, which become the clicker's image id.
		if(pickMem == null){
			pickMem = new List<Texture2D>();
		}
		for(int i = 0; i < bs.Length; i++){
			if(!pickMem.Contains(bs[i])){
				pickMem.Add(bs[i]);
				ba.renderer.material.mainTexture = bs[i];
				print("my i: " + i);
				return i;
			}
		}

		// Reached only when every image was already picked. SplashOutSurfaces calls this once per
		// image, so bs is never empty here.
		ba.renderer.material.mainTexture = bs[0];
		print("before return my i: " + 0);
		return 0;
	}

	/// <summary>
	/// Draws a stencil and background index pair, retrying a pair that is already in randomMem. The
	/// stencil draw decides only between empty and non-empty, because a non-zero draw is replaced
	/// by a fresh uniform index. It returns the background index.
	/// </summary>
	private int RandomizeTexture(GameObject st, GameObject ba, Texture2D[] stencils, Texture2D[] bgs){

		//empty stencil
		Texture2D emptyTexture = new Texture2D(2, 2);
		emptyTexture.SetPixel(0, 0, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(1, 1, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(0, 1, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(1, 0, new Color(0, 0, 0, 0));
		emptyTexture.Apply();
		emptyTexture.filterMode = FilterMode.Point;

		
		Texture2D usedIndicator = new Texture2D(2, 2);
		
		Vector2 s = UnUniformRandom(randomMem, QuotaRandom(stencils.Length), Random.Range(0, bgs.Length), stencils.Length, bgs.Length);
		
		int i = (int)s.x;
		int w = (int)s.y;
		
		// Index 0 means no stencil, which QuotaRandom yields with probability at least one half.
		if(i == 0){
			st.renderer.material.mainTexture  = emptyTexture;
		}
		else {
			i = Random.Range(0, stencils.Length);
			st.renderer.material.mainTexture  = stencils[i];
		}
		
		ba.renderer.material.mainTexture = bgs[w];
		
		// Stores the re-drawn stencil index, not the one UnUniformRandom returned.
		randomMem.Add(new Vector2(i, w));
		return w;
		
		
	}


	/// <summary>
	/// The position object's name picks the slot kind, checked in this order: "Bg", "Stencil",
	/// "White". A name matching none keeps the initial textures.
	/// </summary>
	private void RandomizeTexturesForCanvasClicker(GameObject original, GameObject st, GameObject ba){

		//empty stencil
		Texture2D emptyTexture = new Texture2D(2, 2);
		emptyTexture.SetPixel(0, 0, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(1, 1, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(0, 1, new Color(0, 0, 0, 0));
		emptyTexture.SetPixel(1, 0, new Color(0, 0, 0, 0));
		emptyTexture.Apply();
		emptyTexture.filterMode = FilterMode.Point;
		
		
		int i = 0;

		int w = 0;
		if(original.name.Contains("Bg")){
			Texture2D bgT = GrabTextureFromDeck(backgrounds);
			// Once the background deck runs out, extra Bg slots are destroyed and add nothing to
			// notTrash.
			if(bgT == null){
				Destroy(original);
				return;
			}
			ba.renderer.material.mainTexture  = bgT;
			st.renderer.material.mainTexture = emptyTexture;
		}
		else if(original.name.Contains("Stencil")){
			Texture2D stencilT = GrabTextureFromDeck(overlays);
			if(stencilT != null){
				// Pairs a stencil with a legacy background by name: removing "StandardStencil"
				// from "StandardStencil03" leaves "03", and every legacy background whose name
				// contains "03" is assigned, so the last match wins.
				string cardName = stencilT.name.Replace("StandardStencil", string.Empty);
				foreach(Texture2D bg in legacyBackgrounds){
					if(bg.name.Contains(cardName)){
						ba.renderer.material.mainTexture  = bg;
					}
				}
			}
			// With no overlay left, the stencil turns transparent and the background keeps its
			// initial texture.
			if(stencilT == null){
					st.renderer.material.mainTexture = emptyTexture;
			}
			else{
				st.renderer.material.mainTexture = stencilT;
			}
		}
		else if(original.name.Contains("White")){
			// White slots all reuse the first paper, so at least one paper must be loaded.
			ba.renderer.material.mainTexture = (Texture2D)white[0];
			st.renderer.material.mainTexture = emptyTexture;
		}
		else{
		}

		// Whatever textures the slot ends with are recorded so CleanUpResources keeps them.
		notTrash.Add(ba.renderer.material.mainTexture);
		notTrash.Add(st.renderer.material.mainTexture);

	}

	/// <summary>
	/// Pops the front texture, so each texture is dealt once per load; returns null on an empty
	/// deck.
	/// </summary>
	private Texture2D GrabTextureFromDeck(ArrayList deck){

		if(deck.Count == 0){
			return null;
		}
		Texture2D tex = (Texture2D)deck[0];
		deck.RemoveAt(0);
		return tex;
	}

	/// <summary>
	/// Picks four distinct paths by removing each pick from a working copy; needs at least four
	/// entries, otherwise indexing the emptied copy throws.
	/// </summary>
	private string[] GetFourRandomedStringPaths(string[] originalPaths){
		ArrayList temp = new ArrayList();
		string[] randomeds = new string[4];
		for(int i = 0; i < originalPaths.Length; i++){
			temp.Add(originalPaths[i]);
		}
		for(int i = 0; i < 4; i++){
			int r = Random.Range(0, temp.Count);
			randomeds[i] = (string)temp[r];
			temp.RemoveAt(r);
		}
		return randomeds;
	}

	/// <summary>
	/// Same draw as GetFourRandomedStringPaths, for textures, returned as an ArrayList.
	/// </summary>
	private ArrayList GetFourRandomedTextures(Texture2D[] originalCards){
		ArrayList temp = new ArrayList();
		ArrayList randomeds = new ArrayList();
		for(int i = 0; i < originalCards.Length; i++){
			temp.Add(originalCards[i]);
		}
		for(int i = 0; i < 4; i++){
			int r = Random.Range(0, temp.Count);
			randomeds.Add(temp[r]);
			temp.RemoveAt(r);
		}
		return randomeds;
	}

	/// <summary>
	/// Returns (s, b) unless that pair is already in rM. It then makes up to seven uniform redraws,
	/// keeping the first pair not in rM, so a repeat can still come back after seven misses.
	/// </summary>
	private Vector2 UnUniformRandom(ArrayList rM, int s, int b, int sLength, int bLength){
		Vector2 status = new Vector2(s, b);

		if(rM.Contains(status)){
			
			for(int i = 0; i < 7; i++){
				
				if(rM.Contains(status)){
					status = new Vector2(Random.Range(0, sLength), Random.Range(0, bLength));	
				}
				
			}
		}
		return status;
	}

	/// <summary>
	/// Returns 0 with probability one half; otherwise a uniform index in [0, sLength), which can
	/// also be 0.
	/// </summary>
	private int QuotaRandom(int sLength){
		
		int s = Random.Range(0, 2);
		
		if(s != 0){
			s = Random.Range(0, sLength);
		}
		
		return s;
		
	}

	/// <summary>
	/// Hands the picked canvas to Main, which starts the painter state.
	/// </summary>
	public void EndCanvasChooserState(GameObject pickedCanvas){

		Camera.main.gameObject.GetComponent<Main>().StartPainterState(pickedCanvas);

	}

}
