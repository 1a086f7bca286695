using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs one level on GameLayer: loads the level's prefab, counts the draws and the 30 second
/// countdown, and ends the level with its stars.
/// </summary>
public class GameController : MonoBehaviour {

	private int drawCount = 0;
	private int countdown = 30;
	private float timeCount = 0;
	private bool isOver = false;

	// Use this for initialization
	void Start () {
		// curLevel is zero-based; level index 0 loads GameLevel1.
		Object prefab = Resources.Load ("Prefabs/GameLevel" + (GameData.Instance.curLevel + 1), typeof(GameObject));
		Instantiate (prefab, transform);
	}
	
	// Update is called once per frame
	void Update () {
		if (isOver || countdown <= 0) {
			return;
		}
		timeCount += Time.deltaTime;
		if (timeCount > 1) {
			timeCount = 0;
			countdown--;
			getGameUi ().updateCountdownTime (countdown);
		}
	}

	GameUi getGameUi(){
		return GameObject.FindWithTag (Tags.gameUi).GetComponent<GameUi> ();
	}

	public void updateDrawStar(){
		drawCount++;
		int total = Data.drawTimes[GameData.Instance.curLevel];
		getGameUi ().updateDrawCountTime (drawCount, total, drawCount > total);
		// The first draw fades the tutorial hand out.
		GameObject guide = GameObject.FindWithTag (Tags.guide);
		if (guide != null) {
			guide.GetComponent<GameGuide> ().fadeOut ();
		}
	}

	public void gotoResult(bool isWhite){
		if (isOver) {
			return;
		}
		isOver = true;
		int level = GameData.Instance.curLevel;
		int total = Data.drawTimes[level];
		// Three stars within the allowed draws, two with one more, otherwise one.
		int star = 1;
		if (drawCount <= total) {
			star = 3;
		} else if (drawCount == total + 1) {
			star = 2;
		}
		if (star > GameData.Instance.getLevelStar (level)) {
			GameData.Instance.setLevelStar (level, star);
		}
		if (GameData.Instance.Level < level + 1 && level + 1 < Data.drawTimes.Length) {
			GameData.Instance.Level = level + 1;
		}
		getGameUi ().gotoResult (isWhite);
	}

	public void restartGame(){
		SceneManager.LoadScene (2);
	}
}
