/*
 * Handles the buttons of a mode-choice panel. Each button records that the panel was shown,
 * resumes music, fades the panel out and logs an analytics event. The throne choice also sets a
 * game-mode flag and sets up a fixed level first. The fade is driven by iTween, which calls
 * TweenedSomeValue on each update until alpha is low enough to deactivate the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SelectModeScript : MonoBehaviour {
    public bool isFadeOut;
    UIScript uimanager;
    levelSelectorScript levelScriptManager;
    CanvasGroup canvasGroup;
    // Use this for initialization
	void Start () {
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        // Both managers come from the object named UIManager, so Start must have run before any
        // button handler uses them.
        uimanager = GameObject.Find("UIManager").GetComponent<UIScript>();
        levelScriptManager = GameObject.Find("UIManager").GetComponent<levelSelectorScript>();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void discoverThronePressed()
    {
        SerializableGame._CURRENTGAME.metrics.IsGoTMode = true;
        levelScriptManager.click_LevelSelect(true);
        levelScriptManager.setName("Home of Dragons");
		levelScriptManager.setDiamonds(0);
		levelScriptManager.click_selectBackground(6);      
        killPanel();

        uimanager.flurryManager.getFlurryInstance().LogEvent("Discover Thrones Pressed");
    }

    public void discoverWorldsPressed()
    {
        killPanel();
        uimanager.flurryManager.getFlurryInstance().LogEvent("Discover Worlds Pressed");
    }

    public void killPanel()
    {
        PlayerPrefs.SetInt("ModePopUpShown", 1);
        Debug.Log("Killing Panel");
            musicManager.instance.unmute();
            musicManager.instance.restartTrackSequence();
		    if (gameObject && gameObject.activeSelf)
            {
                // The flag tells TweenedSomeValue that this tween is a fade-out that should end by
                // closing the panel.
                isFadeOut = true;
                Hashtable ht = new Hashtable();
                ht.Add("from", (float)1);
                ht.Add("to", (float)0);
                ht.Add("time", 0.2f);
                ht.Add("onupdate", "TweenedSomeValue");
                iTween.ValueTo(gameObject, ht);
            }
    }

    public void TweenedSomeValue(float val)
    {
        canvasGroup.alpha = val;
        // The 0.05 threshold closes the panel once it is nearly invisible. Clearing the flag first
        // stops later updates from calling ClosePanel again.
        if (isFadeOut && canvasGroup.alpha <= 0.05f)
        {
            isFadeOut = false;
            ClosePanel();
        }
    }

    void ClosePanel()
    {
        gameObject.SetActive(false);
    }
}
