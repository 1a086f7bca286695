using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the stroke that DrawPolygon is drawing, red while the stroke would be refused.
/// </summary>
public class DrawLine : MonoBehaviour {

	private DrawPolygon drawPolygon;
	private LineRenderer lineRenderer;

	// Use this for initialization
	void Start () {
		drawPolygon = GameObject.FindWithTag (Tags.drawPolygon).GetComponent<DrawPolygon> ();
		lineRenderer = GetComponent<LineRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		// DrawPolygon clears this list on each press and release; the points are added here.
		List<Vector3> points = drawPolygon.getDrawLineList ();
		if (Input.GetMouseButton (0) && drawPolygon.getMoveMode ()) {
			points.Add (Camera.main.ScreenToWorldPoint (Input.mousePosition));
		}
		lineRenderer.positionCount = points.Count;
		lineRenderer.SetPositions (points.ToArray ());
	}

	public void willWarning(){
		setColor (Color.red);
		drawPolygon.setNeedWarning (true);
	}

	public void cancelWillWarning(){
		setColor (Color.white);
	}

	public void needWarning(bool flag){
		if (flag) {
			willWarning ();
		} else {
			cancelWillWarning ();
		}
	}

	private void setColor(Color color){
		lineRenderer.startColor = color;
		lineRenderer.endColor = color;
	}
}
