/*
 * Runs the level-select menu. It shows or hides the world list and the unlock panel through
 * Animator bools. It fills ten world slots with a completion percent or a lock icon read from
 * PlayerPrefs. It also walks the player through unlocking a locked world with diamonds kept under
 * "LIVES", falling back to a shop redirect. Update polls the scene manager's state every frame to
 * show or hide panels. bgNumber, set by click_selectBackground or click_LevelSelect, is the world
 * that click_yes, click_no and setPercentText act on, and setName and setDiamonds supply the
 * prompt name and price.
 */
using UnityEngine;
using UnityEngine.UI;
using Analytics;
using System.Collections.Generic;


public class levelSelectorScript : MonoBehaviour {
	
	/// <summary>
	/// The three managers are looked up by GameObject name in Start, so Update and the click
	/// handlers rely on Start having run first.
	/// </summary>
	private sceneManagerScript scenemanager;
	private backgroundManagerScriptNoLock bgmanager;
	private progressBarScript progressbar;

	public Canvas canvas_Shop;

	public Image pnl_LevelSelect;
	public Image pnl_Progress;
	public Image pnl_confirmUnlock;
	public Image pnl_confirmStoreRedirect;
	public Image NormalWorldsPanel;
	public Image GoTWorldsPanel;

	private CanvasGroup NormalWorldGroup, GoTWorldGroup;
	public GameObject musicCredits, dummyPanel;
	public Sprite img_iconSF, img_iconGA, img_iconAU, img_iconPT, img_iconSP, Mereen, KingsLanding, Braavos, Castle, Winterfell;
	public Image img_confirmunlockIcon;
	public Text txt_bgname,txt_requiredDiamonds,txt_exploreText,txt_redirectPrompt;
	public Animator unlockPanelAnimator;
	public Animator levelSelectAnimation;
	public Animator confirmPanelAnimator;
	public Animator shopAnimator;
	public CanvasGroup levelPanelGroup;
	public Font normal_font, got_font;

	private int requiredDiamonds;
	private int bgNumber;
	private float currentProg;
	/// <summary>
	/// Slot i holds the UI for world i+1; Start fills both arrays from objects named
	/// "txt_percent1".."txt_percent10" and "img_lock1".."img_lock10".
	/// </summary>
	private GameObject[] txt_percentArr = new GameObject[10];
	private GameObject[] img_lockArr = new GameObject[10];
	private string bgName = string.Empty;
	private GameObject[] arryOfTextGameObjects;
	/// <summary>
	/// Holds the last percent text written by setPercentText, e.g. "75%", and stays empty until
	/// that method runs.
	/// </summary>
	public string globalPercent = string.Empty;
	
	// Use this for initialization
	void Awake () {
		// The disabled Animator doubles as a "menu never opened" flag: click_LevelSelect and
		// click_back check enabled == false to pick their first-open path.
		pnl_LevelSelect.GetComponent<Animator> ().enabled = false;
		levelPanelGroup.GetComponent<CanvasGroup>();
		levelPanelGroup.blocksRaycasts = false;
		// Only one of these two groups is visible and clickable at a time; click_LevelSelect flips
		// alpha, interactable and blocksRaycasts on both together.
		NormalWorldGroup = NormalWorldsPanel.GetComponent<CanvasGroup>();
		GoTWorldGroup = GoTWorldsPanel.GetComponent<CanvasGroup>();

	
	}

	void Start () {
		scenemanager = GameObject.Find ("SceneManager").GetComponent<sceneManagerScript> ();
		bgmanager = GameObject.Find ("BackgroundManager").GetComponent<backgroundManagerScriptNoLock> ();
		progressbar = GameObject.Find ("UnlockedElementsPanel").GetComponent<progressBarScript> ();
		for (int i=0; i<=9; i++) {
			txt_percentArr [i] = GameObject.Find ("txt_percent" + (i + 1));
			img_lockArr [i] = GameObject.Find ("img_lock" + (i + 1));
		}
		// The store-redirect panel starts hidden; askForStoreRedirect is what shows it.
		pnl_confirmStoreRedirect.gameObject.SetActive (false);

	}
	
	// Update is called once per frame
	public void Update(){
		if (scenemanager.isState (sceneManagerScript.GAMESTATE.OPENINGSCENE)) {
			
			// The list and the unlock panel are kept in opposite states, so a hidden list forces
			// the unlock panel visible and stops the list from catching clicks.
			if (levelSelectAnimation.GetBool ("isLevelPanelHidden")) {
				unlockPanelAnimator.SetBool ("isUnlockPanelHidden", false);
				levelPanelGroup.blocksRaycasts = false;
			}
			
			
			if (unlockPanelAnimator.GetBool ("isUnlockPanelHidden")) {
				
				// The progress panel is deactivated only once its Image alpha has reached 0, so it
				// is not switched off while still visible.
				if (pnl_Progress.GetComponent<Image> ().color.a <= 0f) {
					
					pnl_Progress.gameObject.SetActive (false);
					
				}
				
			}
			
			
			
		}
		if (scenemanager.isState (sceneManagerScript.GAMESTATE.INITIALIZE)) {
			pnl_LevelSelect.gameObject.SetActive (false);
			pnl_confirmStoreRedirect.gameObject.SetActive (false);
		}
		if (scenemanager.isState (sceneManagerScript.GAMESTATE.DIE)) {
			
			pnl_LevelSelect.gameObject.SetActive (true);
			pnl_LevelSelect.GetComponent<Animator>().enabled=false;
			
			
			
		}
		
		
		if (scenemanager.isState (sceneManagerScript.GAMESTATE.GAMEOVERSCENE)) {
			
			// A stored value of 1 hides both the progress and level-select panels on the game-over
			// scene; any other value, including a missing key, leaves them alone.
			if (PlayerPrefs.GetInt ("isCurrentBGComplete") == 1) {
				pnl_Progress.gameObject.SetActive (false);
				pnl_LevelSelect.gameObject.SetActive (false);
			}
			
			if (levelSelectAnimation.GetBool ("isLevelPanelHidden")) {
				unlockPanelAnimator.SetBool ("isUnlockPanelHidden", false);
				levelPanelGroup.blocksRaycasts = false;
			}
			
			
			if (unlockPanelAnimator.GetBool ("isUnlockPanelHidden")) {
				
				if (pnl_Progress.GetComponent<Image> ().color.a <= 0f) {
					
					pnl_Progress.gameObject.SetActive (false);
					
				}
				
			}
			
			
			
		}
	}

	/// <summary>
	/// Searches by tag on every call and expects each object tagged "textUI" to carry a Text
	/// component.
	/// </summary>
	public void setFontForAllText(bool GoTMode){
	
		arryOfTextGameObjects = GameObject.FindGameObjectsWithTag ("textUI");
		Debug.Log ("Find all the textUI count: "+arryOfTextGameObjects.Length);
		for(int i=0;i<arryOfTextGameObjects.Length;i++)
		{
			if(GoTMode)
				arryOfTextGameObjects [i].GetComponent<Text>().font= got_font;
			else
				arryOfTextGameObjects [i].GetComponent<Text>().font= normal_font;
		}

	}

	/// <summary>
	/// The true path shows the second world set and marks world 6 unlocked in PlayerPrefs on every
	/// call, so that world never needs diamonds. Music restarts only when IsGoTMode actually
	/// changes value.
	/// </summary>
	public void click_LevelSelect(bool GoTMode)
	{
		musicManager.instance.playButtonSound ();
		if (GoTMode)
		{
			bgmanager.snowParticle.Play ();
			showMusicCredits ();
			if (!SerializableGame._CURRENTGAME.metrics.IsGoTMode) {
				SerializableGame._CURRENTGAME.metrics.IsGoTMode = true;
				musicManager.instance.restartTrackSequence ();
			}
			NormalWorldGroup.alpha = 0;
			NormalWorldGroup.interactable = false;
			NormalWorldGroup.blocksRaycasts = false;
			GoTWorldGroup.alpha = 1;
			GoTWorldGroup.interactable = true;
			GoTWorldGroup.blocksRaycasts = true;
			// Index 5 is world 6's lock icon; bgNumber is set to 6 so setPercentText refreshes
			// that slot.
			img_lockArr [5].SetActive (false);
			bgNumber = 6;
			PlayerPrefs.SetInt ("isBG" + bgNumber + "Unlocked", 1);
			setPercentText ();
		}
		else
		{
			bgmanager.snowParticle.Clear ();
			bgmanager.snowParticle.Pause ();
			hideMusicCredits ();
			if (SerializableGame._CURRENTGAME.metrics.IsGoTMode) {
				SerializableGame._CURRENTGAME.metrics.IsGoTMode = false;
				musicManager.instance.restartTrackSequence ();
			}
			GoTWorldGroup.alpha = 0;
			GoTWorldGroup.interactable = false;
			GoTWorldGroup.blocksRaycasts = false;
			NormalWorldGroup.alpha = 1;
			NormalWorldGroup.interactable = true;
			NormalWorldGroup.blocksRaycasts = true;
		}


		// On the first open the Animator is enabled and the unlock panel is marked hidden. After
		// that each call toggles isUnlockPanelHidden and sets isLevelPanelHidden to its opposite,
		// so unlock-hidden true becomes false and the list becomes hidden.
		if (pnl_LevelSelect.GetComponent<Animator> ().enabled == false) {
			unlockPanelAnimator.SetBool ("isUnlockPanelHidden", true);
			pnl_LevelSelect.GetComponent<Animator> ().enabled = true;	
			setProgressForAllBackgrounds();
		} else {
			unlockPanelAnimator.SetBool ("isUnlockPanelHidden",!unlockPanelAnimator.GetBool ("isUnlockPanelHidden"));
			levelSelectAnimation.SetBool ("isLevelPanelHidden", !unlockPanelAnimator.GetBool ("isUnlockPanelHidden"));
			if(!levelSelectAnimation.GetBool ("isLevelPanelHidden"))
			{
				setProgressForAllBackgrounds();
				levelPanelGroup.blocksRaycasts = true;
			}
			else
				levelPanelGroup.blocksRaycasts = false;
		}
		// Re-syncs raycast blocking with the final list flag, which also covers the first-open
		// branch where it was not set.
		if (!levelSelectAnimation.GetBool ("isLevelPanelHidden")) {
			levelPanelGroup.blocksRaycasts = true;
		} else {
			levelPanelGroup.blocksRaycasts = false;
		}


		// Reactivates the progress panel because Update may have switched it off after it faded.
		if (!pnl_Progress.gameObject.activeSelf) {   
			
			pnl_Progress.gameObject.SetActive(true);		
		}

		if (!GoTMode) 
		{
			bgmanager.getUIManager().flurryManager.getFlurryInstance ().LogEvent ("Explore Other Worlds Pressed");
		} 
		else 
		{

			bgmanager.getUIManager().flurryManager.getFlurryInstance ().LogEvent ("Discover Thrones Pressed");
		}

	}

	public void showMusicCredits()
	{
		dummyPanel.SetActive (false);
		musicCredits.SetActive (true);
	}
	public void hideMusicCredits()
	{
		musicCredits.SetActive (false);
		dummyPanel.SetActive (true);
	}
	public void click_back()
	{
		musicManager.instance.playButtonSound ();
		Debug.Log ("click_back and currentBg :: " + bgmanager.getCurrentBG ());
		// Worlds above 5, i.e. 6 to 10, count as the second set. Unlike click_LevelSelect, the
		// music restarts here even if the mode did not change.
		if (bgmanager.getCurrentBG () > 5) {
			SerializableGame._CURRENTGAME.metrics.IsGoTMode = true;
			Debug.Log ("click_back and got currentBg");
			bgmanager.snowParticle.Play ();
		} else {
			SerializableGame._CURRENTGAME.metrics.IsGoTMode = false;
			Debug.Log ("click_back and not got currentBg");
			bgmanager.snowParticle.Clear ();
			bgmanager.snowParticle.Pause ();
		}
		musicManager.instance.restartTrackSequence ();
		if (pnl_LevelSelect.GetComponent<Animator> ().enabled == false) {
			unlockPanelAnimator.SetBool ("isUnlockPanelHidden", true);
			pnl_LevelSelect.GetComponent<Animator> ().enabled = true;	
			setProgressForAllBackgrounds();
		} else {
			unlockPanelAnimator.SetBool ("isUnlockPanelHidden",!unlockPanelAnimator.GetBool ("isUnlockPanelHidden"));
			levelSelectAnimation.SetBool ("isLevelPanelHidden", !unlockPanelAnimator.GetBool ("isUnlockPanelHidden"));
			if(!levelSelectAnimation.GetBool ("isLevelPanelHidden"))
			{
				setProgressForAllBackgrounds();
				levelPanelGroup.blocksRaycasts = true;
			}
			else
				levelPanelGroup.blocksRaycasts = false;
		}
		if (!levelSelectAnimation.GetBool ("isLevelPanelHidden")) {
			levelPanelGroup.blocksRaycasts = true;
		} else {
			levelPanelGroup.blocksRaycasts = false;
		}


		if (!pnl_Progress.gameObject.activeSelf) {   
			
			pnl_Progress.gameObject.SetActive(true);		
		}
	}

	/// <summary>
	/// For each world 1 to 10, an unlocked one shows PROGRESSION_BGi divided by that world's size
	/// constant, rounded to a whole percent. For example, 45 of 60 gives 0.75, shown as "75%". A
	/// locked world gets empty text and its lock icon. Missing keys read as 0, so an unlocked world
	/// with no progress shows "0%".
	/// </summary>
	public void setProgressForAllBackgrounds(){

		for (int i=1; i<=10; i++) {
			if (PlayerPrefs.GetInt ("isBG" + i + "Unlocked") == 1) {
				float progress = 0;
				switch (i) {
				case 1:
					progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i) / (float)CONSTANTS._SIZEBG1;
					break;
				case 2:
					progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i) / (float)CONSTANTS._SIZEBG2;
					break;
				case 3:
					progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i) / (float)CONSTANTS._SIZEBG3;
					break;
				case 4:
					progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i) / (float)CONSTANTS._SIZEBG4;
					break;
				case 5:
					progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i)/(float)CONSTANTS._SIZEBG5;
					break;
				case 6:
					progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i)/(float)CONSTANTS._SIZEBG6;
					break;
				case 7:
					progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i)/(float)CONSTANTS._SIZEBG7;
					break;
				case 8:
					progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i)/(float)CONSTANTS._SIZEBG8;
					break;
				case 9:
					progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i)/(float)CONSTANTS._SIZEBG9;
					break;	
				case 10:
					progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + i)/(float)CONSTANTS._SIZEBG10;
					break;
				default:
					progress = 0;
					break;
				}

				txt_percentArr [i - 1].GetComponent<Text> ().text = string.Empty + (Mathf.Round (100f * progress)) + "%";

				img_lockArr [i - 1].SetActive (false);
			} else {
				txt_percentArr [i - 1].GetComponent<Text> ().text = string.Empty ;
				img_lockArr [i - 1].SetActive (true);
			}
		}

	}


	/// <summary>
	/// Stores bgNum in bgNumber for the later confirm handlers. An unlocked world is applied at
	/// once and the menu closes via click_back. A locked one fills and opens the confirm panel
	/// instead. Either way one analytics event is logged with Status "Unlocked" or "Locked" and the
	/// app version.
	/// </summary>
	public void click_selectBackground(int bgNum)
	{
		string eventName = bgmanager.getBgNameFromBgNumber (bgNum) + " Pressed";
		string result = " ";
		bgNumber = bgNum;
		
		if (PlayerPrefs.GetInt ("isBG" + bgNum + "Unlocked") == 1) {
			result = "Unlocked";
			bgmanager.setBackground (bgNumber);
			click_back ();
			
		} else {
			result = "Locked";
			string narrationText = string.Empty;
			// Picks the icon for the locked world and the name used in the "Explore 100% of ..."
			// line; cases 1 and 6 set only the icon and leave that name empty.
			switch (bgNum) {
			case 1:
				img_confirmunlockIcon.sprite = img_iconSF;
				break;
			case 2:
				img_confirmunlockIcon.sprite = img_iconAU;
				narrationText = "Patagonia";
				break;
			case 3:
				img_confirmunlockIcon.sprite = img_iconGA;
				narrationText = "San Francisco";
				break;
			case 4:
				img_confirmunlockIcon.sprite = img_iconPT;
				narrationText = "Goa";
				break;
			case 5:
				img_confirmunlockIcon.sprite = img_iconSP;
				narrationText = "Australia";
				break;
			case 6:
				img_confirmunlockIcon.sprite = Mereen;
				break;
			case 7:
				img_confirmunlockIcon.sprite = KingsLanding;
				narrationText = "Home of Dragons";
				break;
			case 8:
				img_confirmunlockIcon.sprite = Braavos;
				narrationText = "Land of Kings";
				break;
			case 9:
				img_confirmunlockIcon.sprite = Castle;
				narrationText = "Land of Titans";
				break;
			case 10:
				img_confirmunlockIcon.sprite = Winterfell;
				narrationText = "The Wall";
				break;
			default:
				break;
			}
			// The world name and price come from bgName and requiredDiamonds, which setName and
			// setDiamonds must have set beforehand, not from bgNum.
			txt_exploreText.text="Explore 100% of "+narrationText+" to unlock "+bgName;
			txt_bgname.text = "OR\nUnlock " + bgName + " now?";
			txt_requiredDiamonds.text = "x " + requiredDiamonds;
			// The confirm panel replaces the world list; click_yes and click_no bring the list
			// back.
			pnl_LevelSelect.gameObject.SetActive (false);
			pnl_confirmUnlock.gameObject.SetActive (true);
			confirmPanelAnimator.SetBool ("isConfirmPanelHidden", false);
		}
		
		Analytics.IAnalytics analytics = bgmanager.getUIManager().flurryManager.getFlurryInstance ();
		Dictionary<string, string> map = new Dictionary<string, string>
		{
			{ "Status", result},
			{ "AppVersion", Application.version},
		};
		analytics.LogEvent(eventName, map);

	}
	


	public void click_yes()
	{
		// Diamonds are the "LIVES" pref, and a balance equal to the price is enough. For example,
		// 120 with a price of 100 leaves 20, and 100 leaves 0.
		if (PlayerPrefs.GetInt ("LIVES") >= requiredDiamonds) {
			PlayerPrefs.SetInt ("LIVES", PlayerPrefs.GetInt ("LIVES") - requiredDiamonds);	
			PlayerPrefs.SetInt ("isBG" + bgNumber + "Unlocked", 1);
			img_lockArr [bgNumber - 1].SetActive (false);
			setPercentText ();
			confirmPanelAnimator.SetBool ("isConfirmPanelHidden", true);
			pnl_LevelSelect.gameObject.SetActive (true);
			bgmanager.setBackground (bgNumber);
			bgmanager.getUIManager ().flurryManager.getFlurryInstance ().LogEvent (bgmanager.getBgNameFromBgNumber (bgNumber) + " Unlock Yes");
			
		} else {
			// With too few diamonds, nothing is spent and the redirect prompt appears.
			askForStoreRedirect ();
		}
		
	}
	/// <summary>
	/// Hides the confirm panel through its animator and shows the redirect panel; click_noRedirect
	/// reverses both steps.
	/// </summary>
	private void askForStoreRedirect()
	{
		txt_redirectPrompt.text="You need more diamonds to unlock "+bgName;
		pnl_confirmStoreRedirect.gameObject.SetActive(true);
		confirmPanelAnimator.SetBool ("isConfirmPanelHidden", true);

	}
	/// <summary>
	/// Opens the shop canvas and resets the animator speed to 1; the redirect panel stays active
	/// underneath.
	/// </summary>
	public void click_yesRedirect(){
		canvas_Shop.gameObject.SetActive(true);
		shopAnimator.speed = 1;
		if(shopAnimator.GetBool("isShopHidden"))
			shopAnimator.SetBool ("isShopHidden", false);
		
	}
	public void click_noRedirect(){
		pnl_confirmStoreRedirect.gameObject.SetActive(false);
		pnl_confirmUnlock.gameObject.SetActive (true);
		confirmPanelAnimator.SetBool ("isConfirmPanelHidden", false);
	}
	
	/// <summary>
	/// Uses the same ratio as setProgressForAllBackgrounds but for bgNumber only, cast to int
	/// before formatting, e.g. 0.755 gives 75.5, rounded to 76, so "76%". bgNumber must be 1 to 10,
	/// because it indexes slot bgNumber - 1.
	/// </summary>
	private void setPercentText()
	{
		float progress = 0f;

		switch (bgNumber) {
		case 1:
			progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber) / (float)CONSTANTS._SIZEBG1;
			break;
		case 2:
			progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber) / (float)CONSTANTS._SIZEBG2;
			break;
		case 3:
			progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber) / (float)CONSTANTS._SIZEBG3;
			break;
		case 4:
			progress = (float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber) / (float)CONSTANTS._SIZEBG4;
			break;
		case 5:
			progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber)/(float)CONSTANTS._SIZEBG5;
			break;
		case 6:
			progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber)/(float)CONSTANTS._SIZEBG6;
			break;
		case 7:
			progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber)/(float)CONSTANTS._SIZEBG7;
			break;
		case 8:
			progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber)/(float)CONSTANTS._SIZEBG8;
			break;
		case 9:
			progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber)/(float)CONSTANTS._SIZEBG9;
			break;
		case 10:
			progress=(float)PlayerPrefs.GetInt ("PROGRESSION_BG" + bgNumber)/(float)CONSTANTS._SIZEBG10;
			break;
		default:
			progress = 0;
			break;
		}
		txt_percentArr [bgNumber - 1].GetComponent<Text> ().text = string.Empty + (int)Mathf.Round (100f * progress) + "%";
		// Copies the slot text so getGlobalPercent can return it later.
		globalPercent= txt_percentArr [bgNumber - 1].GetComponent<Text> ().text;
	}
	public string getGlobalPercent()
	{
		return globalPercent;
	}
	/// <summary>
	/// Cancels the unlock: hides the confirm panel, shows the list again and logs the refusal for
	/// the current bgNumber.
	/// </summary>
	public void click_no()
	{
		confirmPanelAnimator.SetBool ("isConfirmPanelHidden", true);
		pnl_LevelSelect.gameObject.SetActive (true);
		bgmanager.getUIManager ().flurryManager.getFlurryInstance ().LogEvent (bgmanager.getBgNameFromBgNumber (bgNumber) + " Unlock No");
	}
	
	/// <summary>
	/// Feeds the world name into the confirm and redirect prompts.
	/// </summary>
	public void setName(string name)
	{
		bgName = name;
	}
	/// <summary>
	/// Sets the diamond price that click_yes checks and subtracts.
	/// </summary>
	public void setDiamonds(int reqDiamonds)
	{
		requiredDiamonds = reqDiamonds;
	}
	private void checkWhichWorldAndInit(){

		if(bgNumber<=5){

		}
		else{


		}



	}
}
