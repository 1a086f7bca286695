/*
 * Shows the level-select screen as seven chapter pages of 30 levels each in a horizontal
 * ScrollRect. Start counts visits, requesting interstitial "5" on every third, stretches the
 * scroll views to the screen height, then opens the chapter that holds the current level. The
 * navigation methods clamp currentIndex to 0–6, refresh the arrows, title and star total, and arm
 * a scroll that Update eases toward that page's normalized position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelScene : MonoBehaviour {
	ScrollRect rect;
	private int currentIndex=0;
	// Use this for initialization
	void Start () {
		GameData.Instance.enterLevelCount ++;
		if (GameData.Instance.enterLevelCount >= 3) {
			GameData.Instance.enterLevelCount = 0;
			GameData.Instance.showInterstitial("5");
		}
		adaptationScreen ();
		initScene ();
	}
	/// <summary>
	/// Adaptations the screen.
	/// </summary>
	void adaptationScreen()
	{
		float screenHeight = Screen.height;
		float screenWidth = Screen.width;
		// Extra height over a 720×1280 layout once width is scaled to 720: a 1080×2340 screen
		// gives 2340/1.5 − 1280 = 280, a 720×1280 screen gives 0, and wider screens give a
		// negative value that shrinks the views.
		float offsetHeight = screenHeight / (screenWidth / 720) - 1280;
		Rect scrollRect = this.transform.Find ("Scroll View").GetComponent<RectTransform> ().rect;
		this.transform.Find ("Scroll View").GetComponent<RectTransform> ().sizeDelta = new Vector2 (scrollRect.width,scrollRect.height + offsetHeight);
		scrollRect = this.transform.Find ("Scroll View/Viewport/Content").GetComponent<RectTransform> ().rect;
		this.transform.Find ("Scroll View/Viewport/Content").GetComponent<RectTransform> ().sizeDelta = new Vector2 (scrollRect.width,scrollRect.height + offsetHeight);
		Transform content=this.transform.Find ("Scroll View/Viewport/Content");
		// Expects children chapter1 through chapter7, each with its own Scroll View, one per page.
		for(int i=1;i<8;i++){
			scrollRect = content.Find ("chapter"+i+"/Scroll View").GetComponent<RectTransform> ().rect;
			content.Find ("chapter"+i+"/Scroll View").GetComponent<RectTransform> ().sizeDelta = new Vector2 (scrollRect.width,scrollRect.height + offsetHeight);
		}
	}

	void initScene(){
		rect =this.transform.Find("Scroll View").GetComponent<ScrollRect>();
		this.transform.Find("BottomPanel/left").gameObject.SetActive(false);
		// Integer division picks the page: curLevel 65 opens index 2, the third chapter.
		currentIndex=GameData.Instance.curLevel/30;
		gotoChapter ();
		updateChapter();
	}

	public void back(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		SceneManager.LoadScene(1);
	}

	void updateNextPreview(){
		// Hides the left arrow on the first page and the right arrow on the last.
		if(currentIndex==0){
			this.transform.Find("BottomPanel/left").gameObject.SetActive(false);
			this.transform.Find("BottomPanel/right").gameObject.SetActive(true);
		}else if(currentIndex==6){
			this.transform.Find("BottomPanel/left").gameObject.SetActive(true);
			this.transform.Find("BottomPanel/right").gameObject.SetActive(false);
		}else{
			this.transform.Find("BottomPanel/left").gameObject.SetActive(true);
			this.transform.Find("BottomPanel/right").gameObject.SetActive(true);
		}
		updateChapter ();
	}

	void updateChapter(){
		Text title=transform.Find("chapter").GetComponent<Text>();
		if(currentIndex==0){
			title.text="第一章";
		}else if(currentIndex==1){
			title.text="第二章";
		}else if(currentIndex==2){
			title.text="第三章";
		}else if(currentIndex==3){
			title.text="第四章";
		}else if(currentIndex==4){
			title.text="第五章";
		}else if(currentIndex==5){
			title.text="第六章";
		}else if(currentIndex==6){
			title.text="第七章";
		}

		Text star=transform.Find("star/num").GetComponent<Text>();
		star.text=getStarCount(currentIndex);
	}

	//获取章节的星星数
	public string getStarCount(int currentIndex){
		int sum=0;
		// Sums the stars of levels currentIndex*30 through currentIndex*30+29, e.g. index 1 covers
		// 30–59, shown against a fixed 90.
		for(int i=0;i<30;i++){
			sum+=GameData.Instance.getLevelStar(currentIndex*30+i);
		}
		return sum+"/90";
	}

	public void gotoNext(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		currentIndex++;
		if(currentIndex>6){
			currentIndex=6;
		}
		updateNextPreview ();
		isStartMove = true;
		// Pages are evenly spaced in normalized position: index 3 targets 0.5, index 6 targets 1.
		targethorizontal = (currentIndex*1.0f/6.0f);
		startTime = 0;
	}
	public void gotoPreview(){
		MonoSingleton<Sound>.Instance.PlayEffect ("btn_click");
		currentIndex--;
		if(currentIndex<0){
			currentIndex=0;
		}
		updateNextPreview ();
		isStartMove = true;
		targethorizontal = (currentIndex*1.0f/6.0f);
		startTime = 0;
	}
	public void gotoChapter(){
		if(currentIndex<0){
			currentIndex=0;
		}
		if(currentIndex>6){
			currentIndex=6;
		}
		updateNextPreview ();
		isStartMove = true;		
		targethorizontal = (currentIndex*1.0f/6.0f);
		startTime = 0;
	}

	bool isStartMove = false;
	float startTime = 0;
	float targethorizontal;
	// Update is called once per frame
	void Update () {
		if(isStartMove){
			startTime += Time.deltaTime;
			// The lerp factor is the elapsed time, so each frame closes a growing share of the
			// gap; once a second has passed, Mathf.Lerp lands exactly on the target and the move
			// stops.
			float lerp = startTime;
			rect.horizontalNormalizedPosition = Mathf.Lerp(rect.horizontalNormalizedPosition,targethorizontal,lerp);
			if (lerp >= 1f)
			{
				isStartMove = false;
			}
		}
	}
}
