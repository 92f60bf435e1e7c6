/*
 * Runs the paper-cutting screen: the player draws a stroke across a paper piece, and when the
 * stroke crosses the piece's edge a second time the piece is split in two by Boolean mesh
 * operations. Each frame LateUpdate first decides whether a press drags the piece or draws, then
 * ProcessInput feeds mouse samples to SanitizeMouseSample, which builds the cut path in points and
 * its on-screen copy in drawPoints. Update then either renders drawPoints or moves the dragged
 * piece. The pause flag gates sampling and is raised while the paper pile shows, during drags and
 * during a cut. Results go to the sticker shelf or get SurfacePieceLogic to travel to the screen
 * sides.
 */
using UnityEngine;
using System.Collections.Generic;
using ComplexA5.PolyBoolean.c20;




public class CutMain : MonoBehaviour {
	
	
	private LineRenderer stroke;
	private  CutoutPiece cutoutPiece;
	private Vector2 lastScreenPosition;
	/// <summary>
	/// Position of the last edge crossing, used to ignore repeated hits on the same spot of the
	/// edge.
	/// </summary>
	private Vector2 lastCrossingPoint;
	private GameObject currentGameObject;
	private List<GameObject> allStrokes;
	/// <summary>
	/// Cut path relative to the camera's x, in the coordinates of the piece's region; drawPoints
	/// holds the same samples shifted back to world x for the line renderer.
	/// </summary>
	public List<Vector4> points;
	public List<Vector4> drawPoints;
	/// <summary>
	/// Set at the first edge crossing of a stroke; the next distinct crossing triggers the cut.
	/// </summary>
	private bool crossedEdgeOnce = false;
	/// <summary>
	/// While true, SanitizeMouseSample takes no samples, so no stroke can be drawn.
	/// </summary>
	private bool pause = false;
	private CutoutPiece result1;
	private CutoutPiece result2;
	private GameObject cutoutGO;
	/// <summary>
	/// True while the player drags the sheet instead of drawing on it.
	/// </summary>
	private bool dragPhase = false;
	private bool pickerState = false;
	private GameObject paperPilePrefab;
	private GameObject paperPile;
	/// <summary>
	/// Texture taken from the chosen pile piece and later put on both cut results.
	/// </summary>
	private Texture2D currentTexture;
	

	private void Awake(){
		points = new List<Vector4> ();
		drawPoints = new List<Vector4> ();
		allStrokes = new List<GameObject> ();
		CreateLineRenderer ();
		paperPilePrefab = (GameObject)Resources.Load ("CutterGui/CutPapersPosition");
		CreatePaperPile ();
		// Cutting stays paused until a pile piece is chosen through CreateCutOutPieceOfPilePiece.
		pickerState = true;
		
		PauseCutting ();
		gameObject.AddComponent<CustomStickerHandler> ();
	}
	public bool DoesPaperPileExist(){
		bool b = false;
		if (paperPile != null)
			b = true;
		return b;
	}
	public void CreateCutOutPieceOfPilePiece(GameObject pilePiece){
		CreateInitialPaperFromPilePiece (pilePiece);
		UnPauseCutting ();
	}
	public void CleanAllBeforeTransitionToPaintState(){
		if (paperPile != null)
			Destroy (paperPile);
		if (cutoutGO != null)
			Destroy (cutoutGO);
		if (result1 != null)
			Destroy (result1);
		if (result2 != null)
			Destroy (result2);
		if (result1 != null && result1.gameObject != null)
			Destroy (result1.gameObject);
		if (result2 != null && result2.gameObject != null)
			Destroy (result2.gameObject);
		
	}
	public void CreatePaperPile(){
		// No pile is made while Main is switching states; the pile is placed at fixed x 258.7 and
		// z 600, keeping the camera's y.
		if (!Camera.main.gameObject.GetComponent<Main>().isInTransitionBetweeneStates) {
			cutoutGO = null;
			PauseCutting ();
			paperPile = (GameObject)Instantiate (paperPilePrefab);
			Vector3 v = Camera.mainCamera.transform.position;
			v.x = 258.7f;
			v.z = 600;
			paperPile.transform.position = v;
			paperPile.AddComponent<PaperPile> ();
		}
	}
	public void CreatePaperPileFromNewPaperPileButton(){
		// Only acts when no pile is showing, and clears the current sheet and both results before
		// making one.
		if (paperPile == null) {
			if (cutoutGO != null)
				Destroy (cutoutGO);
			if (result1 != null)
				Destroy (result1.gameObject);
			if (result2 != null)
				Destroy (result2.gameObject);
			
			CreatePaperPile ();
		}
	}

	
	private void CreateInitialPaperFromPilePiece(GameObject g){
		int width = (int)(g.renderer.bounds.max.x - g.renderer.bounds.min.x);
		int height =  (int)(g.renderer.bounds.max.y - g.renderer.bounds.min.y);
		
		// Builds the sheet at the camera's x and y, with the outline child one render queue below
		// the sheet so it draws first.
		cutoutGO = new GameObject("initial");
		cutoutPiece = cutoutGO.AddComponent<CutoutPiece> ();
		cutoutPiece.AddInitialMesh (68,68);
		Vector3 v = Camera.main.transform.position;
		cutoutPiece.transform.position = new Vector3(v.x,v.y,cutoutPiece.transform.position.z);
		cutoutGO.renderer.material.renderQueue = 30013;
		cutoutGO.transform.GetChild(0).gameObject.renderer.material.renderQueue = 30012;
		SurfacePieceLogic s = cutoutGO.AddComponent<SurfacePieceLogic> ();
		s.initialTravlePosition = cutoutGO.transform.position;
		s.directlyChoosen = true;
		// The pile piece's texture is kept so CreateResultPieces can put it on the cut results,
		// then the pile piece is removed.
		currentTexture = (Texture2D)g.renderer.material.mainTexture;
		cutoutGO.renderer.material.mainTexture = currentTexture;
		Destroy (g);
		
	}
	public void AddInitialPaper(){
		cutoutGO = new GameObject ("initial");
		cutoutPiece = cutoutGO.AddComponent<CutoutPiece> ();
		cutoutPiece.AddInitialMesh ();
		Vector3 v = Camera.main.transform.position;
		cutoutPiece.transform.position = new Vector3(v.x,v.y,cutoutPiece.transform.position.z);
		cutoutGO.renderer.material.renderQueue = 30013;
		cutoutGO.transform.GetChild(0).gameObject.renderer.material.renderQueue = 30012;
		SurfacePieceLogic s = cutoutGO.AddComponent<SurfacePieceLogic> ();
		s.initialTravlePosition = cutoutGO.transform.position;
		s.directlyChoosen = true;
	}
	/// <summary>
	/// Reuses an existing surface piece as the sheet: its name becomes the id and its mesh is
	/// rebuilt by MeshCutTools from the piece.
	/// </summary>
	public void SetCutoutPiece(GameObject surfacePiece) {
		SurfacePieceLogic logic = surfacePiece.GetComponent<SurfacePieceLogic>();
		logic.enabled = true;
		cutoutPiece = surfacePiece.GetComponent<CutoutPiece>();
		cutoutPiece.id = surfacePiece.gameObject.name;
		cutoutPiece.AddMesh(Rescale(cutoutPiece));
		UnPauseCutting ();
	}
	private MeshComposite Rescale(CutoutPiece cp) {
		return MeshCutTools.CreateCompositeFromPiece (cp);
	}
	private void AddNewStroke(){
		currentGameObject = new GameObject ("cutLine");
		stroke = currentGameObject.AddComponent<LineRenderer>();
		stroke.SetWidth(2, 2);
		// Each stroke gets its own material, which ClearLines and OnDestroy destroy along with the
		// stroke object.
		stroke.material = new Material ( Shader.Find("Transparent/Diffuse") );
		stroke.material.mainTexture = Camera.main.gameObject.GetComponent<Main>().toolPencil;
		stroke.material.color = Color.black;
		stroke.material.renderQueue = 30017;
	}
	private void CreateLineRenderer(){
		// An existing stroke is emptied and filed into allStrokes, so it is destroyed later with
		// the others, before a fresh stroke is made.
		if (stroke != null) {
			stroke.SetVertexCount (0);
			points.Clear();
			drawPoints.Clear ();
			allStrokes.Add (currentGameObject);
		}
		AddNewStroke ();
	}
	/// <summary>
	/// Update runs before LateUpdate, so it shows the dragPhase and points decided in the previous
	/// frame.
	/// </summary>
	private void Update () {
		if (dragPhase) {
			ProcessDragInput();
		} else {
			//Initialize the actual draw stroke.
			stroke.SetVertexCount(drawPoints.Count);
			for ( int i = 0; i < drawPoints.Count; i++ ) {
				stroke.SetPosition( i, drawPoints[i] );
			}
		}
		if (stroke != null)
			stroke.gameObject.renderer.material.renderQueue = 32000;
	}
	private void LateUpdate() {
		// Runs first so a press on the sheet starts a drag before any sample is taken for a
		// stroke.
		CheckIfInsideCutoutPiece ();
		if (dragPhase) return;
		ProcessInput();
	}
	private void ProcessDragInput(){
		if (Input.GetMouseButton(0))
		{
			Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// The piece follows the mouse in x and y and keeps its own depth.
			v.z = cutoutPiece.transform.position.z;
			cutoutPiece.transform.position = v;
		}
		else {
			dragPhase = false;
		}
	}
	private void ProcessInput(){
		if (Input.GetMouseButton(0))
		{
			SanitizeMouseSample ();
		}
		if (Input.GetMouseButtonUp (0)) {
			// Letting go ends the stroke: a partial path is thrown away, so a cut needs both
			// crossings within one press.
			if(points.Count>0)
				ClearLines();
			crossedEdgeOnce = false;
		}
	}
	
	private void CheckIfInsideCutoutPiece(){
		// With no sheet there is nothing to drag, and cutting is not unpaused here.
		if (cutoutPiece == null || cutoutPiece.gameObject == null) {
			dragPhase = false;
			return;
		}
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit;
			if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit, 1000)) {
				if (hit.collider.gameObject == cutoutPiece.gameObject) {
					// A press on the sheet starts a drag only when the hit passes MeshCutTools'
					// check with the collider's center as both bounds and a tolerance of 35, on
					// both x and y; presses elsewhere on the sheet draw instead.
					if (MeshCutTools.IsValueBetweenValuesWithTolerance (hit.point.x, cutoutPiece.collider.bounds.center.x, cutoutPiece.collider.bounds.center.x, 35f)){
						if(MeshCutTools.IsValueBetweenValuesWithTolerance(hit.point.y, cutoutPiece.collider.bounds.center.y, cutoutPiece.collider.bounds.center.y, 35f)){
							dragPhase = true;
							cutoutPiece.gameObject.GetComponent<SurfacePieceLogic>().enabled = true;
						}
					}
				}
				else dragPhase = false;
			} 
			else dragPhase = false;
		}
		// During a drag, sampling is paused and the drag ends as soon as the button is released;
		// otherwise the piece's travel logic is disabled and cutting resumes.
		if(dragPhase){
			PauseCutting();
			if (!Input.GetMouseButton (0))
				dragPhase = false;
		} else {
			if (cutoutPiece.gameObject.GetComponent<SurfacePieceLogic>() != null)
				cutoutPiece.gameObject.GetComponent<SurfacePieceLogic>().enabled = false;
			UnPauseCutting();
		}
	}
	private void SanitizeMouseSample()
	{
		if (pause) return;
		Vector2 screenPos = Input.mousePosition;
		// An unmoved mouse adds no duplicate point.
		if (lastScreenPosition.Equals( screenPos )) return;
		lastScreenPosition = screenPos;

		//convert Vector2 Mouseposition to Vector4 (needed for edge interpolation)
		Vector3 screen = new Vector3 ( screenPos.x, screenPos.y, 4 );
		Vector4 currentPoint = Camera.main.ScreenToWorldPoint(screen);
		// Subtracting the camera's x puts the point in the region's frame; addDrawingPoint adds it
		// back for drawing.
		currentPoint.x -=Camera.main.transform.position.x;
		// A stroke that meets its own path is thrown away.
		if (MeshCutTools.CheckIfPointIsOnItsOwnEdge (currentPoint, points)) {
			ClearLines();
			crossedEdgeOnce = false;
			return;
		}
		Vector4 crossingPoint = MeshCutTools.CheckIfPointsHasCrossedEdge ( currentPoint,points,cutoutPiece.GetRegion() );
		// MeshCutTools returns -Vector4.one when the step from the last point does not cross the
		// region's edge.
		if (!crossingPoint.Equals (-Vector4.one)) 
		{
			Vector2 crossingPosition = new Vector2 (crossingPoint.x, crossingPoint.y);
			// A crossing less than 1 unit from the last crossing counts as the same crossing.
			if ((lastCrossingPoint - crossingPosition).sqrMagnitude<1f)
				return;
			lastCrossingPoint = crossingPosition;
			if (crossedEdgeOnce)
			{
				doCut (crossingPoint);
				return;
			}
			crossedEdgeOnce = true;
			// Samples taken before the first crossing lie outside the piece and are dropped, so
			// the path starts on the edge.
			points.Clear();
			addPoint(crossingPoint);
			addDrawingPoint(crossingPoint);
		}
		else 
		{
			addPoint (currentPoint);
			addDrawingPoint (currentPoint);
		}
	}
	private void addPoint(Vector4 point){
		points.Add ( point );
	}
	private void addDrawingPoint(Vector4 point){
		point.x += Camera.main.transform.position.x ;
		drawPoints.Add ( point );
	}
	
	private void doCut(Vector4 crossingPoint )
	{
		// The second crossing is handed with the path and the piece's region to MeshCutTools
		// before the two pieces are made from points.
		MeshCutTools.FindAndAddWayToStartingPoint (crossingPoint, points,cutoutPiece.GetRegion());
		CreateResultPieces ();
		ClearLines ();
		crossedEdgeOnce = false;
	}
	private void CreateResultPieces(){
		PauseCutting();
		// Both Boolean operations are first tried on a throwaway piece, so a failure leaves the
		// sheet in place and result1 and result2 as they were; the result objects are made only
		// after both succeed.
		GameObject tryGO = new GameObject ("tryGO");
		CutoutPiece trypiece = tryGO.AddComponent<CutoutPiece> ();

		// Intersection and Intersection_Inverted give the two sides of the path, which together
		// cover the original piece.
		if (!CreatePiece (points.ToArray (), Operation.Intersection, cutoutPiece,trypiece)) {
			Debug.LogWarning ("FAILED CUTTING!!!");
			
			Camera.main.gameObject.GetComponent<SoundSystem>().PlayCutFail();
			
			UnPauseCutting ();
			DestroyImmediate(tryGO);
			ClearLines ();
			crossedEdgeOnce = false;
			return;
		}
		if (!CreatePiece (points.ToArray (), Operation.Intersection_Inverted, cutoutPiece,trypiece)) {
			Debug.LogWarning ("FAILED CUTTING!!!");
			
			Camera.main.gameObject.GetComponent<SoundSystem>().PlayCutFail();
			
			UnPauseCutting ();
			DestroyImmediate(tryGO);
			crossedEdgeOnce = false;
			ClearLines ();
			return;
		}
		DestroyImmediate (tryGO);
		GameObject result1GO = new GameObject ("result1GO");
		result1 = result1GO.AddComponent<CutoutPiece> ();
		GameObject result2GO = new GameObject ("result2GO");
		result2 = result2GO.AddComponent<CutoutPiece> ();
		// Both operations already succeeded on the same input above, so their results are not
		// checked here.
		CreatePiece (points.ToArray (), Operation.Intersection, cutoutPiece, result1);
		CreatePiece (points.ToArray (), Operation.Intersection_Inverted, cutoutPiece, result2);
		
		// A piece counts as too small when its rendered width or height is under 25 units; for
		// example a 30 by 20 piece is too small.
		if(IsOnePieceTooSmall(result1GO,result2GO,25)){
			Camera.main.gameObject.GetComponent<SoundSystem>().PlaySmallCut();
			
			if(AreBothPiecesTooSmall(result1GO,result2GO,25)){
				// When both are tiny, result1 goes to the sticker shelf directly and result2 gets
				// a component that carries it there.
				SetupPieceAndSendToStickerShelf(result1GO);
				result2GO.AddComponent<BringToStickerShelfAndSave>();
			} else {
				GameObject tooSmall = TooSmallPiece(result1GO,result2GO,25);
				if(tooSmall == result1GO)
					SendPiecesToEachSideOfScreenRemoveOneAndGiveLogicToTheOther(tooSmall,result2GO);
				else
					SendPiecesToEachSideOfScreenRemoveOneAndGiveLogicToTheOther(tooSmall,result1GO);
			}
		} else {
			Camera.main.gameObject.GetComponent<SoundSystem>().PlaySmallCut();
			SendPiecesToEachSideOfScreenAndGiveLogic(result1GO,result2GO);
		}
		// Unity's == null is also true for a destroyed object, so only pieces still present get
		// the texture.
		if (result1GO != null)
			result1GO.renderer.material.mainTexture = currentTexture;
		if (result2GO!=null)
			result2GO.renderer.material.mainTexture = currentTexture;
		// The uncut sheet is removed once the results replace it.
		RemovePiece (cutoutPiece);
		ClearLines ();
	}
	private bool IsOnePieceTooSmall(GameObject piece1, GameObject piece2, int tooSmall){
		if (piece1.renderer.bounds.size.x < tooSmall || piece1.renderer.bounds.size.y < tooSmall) {
			return true;
		}
		if (piece2.renderer.bounds.size.x < tooSmall || piece2.renderer.bounds.size.y < tooSmall) {
			return true;
		} 
		return false;
	}
	private bool AreBothPiecesTooSmall(GameObject piece1, GameObject piece2, int tooSmall){
		bool a = false;
		bool b = false;
		if (piece1.renderer.bounds.size.x < tooSmall || piece1.renderer.bounds.size.y < tooSmall) {
			a = true;
		}
		if (piece2.renderer.bounds.size.x < tooSmall || piece2.renderer.bounds.size.y < tooSmall) {
			b = true;
		}
		if (a && b) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// When both pieces are too small, piece2 is returned; the caller only uses this when exactly one
	/// is.
	/// </summary>
	private GameObject TooSmallPiece(GameObject piece1, GameObject piece2, int tooSmall){
		GameObject smallPiece = null;
		if (piece1.renderer.bounds.size.x < tooSmall || piece1.renderer.bounds.size.y < tooSmall) {
			smallPiece = piece1;
		}
		if (piece2.renderer.bounds.size.x < tooSmall || piece2.renderer.bounds.size.y < tooSmall) {
			smallPiece = piece2;
		}
		return smallPiece;
	}
	private void SendPiecesToEachSideOfScreenAndGiveLogic(GameObject result1GO, GameObject result2GO){
		
		// The piece further left on screen is sent left, and the other right.
		if (result1GO.transform.position.x < result2GO.transform.position.x) {

			SetupPieceThisDirection(result1GO,result2GO);
		} else {
			SetupPieceThisDirection(result2GO,result1GO);
		}
	}
	private void SendPiecesToEachSideOfScreenRemoveOneAndGiveLogicToTheOther(GameObject removeGO, GameObject logicGO){
		PlacePieceInStickerShelfOnly (removeGO);
		// The kept piece's side is chosen from where the shelved piece lay relative to it.
		if (removeGO.transform.position.x < logicGO.transform.position.x) {
			SetupLogicPiece (logicGO,true);
		} else {
			SetupLogicPiece (logicGO,false);
		}
	}
	private void SetupRemovePiece(GameObject removePiece){
		SurfacePieceLogic surface = removePiece.AddComponent<SurfacePieceLogic> ();
		Vector3 v = Camera.main.transform.position;
		v.z = removePiece.transform.position.z;
		surface.initialTravlePosition = v;
		removePiece.GetComponent<CutoutPiece>().GetOutLine().AddComponent<OutlineColorFade>();
		surface.pieceIsToSmall = true;
	}
	private void SetupLogicPiece(GameObject logicPiece, bool leftside){
		SurfacePieceLogic surface = logicPiece.AddComponent<SurfacePieceLogic> ();
		Vector3 v = Camera.main.transform.position;
		// Only x is used: for example with a 1000 pixel wide screen, screen x 250 or 750 is turned
		// into world x for the left or right quarter.
		float left = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width*0.25f, 0, 0)).x;
		float right = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width - Screen.width*0.25f, 0, 0)).x;
		if (leftside)
			v.x = left;
		else
			v.x = right;
		surface.initialTravlePosition = v;
		surface.directlyChoosen = true;
	}
	private void SetupPieceThisDirection(GameObject leftGO, GameObject rightGO){
		SurfacePieceLogic logic = leftGO.AddComponent<SurfacePieceLogic> ();
		// Each half holds a reference to the other through myOtherHalf.
		logic.myOtherHalf = rightGO;
		leftGO.GetComponent<CutoutPiece>().GetOutLine().AddComponent<OutlineColorFade>();
		Vector3 v = Camera.main.transform.position;
		// The left half goes to 35 percent of the screen width and the right to 75 percent; for a
		// 1000 pixel wide screen that is screen x 350 and 750.
		float left = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width * 0.35f, 0, 0)).x;
		float right = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width - Screen.width*0.25f, 0, 0)).x;
		v.x = left;
		logic.initialTravlePosition = v;
		logic = rightGO.AddComponent<SurfacePieceLogic> ();
		logic.myOtherHalf = leftGO;
		v.x = right;
		logic.initialTravlePosition = v;
		rightGO.GetComponent<CutoutPiece>().GetOutLine().AddComponent<OutlineColorFade>();
		// Moves the left half 3 units along z, so the two halves sit at different depths.
		leftGO.transform.Translate(0f,0f,3f);
	}
	private void SetupPieceAndSendToStickerShelf(GameObject g){
		// Without its collider the piece no longer catches the raycast in
		// CheckIfInsideCutoutPiece, and the higher render queues draw it over the sheet.
		DestroyImmediate (g.GetComponent<Collider> ());
		g.renderer.material.renderQueue = 30017;
		g.transform.GetChild(0).gameObject.renderer.material.renderQueue = 30016;
		Camera.main.gameObject.GetComponent<CustomStickerHandler> ().SaveSticker (g);
	}
	private void PlacePieceInStickerShelfOnly(GameObject g){
		DestroyImmediate (g.GetComponent<Collider> ());
		g.renderer.material.renderQueue = 30017;
		g.transform.GetChild(0).gameObject.renderer.material.renderQueue = 30016;
		// Unlike SetupPieceAndSendToStickerShelf, this calls SaveStickerDoNotCreatePile on the
		// handler.
		Camera.main.gameObject.GetComponent<CustomStickerHandler> ().SaveStickerDoNotCreatePile (g);
	}
	private void PauseCutting(){
		pause = true;
	}
	private void UnPauseCutting(){
		pause = false;
	}
	public void RemovePiece( CutoutPiece piece ) {
		Destroy( piece.gameObject );
	}
	
	private bool CreatePiece (Vector4[] points, Operation op, CutoutPiece pieceToCutFrom, CutoutPiece resultPiece)
	{
		MeshComposite mc;
		try
		{
			// Any exception from the Boolean cut makes this return false, leaving resultPiece
			// untouched.
			mc = MeshCutTools.CutAndCreateComposite( points, pieceToCutFrom.GetRegion(), op );
		}
		catch ( System.Exception ex )
		{
			Debug.LogWarning( "Bad composite " + ex );
			return false;
		}
		resultPiece.AddMesh( mc );
		Vector3 v = Camera.main.transform.position;
		v.z = resultPiece.transform.position.z;
		// The result is placed at the camera's x and y, keeping its own depth, then shifted by the
		// region's originalOffset.
		resultPiece.transform.position = v;
		resultPiece.transform.position += mc.GetRegion().originalOffset;
		return true;
	}
	/// <summary>
	/// Strokes and their materials are destroyed with Destroy, which takes effect at the end of the
	/// frame, and a new stroke is made at once.
	/// </summary>
	private void ClearLines(){
		foreach(GameObject gObjects in allStrokes)
		{
			Destroy(gObjects.renderer.sharedMaterial);
			Destroy(gObjects);
		}
		allStrokes.Clear();
		points.Clear();
		drawPoints.Clear ();
		CreateLineRenderer ();
	}
	public void DestroyBothResultsWithEase(){
		// Sampling stops first, then each result that still exists leaves through its
		// SurfacePieceLogic.
		PauseCutting ();
		if (result1 != null && result1.gameObject!=null)
			result1.gameObject.GetComponent<SurfacePieceLogic> ().RemoveMeWithEase ();
		if (result2 != null && result2.gameObject!=null)
			result2.gameObject.GetComponent<SurfacePieceLogic> ().RemoveMeWithEase ();
	}
	public void PauseAllCutMainActions(){
		// Disabling the component stops Update and LateUpdate, and so all drawing and dragging,
		// until UnPauseAllCutMainActions.
		this.enabled = false;
		if (paperPile != null)
			paperPile.GetComponent<PaperPile> ().PauseAllPaperPileColliderActions ();
	}
	public void UnPauseAllCutMainActions(){
		this.enabled = true;
		if (paperPile != null)
			paperPile.GetComponent<PaperPile> ().UnPauseAllPaperPileColliderActions ();
	}
	protected void OnDestroy() {
		Destroy (cutoutGO);
		// The cut strokes go with the cutter, so none is left behind in the painter.
		allStrokes.Add (currentGameObject);
		foreach(GameObject gObjects in allStrokes)
		{
			Destroy(gObjects.renderer.sharedMaterial);
			Destroy(gObjects);
		}
	}

}
