using UnityEngine;

/// <summary>
/// A water ball held still until the first shape or ball is dropped.
/// </summary>
public class WaterBall : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
	}

	public void dropBall(){
		GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Dynamic;
	}
}
