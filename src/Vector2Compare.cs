using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Two points are equal when their x and y are, so Distinct drops repeated vertices.
/// </summary>
public class Vector2Compare : IEqualityComparer<Vector2> {

	public bool Equals(Vector2 a, Vector2 b){
		return a.x == b.x && a.y == b.y;
	}

	public int GetHashCode(Vector2 v){
		return v.x.GetHashCode () ^ (v.y.GetHashCode () << 2);
	}
}
