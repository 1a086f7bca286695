/*
 * Runs the main menu. Each entry counts toward interstitial "6" on every third visit, starts the
 * background music, and sets the music and vibration button sprites from GameData. The switch
 * methods flip the stored setting, then redraw the matching icon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		initMain ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void initMain(){
		GameData.Instance.enterMainCount ++;
		if (GameData.Instance.enterMainCount >= 3) {
			GameData.Instance.enterMainCount = 0;
			GameData.Instance.showInterstitial("6");
		}
		MonoSingleton<Sound>.Instance.PlayBG ("bgm");
		initMusicIcon ();
		initVibrateIcon ();
	}

	public void initMusicIcon(){
		// Only 1 counts as on; any other value shows the off sprite.
		if(GameData.Instance.Music == 1){
			Image img=transform.Find("Panel/Music").GetComponent<Image>();
			img.sprite=Resources.Load ("home/btn-yinyue", typeof(Sprite)) as Sprite;
		}else{
			Image img=transform.Find("Panel/Music").GetComponent<Image>();
			img.sprite=Resources.Load ("home/btn-yinyue2", typeof(Sprite)) as Sprite;
		}
	}

	public void initVibrateIcon(){
		if(GameData.Instance.Vibrate == 1){
			Image img=transform.Find("Panel/Vibrate").GetComponent<Image>();
			img.sprite=Resources.Load ("home/btn-zhendong", typeof(Sprite)) as Sprite;
		}else{
			Image img=transform.Find("Panel/Vibrate").GetComponent<Image>();
			img.sprite=Resources.Load ("home/btn-zhendong2", typeof(Sprite)) as Sprite;
		}
	}

	public void startGame(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		SceneManager.LoadScene(2);
	}

	public void switchMusic(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		// Music and Voice always change together; only 0 turns them on, and any other value turns
		// both off and stops the background track.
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

	public void switchVibrate(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		// Mirrors the music check: only 1 turns vibration off, and any other value becomes 1.
		if(GameData.Instance.Vibrate==1){
			GameData.Instance.Vibrate=0;
		}else{
			GameData.Instance.Vibrate=1;
		}
		initVibrateIcon();
	}
}
