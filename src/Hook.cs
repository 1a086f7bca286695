using UnityEngine;

public class Hook : MonoBehaviour {

	/// <summary>
	/// Set by the rope scripts right after they create this hook.
	/// </summary>
	public bool needScaleMass = false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setScaleMass(bool flag){
		needScaleMass = flag;
	}

	public bool getScaleMass(){
		return needScaleMass;
	}
}
