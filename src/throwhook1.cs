/*
 * On each left-button press, spawns the hook prefab at the clicked world x and y, keeping this
 * object's z, under this object's parent, and passes the raw clicked point to its RopeScript1.
 */
using UnityEngine;

public class throwhook1 : MonoBehaviour {

	public GameObject hook;

	private GameObject curHook;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown (0)) {
	
			Vector3 destiny = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		
			print ("destiny:::" + destiny + " " + this.transform.position);

			Vector3 pos = this.transform.position;
			pos.x = destiny.x;
			pos.y = destiny.y;


			curHook = Instantiate (hook, pos, Quaternion.identity, this.transform.parent);

			curHook.GetComponent<RopeScript1> ().destiny = destiny;

		}
	
	}
}
