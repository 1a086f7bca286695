/*
 * Turns mouse or touch strokes into physics objects: a drawn outline becomes a polygon, and a
 * press held still becomes a ball. Update runs a state machine for each press. A press resets the
 * stroke, a move of 5 pixels or more switches to collecting screen-space vertices through
 * addVertex, and a press held still long enough switches to ball placement through addBall,
 * updateBall and checkBall. Vertices and ball positions are checked against tagged blocked areas,
 * and vertices that would make the outline cross itself are refused with a warning on the DrawLine
 * object. On release the outline is closed, trimmed by backVertices if its closing edge crosses
 * it, and passed to generatePolygon, which builds the shape and hinges it to the anchors, rockets
 * and hooks it covers.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class DrawPolygon : MonoBehaviour
{
	/// <summary>
	/// Prefabs set in the Unity inspector: rocketPrefab spawns replacement rockets, ballPrefab the
	/// long-press ball, and polygonPrefab the drawn shape, which needs the MeshMask, LineRenderer
	/// and Rigidbody2D that generatePolygon fetches.
	/// </summary>
	public GameObject rocketPrefab;
	public GameObject ballPrefab;
	public GameObject polygonPrefab;
	/// <summary>
	/// True from a press until release, or until addVertex hits a blocked platform, cat or bomb;
	/// while it is false, held frames are ignored.
	/// </summary>
	private bool candraw;
	/// <summary>
	/// Set once the pointer moves 5 pixels or more from its last still point; after that the press
	/// only collects vertices and can no longer become a long press.
	/// </summary>
	private bool moveMode;
	/// <summary>
	/// Set when the pointer stays still long enough; for the rest of the press, held frames move
	/// the ball instead of drawing.
	/// </summary>
	private bool longPress;
	/// <summary>
	/// Stroke points in screen pixels, in drawing order; generatePolygon treats them as a closed
	/// outline.
	/// </summary>
	private readonly List<Vector2> _vertices = new List<Vector2>();
	/// <summary>
	/// Reference point for the 5-pixel test; in the still phase it follows the pointer every frame,
	/// so a slow drift of under 5 pixels per frame still counts as still.
	/// </summary>
	private Vector2 last;
	private Vector2 current;
	/// <summary>
	/// Counts held frames with under 5 pixels of movement, including the press frame itself; the
	/// 21st such frame starts a long press.
	/// </summary>
	private int longPressDetect;
	/// <summary>
	/// generatePolygon builds nothing while this is true; within this class it is only cleared,
	/// when addVertex accepts a point, and setNeedWarning lets other code set it.
	/// </summary>
	private bool needWarning;
	/// <summary>
	/// Ball placed by the current long press; isRectContainsBall reads its size, so it must be set
	/// before that method runs.
	/// </summary>
	private GameObject ball;
	/// <summary>
	/// Cleared at each press and each release; getDrawLineList hands out this same list instance,
	/// not a copy.
	/// </summary>
	private List<Vector3> drawLineVectors = new List<Vector3>();

	void Start () {
	}

	public bool getMoveMode(){
		return moveMode;
	}

	public bool getNeedWarning(){
		return needWarning;
	}

	public void setNeedWarning(bool flag){
		needWarning = flag;
	}

	/// <summary>
	/// Handles press, hold and release of mouse button 0 in that order within one frame, so a press
	/// frame also runs the hold branch, where zero movement counts as the first still frame.
	/// </summary>
	void Update () {
		Vector3 screenPos = Input.mousePosition;
		if(Input.GetMouseButtonDown(0))
		{
			// A new press drops any leftover stroke and resets every mode flag; the press point
			// becomes the first vertex unless addVertex rejects it.
			drawLineVectors.Clear();
			_vertices.Clear();
			candraw = true;
			moveMode = false;
			longPress = false;
			longPressDetect = 0;
			last = new Vector2(screenPos.x, screenPos.y);
			addVertex(screenPos);
		}
		if(Input.GetMouseButton(0) && candraw)
		{
			// Three phases: a long press drags the ball, a moving press adds vertices spaced more
			// than 5 pixels apart, and an undecided press waits to see whether it moves or stays
			// still.
			if(longPress){
				updateBall(screenPos);
			}
			else if(moveMode) {
				current = new Vector2(screenPos.x, screenPos.y);
				if(Vector2.Distance(current, last) > 5f){
					addVertex(screenPos);
					last = current;	
				}
			}
			else {
				current = new Vector2(screenPos.x, screenPos.y);
				// Pointer still: move the reference point and count the frame; more than 20
				// counted frames start ball placement at this point.
				if(Vector2.Distance(current, last) < 5f){
					last = current;	
					longPressDetect++;
					if(longPressDetect > 20){
						longPress = true;
						addBall(screenPos);
					}
				}
				else {
					// The first move of 5 pixels or more commits the press to drawing; last is not
					// moved here, so the next frame measures from the last still point.
					moveMode = true;
					addVertex(screenPos);
				}
			}
		}
		if(Input.GetMouseButtonUp(0))
		{
			// A long press ends by placing or discarding the ball; _vertices then holds at most
			// the press point, so the polygon steps below build nothing.
			if(longPress){
				checkBall(screenPos);
			}
			candraw = false;
			// A release whose closing edge, from this point back to the first vertex, crosses the
			// stroke is trimmed back by backVertices rather than built as drawn.
			if(isLastIntersectPoint(screenPos, _vertices)){
				backVertices(_vertices);
			}else{
				GameObject.Find("DrawLine").GetComponent<DrawLine>().needWarning(false);
				generatePolygon(_vertices);	
			}
			_vertices.Clear();
			drawLineVectors.Clear();
		}
	}

	//返回一步顶点线条
	public void backVertices(List<Vector2> vertices){
		// Up to five steps back, so at most 25 points are trimmed before the shape is given up and
		// the warning stays on. The shape is also given up once fewer than five points are left.
		for(int i = 0 ; i < 5 && vertices.Count >= 5 ; i ++){
			// Each step trims five points at once, four dropped and the fifth used as the new end
			// to test.
			vertices.RemoveAt(vertices.Count-1);
			vertices.RemoveAt(vertices.Count-1);
			vertices.RemoveAt(vertices.Count-1);
			vertices.RemoveAt(vertices.Count-1);
			Vector2 pos = vertices[vertices.Count-1];
			vertices.RemoveAt(vertices.Count-1);
			// pos has already been removed, so the closing edge runs from it to the first vertex.
			// For example, 12 points become 7 after one step and 2 after the next; with 2 left
			// nothing can cross, so the warning is cleared and generatePolygon, given fewer than
			// three points, builds nothing.
			if(!isLastIntersectPoint(pos, vertices)){
				GameObject.Find("DrawLine").GetComponent<DrawLine>().needWarning(false);
				generatePolygon(vertices);
				return;	
			}
		}
		GameObject.Find("DrawLine").GetComponent<DrawLine>().needWarning(true);

	}

	public List<Vector3> getDrawLineList(){
		return drawLineVectors;
	}

	/// <summary>
	/// Checks the screen point against each blocked kind in turn, then runs the self-crossing test.
	/// A fixed_disable area only flashes its own warning and skips the point, leaving the stroke
	/// alive; platforms, the cat's clickImage and bombs show the DrawLine warning and end the
	/// stroke, clearing both lists.
	/// </summary>
	public void addVertex(Vector2 pos){
		if(GameObject.FindWithTag("fixed_disable") != null){
			GameObject[] fixed_disables = GameObject.FindGameObjectsWithTag("fixed_disable");
			for(int i = 0; i < fixed_disables.Length; i ++){
				RectTransform rect = fixed_disables[i].GetComponent<RectTransform>();
				bool containsMousePos = RectTransformUtility.RectangleContainsScreenPoint(rect, pos, Camera.main);
				if(containsMousePos){
					fixed_disables[i].GetComponent<FixedDisable>().warning();
					return;
				}
			}
		}
		if(GameObject.FindWithTag("platform_fixed") != null){
			GameObject[] platforms = GameObject.FindGameObjectsWithTag("platform_fixed");
			foreach( GameObject platform in platforms){
				RectTransform rect = platform.GetComponent<RectTransform>();
				bool containsMousePos = RectTransformUtility.RectangleContainsScreenPoint(rect, pos, Camera.main);
				if(containsMousePos){
					GameObject.Find("DrawLine").GetComponent<DrawLine>().willWarning();
					candraw = false;
					_vertices.Clear();
					drawLineVectors.Clear();
					return;
				}
			}
		}
		if(GameObject.FindWithTag("platform_dynamic") != null){
			GameObject[] platforms = GameObject.FindGameObjectsWithTag("platform_dynamic");
			foreach( GameObject platform in platforms){
				RectTransform rect = platform.transform.GetComponent<RectTransform>();
				bool containsMousePos = RectTransformUtility.RectangleContainsScreenPoint(rect, pos, Camera.main);
				if(containsMousePos){
					GameObject.Find("DrawLine").GetComponent<DrawLine>().willWarning();
					candraw = false;
					_vertices.Clear();
					drawLineVectors.Clear();
					return;
				}
			}
		}
		if(GameObject.FindWithTag("cat") != null){
			GameObject cat = GameObject.FindWithTag("cat");
			RectTransform rect = cat.transform.Find("clickImage").GetComponent<RectTransform>();
			bool containsMousePos = RectTransformUtility.RectangleContainsScreenPoint(rect, pos, Camera.main);
			if(containsMousePos){
				GameObject.Find("DrawLine").GetComponent<DrawLine>().willWarning();
				candraw = false;
				_vertices.Clear();
				drawLineVectors.Clear();
				return;
			}
		}
		if(GameObject.FindWithTag("bomb") != null){
			GameObject[] bombs = GameObject.FindGameObjectsWithTag("bomb");
			for(int i = 0 ; i < bombs.Length; i ++){
				RectTransform rect = bombs[i].GetComponent<RectTransform>();
				bool containsMousePos = RectTransformUtility.RectangleContainsScreenPoint(rect, pos, Camera.main);
				if(containsMousePos){
					GameObject.Find("DrawLine").GetComponent<DrawLine>().willWarning();
					candraw = false;
					_vertices.Clear();
					drawLineVectors.Clear();
					return;
				}
			}
		}
		// The self-crossing test starts once three vertices exist, since the fourth vertex's segment
		// is the first that can cross an earlier one.
		if(_vertices.Count > 2){
			bool isIntersectPointFlag = isIntersectPoint(pos, _vertices);
			if(isIntersectPointFlag){
				GameObject.Find("DrawLine").GetComponent<DrawLine>().willWarning();
				// On a crossing the point is dropped, and if it lies within 5 pixels of the last
				// vertex, that vertex is removed too, so the stroke's end moves back one vertex.
				if(Vector2.Distance(pos, _vertices[_vertices.Count-1])<5f){
					_vertices.RemoveAt(_vertices.Count-1);
				}
			} else {
				GameObject.Find("DrawLine").GetComponent<DrawLine>().cancelWillWarning();
				needWarning = false;
				_vertices.Add(pos);	
			}
		}
		else {
			GameObject.Find("DrawLine").GetComponent<DrawLine>().cancelWillWarning();
				needWarning = false;
			_vertices.Add(pos);
		}
	}

	/// <summary>
	/// Creates the ball under the GameBall object with a trigger collider, so it does not collide
	/// while being positioned, and tints it red at once if the spot is blocked. Its first position
	/// is the raw screen point at z 10; later held frames place it through updateBall.
	/// </summary>
	public void addBall(Vector2 pos){
		Vector3 pos2 = new Vector3(pos.x, pos.y, 10f);
		Transform parent = GameObject.Find("GameBall").transform;
		ball = Instantiate(ballPrefab, pos2, Quaternion.identity, parent);
		ball.GetComponent<CircleCollider2D>().isTrigger = true;
		if(!ballCanProduce(pos)){
			ball.GetComponent<UnityEngine.UI.Image>().color = Color.red;
		}
	}

	/// <summary>
	/// Converts the screen point to world space 10 units from the camera on each held frame, and
	/// colours the ball red or white according to ballCanProduce.
	/// </summary>
	public void updateBall(Vector2 pos){
		ball.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(pos.x, pos.y, 10f));
		if(!ballCanProduce(pos)){
			ball.GetComponent<UnityEngine.UI.Image>().color = Color.red;
		}else{
			ball.GetComponent<UnityEngine.UI.Image>().color = Color.white;
		}
	}

	/// <summary>
	/// At release, an allowed ball is made solid and given a downward velocity of 1 unit per
	/// second; a blocked one is destroyed.
	/// </summary>
	public void checkBall(Vector2 pos){
		if(ballCanProduce(pos)){
			GameObject.Find("GameLayer").GetComponent<GameController>().updateDrawStar();
			ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0.0f, -1f);
			ball.GetComponent<CircleCollider2D>().isTrigger = false;
			Vector3 p = ball.transform.position;
			// Only y is taken from the release point; x stays where the last held frame put it.
			p.y = Camera.main.ScreenToWorldPoint(pos).y;
			ball.transform.position = p;
			if(GameObject.FindWithTag("waterBall") != null){
				WaterBall waterBall = GameObject.FindWithTag("waterBall").GetComponent<WaterBall>();
				waterBall.dropBall();
			}
			if(GameObject.FindWithTag("rocket") != null){
				GameObject[] rockets = GameObject.FindGameObjectsWithTag("rocket");
				for(int i = 0 ; i < rockets.Length; i ++){
					// pos2 is the ball's own screen position, so the joint anchor computed from it
					// below is the zero vector, which places the hinge at the ball's centre.
					Vector3 pos2 = Camera.main.WorldToScreenPoint(ball.transform.position);
					bool flag = isRectContainsBall(rockets[i].GetComponent<RectTransform>(), pos2);
					if(flag){
						HingeJoint2D joint = ball.AddComponent<HingeJoint2D>();
						joint.connectedBody = rockets[i].GetComponent<Rigidbody2D>();
						joint.anchor = pos2 - Camera.main.WorldToScreenPoint(ball.transform.position);
						Rocket rk = rockets[i].GetComponent<Rocket>();
						rk.launch(ball);
						// The touched rocket launches with the ball, and a new rocket is spawned
						// at its position and rotation with its velocity values copied, under the
						// current level instance; with curLevel 0 that object is named
						// GameLevel1(Clone).
						Transform parent = GameObject.Find("GameLayer").transform.Find("GameLevel" +(GameData.Instance.curLevel+1)+"(Clone)");
						Transform rocketCreatePos = rockets[i].transform;
						GameObject rocket = Instantiate(rocketPrefab, parent);
						rocket.transform.position = rocketCreatePos.position;
						rocket.transform.localRotation = rk.transform.rotation;
						Rocket rc = rocket.GetComponent<Rocket>();
						rc.setVelocity(rk.velocityx, rk.velocityy);
					}
				}
			}
			if(GameObject.FindWithTag("hook") != null){
				GameObject[] hooks = GameObject.FindGameObjectsWithTag("hook");
				for(int i = 0 ; i < hooks.Length; i ++){
					GameObject hook = hooks[i];
					// Every hook turns dynamic on any ball placement that passes ballCanProduce,
					// whether or not the ball touches it.
					hook.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
					Vector3 pos2 = Camera.main.WorldToScreenPoint(ball.transform.position);
					bool flag = isRectContainsBall(hooks[i].GetComponent<RectTransform>(), pos2);
					if(flag){
						HingeJoint2D joint = hook.AddComponent<HingeJoint2D>();
						// A hook flagged by getScaleMass makes the ball ten times heavier; auto
						// mass is turned off first so that the set mass is kept.
						if(hook.GetComponent<Hook>().getScaleMass()){
							ball.GetComponent<Rigidbody2D>().useAutoMass = false;
							ball.GetComponent<Rigidbody2D>().mass = ball.GetComponent<Rigidbody2D>().mass * 10;
						}
						joint.connectedBody = ball.GetComponent<Rigidbody2D>();
						joint.anchor = pos2 - Camera.main.WorldToScreenPoint(ball.transform.position);
					}
				}
			}


		} else {
			Destroy(ball);
		}
	}

	/// <summary>
	/// Uses the same blocked kinds in the same order as addVertex, but tests the ball's sampled
	/// outline from isRectContainsBall instead of one point, and ends no stroke. Only a
	/// fixed_disable hit has a side effect, its warning, which repeats on every held frame spent
	/// over it because updateBall calls this each frame.
	/// </summary>
	public bool ballCanProduce(Vector2 pos){
		if(GameObject.FindWithTag("fixed_disable") != null){
			GameObject[] fixed_disables = GameObject.FindGameObjectsWithTag("fixed_disable");
			for(int i = 0 ; i < fixed_disables.Length; i ++){
				RectTransform rect = fixed_disables[i].GetComponent<RectTransform>();
				bool containsMousePos = isRectContainsBall(rect, pos);
				if(containsMousePos){
					fixed_disables[i].GetComponent<FixedDisable>().warning();
					return false;
				}
			}
		}
		if(GameObject.FindWithTag("platform_fixed") != null){
			GameObject[] platforms = GameObject.FindGameObjectsWithTag("platform_fixed");
			foreach( GameObject platform in platforms){
				RectTransform rect = platform.GetComponent<RectTransform>();
				bool containsMousePos = isRectContainsBall(rect, pos);
				if(containsMousePos){
					return false;
				}
			}
		}
		if(GameObject.FindWithTag("platform_dynamic") != null){
			GameObject[] platforms = GameObject.FindGameObjectsWithTag("platform_dynamic");
			foreach( GameObject platform in platforms){
				RectTransform rect = platform.transform.GetComponent<RectTransform>();
				bool containsMousePos = isRectContainsBall(rect, pos);
				if(containsMousePos){
					return false;
				}
			}
		}
		if(GameObject.FindWithTag("cat") != null){
			GameObject cat = GameObject.FindWithTag("cat");
			RectTransform rect = cat.transform.Find("clickImage").GetComponent<RectTransform>();
			bool containsMousePos = isRectContainsBall(rect, pos);
			if(containsMousePos){
				return false;
			}
		}
		if(GameObject.FindWithTag("bomb") != null){
			GameObject[] bombs = GameObject.FindGameObjectsWithTag("bomb");
			for(int i = 0 ; i < bombs.Length; i ++){
				RectTransform rect = bombs[i].GetComponent<RectTransform>();
				bool containsMousePos = isRectContainsBall(rect, pos);
				if(containsMousePos){
					return false;
				}
			}
		}
		return true;
	}


	/// <summary>
	/// Samples nine screen points, the centre and eight points at 45-degree steps on a circle of
	/// radius half the ball rect's width, and reports whether any lies inside rect; with width 40,
	/// the samples sit 20 units from pos at 0, 45, and so on up to 315 degrees.
	/// </summary>
	public bool isRectContainsBall(RectTransform rect, Vector2 pos){
		Rect ballRect = ball.transform.GetComponent<RectTransform>().rect;
		Vector2[] ps = new Vector2[9];
		ps[0] = pos;
		for(int i = 0 ; i < 8; i ++){
			ps[i+1] = pos + new Vector2(Mathf.Cos(i*45*Mathf.Deg2Rad)*ballRect.width/2, Mathf.Sin(i*45f*Mathf.Deg2Rad)*ballRect.width/2);	
		}
		foreach(Vector2 vec in ps){
			bool containsMousePos = RectTransformUtility.RectangleContainsScreenPoint(rect, vec, Camera.main);
			if(containsMousePos){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds nothing if needWarning is set or if fewer than three points stay after duplicates are
	/// dropped by Vector2Compare. The polygon is placed at the world point under the current mouse
	/// position, 10 units from the camera, as a child of this object.
	/// </summary>
	public void generatePolygon(List<Vector2> vs){
		if(needWarning){
			return;
		}
		List<Vector2> screenVertices = vs.Distinct(new Vector2Compare()).ToList();
		if(screenVertices.Count >=3 ){
			GameObject.Find("GameLayer").GetComponent<GameController>().updateDrawStar();
			GameObject polygon = Instantiate(polygonPrefab, Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f)), Quaternion.identity, transform);
			MeshMask mask = polygon.GetComponent<MeshMask>();
			mask.generatePolygon(screenVertices);
			Vector2 center = Util.Centroid(screenVertices);
			// Line positions are the vertices minus the point Util.Centroid returns, with z set to
			// -1.
			Vector2[] vertices = screenVertices.Select(v => v - center).ToArray();
			LineRenderer lineRenderer = polygon.GetComponent<LineRenderer>();
			lineRenderer.positionCount = screenVertices.Count;
			Vector3[] positions = Util.ToVector3(vertices);
			for(int i = 0 ; i < positions.Length; i ++){
				positions[i].z = -1;
			}
			lineRenderer.SetPositions(positions);
			if(GameObject.FindWithTag("fixed_anchor")!=null){
				GameObject[] anchors = GameObject.FindGameObjectsWithTag("fixed_anchor");
				for(int i = 0 ; i < anchors.Length; i ++){
					Vector3 fixedAnchorPos = Camera.main.WorldToScreenPoint(anchors[i].transform.position);
					// Anchors are tested in screen space, since screenVertices holds screen-pixel
					// coordinates.
					bool flag = IsPointInPolygon(fixedAnchorPos, screenVertices.ToArray());
					if(flag){
						HingeJoint2D joint = polygon.AddComponent<HingeJoint2D>();
						joint.connectedBody = anchors[i].GetComponent<Rigidbody2D>();
						// Joint anchors here are screen-pixel offsets from the polygon's screen
						// position.
						joint.anchor = fixedAnchorPos - Camera.main.WorldToScreenPoint(polygon.transform.position);
					}
				}
			}
			if(GameObject.FindWithTag("waterBall")!=null){
				WaterBall waterBall = GameObject.FindWithTag("waterBall").GetComponent<WaterBall>();
				waterBall.dropBall();
			}
			if(GameObject.FindWithTag("rocket")!=null){
				GameObject[] rockets = GameObject.FindGameObjectsWithTag("rocket");
				for(int i = 0 ; i < rockets.Length; i ++){
					Vector3 pos = Camera.main.WorldToScreenPoint(rockets[i].transform.position);
					// Rockets and hooks use isHookInPolygon, so one of nine sample points inside
					// the shape is enough, while anchors need their centre inside.
					bool flag = isHookInPolygon(rockets[i], screenVertices.ToArray());
					if(flag){
						HingeJoint2D joint = polygon.AddComponent<HingeJoint2D>();
						joint.connectedBody = rockets[i].GetComponent<Rigidbody2D>();
						joint.anchor = pos - Camera.main.WorldToScreenPoint(polygon.transform.position);
						Rocket rk = rockets[i].GetComponent<Rocket>();
						rk.launch(polygon);
						Transform parent = GameObject.Find("GameLayer").transform.Find("GameLevel" +(GameData.Instance.curLevel+1)+"(Clone)");
						Transform rocketCreatePos = rockets[i].transform;
						GameObject rocket = Instantiate(rocketPrefab, parent);
						rocket.transform.position = rocketCreatePos.position;
						rocket.transform.localRotation = rk.transform.rotation;
						Rocket rc = rocket.GetComponent<Rocket>();
						rc.setVelocity(rk.velocityx, rk.velocityy);
					}
				}
			}
			if(GameObject.FindWithTag("hook")!=null){
				GameObject[] hooks = GameObject.FindGameObjectsWithTag("hook");
				for(int i = 0 ; i < hooks.Length; i ++){
					// Each hook turns dynamic once any polygon is built, whether or not it is
					// covered; for a covered hook, the mass is scaled before the joint is added.
					hooks[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
					Vector3 pos = Camera.main.WorldToScreenPoint(hooks[i].transform.position);
					bool flag = isHookInPolygon(hooks[i], screenVertices.ToArray());
					if(flag){
						if(hooks[i].GetComponent<Hook>().getScaleMass()){
							polygon.GetComponent<Rigidbody2D>().useAutoMass = false;
							polygon.GetComponent<Rigidbody2D>().mass = polygon.GetComponent<Rigidbody2D>().mass * 10;
						}
						HingeJoint2D joint = polygon.AddComponent<HingeJoint2D>();
						joint.connectedBody = hooks[i].GetComponent<Rigidbody2D>();
						joint.anchor = pos - Camera.main.WorldToScreenPoint(polygon.transform.position);
					}
				}
			}

		}

	}

	/// <summary>
	/// Tests the object's screen centre, plus the four edge midpoints and four corners of its rect
	/// (offset by half its width and height), against the polygon, and returns true as soon as one
	/// lies inside.
	/// </summary>
	public bool isHookInPolygon(GameObject hook, Vector2[] polygon){
		Vector2 pos = Camera.main.WorldToScreenPoint(hook.transform.position);
		Rect hookRect = hook.GetComponent<RectTransform>().rect;
		Vector2[] ps = new Vector2[9];
		ps[0] = pos;
		ps[1] = pos+new Vector2(hookRect.width/2, 0);
		ps[2] = pos+new Vector2(hookRect.width/2, hookRect.height/2);
		ps[3] = pos+new Vector2(0, hookRect.height/2);
		ps[4] = pos+new Vector2(-hookRect.width/2, hookRect.height/2);
		ps[5] = pos+new Vector2(-hookRect.width/2, 0);
		ps[6] = pos+new Vector2(-hookRect.width/2, -hookRect.height/2);
		ps[7] = pos+new Vector2(0, -hookRect.height/2);
		ps[8] = pos+new Vector2(hookRect.width/2, -hookRect.height/2);
		foreach(Vector2 vec in ps){
			bool isIn = IsPointInPolygon(vec, polygon);
			if(isIn){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Even-odd ray test: walks each edge from the previous corner i to the current corner j, and
	/// flips inside when the edge spans the point's y and meets that horizontal line to the right
	/// of the point. Needs at least one corner. For the square (0,0),(10,0),(10,10),(0,10) and the
	/// point (5,5), only edge (10,0)-(10,10) flips, so the result is true.
	/// </summary>
	public bool IsPointInPolygon(Vector2 point, Vector2[] polygon) {
		int polyCorners = polygon.Length;
		bool inside = false;
		float pointX = point.x;
		float pointY = point.y;
		float j_pointX, j_pointY, i_pointX, i_pointY;
		j_pointX = polygon[polyCorners - 1].x;
		j_pointY = polygon[polyCorners - 1].y;
		for (int i = 0; i < polyCorners; i++) {
			i_pointX = j_pointX;
			i_pointY = j_pointY;
			j_pointX = polygon[i].x;
			j_pointY = polygon[i].y;
			// ^ binds tighter than &&, so the span test runs first, and a horizontal edge, which
			// never spans, skips the division by zero.
			inside ^= j_pointY > pointY ^ (i_pointY > pointY)
				&& pointX - j_pointX < (pointY - j_pointY) * (i_pointX - j_pointX) / (i_pointY - j_pointY);
		}
		return inside;
	}


	/// <summary>
	/// Tests the new segment from the last vertex to point against each earlier segment
	/// v[i]-v[i-1], skipping the last segment, which shares an endpoint with it; with 5 vertices it
	/// checks v3-v2, v2-v1 and v1-v0.
	/// </summary>
	private bool isIntersectPoint(Vector2 point, List<Vector2> vectors){
		bool flag = false;
		for(int i = vectors.Count - 2; i > 0 ; i --){
			flag = LineIntersectLine(point, vectors[vectors.Count-1], vectors[i], vectors[i-1]);
			if(flag){
				break;
			}
		}
		return flag;
	}

	/// <summary>
	/// Tests the closing edge from point to the first vertex against segments v[i]-v[i-1] for i
	/// from Count-2 down to 2, skipping v1-v0, which touches the first vertex, and the final
	/// segment. Fewer than four vertices test nothing and return false; with 6 it checks v4-v3,
	/// v3-v2 and v2-v1.
	/// </summary>
	private bool isLastIntersectPoint(Vector2 point, List<Vector2> vectors){
		bool flag = false;
		for(int i = vectors.Count - 2; i > 1 ; i --){
			flag = LineIntersectLine(point, vectors[0], vectors[i], vectors[i-1]);
			if(flag){
				break;
			}
		}
		return flag;
	}

	/// <summary>
	/// Segments intersect when their bounding boxes overlap and each one straddles the other's
	/// line; touching or collinear contact counts as a hit.
	/// </summary>
	private bool LineIntersectLine(Vector2 l1Start, Vector2 l1End, Vector2 l2Start, Vector2 l2End)
	{
		if(QuickReject(l1Start, l1End, l2Start, l2End) && Straddle(l1Start, l1End, l2Start, l2End)){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true when the two bounding boxes overlap, even if they only touch, and false when
	/// they are apart on either axis.
	/// </summary>
	private bool QuickReject(Vector2 l1Start, Vector2 l1End, Vector2 l2Start, Vector2 l2End){
		float ll1XMax, ll1YMax, ll1XMin, ll1YMin, ll2XMax, ll2YMax, ll2XMin, ll2YMin;
		ll1XMax = Mathf.Max(l1Start.x, l1End.x);
		ll1YMax = Mathf.Max(l1Start.y, l1End.y);
		ll1XMin = Mathf.Min(l1Start.x, l1End.x);
		ll1YMin = Mathf.Min(l1Start.y, l1End.y);
		ll2XMax = Mathf.Max(l2Start.x, l2End.x);
		ll2YMax = Mathf.Max(l2Start.y, l2End.y);
		ll2XMin = Mathf.Min(l2Start.x, l2End.x);
		ll2YMin = Mathf.Min(l2Start.y, l2End.y);
		if(ll1XMax < ll2XMin || ll1YMax < ll2YMin || ll2XMax < ll1XMin || ll2YMax < ll1YMin){
			return false;
		}
		return true;
	}

	/// <summary>
	/// Vector2 arguments widen to Vector3 with z 0. Each product multiplies the cross products for
	/// one segment's two endpoints against the other's line; a positive product means both
	/// endpoints lie on the same side, so there is no crossing. For (0,0)-(2,2) against (0,2)-(2,0)
	/// both products are -16, so it returns true.
	/// </summary>
	private bool Straddle(Vector3 l1Start, Vector3 l1End, Vector3 l2Start, Vector3 l2End){
		float x1, y1, x2, y2, x3, y3, x4, y4;
		x1 = l1Start.x; x2 = l1End.x;
		y1 = l1Start.y; y2 = l1End.y;
		x3 = l2Start.x; x4 = l2End.x;
		y3 = l2Start.y; y4 = l2End.y;
		if( ((x1 - x3) * (y4 - y3) - (y1 - y3) * (x4 - x3)) * ((x2 - x3) * (y4 - y3) - (y2 - y3)* (x4 - x3))  > 0 ||
			 ((x3 - x1) * (y2 - y1) - (y3 - y1) * (x2 - x1)) * ((x4 - x1) * (y2 - y1) - (y4 - y1) * (x2 - x1))> 0){
			return false;
		}
		return true;
	}
}
