using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelItem : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void itemClick(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		// The index comes from the label text, so a non-numeric label throws FormatException.
		int index=int.Parse(transform.Find("index").GetComponent<Text>().text);
		print("index;"+index);
		// Levels up to and including GameData.Instance.Level open; higher ones do nothing.
		if(index<=GameData.Instance.Level){
			GameData.Instance.curLevel=index;
			SceneManager.LoadScene(2);
		}else{
			//未解锁
		}
	}
 }
