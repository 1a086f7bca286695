/*
 * Builds a hanging rope at start: a chain of ropeLength nodes joined by HingeJoint2D below this
 * anchor, ending in a hook whose angle, body type and mass-scaling flag come from the inspector
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class RopeScript1 : MonoBehaviour {
	
	public Vector3 destiny;
	public float speed = 1f;
	public float distance = 1f;
	[Header("绳子的长度")]
	public int ropeLength = 26;//绳子长度
	[Header("是否需要把绳子藏在后面")]
	public bool needHideRope = false;
	[Header("绳子是否可穿越")]
	public bool isRopeTrigger = false;
	[Header("锚点生成之后x的偏移")]
	public float offsetx = 2.8f;
	[Header("锚点生成之后y的偏移")]
	public float offsety = -0.9f;
	[Header("是否固定钩子")]
	public bool hookStatic = false;
	[Header("钩子的初始角度")]
	public int hookAngle = -30;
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
		for (int i = 0; i < ropeLength; i++){
			CreateNode();
		}
		// Nodes are parented to the anchor's parent, not to the anchor, so this offset moves only
		// the anchor.
		transform.position += new Vector3(offsetx, offsety,0);
		if(needHideRope){
			// An index equal to childCount moves the anchor to the end of its parent's child list.
			transform.SetSiblingIndex(transform.parent.childCount);//把绳子隐藏在所有组件的下面
		}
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
		// Each node sits 0.2 below the previous one, starting from the anchor, which needs its own
		// HingeJoint2D.
		Vector3 pos = lastNode.transform.position - new Vector3(0,0.2f,0);
		print("pos2Create:"+pos);
		GameObject temp;
		// Odd counts use nodePrefab2 and even counts nodePrefab, so the chain starts with
		// nodePrefab2.
		if(count%2 == 0){
			temp = Instantiate(nodePrefab, pos, Quaternion.identity, transform.parent);
		}else{
			temp = Instantiate(nodePrefab2, pos, Quaternion.identity, transform.parent);
		}
		if(isRopeTrigger){
			temp.GetComponent<CircleCollider2D>().isTrigger = true;//让绳子节点变成可穿越状态
		}
		lastNode.GetComponent<HingeJoint2D>().connectedBody = temp.GetComponent<Rigidbody2D>();	
		lastNode = temp;
		print("count:"+count);
		// Fires on the last node only: with ropeLength 26, node 26 is 5.2 below the anchor and the
		// hook 5.4 below, shifted 0.1 left when angled. A ropeLength of 0 builds neither nodes nor
		// hook.
		if ( count > ropeLength - 1){//绳子是由ropeLength个圆和一个锚点组成
			done = true; 
			if(hookAngle == 0){
				pos = lastNode.transform.position - new Vector3(0f, 0.2f, 0f);
			}else{
				pos = lastNode.transform.position - new Vector3(0.1f, 0.2f, 0f);
			}
			temp = Instantiate(hookPrefab, pos, Quaternion.Euler(new Vector3(0, 0, hookAngle)), transform.parent);
			temp.GetComponent<Hook>().setScaleMass(needScaleMass);
			if(hookStatic){
				temp.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
			}else{
				temp.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
			}
			lastNode.GetComponent<HingeJoint2D>().connectedBody = temp.GetComponent<Rigidbody2D>();
		}	
	}
}
