/*
 * Drives a progress bar of score against the saved HIGHSCORE preference, with two markers at the
 * current game's average score and session high score as fractions of it. Awake slides the panel
 * out, and when that finishes the canvas group is hidden and reset zeroes the fill and places the
 * markers. UpdateProgressBar tweens the fill, and each tween step checks whether it has passed a
 * marker, which starts that marker's pulse once per reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserProgressBar : MonoBehaviour
{

    public Image progressPanel;
    public Image progressBar;
    public Text highScore;
    Vector3 orgPanelPosiion;
    public Image todaysBestScore;
    public Image sessionHighScore;
    /// <summary>
    /// Unclamped ratios. The fill is compared against these, not against the clamped marker
    /// positions.
    /// </summary>
    public float todaysBestAmount;
    public float sessionHighScoreAmt;
    /// <summary>
    /// Pulse counters. Each is increased at the end of a pulse and zeroed only in reset.
    /// </summary>
    int countSessAnim = 0;
    int countTodayBestAnim = 0;
    bool isSessionCollision;
    bool isTodayBestCollision;

    void Awake()
    {
        orgPanelPosiion = progressPanel.gameObject.transform.position;
        setVisible(false);

    }

    void Start()
    {
        reset();
    }

    public void setVisible(bool isVisible)
    {
        if (isVisible == true)
        {
            // Without a positive saved high score the call changes nothing, so the bar keeps its
            // alpha and position.
            if (PlayerPrefs.GetInt("HIGHSCORE") > 0)
            {
                gameObject.GetComponent<CanvasGroup>().alpha = 1;
                iTween.MoveTo(progressPanel.gameObject, iTween.Hash("y", 21f, "time", 0.5f, "delay", 0.1f));
            }
        }
        else
        {
            // When the slide-out ends, iTween calls onSlideOut on this object.
            iTween.MoveTo(progressPanel.gameObject, iTween.Hash("y", -30f, "time", 0.5f, "delay", 0.1f, "onComplete", "onSlideOut", "onCompleteTarget", gameObject));        }

    
    }

    void onSlideOut()
    {
        
        gameObject.GetComponent<CanvasGroup>().alpha = 0;
        reset();

        
    }

    public void reset()
    {

        isTodayBestCollision = false;
        isSessionCollision = false;
        countSessAnim = 0;
        countTodayBestAnim = 0;
        
        int highScoreInt = PlayerPrefs.GetInt("HIGHSCORE");
        int avgScore = SerializableGame._CURRENTGAME.metrics.AverageScore;
        int sessionHighScoreInt = SerializableGame._CURRENTGAME.metrics.SessionHighscore;

        progressBar.fillAmount = 0;
        highScore.text = highScoreInt.ToString();

        
        // With no saved high score, the markers' active states and stored ratios keep their
        // previous values.
        if (highScoreInt > 0)
        {
            if (avgScore > 0)
            {
                todaysBestScore.gameObject.SetActive(true);
                // The ratio is clamped to 0.1–0.9 for placement, and the marker spans 0.05 on
                // either side of it. Average 45 against high 100 gives anchors 0.40 to 0.50.
                // Average 5 gives 0.05, which is clamped to 0.1, so the anchors are 0.05 to 0.15.
                float avgAmount = (float)avgScore / (float)highScoreInt;
                todaysBestAmount = avgAmount;
                if (avgAmount >= 0.9f)
                {
                    avgAmount = 0.9f;
                }
                else if (avgAmount <= 0.1f)
                {
                    avgAmount = 0.1f;
                }
                Vector2 markAnchorMax = todaysBestScore.GetComponent<RectTransform>().anchorMax;
                markAnchorMax.x = avgAmount + 0.05f;
                todaysBestScore.GetComponent<RectTransform>().anchorMax = markAnchorMax;

                Vector2 markAnchorMin = todaysBestScore.GetComponent<RectTransform>().anchorMin;
                markAnchorMin.x = avgAmount - 0.05f;
                todaysBestScore.GetComponent<RectTransform>().anchorMin = markAnchorMin;

            }
            else
            {
                todaysBestScore.gameObject.SetActive(false);
            }


            if (sessionHighScoreInt > 0)
            {
                sessionHighScore.gameObject.SetActive(true);
                
                // Session 120 against high 100 gives 1.2, which is drawn at 0.9 but stored as 1.2.
                // Because Image keeps fillAmount within 0–1, this marker then never pulses.
                float avgAmount = (float)sessionHighScoreInt / (float)highScoreInt;
                sessionHighScoreAmt = avgAmount;
                if (avgAmount >= 0.9f)
                {
                    avgAmount = 0.9f;
                }
                else if (avgAmount <= 0.1f)
                {
                    avgAmount = 0.1f;
                }
                Vector2 markAnchorMax = sessionHighScore.GetComponent<RectTransform>().anchorMax;
                markAnchorMax.x = avgAmount + 0.05f;
                sessionHighScore.GetComponent<RectTransform>().anchorMax = markAnchorMax;

                Vector2 markAnchorMin = sessionHighScore.GetComponent<RectTransform>().anchorMin;
                markAnchorMin.x = avgAmount - 0.05f;
                sessionHighScore.GetComponent<RectTransform>().anchorMin = markAnchorMin;
            }
            else
            {
                sessionHighScore.gameObject.SetActive(false);
            }

        }
    }

    public void UpdateProgressBar(int Score)
    {

        // Score 50 against a high score of 100 gives a target of 0.5. Stopping this object's
        // tweens first makes a new call restart from the current fill.
        float amount = (float)Score / (float)PlayerPrefs.GetInt("HIGHSCORE");
        
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", progressBar.fillAmount, "to", amount, "time", 0.3f, "onupdatetarget", gameObject,
           "onupdate", "tweenOnUpdateCallBack", "easetype", iTween.EaseType.linear));

    }

    /// <summary>
    /// Runs on every step of the fill tween. A marker's pulse starts on the first step where the
    /// fill reaches its unclamped ratio.
    /// </summary>
    void tweenOnUpdateCallBack(float newValue)
    {
        progressBar.fillAmount = newValue;
        if (progressBar.fillAmount >= todaysBestAmount && isTodayBestCollision == false)
        {
            Debug.Log ("Collision of AvgScore");
            isTodayBestCollision = true;
            scaleTodayBestAnim();
        }

        if (progressBar.fillAmount >= sessionHighScoreAmt && isSessionCollision==false)
        {
            isSessionCollision = true;
            Debug.Log("Collision of SessionHighScore");
            scaleSessionAnim();
        }
    }
    /// <summary>
    /// One pulse shrinks the marker to 0.8 (z to 0) over 0.5 s. scaleTodayAnimCallback then
    /// restores it over 0.5 s, and scaleTodayAnimCallback2 counts the pulse.
    /// </summary>
    void scaleTodayBestAnim()
    {
        iTween.ScaleTo(todaysBestScore.gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0f), "time", 0.5f, "onCompleteTarget", gameObject,
                      "onComplete", "scaleTodayAnimCallback", "easetype", iTween.EaseType.linear));
    }

    void scaleTodayAnimCallback()
    {
        iTween.ScaleTo(todaysBestScore.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "onCompleteTarget", gameObject,
                     "onComplete", "scaleTodayAnimCallback2", "easetype", iTween.EaseType.linear));
    }

    void scaleTodayAnimCallback2()
    {
        countTodayBestAnim++;
        // The pulse repeats while the count is 1 to 3, so there are four pulses in all, about four
        // seconds.
        if(countTodayBestAnim <= 3 ){
            Debug.Log("Anim again scaleToday "+countTodayBestAnim);
            scaleTodayBestAnim();
        }
        
    }

    /// <summary>
    /// Same pulse chain as the average marker, using the session callbacks and countSessAnim.
    /// </summary>
    void scaleSessionAnim()
    {
        iTween.ScaleTo(sessionHighScore.gameObject, iTween.Hash("scale", new Vector3(0.8f, 0.8f, 0f), "time", 0.5f, "onCompleteTarget", gameObject,
                      "onComplete", "scaleSessionAnimCallback", "easetype", iTween.EaseType.linear));
    }

    void scaleSessionAnimCallback()
    {
        iTween.ScaleTo(sessionHighScore.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.5f, "onCompleteTarget", gameObject,
                     "onComplete", "scaleSessionAnimCallback2", "easetype", iTween.EaseType.linear));
    }

    void scaleSessionAnimCallback2()
    {
        countSessAnim ++;
        if(countSessAnim <=3){
             Debug.Log("Anim again countSessAnim "+countSessAnim);
            scaleSessionAnim();
        }
        
    }
}
