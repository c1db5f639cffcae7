/*
 * Shows a high-score popup with a fade. initPopUp activates the object and has iTween run a value
 * from 0 to 1 over 0.2 s, calling TweenedSomeValue on each step to set the CanvasGroup alpha.
 * killPanel sets isFadeOut and runs the value back from 1 to 0. Once alpha falls to 0.05 or below,
 * TweenedSomeValue calls ClosePanel, which restores the bottom panel and background, hides the
 * object and logs an analytics event. Start must run before the first tween so that canvasGroup is
 * set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HighScoreSharingPopUp : MonoBehaviour {

	public Text highScoreText;
	public Image highScorePanel;
	private CanvasGroup canvasGroup;
	public bool isFadeOut;
	private backgroundManagerScriptNoLock bgManagerScript;
	private UIScript uimanager;

	void Start()
	{
		canvasGroup = GetComponent<CanvasGroup>();
		bgManagerScript = GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
		uimanager = GameObject.Find("UIManager").GetComponent<UIScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void initPopUp(int HighScore)
	{
		Debug.Log("initPopUp");
		this.gameObject.SetActive(true);
		highScoreText.text  = "" + HighScore;

		Hashtable hash = new Hashtable();
		hash.Add("from",(float)  0.0);
		hash.Add("to", (float) 1);
		hash.Add("time", 0.2f);
		// iTween finds the callback by this name, so renaming TweenedSomeValue stops the fade.
		hash.Add("onupdate", "TweenedSomeValue");
		iTween.ValueTo(this.gameObject, hash);
	}

	public void TweenedSomeValue(float val){
		//Fade In/Out loaded panel
		canvasGroup.alpha = val;

		//Once faded Out kill the panel game object 
		if(isFadeOut && canvasGroup.alpha <= 0.05f){
			// Cleared before closing so that further steps of the same fade-out below 0.05 cannot
			// call ClosePanel a second time.
			isFadeOut = false;
			ClosePanel();
		}
	}
	
	public void killPanel()
	{
		Debug.Log("Killing Panel");
		// Only a panel that is showing fades out; on an inactive panel the call only logs.
		if(this.gameObject)
			if(this.gameObject.activeSelf)
			{
			isFadeOut = true;
				Hashtable hash = new Hashtable();
				hash.Add("from",(float)  1);
				hash.Add("to", (float) 0);
				hash.Add("time", 0.2f);
				hash.Add("onupdate", "TweenedSomeValue");
				iTween.ValueTo(this.gameObject, hash);
			}
	}

	private void ClosePanel()
	{
		uimanager.setBottomPanelAnimBool(true);
		bgManagerScript.showCompleteBgPanel();
		this.gameObject.SetActive(false);

		uimanager.flurryManager.getFlurryInstance().LogEvent("High Score Popup Close Button Pressed");
	
	}

}
