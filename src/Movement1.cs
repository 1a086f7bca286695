/*
 * Lets the player drag this 2D body with the left mouse button, making it kinematic while held and
 * restoring its own kinematic setting on release.
 */
using UnityEngine;

public class Movement1 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		myRigidbody = GetComponent<Rigidbody2D>();
		// Stored once so release restores the original value instead of forcing the body dynamic.
		wasKinematic = myRigidbody.isKinematic;
	}
	private bool drag = false;
	private Rigidbody2D myRigidbody;
	private bool wasKinematic;
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)){
			drag = true;
			myRigidbody.isKinematic = true;
		}
		if (Input.GetMouseButtonUp(0)){
			if (drag)
				myRigidbody.isKinematic = wasKinematic;
			drag = false;
		}
		if (Input.GetMouseButton(0)){
			DragFunction();
		}
	}
	private void OnMouseDown(){
		drag = true;
		myRigidbody.isKinematic = true;
	}
	private void OnMouseUp(){
		if (drag)
			myRigidbody.isKinematic = wasKinematic;
		drag = false;		
	}
	private void DragFunction(){
		// Reuses the object's current screen depth so the pointer maps back into the same plane.
		float distance = Camera.main.WorldToScreenPoint(gameObject.transform.position).z;
		print(distance);
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,distance));
		transform.position = worldPos;
		print(transform.position);
	}
}
