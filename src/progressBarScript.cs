/*
 * Drives the end-of-round progress panel: setProgress counts a percentage label toward a new
 * value, setUnlocksBar grows a filler image toward a target fraction and picks a message from the
 * game state and stored per-world PlayerPrefs, and changeIcon swaps the world icon. Both
 * animations are InvokeRepeating loops that start after one second, tick every 0.03 s and cancel
 * themselves on reaching their target. Start values carry over between calls and are zeroed only
 * by resetProgressValueFrom.
 */
using UnityEngine;
using UnityEngine.UI;

public class progressBarScript : MonoBehaviour {

	sceneManagerScript scenemanager;
	backgroundManagerScriptNoLock bgmanager;

	public Animator unlockPanelAnimator;
	public Text progressText;
	public Text numberOfElementsUnlocked;
	public Image fillerBar;
	public Image emptyProgressBar;
	public Image progressBarIcon;
	
	public Sprite img_iconSF;
	public Sprite img_iconGA;
	public Sprite img_iconAU;
	public Sprite img_iconPT;
	public Sprite img_iconSP;
	
	public Sprite Mereen;
	public Sprite KingsLanding;
	public Sprite Braavos;
	public Sprite Castle;
	public Sprite Winterfell;
	
	float progressValue;
	float progressValueFrom;
	
	float fillTo;
	float fillFrom;
	
	void Start () {
		
		scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		bgmanager = GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
	}
	
	public void setProgress(float progress){
		// The previous target becomes the start of the count. Both are rounded to hundredths so
		// the 0.01 steps in incrementText can land exactly on the target.
		progressValueFrom = Mathf.Round(progressValue*100f)/100f;
		progressValue = Mathf.Round(progress*100f)/100f;
		
		InvokeRepeating("incrementText",1f,0.03f);
		
	}
	
	void incrementText(){

		// Re-rounding each tick removes the float drift from repeated 0.01 additions, and the
		// exact equality test below depends on it. For example, going from 0.42 to 0.45 shows 43%,
		// 44%, 45% and then stops.
		progressValueFrom = Mathf.Round(progressValueFrom*100f)/100f;
		
		if(progressValueFrom == progressValue){
			CancelInvoke("incrementText");
			progressText.text = "" + Mathf.Round(100f * progressValueFrom) + "%";		
		}
		else{
		
			if(progressValue < progressValueFrom)
			{
				progressValueFrom -= .01f;
			}
			else{
				progressValueFrom += .01f;
			}
			progressText.text = "" + Mathf.Round(100f * progressValueFrom) + "%";
		}
	}
	
	public void setUnlocksBar(float value,int numOfElements,int remainingElements){
		
		fillTo = value;
		string retryMsgPart1 = "Try again! ";
		string retryMsgPart2 = "Unlock " + remainingElements + " more elements to complete this world.";
		string unlockMsg = "Unlock " + remainingElements + " elements to complete this world.";
		// The fill animation runs only when this round unlocked something; otherwise the bar keeps
		// its current width.
		if (numOfElements != 0)
		{
			InvokeRepeating("animateFillBar", 1.0f, 0.03f);
		}
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.OPENINGSCENE)){
			
			if(numOfElements == 0 && PlayerPrefs.GetInt("CompletedBg" + bgmanager.getCurrentBG())!=1)
			{
				numberOfElementsUnlocked.text = unlockMsg;
			}
			else if(numOfElements == 1)
				numberOfElementsUnlocked.text = "You unlocked " + numOfElements + " element!";
			else
				numberOfElementsUnlocked.text = "You unlocked " + numOfElements + " elements!";
			// A completed world overrides any message chosen above.
			if (PlayerPrefs.GetInt("CompletedBg" + bgmanager.getCurrentBG()) == 1)
			{
				numberOfElementsUnlocked.text = "World complete!";
			}
			
		}else if(scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE)){
			if(bgmanager.getCurrentBG() == bgmanager.getBGsetOnOpeningScreen()){
					if(numOfElements == 0){
                        if (PlayerPrefs.GetInt("CompletedBg" + bgmanager.getCurrentBG()) != 1)
                            numberOfElementsUnlocked.text = retryMsgPart1 + retryMsgPart2;
                        else
                            numberOfElementsUnlocked.text = "World complete!";
				}else if(numOfElements == 1)
					numberOfElementsUnlocked.text = "You unlocked " + numOfElements + " new element!";
				else
					numberOfElementsUnlocked.text = "You unlocked " + numOfElements + " new elements!";
			}
			else
			{
				// When the shown world is not the one picked on the opening screen, the count
				// comes from that world's stored PROGRESSION_BG value instead of the argument.
				numOfElements = PlayerPrefs.GetInt("PROGRESSION_BG"+bgmanager.getCurrentBG());
				if (numOfElements == 0)
					numberOfElementsUnlocked.text = retryMsgPart2;
				else if(numOfElements == 1)
					numberOfElementsUnlocked.text = "You unlocked " + numOfElements + " element!";
				else
					numberOfElementsUnlocked.text = "You unlocked " + numOfElements + " elements!";

			}
		}				
	}
	
	/// <summary>
	/// Widens the bar by 0.01 of its parent per tick by moving anchorMax.x, so 0.30 to 0.35 takes
	/// five ticks. fillFrom is never rounded, so the stop test uses &gt;= rather than equality.
	/// </summary>
	void animateFillBar(){
		if (fillFrom >= fillTo)
		{
				CancelInvoke("animateFillBar");
				
				Vector2 temp = fillerBar.GetComponent<RectTransform>().anchorMax;
				temp.x = fillFrom;
				fillerBar.GetComponent<RectTransform>().anchorMax = temp;
				temp = fillerBar.GetComponent<RectTransform>().offsetMax;
				temp.x = -2.6f;
				fillerBar.GetComponent<RectTransform>().offsetMax = temp;
		}else{
			fillFrom += .01f;
				Vector2 temp = fillerBar.GetComponent<RectTransform>().anchorMax;
				temp.x = fillFrom;
				fillerBar.GetComponent<RectTransform>().anchorMax = temp;
				temp = fillerBar.GetComponent<RectTransform>().offsetMax;
				temp.x = -2.6f;
				fillerBar.GetComponent<RectTransform>().offsetMax = temp;
		}
	}
	
	public void resetProgressBar(){
		Vector2 temp  = fillerBar.GetComponent<RectTransform>().anchorMax;
		// Shrinks the bar to a sliver without touching fillFrom, so a later animateFillBar still
		// starts from the stored fill value.
		temp.x = 0.005f;
		fillerBar.GetComponent<RectTransform>().anchorMax = temp;
	}
	
	void setProgressBarPositionWithText(){
		// Sets the empty bar's vertical anchors and zeroes its offsets so the rect matches the
		// anchors exactly. This band (0.4262–0.90747) and the one in the next method
		// (0.2634–0.7452) are both about 0.48 tall.
		Vector2 temp = emptyProgressBar.GetComponent<RectTransform>().anchorMin;
		temp.y = 0.4262f;
		emptyProgressBar.GetComponent<RectTransform>().anchorMin = temp;
		temp = emptyProgressBar.GetComponent<RectTransform>().anchorMax;
		temp.y = 0.90747f;
		emptyProgressBar.GetComponent<RectTransform>().anchorMax = temp;
		
		emptyProgressBar.GetComponent<RectTransform>().offsetMax = Vector2.zero;
	    emptyProgressBar.GetComponent<RectTransform>().offsetMin = Vector2.zero;
	}
	
	void setProgressBarPositionWithOutText(){
		Vector2 temp = emptyProgressBar.GetComponent<RectTransform>().anchorMin;
		temp.y = 0.2634f;
		emptyProgressBar.GetComponent<RectTransform>().anchorMin = temp;
		temp = emptyProgressBar.GetComponent<RectTransform>().anchorMax;
		temp.y = 0.7452f;
		emptyProgressBar.GetComponent<RectTransform>().anchorMax = temp;
		
		emptyProgressBar.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		emptyProgressBar.GetComponent<RectTransform>().offsetMin = Vector2.zero;
	}
	
	public void changeIcon(int bgnum){
		// Values 1–10 each select one sprite; any other value leaves the current icon in place.
		switch(bgnum){
		case 1:
			progressBarIcon.sprite = img_iconSF;
			break;
		case 2:
			progressBarIcon.sprite = img_iconAU;
			break;
		case 3:
			progressBarIcon.sprite = img_iconGA;
			break;
		case 4:
			progressBarIcon.sprite = img_iconPT;
			break;
		case 5:
			progressBarIcon.sprite = img_iconSP;
			break;
		case 6:
			progressBarIcon.sprite = Mereen;
			break;
		case 7:
			progressBarIcon.sprite = KingsLanding;
			break;
		case 8:
			progressBarIcon.sprite = Braavos;
			break;
		case 9:
			progressBarIcon.sprite = Castle;
			break;
		case 10:
			progressBarIcon.sprite = Winterfell;
			break;
		default:
			break;
		}
		
	}
	
	public void resetProgressValueFrom(){
		if(bgmanager.getCurrentBG() != bgmanager.getBGsetOnOpeningScreen()){
			// Zeroed only when another world is shown, so results for the opening-screen world
			// keep animating from their last values.
			progressValueFrom = 0;progressValue = 0;fillTo = 0;fillFrom = 0;
		}
	}
}
