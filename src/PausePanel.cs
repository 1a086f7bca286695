/*
 * Runs the pause overlay that GameUi.pauseGame instantiates under the HUD. close and continueGame
 * just destroy the panel. restartGame destroys it and restarts through GameController without
 * touching GameUi's restart counter. The other buttons load scenes by build index, and switchMusic
 * toggles Music and Voice as the main menu does, with this panel's own sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PausePanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		initMusicIcon ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void close(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		Object.Destroy (this.gameObject);
	}
	public void gotoLevelScene(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		SceneManager.LoadScene(3);
	}
	public void restartGame(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		// Destroy is deferred to the end of the frame, so the restart call below still runs.
		Object.Destroy (this.gameObject);
		GameObject.Find("GameLayer").GetComponent<GameController>().restartGame();
	}
	public void continueGame(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		Object.Destroy (this.gameObject);
	}
	public void gotoHome(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		SceneManager.LoadScene(1);
	}
	public void switchMusic(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		if(GameData.Instance.Music==0){
			GameData.Instance.Music=1;
			GameData.Instance.Voice=1;
			MonoSingleton<Sound>.Instance.PlayBG ("bgm");
		}else{
			GameData.Instance.Music=0;
			GameData.Instance.Voice=0;
			MonoSingleton<Sound>.Instance.stopBg();
		}
		initMusicIcon();
	}

	public void initMusicIcon(){
		if(GameData.Instance.Music == 1){
			Image img=transform.Find("bg/music").GetComponent<Image>();
			img.sprite=Resources.Load ("pauseui/btn-yinyue1", typeof(Sprite)) as Sprite;
		}else{
			Image img=transform.Find("bg/music").GetComponent<Image>();
			img.sprite=Resources.Load ("pauseui/btn-yinyue2", typeof(Sprite)) as Sprite;
		}
	}
}
