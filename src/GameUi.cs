/*
 * Drives the in-game HUD labels and opens the pause and result panels. initUi fills in the level
 * number, a 0/total draw counter taken from the current level's entry in Data.drawTimes, and a 30
 * s countdown; the update methods rewrite those labels when called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameUi : MonoBehaviour {

	// Use this for initialization
	void Start () {
		initUi();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void initUi(){
		Text curLevel=transform.Find("level").GetComponent<Text>();
		// curLevel is zero-based, so level 0 shows as 1.
		curLevel.text="关卡："+(GameData.Instance.curLevel+1);

		updateDrawCountTime (0, Data.drawTimes[GameData.Instance.curLevel], false);

		updateCountdownTime (30);
	}

	public void pauseGame(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		Object prefab=Resources.Load ("Prefabs/PausePanel",typeof(GameObject));
		Object.Instantiate(prefab,transform);
	}

	public void restartGame(){
		print("restart:"+MonoSingleton<Sound>.Instance);
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		GameObject.Find("GameLayer").GetComponent<GameController>().restartGame();
		GameData.Instance.restartCount ++;
		// Every third restart resets the counter and requests interstitial "4".
		if (GameData.Instance.restartCount >= 3) {
			GameData.Instance.restartCount = 0;
			GameData.Instance.showInterstitial("4");
		}
	}
	
	public void gotoResult(bool isWhite){
		Object prefab=Resources.Load ("Prefabs/ResultPanel",typeof(GameObject));
		GameObject resultPanel=(GameObject)Object.Instantiate(prefab,transform);
		resultPanel.GetComponent<ResultPanel>().initCat(isWhite);
	}

	public void updateDrawCountTime(int cur,int total,bool begray){
		transform.Find("drawtimes").GetComponent<Text>().text=cur+"/"+total;
	}

	public void updateCountdownTime(int time){
		transform.Find("countdown").GetComponent<Text>().text=time+"s";
	}
}
