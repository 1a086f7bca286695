using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// An area where nothing may be drawn; it flashes red when a stroke or a ball touches it.
/// </summary>
public class FixedDisable : MonoBehaviour {

	public void warning(){
		Image img = GetComponent<Image> ();
		img.color = Color.red;
		// Moving z to where it is is used purely as a delay.
		transform.DOLocalMoveZ (transform.localPosition.z, 0.3f).OnComplete (() => {
			img.color = Color.white;
		});
	}
}
