/*
 * Runs a looping tutorial hint made of hand, arrow, box and text images, and fades it out on
 * request. Each step schedules the next by tweening this object's local Z to 0 and chaining
 * OnComplete, so the tween durations act as waits. The sequence shows the hint, swaps the hand
 * sprite twice, then plays the hand path and box animation. It then repeats, or, when a guide2
 * child exists, runs the same sequence on guide2's children before starting over. fadeOut only
 * sets a flag; Update then lowers the alpha of the direct box, hand, arrow and Text each frame and
 * destroys the object at zero.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class GameGuide : MonoBehaviour {

	private bool m_fadeOut = false;
	/// <summary>
	/// Alpha on a 0–255 scale; Update divides it by 255 before applying it to the colors.
	/// </summary>
	private float opacity = 255;

	// Use this for initialization
	void Start () {
		startAni();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_fadeOut){
			// Drops by 5 per frame, so 255 reaches 0 after 51 frames (about 0.85 s at 60 fps); the
			// fade speed follows the frame rate.
			opacity-=5;
			transform.Find("box").GetComponent<Image>().color=new Color(1,1,1,opacity/255);
			transform.Find("hand").GetComponent<Image>().color=new Color(1,1,1,opacity/255);
			transform.Find("arrow").GetComponent<Image>().color=new Color(1,1,1,opacity/255);
			Color c=transform.Find("Text").GetComponent<Text>().color;
			transform.Find("Text").GetComponent<Text>().color=new Color(c.r,c.g,c.b,opacity/255);
			// Destroying the whole object ends the fade, since nothing ever clears the flag.
			if(opacity<=0){
				Destroy(this.gameObject);
			}
		}
	}

	public void fadeOut(){
		m_fadeOut=true;
	}

	public void startAni(){
		transform.Find("hand").gameObject.SetActive(true);
		transform.Find("arrow").gameObject.SetActive(true);
		transform.Find("Text").gameObject.SetActive(true);
		// The 0.5 s duration of the Z tween sets the wait before the first sprite swap.
		transform.DOLocalMoveZ(0,0.5f).OnComplete(()=>{
			changeHand2();
		});
	}

	public void playAni(){
		DOTweenPath animation=transform.Find("hand").GetComponent<DOTweenPath>();
		// DORestart(false) rewinds the path so each pass replays from its start; the box animation
		// is optional.
		animation.DORestart(false);
		animation.DOPlay();
		DOTweenAnimation tweenAnimation=transform.Find("box").GetComponent<DOTweenAnimation>();
		if(tweenAnimation!=null){
			tweenAnimation.DORestart(false);
			tweenAnimation.DOPlay();
		}
		// Waits the path's full duration plus 0.5 s, e.g. a 2 s path gives 2.5 s before
		// judgeGuide2.
		transform.DOLocalMoveZ(0,animation.duration+0.5f).OnComplete(()=>{
			judgeGuide2();
		});
	}

	public void judgeGuide2(){
		// Without guide2, a second duration+0.5 wait follows, so a 2 s path idles another 2.5 s
		// after playAni's 2.5 s before the hand swaps again.
		if(transform.Find("guide2")!=null){
			transform.Find("hand").gameObject.SetActive(false);
			transform.Find("arrow").gameObject.SetActive(false);
			transform.Find("Text").gameObject.SetActive(false);
			startGuide2();
		}else{
			DOTweenPath animation=transform.Find("hand").GetComponent<DOTweenPath>();
			transform.DOLocalMoveZ(0,animation.duration+0.5f).OnComplete(()=>{
				changeHand2();
			});
		}
	}
	public void changeHand2(){
		Image hand=transform.Find("hand").GetComponent<Image>();
		hand.sprite=Resources.Load ("guide/shou02", typeof(Sprite)) as Sprite;
		// Resizes the hand to the new sprite's texture rect so each hand sprite keeps its own
		// pixel size.
		hand.rectTransform.sizeDelta=new Vector2(hand.sprite.textureRect.width, hand.sprite.textureRect.height);
		transform.DOLocalMoveZ(0,0.5f).OnComplete(()=>{
			changeHand1();
		});
	}
	public void changeHand1(){
		Image hand=transform.Find("hand").GetComponent<Image>();
		hand.sprite=Resources.Load ("guide/shou01", typeof(Sprite)) as Sprite;
		hand.rectTransform.sizeDelta=new Vector2(hand.sprite.textureRect.width, hand.sprite.textureRect.height);
		transform.DOLocalMoveZ(0,0.5f).OnComplete(()=>{
			playAni();
		});
	}
	public void startGuide2(){
		transform.Find("guide2").Find("box").gameObject.SetActive(true);
		transform.Find("guide2").Find("arrow").gameObject.SetActive(true);
		transform.Find("guide2").Find("hand").gameObject.SetActive(true);
		transform.Find("guide2").Find("Text").gameObject.SetActive(true);
		transform.DOLocalMoveZ(0,0.5f).OnComplete(()=>{
			changeGuide2Hand2();
		});
	}

	public void changeGuide2Hand2(){
		Image hand=transform.Find("guide2").Find("hand").GetComponent<Image>();
		hand.sprite=Resources.Load ("guide/shou02", typeof(Sprite)) as Sprite;
		hand.rectTransform.sizeDelta=new Vector2(hand.sprite.textureRect.width, hand.sprite.textureRect.height);
		transform.DOLocalMoveZ(0,0.5f).OnComplete(()=>{
			changeGuide2Hand1();
		});
	}
	public void changeGuide2Hand1(){
		Image hand=transform.Find("guide2").Find("hand").GetComponent<Image>();
		hand.sprite=Resources.Load ("guide/shou01", typeof(Sprite)) as Sprite;
		hand.rectTransform.sizeDelta=new Vector2(hand.sprite.textureRect.width, hand.sprite.textureRect.height);
		transform.DOLocalMoveZ(0,0.5f).OnComplete(()=>{
			playGuide2Ani();
		});
	}
	public void playGuide2Ani(){
		DOTweenPath animation=transform.Find("guide2").Find("hand").GetComponent<DOTweenPath>();
		animation.DORestart(false);
		animation.DOPlay();
		DOTweenAnimation tweenAnimation=transform.Find("guide2").Find("box").GetComponent<DOTweenAnimation>();
		if(tweenAnimation!=null){
			tweenAnimation.DORestart(false);
			tweenAnimation.DOPlay();
		}
		transform.DOLocalMoveZ(0,animation.duration+0.5f).OnComplete(()=>{
			allComplete();
		});
	}

	public void allComplete(){
		// Zeroing X and Y scale means the box starts at zero size when startGuide2 reactivates it
		// next cycle.
		transform.Find("guide2").Find("box").localScale=new Vector3(0,0,1);
		transform.Find("guide2").Find("box").gameObject.SetActive(false);
		transform.Find("guide2").Find("arrow").gameObject.SetActive(false);
		transform.Find("guide2").Find("hand").gameObject.SetActive(false);
		transform.Find("guide2").Find("Text").gameObject.SetActive(false);
		transform.DOLocalMoveZ(0,0.5f).OnComplete(()=>{
			startAni();
		});
	}
}
