using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {

	private Text countdownText;
	private float timeCount = 0;
	private int countdown = 3;

	// Use this for initialization
	void Start () {
			}
	
	// Update is called once per frame
	void Update () {
		timeCount += Time.deltaTime;
		// Each full second decrements the countdown; after three seconds scene index 1 loads.
		if (timeCount > 1) {
			timeCount = 0;
			countdown--;
			if (countdown <= 0) {
				Debug.Log("goto gamescreen");
					SceneManager.LoadScene(1);
			}
		}
	}
}
