/*
 * Drives the game's on-screen UI every frame from the scene manager's GAMESTATE. Update toggles
 * canvases, animators and labels, shows the live score or a first-launch swipe hint, and keeps
 * HIGHSCORE and LIVES in PlayerPrefs in step with the blob's score. The wrong-move dialog offers
 * three ways on: spend LIVES equal to the blob's required amount to continue, open the shop to buy
 * more, or give up. A purchase started from that dialog is finished by Update once LIVES covers
 * the cost. Button handlers share flags such as tweening, showingWrongDialog and resetCamera with
 * Update. iTween calls back into this object by method name (scaleDone, countScales,
 * changeStateToInit, buttonScaleUpAnim).
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using System;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class UIScript:MonoBehaviour {
	
	private sceneManagerScript scenemanager;
	private backgroundManagerScriptNoLock bgManagerScript;
	private blobScript blob;
	private cameraScript gameCamera;
	private crossPlatformAdmobController adMobManager;
	/// <summary>
	/// Per-run guards read by Update: hasShownHighScore lets showHighScore fire once,
	/// showingWrongDialog lets showEndGameStuff run once per WRONGMOVE entry, and awaitingPurchase
	/// marks a shop opened from the wrong-move dialog.
	/// </summary>
	private bool soundflag =true,hasShownHighScore,isScoreLabelSet,awaitingPurchase,showingWrongDialog,resetCamera,tweening,showUnlockPanel,isScoreRectReset;
	/// <summary>
	/// Set to 3 on INITIALIZE and to 0 during the tutorial; on the first launch showHighScore stays
	/// silent while this is below 1.
	/// </summary>
	private int showHighScoreAnimCount = 3;
	/// <summary>
	/// Gates the game-over block that brings back the play button and bottom panels; it is cleared
	/// when the high-score popup starts.
	/// </summary>
	private bool showBottomPanel = true;
	private bool shareButtonClicked;
	
	public GameObject guiTextPrefab;

	public Font characterFont;
	public Font numericFont;

	public Canvas canvas_Bottom;
	public Canvas canvas_WrongMove;
	public Canvas canvas_Score;
	public Canvas canvas_Shop;
	public Canvas canvas_Play;

	public UnityEngine.UI.Button btn_Play;
	public UnityEngine.UI.Button btn_Leaderboard;
	public UnityEngine.UI.Button btn_Sound;
	public UnityEngine.UI.Button btn_Share;
	public UnityEngine.UI.Button btnShop;
	public UnityEngine.UI.Button btn_ContinueDiamond;
	public UnityEngine.UI.Button btn_Continue;
	public UnityEngine.UI.Button btn_GiveUp;
	
	public UnityEngine.UI.Text lbl_LIVES;
	public UnityEngine.UI.Text lbl_HighscoreText;
	public UnityEngine.UI.Text lbl_Score;
	public UnityEngine.UI.Text lbl_RequiredDiamondsText;
	public UnityEngine.UI.Text lbl_ContinueText;
	public UnityEngine.UI.Text lbl_GiveUpText;
	
	public UnityEngine.UI.Image requestRemoveAds;
	
	public Animator bottomPanelSlide;
	public Animator bottomPanelSlideLeft;
	public Animator highScoreAnimation;
	public Animator labelhighScoreAnimation;
	public Animator unlockPanelAnimator;
	public Animator levelSelectAnimation;
	public Animator shopAnimator;
	
	public Sprite img_Retry;
	public Sprite img_Mute;
	public Sprite img_Unmute;
	
	public Image img_WrongMove;
	public Image img_Trophy;
	public Image pnl_LevelSelect;
	public Image pnl_Progress;
	
	public Image img_ContinueDiamond;
	public Image wrongMovePanel;

	public UserProgessTopBar userProgressTopBarScript;
	public StatsScript statsScriptManager;
	public FlurryAnalyticsManager flurryManager;

	//Ad shit
	private int counterForAds = 0;

	private bool setShopAds = false;

	public enum SHOP_STATE_FOR_ANALYTICS { NONE_CLICK = 0, TOP_BAR_CLICK = 1, BOTTOM_BAR_CLICK = 2, LOSE_CLICK = 3};

	/// <summary>
	/// Records which button opened the shop: bottom bar, loss dialog, or none after a new run
	/// starts.
	/// </summary>
	private SHOP_STATE_FOR_ANALYTICS clickStateForGA;

	//High Score Animation
	private int highscorescalecount = 0;
	/// <summary>
	/// Set once the trophy has finished pulsing in game over, so Update stops starting the pulse
	/// again.
	/// </summary>
	private bool isHighScore = false;
	private Vector2 wrongPanelGiveUpAnchorMin;
	private Vector2 wrongPanelGiveUpAnchorMax;

	public Canvas HighScoreCanvas;
	private bool highscoreAnimInit;

	private static bool IsInited = false;
	private static bool IsAuth = false;
	private static Action<bool> mi;

	/// <summary>
	/// Each lookup is by scene object name, so a missing object makes GetComponent throw on null.
	/// Clearing showHighScore keeps a flag saved in an earlier session from opening the popup.
	/// </summary>
	void Start ()
	{
		flurryManager = GameObject.Find("FlurryManager").GetComponent<FlurryAnalyticsManager>();
		scenemanager = GameObject.Find ("SceneManager").GetComponent<sceneManagerScript> ();
		blob = GameObject.Find ("BLOB").GetComponent<blobScript> ();
		gameCamera = GameObject.Find ("Main Camera").GetComponent<cameraScript> ();
		bgManagerScript = GameObject.Find ("BackgroundManager").GetComponent<backgroundManagerScriptNoLock> ();
		adMobManager = GameObject.Find ("AdmobManager").GetComponent<crossPlatformAdmobController>();
		statsScriptManager = GameObject.Find ("statsCanvas").GetComponent<StatsScript>();
		statsScriptManager.ClosePanel ();
		PlayerPrefs.SetInt ("showHighScore", 0);
		
		hasShownHighScore = false;
		showingWrongDialog = false;
		awaitingPurchase = false;
		showUnlockPanel = false;
		isScoreRectReset = false;
		resetCamera = false;
		tweening = false;
		clickStateForGA = SHOP_STATE_FOR_ANALYTICS.NONE_CLICK;
		highscorescalecount = 0;
		counterForAds = 0;

		if (canvas_WrongMove != null) {
			canvas_WrongMove.enabled = false;
		}
		
		if (canvas_Shop != null) {
			canvas_Shop.gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// Moves the score label from its tutorial hint layout to the numeric score layout. Zeroing the
	/// offsets makes the rect match its anchors exactly. The flag makes Update do this once, so the
	/// first post-tutorial frame shows an empty label.
	/// </summary>
	void resetScoreRect() {
		
		lbl_Score.font = numericFont;
		lbl_Score.text = String.Empty;
		
		Vector2 rightAnchor = lbl_Score.GetComponent<RectTransform> ().anchorMax;
		rightAnchor.x = 0.698f;
		rightAnchor.y = 0.926f;
		lbl_Score.GetComponent<RectTransform> ().anchorMax = rightAnchor;
		
		Vector2 leftAnchor = lbl_Score.GetComponent<RectTransform> ().anchorMin;
		leftAnchor.x = 0.302f;
		leftAnchor.y = 0.725675f;
		lbl_Score.GetComponent<RectTransform> ().anchorMin = leftAnchor;
		
		lbl_Score.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		lbl_Score.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, 0);
		
		isScoreRectReset = true;
	}

	void Update ()
	{
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
			// Once the tutorial is over, the first PLAY frame resets the label and later frames
			// show the score.
			if(blob.getNoTutorial()) {
				if(!isScoreRectReset) {
					resetScoreRect();
				} else {
					lbl_Score.text = string.Empty + blob.getSCORE();	
				}
			} else {
				// Keeps showHighScore quiet during the first launch's tutorial.
				showHighScoreAnimCount = 0;
				// The hint shows only when the correct wall is known and on the first launch; for
				// example, wall 2 gives "Swipe Up", and a value outside 0 to 3 leaves just "Swipe
				// ".
				if(scenemanager.getIsCorectWallSet() && PlayerPrefs.GetInt("launchCount")<=1) {
					
					string directionToSwipe = string.Empty;
					
					switch((int)scenemanager.getCorrectWall()) {
					case 0:
						directionToSwipe = "Left";
						break;
					case 1:
						directionToSwipe = "Right";
						break;
					case 2:
						directionToSwipe = "Up";
						break;
					case 3:
						directionToSwipe = "Down";
						break;
					default:
						break;	
					}
					
					lbl_Score.text = "Swipe " + directionToSwipe;
				} else {
					lbl_Score.text = string.Empty;					
				}
			}
		}
		
		// Finishes a purchase begun from the wrong-move dialog as soon as LIVES reaches the cost,
		// then resumes just as click_Continue does. For example, LIVES 5 and a cost of 3 leave
		// LIVES at 2, and the next continue costs more.
		if(awaitingPurchase && PlayerPrefs.GetInt("LIVES") >= blob.getRequiredDiamondsToUnlock()) {
			canvas_Shop.gameObject.SetActive(false);
			awaitingPurchase = false;
			
			musicManager.instance.stopSlowMo();
			
			if(PlayerPrefs.GetInt("LIVES") - blob.getRequiredDiamondsToUnlock() >= 0) {
				PlayerPrefs.SetInt("LIVES",PlayerPrefs.GetInt("LIVES") - blob.getRequiredDiamondsToUnlock());
			}
			blob.incrementRequiredDiamondsToUnlock();
			
			// If the game is still in PLAY, the blob is revived in place; otherwise the scene is
			// reverted.
			if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
				blob.scaleBlob();
				blob.gameObject.SetActive(true);
			} else {
				musicManager.instance.stopSlowMo();
				scenemanager.changeStateToREVERT();
			}
			
			
			gameCamera.setBackToNormal(true);
			blob.setShrinkEnabled(false);
			// Undoes any slowed time and restores the blob's initial shrink rate before the dialog
			// is hidden.
			Time.timeScale = 1f;
			blob.setScaleDenominator(scenemanager.getINIT_SHRINK());
			canvas_WrongMove.enabled = false;
		}
		
		// The opening scene hides the score and shows the bottom bar; any other state turns the
		// score canvas on once.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.OPENINGSCENE)) {
			canvas_Score.gameObject.SetActive(false);
			PlayerPrefs.SetInt("showHighScore",0);
			canvas_Bottom.gameObject.SetActive(true);
		} else {
			if(!isScoreLabelSet) {
				canvas_Score.gameObject.SetActive(true);
				isScoreLabelSet = true;
			}	
		}
		
		// A new run clears the per-run high-score and tween flags so they can fire again, and
		// hides the bottom panels if they are shown.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.INITIALIZE)) {
			showHighScoreAnimCount = 3;
			PlayerPrefs.SetInt("showHighScore",0);
			hasShownHighScore = false;
			tweening = false;
			showUnlockPanel = false;
			highscoreAnimInit = false;
			if(!bottomPanelSlide.GetBool("isPanelHidden")) {
				bottomPanelSlide.SetBool("isPanelHidden",true);
				bottomPanelSlideLeft.SetBool ("isPanelHidden", true);
			}
			
			canvas_Play.gameObject.SetActive(false);
			lbl_Score.color = new Color32(131,131,131,255);
		}		
		
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
			if(canvas_Play.gameObject.activeSelf) {
				canvas_Play.gameObject.SetActive(false);
			}
			// Clearing this lets the next wrong move open the dialog again.
			showingWrongDialog = false;
		}

		if(scenemanager.isState(sceneManagerScript.GAMESTATE.WRONGMOVE)) {
			if(canvas_Play.gameObject.activeSelf) {
				canvas_Play.gameObject.SetActive(false);
			}			
			// The dialog is built once per WRONGMOVE entry rather than every frame.
			if(!showingWrongDialog) {
				showEndGameStuff();
				showingWrongDialog = true;
			}
		}
		
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE)) {
			canvas_WrongMove.enabled = false;
			lbl_Score.color = new Color32(236,64,122,255);
			if(PlayerPrefs.GetInt("showHighScore") == 1) {
				// The trophy pulses until countScales sets isHighScore.
				if(!isHighScore) {
					iTween.ScaleTo(img_Trophy.gameObject,iTween.Hash("scale",new Vector3(1.3f,1.3f,0f),
					                                                 "time",.5f,
					                                                 "easetype","linear",
					                                                 "looptype","pingpong",
					                                                 "oncompletetarget",this.gameObject,
					                                                 "onComplete","countScales"
					               ));
				}
				
				// Runs once per run. Hiding the bottom panel holds back the play-button block
				// below until setBottomPanelAnimBool(true) is called.
				if(!highscoreAnimInit) {
					setBottomPanelAnimBool(false);
					//submit to leaderboard
					if (GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated ()) {
						Social.ReportScore (PlayerPrefs.GetInt("HIGHSCORE"), "YOUR_LEADERBOARD_ID", result => {
							//After Score is Submitted
						});
					}
					HighScoreCanvas.gameObject.GetComponent<HighScoreSharingPopUp> ().initPopUp (PlayerPrefs.GetInt("HIGHSCORE"));
					highScoreAnimation.SetBool("isAnimate",true);
					labelhighScoreAnimation.SetBool("isAnimate",true);
					highscoreAnimInit = true;
				}
			}
			
			// The play button scales back in; scaleDone sets tweening once the tween ends, which
			// stops it from being started again.
			if(getBottomPanelAnimBool()) {
				if(!tweening) {
					iTween.ScaleTo(btn_Play.gameObject,iTween.Hash("scale",Vector3.one,
					                                               "time",.5f,
					                                               "easetype","easeOutBack",
					                                               "onCompleteTarget",this.gameObject,
					                                               "onComplete","scaleDone"
					               ));
				}
				
				canvas_Play.gameObject.SetActive(true);
				// The panel animator bools are flipped only while the panels are hidden, so this
				// happens once per game over.
				if(bottomPanelSlide.GetBool("isPanelHidden")) {
					bottomPanelSlide.SetBool("isPanelHidden",false);
					bottomPanelSlideLeft.SetBool ("isPanelHidden", false);
					pnl_Progress.gameObject.SetActive(true);
					unlockPanelAnimator.SetBool("isUnlockPanelHidden",false);
				}	
			}
		}
		
		// resetCamera is set by click_GiveUp; loadGameOverScene clears it, so this runs on a
		// single frame.
		if(getResetCamera()) {
			Time.timeScale = 1f;
			loadGameOverScene();
		}
		
		
		// The record is saved as soon as the score passes it, so it persists mid-run. With a
		// record of 10, a score of 11 saves 11 and plays the sound, and 12 does so again;
		// showHighScore itself acts once per run.
		if(blob.getSCORE() > PlayerPrefs.GetInt ("HIGHSCORE")) {
			PlayerPrefs.SetInt ("HIGHSCORE",blob.getSCORE());
			showHighScore ();
			if(PlayerPrefs.GetInt("launchCount") > 1) {
				musicManager.instance.playHighScoreSound();
			}
		}
		
		// Both labels are refreshed every frame from PlayerPrefs.
		lbl_LIVES.text = "x" + PlayerPrefs.GetInt ("LIVES");
		lbl_HighscoreText.text = string.Empty + PlayerPrefs.GetInt ("HIGHSCORE");
	}
	
	/// <summary>
	/// Opens the music credits page in the external browser.
	/// </summary>
	public void click_MusicCredits() {
		Debug.Log ("Velmar redirect");
		String url = "http://music.example/VelmarOfficial";
		Application.OpenURL (url);
	}

	/// <summary>
	/// Changing the bottom-panel flag also clears the share flag.
	/// </summary>
	public void setBottomPanelAnimBool(bool isShowBottom) {
		showBottomPanel = isShowBottom;
		resetShareButtonClicked ();
	}

	public void resetShareButtonClicked() {
		shareButtonClicked = false;
	}

	public bool getBottomPanelAnimBool() {
		return showBottomPanel;
	}
	
	/// <summary>
	/// iTween completion callback for the play button's scale-in tween.
	/// </summary>
	void scaleDone() {
		tweening = true;
	}
	
	void scaleElement(GameObject go) {
		Vector3 tempScale = go.transform.localScale;
		
		// Grows the object by CONSTANTS._SCALEUPFACTOR on each call while its y scale is below 1.
		if(tempScale.y < 1f) {
			tempScale.x = tempScale.x + CONSTANTS._SCALEUPFACTOR;
			tempScale.y = tempScale.y + CONSTANTS._SCALEUPFACTOR;
			go.transform.localScale = tempScale;
		} else {
			tempScale.x = 1f;
			tempScale.y = 1f;
			this.transform.localScale = tempScale;
		}
	}
	
	/// <summary>
	/// Called at each ping-pong completion. Calls 1 to 4 raise the count to 4, and call 5 stops the
	/// pulse, eases the trophy back to scale 1 and resets the count.
	/// </summary>
	void countScales() {
		if(highscorescalecount > 3) {
			iTween.Stop(img_Trophy.gameObject);
			iTween.ScaleTo(img_Trophy.gameObject,iTween.Hash("scale",new Vector3(1f,1f,0f),
			                                                 "time",.5f,
			                                                 "easetype","linear"
			               ));
			
			highscorescalecount = 0;
			
			// isHighScore is set only in game over, so a pulse started mid-run by showHighScore
			// does not block the pulse at game over.
			if(scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE)) {
				isHighScore = true;
			}
		} else {
			highscorescalecount++;
		}
	}
	
	public void showEndGameStuff() {
		// ignoretimescale lets the panel animate while Time.timeScale is slowed.
		iTween.ScaleTo(wrongMovePanel.gameObject,iTween.Hash("scale",Vector3.one,"time",.2f,"ignoretimescale",true));
		
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
			img_WrongMove.gameObject.SetActive(false);
		} else {
			img_WrongMove.gameObject.SetActive(true);
		}
		
		// Players who can afford to continue see the diamond button with its price; for example,
		// LIVES 4 and a cost of 3 show "x 3". Otherwise they see the plain continue button, which
		// leads to the shop.
		if(PlayerPrefs.GetInt("LIVES") >= blob.getRequiredDiamondsToUnlock()) {
			lbl_RequiredDiamondsText.text = "x " + blob.getRequiredDiamondsToUnlock();
			btn_ContinueDiamond.gameObject.SetActive(true);
			
			btn_Continue.gameObject.SetActive(false);
		}
		else {
			btn_ContinueDiamond.gameObject.SetActive(false);
			btn_Continue.gameObject.SetActive(true);
		}
		
		// Past the retry cap, both continue buttons are disabled and hidden, and give-up is
		// centred as the only choice.
		if(blob.getRequiredDiamondsToUnlock() > CONSTANTS._CAPVALUEFORRETRY) {
			btn_Continue.interactable = false;
			changeToMaxContinueText();
			btn_ContinueDiamond.interactable = false;
		} else {
			changeToNormalContinueText();
			if(PlayerPrefs.GetInt("LIVES") < blob.getRequiredDiamondsToUnlock() && btn_Continue.gameObject.activeSelf) {
				btn_Continue.interactable = true;				
			}
			if( PlayerPrefs.GetInt("LIVES") >= blob.getRequiredDiamondsToUnlock() && btn_ContinueDiamond.gameObject.activeSelf) {				
				btn_ContinueDiamond.interactable = true;	
			}
		}		
		
		canvas_WrongMove.enabled = true;
	}

	/// <summary>
	/// Centres the give-up button for when no continue button is shown.
	/// </summary>
	private void changeToMaxContinueText() {
		
		btn_GiveUp.GetComponent<RectTransform> ().anchorMin = new Vector2(0.299f, 0.1145563f);
		btn_GiveUp.GetComponent<RectTransform> ().anchorMax = new Vector2(0.7065871f, 0.3847747f);
		btn_GiveUp.GetComponent<RectTransform> ().offsetMax = new Vector2(0,0);
		btn_GiveUp.GetComponent<RectTransform> ().offsetMin = new Vector2(0,0);
		
		lbl_GiveUpText.text = ("RETRY");
		btn_ContinueDiamond.gameObject.SetActive (false);
		btn_Continue.gameObject.SetActive (false);
	}
	
	/// <summary>
	/// Puts the give-up button on the right, beside a continue button.
	/// </summary>
	private void changeToNormalContinueText() {
		btn_GiveUp.GetComponent<RectTransform> ().anchorMin = new Vector2(0.5432858f, 0.1145563f);
		btn_GiveUp.GetComponent<RectTransform> ().anchorMax = new Vector2(0.951f, 0.3847747f);
		btn_GiveUp.GetComponent<RectTransform> ().offsetMax = new Vector2(0,0);
		btn_GiveUp.GetComponent<RectTransform> ().offsetMin = new Vector2(0,0);
		
		lbl_GiveUpText.text = ("RETRY");
	}

	
	//The ad prompt is shown like the shop, so closing it also hides the shop
	public void close_AdPrompt() {
		// The "no" answer is passed to the background manager, which handles it.
		if( isAdPromptActive() ) {			
			bgManagerScript.click_no();	
			shopAnimator.SetBool("isShopHidden",true);
		}
	}
	
	/// <summary>
	/// If LIVES falls short, only the panel shrinks and nothing else changes; the spend-and-resume
	/// steps match the purchase block in Update.
	/// </summary>
	public void click_Continue() {
		iTween.ScaleTo(wrongMovePanel.gameObject, Vector3.zero, .2f);
		
		if(PlayerPrefs.GetInt("LIVES") >= blob.getRequiredDiamondsToUnlock()) {
			musicManager.instance.stopSlowMo();
			if(PlayerPrefs.GetInt("LIVES") - blob.getRequiredDiamondsToUnlock() >= 0) {
				PlayerPrefs.SetInt("LIVES",PlayerPrefs.GetInt("LIVES") - blob.getRequiredDiamondsToUnlock());	
			}
			
			blob.incrementRequiredDiamondsToUnlock();
			
			if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
				blob.scaleBlob();
				blob.gameObject.SetActive(true);
			} else {
				musicManager.instance.stopSlowMo();
				scenemanager.changeStateToREVERT();
			}
			
			
			gameCamera.setBackToNormal(true);
			blob.setShrinkEnabled(false);
			Time.timeScale = 1f;
			blob.setScaleDenominator(scenemanager.getINIT_SHRINK());
			canvas_WrongMove.enabled = false;
		}
	}
	
	/// <summary>
	/// awaitingPurchase lets Update finish the continue as soon as a purchase raises LIVES enough.
	/// </summary>
	public void click_getMoreDiamonds() {
		iTween.ScaleTo(wrongMovePanel.gameObject, Vector3.zero, .2f);
		canvas_WrongMove.enabled = false;
		clickStateForGA = SHOP_STATE_FOR_ANALYTICS.LOSE_CLICK;
		canvas_Shop.gameObject.SetActive(true);
		shopAnimator.speed = 1;
		shopAnimator.SetBool("isShopHidden",false);
		setAwaitingPurchase(true);				
	}
	
	public void click_Close() {
		// From menu states or the ad prompt, the shop just hides. Otherwise it was opened from a
		// loss, so the pending purchase is dropped and the wrong-move dialog comes back.
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.OPENINGSCENE) ||
		   scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE) || 
		   isAdPromptActive()) {
			
			shopAnimator.SetBool("isShopHidden",true);
				
			setShopAds = false;
			
		} else {
			awaitingPurchase = false;
			canvas_WrongMove.enabled = true;
			iTween.ScaleTo(wrongMovePanel.gameObject, Vector3.one, .2f);
			shopAnimator.SetBool("isShopHidden",true);
			// Speeds up the hide under the slowed time; each shop open sets the speed back to 1.
			shopAnimator.speed = shopAnimator.speed * 20;
		}
	}
	
	public void setBoolForShopWhenAds() {
		setShopAds = true;
	}

	/// <summary>
	/// Every third give-up shows an interstitial. resetCamera is handled by Update on the next
	/// frame, which calls loadGameOverScene.
	/// </summary>
	public void click_GiveUp() {
		counterForAds++;
		if(counterForAds % 3 == 0) {
			adMobManager.ShowInterstitial();
		}
		
		iTween.ScaleTo(wrongMovePanel.gameObject, Vector3.zero, .2f);
		resetCamera = true;
		userProgressTopBarScript.reset ();

		// The rate prompt shows on launch counts that are multiples of 7, such as 7 or 14, and
		// only once, because rateShown is set first.
		if(PlayerPrefs.GetInt("launchCount")>0 && PlayerPrefs.GetInt("launchCount") % 7 == 0 && PlayerPrefs.GetInt("rateShown") == 0) {
			PlayerPrefs.SetInt("rateShown",1);

			string url = "market://details?id=com.example.game";
			AndroidRateUsPopUp.Create("Loving this beautiful minimalist game?", "We'd love a rating from you!", url);
		}
	}
	
	private void loadGameOverScene() {
		// Cleared first so Update does not call this again on the next frame.
		resetCamera = false;
			
		if(scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY)) {
			blob.gameObject.SetActive(true);
		}
		
		Time.timeScale = 1f;
		musicManager.instance.restartTrackSequence();
		blob.setShrinkEnabled(false);
		scenemanager.changeStateToDIE();
	}
	
	/// <summary>
	/// Press feedback: shrinks the object to 0.95, then iTween hands the same object to
	/// buttonScaleUpAnim, which springs it back to full size.
	/// </summary>
	public void buttonScaleDownAnim(GameObject gameObj) {
		iTween.ScaleTo(gameObj.gameObject,iTween.Hash("scale",new Vector3(.95f,.95f,.95f),
		                                              "time",.25f,
		                                              "easetype","easeInBack",
		                                              "onCompleteTarget",this.transform.gameObject,
		                                              "onComplete","buttonScaleUpAnim",
		                                              "onCompleteParams",gameObj));
	}

	/// <summary>
	/// Obj is the GameObject passed through onCompleteParams.
	/// </summary>
	void buttonScaleUpAnim(UnityEngine.Object Obj) {
		GameObject gObj = (GameObject)Obj;
		iTween.ScaleTo(gObj.gameObject,iTween.Hash("scale",Vector3.one,
		                                           "time",.5f,
		                                           "easetype","spring"));
	}
	
	public void click_Play() {

		// Thrones mode is switched off for background indices up to 5; this check runs even when
		// the popup below blocks play.
		if (bgManagerScript.getCurrentBG () <= 5 && SerializableGame._CURRENTGAME.metrics.IsGoTMode) {
			SerializableGame._CURRENTGAME.metrics.IsGoTMode = false;
			musicManager.instance.restartTrackSequence();
		}

		// Play is blocked while the high-score popup is open.
		if(HighScoreCanvas.gameObject.activeSelf) {
			return;
		}

		musicManager.instance.OnlyPlayButtonSound();	
		
		if(!levelSelectAnimation.GetBool("isLevelPanelHidden")) {
			levelSelectAnimation.SetBool("isLevelPanelHidden",true);
		}
		
		if(!bottomPanelSlide.GetBool("isPanelHidden")) {
			bottomPanelSlide.SetBool("isPanelHidden",true);
			bottomPanelSlideLeft.SetBool ("isPanelHidden", true);
		}

		blob.isTutSet(false);
		tweening = false;
		if(!tweening) {
			// The state changes only after the button has shrunk away, through the
			// changeStateToInit callback.
			iTween.ScaleTo(btn_Play.gameObject,iTween.Hash("scale",Vector3.zero,"time",.5f,"easetype","easeInBack","onCompleteTarget",this.gameObject,"onComplete","changeStateToInit"));
			tweening = true;

		}

		String playOption = " ";

		if (SerializableGame._CURRENTGAME.metrics.IsGoTMode) {
			playOption = "Play Button Pressed - Thrones";
		} else {
			playOption = "Play Button Pressed - Normal";
		}

		// Logs the mode, app version and current level for each press.
		flurryManager.getFlurryInstance().LogEvent (playOption, new Dictionary<string, string> {
			{"AppVersion:", Application.version},
			{ "Level Name:", bgManagerScript.getCurrentProgressBgName().ToString()},
			{"Level No:", bgManagerScript.getCurrentBG().ToString()}
		});
	}
	
	/// <summary>
	/// Shows the remove-ads prompt when its pref is 1, then starts a new run.
	/// </summary>
	void changeStateToInit() {
		if (PlayerPrefs.GetInt ("showRemoveAds") == 1) {
			requestRemoveAds.gameObject.SetActive(true);
		}

		tweening = true;
		clickStateForGA = SHOP_STATE_FOR_ANALYTICS.NONE_CLICK;
		scenemanager.changeStateToINITIALIZE();
	}
	
	/// <summary>
	/// The ad prompt counts as open exactly when its object is active.
	/// </summary>
	public bool isAdPromptActive() {
		return requestRemoveAds.gameObject.activeSelf;
	}
	
	public bool isShopActive() {
		return canvas_Shop.gameObject.activeSelf;
	}
	
	public void click_Shop() {
		// The shop opens only from menu states or the ad prompt; the press is logged in every
		// case.
		if( scenemanager.isState(sceneManagerScript.GAMESTATE.OPENINGSCENE) ||
		   scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE) ||
		   isAdPromptActive() )
		{
			musicManager.instance.playButtonSound();
			clickStateForGA = SHOP_STATE_FOR_ANALYTICS.BOTTOM_BAR_CLICK;
			canvas_Shop.gameObject.SetActive(true);
			shopAnimator.speed = 1;
			shopAnimator.SetBool("isShopHidden",false);
		}
		flurryManager.getFlurryInstance ().LogEvent ("Shop Button Pressed");
	}
	
	public void click_Stats() {
		statsScriptManager.initPopUp ();
		flurryManager.getFlurryInstance ().LogEvent ("Info Button Pressed");
	}
	
	/// <summary>
	/// Toggles sound, saves the choice to soundEnabled, and swaps the button sprite.
	/// </summary>
	public void click_Sound() {
		if(soundflag) {
			this.btn_Sound.image.sprite = img_Mute;
			soundflag = false;
			PlayerPrefs.SetInt ("soundEnabled", 0);
			musicManager.instance.mute();
			flurryManager.getFlurryInstance().LogEvent ("Sound On Pressed");
		} else {
			musicManager.instance.playButtonSound();
			this.btn_Sound.image.sprite = img_Unmute;
			soundflag = true;
			PlayerPrefs.SetInt ("soundEnabled", 1);
			musicManager.instance.unmute();
			flurryManager.getFlurryInstance().LogEvent ("Sound Off Pressed");
		}
	}
	
	public void showHighScore() {

		// Stays silent on the first launch while the tutorial has set the count below 1, and fires
		// once per run. Setting showHighScore to 1 makes Update run the game-over popup.
		if (PlayerPrefs.GetInt ("launchCount") == 1 && showHighScoreAnimCount < 1) {
			return;		
		}

		if(hasShownHighScore) {
			return;
		}
		musicManager.instance.playHighScoreSound();
		PlayerPrefs.SetInt ("showHighScore",1);
		hasShownHighScore= true;
		if(PlayerPrefs.GetInt("showHighScore") == 1 ) {
			iTween.ScaleTo(img_Trophy.gameObject,iTween.Hash("scale",new Vector3(1.3f,1.3f,0f),
			                                                 "time",.5f,
			                                                 "easetype","linear",
			                                                 "looptype","pingpong",
			                                                 "oncompletetarget",this.gameObject,
			                                                 "onComplete","countScales"
			               ));
		}
		highScoreAnimation.SetBool("isAnimate",true);
		labelhighScoreAnimation.SetBool("isAnimate",true);
	}
	
	public bool getResetCamera() {return resetCamera;}
	
	private void setAwaitingPurchase(bool flag) {awaitingPurchase = flag;}
	
	public void buttonPressedAnalytics(string log) {
		flurryManager.getFlurryInstance().LogEvent (log);
	}
}
