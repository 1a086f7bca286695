using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives a drawn shape its form: moved to the centroid of the screen points, with their outline as
/// its collider and as a filled mesh.
/// </summary>
public class MeshMask : MonoBehaviour {

	public void generatePolygon(List<Vector2> points){
		Vector2 center = Util.Centroid (points);
		transform.position = Camera.main.ScreenToWorldPoint (new Vector3 (center.x, center.y, 10f));
		// The outline is relative to the centroid, the shape's own origin.
		Vector2[] outline = new Vector2[points.Count];
		for (int i = 0; i < points.Count; i++) {
			outline[i] = points[i] - center;
		}
		GetComponent<PolygonCollider2D> ().points = outline;
		Mesh mesh = new Mesh ();
		mesh.vertices = Util.ToVector3 (outline);
		mesh.triangles = Util.Triangulate (outline);
		GetComponent<MeshFilter> ().mesh = mesh;
	}
}
