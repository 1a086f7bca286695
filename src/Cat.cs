/*
 * Drives one cat in a level: Start spawns a white or yellow Spine animation prefab under the cat
 * and keeps its SkeletonAnimation, which every animation method uses, so none of them may run
 * before Start. Update treats a move of more than 0.1 units from the start position as a fall, and
 * a collision with an object tagged waterBall as a soak. Both paths go through gotoSuccess, which
 * plays the matching animation and, after a one-second tween, reports the cat's color to the
 * GameController on GameLayer.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class Cat : MonoBehaviour {
	[Header("是否是白猫，默认是黄猫")]
	public bool isWhiteCat;
	[Header("是否需要翻转")]
	public bool isNeedFlip;
	private Vector3 startPosition;
	private bool hasDialog;
	private SkeletonAnimation skeletonAnimation ;
	private void Start()
	{
		hasDialog = false;
		startPosition = transform.position;
		if (isNeedFlip) {
			// A negative x scale mirrors the cat; gotoSuccess uses the same sign to make it face
			// right.
			transform.localScale = new Vector3(-1,1,1);
		}

		if (!isWhiteCat) {
			// Only the yellow cat's collider is moved up 84 units; the white cat keeps its prefab
			// offset.
			transform.GetComponent<BoxCollider2D> ().offset = new Vector2(0,84);
		}

		if (isWhiteCat) {
			Object prefab = Resources.Load("effect/Prefab/Cat_White_Ani", typeof(GameObject));
			GameObject animation = (GameObject)Instantiate(prefab, transform);
			skeletonAnimation = animation.transform.Find ("ani_01").GetComponent<SkeletonAnimation> ();
		} else {
			Object prefab = Resources.Load("effect/Prefab/Cat_Yellow_Ani", typeof(GameObject));
			GameObject animation = (GameObject)Instantiate(prefab, transform);
			skeletonAnimation = animation.transform.Find ("ani_01").GetComponent<SkeletonAnimation> ();
		}

	}

	private void Update()
	{
		// Fires once, guarded by hasDialog; for example, a start x of 2 and a current x of 2.5
		// give a distance of 0.5, so the cat faces right and falls.
		if (Vector3.Distance (startPosition, transform.position) > 0.1 && !hasDialog) {
			hasDialog = true;
			if (transform.position.x > startPosition.x) {
				gotoSuccess (true, false);
			} else {
				gotoSuccess (false, false);
			}
		}
	}

	public void OnCollisionEnter2D(Collision2D collision2D)
	{
		if (collision2D.transform.tag == "waterBall") {
			Object prefab = Resources.Load("effect/Prefab/Water_Blast_Ani_02", typeof(GameObject));
			GameObject blast = (GameObject)Instantiate(prefab, transform);
			if (collision2D.transform.position.x > transform.position.x) {
				// Mirrors the blast when the water came from the cat's right side.
				blast.transform.localScale = new Vector3 (-1, 1, 1);
			}
			transform.GetComponent<Rigidbody2D> ().bodyType = RigidbodyType2D.Static;
			gotoSuccess(false, true);
		}
	}

	public void gotoSuccess(bool goRight, bool isWater)
	{
		if (isWater) {
			catAngry ();
		} else {
			if (goRight) {
				Vector3 sc = transform.localScale;
				sc.x = -1f;
				transform.localScale = sc;
			}
			catAgravity ();
		}

		// The one-second tween of local z to 0 delays callback, and callback sets z to 0 again
		// afterwards.
		transform.DOLocalMoveZ (0, 1).OnComplete (callback);
	}

	public void callback()
	{
		GameObject.Find ("GameLayer").GetComponent<GameController> ().gotoResult (isWhiteCat);
		Vector3 po = transform.localPosition;
		po.z = 0;
		transform.localPosition = po;
	}


	public void catIdle()
	{
		// Resetting the pose and clearing the tracks keeps bones and tracks from the previous
		// animation out of the new one.
		skeletonAnimation.skeleton.SetToSetupPose();
		skeletonAnimation.state.ClearTracks();
		if (isWhiteCat) {
			skeletonAnimation.AnimationState.SetAnimation (0, "white_Idle_01", true);
		} else {
			skeletonAnimation.AnimationState.SetAnimation (0, "Yellow_Idle_01", true);
		}
	}

	public void catClick()
	{
		skeletonAnimation.skeleton.SetToSetupPose();
		skeletonAnimation.state.ClearTracks();
		if (isWhiteCat) {
			Sound.Instance.PlayEffect ("cat2");
			skeletonAnimation.AnimationState.SetAnimation (0, "white_Click_02", false);
			// When the click animation ends, the cat returns to idle and the handler is removed.
			skeletonAnimation.AnimationState.Complete += new Spine.AnimationState.CompleteDelegate (click_Complete);
		} else {
			Sound.Instance.PlayEffect ("cat1");
			skeletonAnimation.AnimationState.SetAnimation (0, "Yellow_Click_02", false);
			skeletonAnimation.AnimationState.Complete += new Spine.AnimationState.CompleteDelegate (click_Complete);
		}
	}


	/// <summary>
	/// Unsubscribing first stops handlers from piling up over repeated clicks, each of which would
	/// call catIdle again.
	/// </summary>
	private void click_Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
		state.Complete -= click_Complete;
		catIdle ();
	}

	public void catAngry()
	{
		skeletonAnimation.skeleton.SetToSetupPose();
		skeletonAnimation.state.ClearTracks();
		if (isWhiteCat) {
			skeletonAnimation.AnimationState.SetAnimation (0, "white_Angry_03", false);
		} else {
			skeletonAnimation.AnimationState.SetAnimation (0, "Yellow_Angry_03", false);
		}
		Object prefab = Resources.Load("effect/Prefab/Water_Blast_Ani_01", typeof(GameObject));
		Instantiate(prefab, transform);
		Sound.Instance.PlayEffect ("finish2");
	}

	public void catAgravity()
	{
		skeletonAnimation.skeleton.SetToSetupPose();
		skeletonAnimation.state.ClearTracks();
		if (isWhiteCat) {
			skeletonAnimation.AnimationState.SetAnimation (0, "white_Agravity_04", false);
		} else {
			skeletonAnimation.AnimationState.SetAnimation (0, "Yellow_Agravity_04", false);
		}
		Sound.Instance.PlayEffect ("finish1");
	}
}
