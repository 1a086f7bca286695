using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Polygon helpers for drawn shapes; a polygon is its list of corners in order.
/// </summary>
public class Util {

	/// <summary>
	/// The centroid of the polygon's area, not the mean of its corners.
	/// </summary>
	public static Vector2 Centroid(List<Vector2> points){
		float x = 0, y = 0, sum = 0;
		for (int i = 0; i < points.Count; i++) {
			Vector2 a = points[i];
			Vector2 b = points[(i + 1) % points.Count];
			float cross = a.x * b.y - b.x * a.y;
			sum += cross;
			x += (a.x + b.x) * cross;
			y += (a.y + b.y) * cross;
		}
		// sum is twice the signed area, so 6 * area is 3 * sum.
		return new Vector2 (x / (3 * sum), y / (3 * sum));
	}

	/// <summary>
	/// Signed area: positive when the corners run anticlockwise.
	/// </summary>
	public static float Area(IList<Vector2> points){
		float sum = 0;
		for (int i = 0; i < points.Count; i++) {
			Vector2 a = points[i];
			Vector2 b = points[(i + 1) % points.Count];
			sum += a.x * b.y - b.x * a.y;
		}
		return sum / 2;
	}

	public static Vector3[] ToVector3(Vector2[] points){
		Vector3[] result = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++) {
			result[i] = points[i];
		}
		return result;
	}

	/// <summary>
	/// Mesh triangles for the polygon, cut off one ear at a time, so a concave outline is filled
	/// only inside. Corners that leave no ear, as where the outline crosses itself, stay unfilled.
	/// </summary>
	public static int[] Triangulate(Vector2[] points){
		List<int> corners = new List<int> ();
		for (int i = 0; i < points.Length; i++) {
			corners.Add (i);
		}
		float turn = Area (points) >= 0 ? 1 : -1;
		List<int> triangles = new List<int> ();
		bool clipped = true;
		while (corners.Count >= 3 && clipped) {
			clipped = false;
			for (int i = 0; i < corners.Count && !clipped; i++) {
				int a = corners[(i + corners.Count - 1) % corners.Count];
				int b = corners[i];
				int c = corners[(i + 1) % corners.Count];
				if (Cross (points[a], points[b], points[c]) * turn <= 0 && corners.Count > 3) {
					continue;
				}
				bool ear = true;
				foreach (int p in corners) {
					if (p != a && p != b && p != c && InTriangle (points[p], points[a], points[b], points[c])) {
						ear = false;
					}
				}
				if (ear) {
					triangles.AddRange (new int[] { a, b, c });
					corners.RemoveAt (i);
					clipped = true;
				}
			}
		}
		return triangles.ToArray ();
	}

	static float Cross(Vector2 o, Vector2 a, Vector2 b){
		return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x);
	}

	static bool InTriangle(Vector2 p, Vector2 a, Vector2 b, Vector2 c){
		float d1 = Cross (a, b, p);
		float d2 = Cross (b, c, p);
		float d3 = Cross (c, a, p);
		return !((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0));
	}
}
