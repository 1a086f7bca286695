using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The panel shown when a level ends: the cat that finished it and the level's stars.
/// </summary>
public class ResultPanel : MonoBehaviour {

	public void initCat(bool isWhite){
		Object prefab;
		if (isWhite) {
			prefab = Resources.Load ("effect/Prefab/Cat_White_Ani", typeof(GameObject));
		} else {
			prefab = Resources.Load ("effect/Prefab/Cat_Yellow_Ani", typeof(GameObject));
		}
		Instantiate (prefab, transform);
		// One lit star child for each star the level has earned.
		int star = GameData.Instance.getLevelStar (GameData.Instance.curLevel);
		for (int i = 1; i <= star; i++) {
			Image img = transform.Find ("star" + i).GetComponent<Image> ();
			img.sprite = Resources.Load ("ui/xing1", typeof(Sprite)) as Sprite;
		}
	}
}
