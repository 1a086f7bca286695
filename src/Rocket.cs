using UnityEngine;

/// <summary>
/// A rocket that launches with its velocity when a shape or a ball is joined to it.
/// </summary>
public class Rocket : MonoBehaviour {

	public float velocityx;
	public float velocityy;

	public void setVelocity(float x, float y){
		velocityx = x;
		velocityy = y;
	}

	public void launch(GameObject body){
		Rigidbody2D rocketBody = GetComponent<Rigidbody2D> ();
		rocketBody.bodyType = RigidbodyType2D.Dynamic;
		rocketBody.velocity = new Vector2 (velocityx, velocityy);
		body.GetComponent<Rigidbody2D> ().velocity = rocketBody.velocity;
	}
}
