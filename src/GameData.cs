using UnityEngine;

/// <summary>
/// The player's settings and progress. Music, Voice and Vibrate are 1 for on and 0 for off; Level
/// is the highest unlocked level index.
/// </summary>
public class GameData : MonoSingleton<GameData> {

	public int curLevel = 0;
	public int Level = 0;
	public int Music = 1;
	public int Voice = 1;
	public int Vibrate = 1;
	public int enterMainCount = 0;
	public int enterLevelCount = 0;
	public int restartCount = 0;
	private int[] levelStars = new int[Data.drawTimes.Length];

	public int getLevelStar(int level){
		return levelStars[level];
	}

	public void setLevelStar(int level, int star){
		levelStars[level] = star;
	}

	/// <summary>
	/// AndroidJavaClass only works in an Android player.
	/// </summary>
	public void showInterstitial(string id){
		AndroidJavaClass jc = new AndroidJavaClass("com.minigame.rhythmmaster.vivo.UnityPlayerActivity");
		jc.CallStatic("showInterstitialAd", id);
	}
}
