/*
 * Shows a top banner when a score passed to checkIfTheAchievement reaches the day's or the
 * session's high score from the current game's metrics. Flags let each message appear at most once
 * until reset is called. Each message sets the banner animator's showTopBarAnimation and may set
 * isSessionScore on the UI manager's label animator. Update hides the panel once the banner flag
 * is false while that label flag is still true.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserProgessTopBar : MonoBehaviour
{
    public Text mainText;
    public Image icon;
    public Image topPanel;
    int countSessAnim = 0;
    int countTodayBestAnim = 0;
    bool isSessionCollision;
    bool isTodayBestCollision;
    bool isBoth;
    public Animator topBarAnimator;
    public Sprite todaysIcons,sessioIcons;

    /// <summary>
    /// Found by name in Start, so a GameObject called UIManager that carries UIScript must exist by
    /// then, because Update and both message methods read it.
    /// </summary>
    private UIScript uiManager = null;

    void Start()
    {
        uiManager = GameObject.Find("UIManager").GetComponent<UIScript>();
    }

    void Update()
    {
        if(topPanel.gameObject.activeSelf && topBarAnimator.GetBool("showTopBarAnimation") == false && uiManager.labelhighScoreAnimation.GetBool("isSessionScore")){
            topPanel.gameObject.SetActive(false);
        }
    }

    public void reset() {
        isTodayBestCollision = false;
        isSessionCollision = false;
        isBoth=false;
        countSessAnim = 0;
        countTodayBestAnim = 0;
    }

    /// <summary>
    /// The branch order means a score reaching both targets shows only the daily message, but it
    /// also sets the session flag, which blocks a later session message. With daily 100, session 80
    /// and score 100, the first branch runs. With daily 100, session 120 and score 100, the second
    /// branch runs, and the session message can still appear at 120.
    /// </summary>
    public void checkIfTheAchievement(int score) {
        int todaysBestScore  = SerializableGame._CURRENTGAME.metrics.DailyHighscore;
        int sessionHighScore = SerializableGame._CURRENTGAME.metrics.SessionHighscore;
                
                if (todaysBestScore > 0 && score >= todaysBestScore && score >= sessionHighScore && isBoth == false && isTodayBestCollision == false){
                    isBoth = true;
                    isTodayBestCollision = true;
                    isSessionCollision = true;
                    topPanel.gameObject.SetActive(true);
                    TodayBestAnim();
                } else if (todaysBestScore > 0 && score >= todaysBestScore && isTodayBestCollision == false) {
                    isTodayBestCollision = true;
                    topPanel.gameObject.SetActive(true);
                    TodayBestAnim();
                } else if (sessionHighScore >0 && score >= sessionHighScore && isSessionCollision == false) {
                    isSessionCollision = true;
                    Debug.Log("Collision of SessionHighScore");
                    topPanel.gameObject.SetActive(true);
                    scaleSessionAnim();
                }
    }

    void TodayBestAnim(){
        mainText.text = "Today's Best Score !";
        icon.GetComponent<Image>().sprite = todaysIcons;
        topBarAnimator.SetBool("showTopBarAnimation",true);
        // The label flag is set only while the label animator's isAnimate is false;
        // scaleSessionAnim uses the same guard.
        if(uiManager.labelhighScoreAnimation.GetBool("isAnimate") == false)
            uiManager.labelhighScoreAnimation.SetBool("isSessionScore",true);

    }

    void scaleSessionAnim() {
        mainText.text = "New Session Best !";
        icon.GetComponent<Image>().sprite = sessioIcons;
        topBarAnimator.SetBool("showTopBarAnimation",true);
        if(uiManager.labelhighScoreAnimation.GetBool("isAnimate") == false)
                uiManager.labelhighScoreAnimation.SetBool("isSessionScore",true);
    }

    void resetAnim(){
        topBarAnimator.SetBool("showTopBarAnimation",false);
        uiManager.labelhighScoreAnimation.SetBool("isSessionScore",false);
        topPanel.gameObject.SetActive(false);
    }
}
