using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class StatsScript : MonoBehaviour {

	public Image statsPanel;
	public Image[] barGraphArray;

	public Text avgScoreText;
	public Text totalSwipeText;
	public Text layersUnlockedText;
	public Text todaysBestText;
	public Text sessionBestText;
	public Text HighScoreText;

	CanvasGroup canvasGroup;
	public bool isFadeOut;

	void Awake () {

	}

	void Start () 
	{
        // canvasGroup is set here, so fading before Start has run would leave it null.
        canvasGroup = GetComponent<CanvasGroup>();
	}
	
	
	void Update () {
		
	}


    public void initPopUp()
    {
        Debug.Log("initPopUp");
        // The object must be active before the tweens start, or iTween cannot run them.
        this.gameObject.SetActive(true);
        // A fade-out still running would close the panel under the new fade-in.
        iTween.Stop(gameObject);
        isFadeOut = false;
        setData();
        // Generate a new Hashtable and store it in local variable hash1
        Hashtable hash1 = new Hashtable();

        hash1.Add("from", 0f);
        hash1.Add("to", 1f);
        hash1.Add("time", .2f);

        hash1.Add("onupdate", "TweenedSomeValue");

        // Assign our new hashtable to a variable type Hashtable and provide the starting value, ending value and tween time

        iTween.ValueTo(gameObject, hash1);


    }

    void setData()
    {
		avgScoreText.text = "Average Score: " + SerializableGame._CURRENTGAME.metrics.AverageScore.ToString();
		totalSwipeText.text = "Total Swipes: " + SerializableGame._CURRENTGAME.metrics.SwipesMade.ToString();
		layersUnlockedText.text = "Layers Unlocked: " + SerializableGame._CURRENTGAME.metrics.ElementsUnlocked.ToString();
		todaysBestText.text = "Today's Best: " + SerializableGame._CURRENTGAME.metrics.DailyHighscore.ToString();
		sessionBestText.text = "Session Best: " + SerializableGame._CURRENTGAME.metrics.SessionHighscore.ToString();
		HighScoreText.text = "High Score: " + PlayerPrefs.GetInt("HIGHSCORE").ToString();

		Debug.Log("SetData" + SerializableGame._CURRENTGAME.metrics.recentScoresArray.Length);
		int[] recentHighScoresArr =SerializableGame._CURRENTGAME.metrics.recentScoresArray;
		if (recentHighScoresArr.Length > 0) 
		{
			int maxVal = recentHighScoresArr.Max ();
			// Bar i is driven by a callback named barGraphCallBack + i, and only callbacks 0 to 4
			// exist, so at most five recent scores can animate.
			for (int i = 0; i < recentHighScoresArr.Length; i++) {
				// Fill is the score as a fraction of the recent maximum, e.g. scores 40 and 80
				// give 0.5 and 1.0; an all-zero array gives 0 instead of dividing by zero.
				float fillPercentage = maxVal != 0 ? (float)recentHighScoresArr [i] / (float)maxVal : 0f;
				barGraphArray [i].GetComponent<GradienHandlerScript> ().setGradientColor(fillPercentage,recentHighScoresArr[i].ToString());
				// Stopping any running tween on this bar first keeps two tweens from writing the
				// same fillAmount.
				iTween.Stop (barGraphArray [i].gameObject);

				string callBackName = "barGraphCallBack" + i;
				string onCompleteCallName = "onCompleteCallBack" + i; 

				// Each bar tweens from its current fill to the new fraction, so reopening animates
				// from wherever the last tween left it; ClosePanel zeroes the fills so the next
				// open grows from empty.
				iTween.ValueTo(barGraphArray [i].gameObject, iTween.Hash("from", barGraphArray[i].fillAmount, "to",fillPercentage , 
					"time", 0.3f, 
					"onupdatetarget", this.gameObject,
					"onupdate", callBackName,
					"onupdateparams", barGraphArray[i],
					"oncompleteparams",onCompleteCallName,
					"easetype",iTween.EaseType.easeOutBack
				));
			}
		}
    }

	//Arr pf callback currently set up for 5 items 

	void barGraphCallBack0(float newValue)
	{
		barGraphArray [0].fillAmount = newValue;
	}

	void barGraphCallBack1(float newValue)
	{
		barGraphArray [1].fillAmount = newValue;
	}
	void barGraphCallBack2(float newValue)
	{
		barGraphArray [2].fillAmount = newValue;
	}
	void barGraphCallBack3(float newValue)
	{
		barGraphArray [3].fillAmount = newValue;
	}
	void barGraphCallBack4(float newValue)
	{
		barGraphArray [4].fillAmount = newValue;
	}


    public void TweenedSomeValue(float val)
    {
        // Apply the Tweened value to this item

        canvasGroup.alpha = val;

        // If we are fading out and we are not visible, remove this panel

        if (isFadeOut && canvasGroup.alpha <= 0.05f)
        {
            isFadeOut = false;
            ClosePanel();
        }
    }


    public void killPanel()
    {
		Debug.Log ("Killing Panel");
        // Fading out an inactive panel would never finish, so it is only started while the panel
        // is shown.
        if (this.gameObject && this.gameObject.activeSelf)
        {
            isFadeOut = true;

            // Generate a new Hashtable and store it in local variable hash1
            Hashtable hash1 = new Hashtable();

            hash1.Add("from", 1f);
            hash1.Add("to", 0f);
            hash1.Add("time", .2f);

            hash1.Add("onupdate", "TweenedSomeValue");

            // Assign our new hashtable to a variable type Hashtable and provide the starting value, ending value and tween time

            iTween.ValueTo(gameObject, hash1);
        }

    }

	

    public void ClosePanel()
    {
		for(int i=0;i<barGraphArray.Length;i++)
		{
			barGraphArray [i].fillAmount = 0;
			barGraphArray [i].GetComponent<GradienHandlerScript> ().setGradientColor(0,"0");
		}

        this.gameObject.SetActive(false);
    }
}
