/*
 * Shows a splash image by raising its alpha from 0 by fadeFactor each frame, then, once alpha
 * reaches 0.9, waits waitForInSeconds seconds and loads loadSceneName, or "oGame" when no name is
 * set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SplashScene : MonoBehaviour {

	public string loadSceneName;
	public float fadeFactor;
	public Image splashImage;

	private Color _tempColor;
	public int waitForInSeconds = 1;

	void Start () {
		if(splashImage == null){
			splashImage = GameObject.Find("elririo_image").GetComponent<Image>();
		}
		_tempColor = splashImage.color;
		_tempColor.a = 0;
		splashImage.color = _tempColor;

		if (loadSceneName == string.Empty || loadSceneName == null) {
			loadSceneName = "oGame";
		}
		// Alpha was just set to 0, so this check fails at start and the load begins from Update.
		if (splashImage.color.a >= 0.9f) {
			StartCoroutine (loadGame (waitForInSeconds, loadSceneName));
		}
	}

	// Update is called once per frame
	void Update () {
		// Once the threshold is reached, a new loadGame coroutine starts on every frame until the
		// scene changes.
		if (splashImage.color.a >= 0.9f) {
			StartCoroutine (loadGame (waitForInSeconds, loadSceneName));
		}else{
			fadeImage();
		}
	}

	IEnumerator loadGame(float waitFor, string sceneName) {
		yield return new WaitForSeconds(waitFor);
		Application.LoadLevel(sceneName);
	}

	public void fadeImage(){
		_tempColor = splashImage.color;
		if(_tempColor.a < 1f){
			// With fadeFactor 0.02, alpha reaches about 0.9 after 45 frames; a fadeFactor of 0
			// never reaches it.
			_tempColor.a += fadeFactor;
			splashImage.color = _tempColor;
		}
	}
}
