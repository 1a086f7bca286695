/*
 * Builds a fixed rope of 36 alternating nodes hanging from this anchor by HingeJoint2D, ends it
 * with an unrotated dynamic hook that receives the mass-scaling flag, and moves the anchor to the
 * end of its parent's child list.
 */
using UnityEngine;
using UnityEngine.UI;

public class RopeScript2 : MonoBehaviour {
	
	public Vector3 destiny;
	public float speed = 1f;
	public float distance = 1f;
	[Header("是否放大挂在钩子上木板的质量")]
	public bool needScaleMass = false;
	public GameObject nodePrefab;
	public GameObject nodePrefab2;
	public GameObject hookPrefab;
	public GameObject player;
	public GameObject lastNode;
	
	private bool done = false;
	private int count;

	// Use this for initialization
	void Start () {
		count = 0;
		player = GameObject.FindGameObjectWithTag("Player");
		lastNode = gameObject;
		for (int i = 0; i < 36; i++){
			CreateNode();
		}
		transform.SetSiblingIndex(transform.parent.childCount);//把绳子隐藏在所有组件的下面	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetMouseButtonDown(0)){
		}
		if (!done){
		}
	}

	void CreateNode(){
		count++;
		// Nodes step 0.2 down from the previous one, so the 36th sits 7.2 below the anchor and the
		// hook 7.4 below.
		Vector3 pos = lastNode.transform.position - new Vector3(0,0.2f,0);
		print("pos2Create:"+pos);
		GameObject temp;
        // Odd counts use nodePrefab2 and even counts nodePrefab.
        if (count % 2 == 0) {
			temp = Instantiate(nodePrefab, pos, Quaternion.identity, transform.parent);
		}else{
			temp = Instantiate(nodePrefab2, pos, Quaternion.identity, transform.parent);
		}
		lastNode.GetComponent<HingeJoint2D>().connectedBody = temp.GetComponent<Rigidbody2D>();	
		lastNode = temp;
		print("count:"+count);
		// count reaches 36 only on the last pass of the Start loop, so exactly one hook is
		// attached.
		if ( count > 35 ){//绳子是由36个圆和一个锚点组成
			done = true; 
			pos = lastNode.transform.position - new Vector3(0f, 0.2f, 0f);
			temp = Instantiate(hookPrefab, pos, Quaternion.Euler(new Vector3(0,0,0)), transform.parent);
			temp.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			temp.GetComponent<Hook>().setScaleMass(needScaleMass);
			lastNode.GetComponent<HingeJoint2D>().connectedBody = temp.GetComponent<Rigidbody2D>();
		}	
	}
}
