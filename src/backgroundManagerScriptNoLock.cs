/*
 * Runs background progression: it restores or sets up which background (1 to 10) is current and
 * how many of its elements are unlocked, attaches the matching per-background script to the
 * background canvas, and reacts each frame to the scene manager's state. During play it counts
 * moves passed in through incrementBackgroundMoves and, once they reach a threshold built from the
 * scene manager's per-background constant and multiplier, activates the next canvas child named
 * after background and level. On death it grants achievements and writes progress to PlayerPrefs.
 * On the game-over scene it may show a completion panel whose Explore button moves to the next
 * background through a fade overlay. currentBG, the unlocked count and two flags are static, so
 * every instance of this script shares them.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class backgroundManagerScriptNoLock : MonoBehaviour
{

	//Game Objects
    private GameObject backgroundcanvas;
    /// <summary>
    /// Resolved in Start by finding the scene objects named SceneManager, BLOB,
    /// UnlockedElementsPanel and UIManager; if any of them is absent, calling GetComponent on the
    /// null result throws.
    /// </summary>
    private sceneManagerScript scenemanager;
    private blobScript blob;
    private progressBarScript progressbar;
    private UIScript uimanager;
	
	
	//Contants
    private int alreadyUnlockedConstant;
	
	//background manager updates
    private static int currentBG;
    /// <summary>
    /// Number of elements unlocked in the current background. It also builds the name of the next
    /// canvas child to activate, "bg&lt;background&gt;_&lt;count&gt;".
    /// </summary>
    private static int currentLevelsUnlockedForBG;
    /// <summary>
    /// Written only in the PLAY state as the unlocked baseline plus the blob's swipe count; read
    /// through getCalculatedCurrentLevel.
    /// </summary>
    private int calculatedCurrentLevel;
    /// <summary>
    /// Baseline that setProgressBar subtracts to report how many elements were unlocked since its
    /// previous call.
    /// </summary>
    private int unlockedElementsBeforeGameSession;
 	/// <summary>
 	/// Moves counted since the last unlock; reset on every unlock and on death.
 	/// </summary>
 	private int tempMoves;
    /// <summary>
    /// Threshold that tempMoves must reach before unlockElement runs; recomputed after every unlock
    /// and background change.
    /// </summary>
    private int movesToUnlock;
    /// <summary>
    /// Background that was current while the state was INITIALIZE; setProgressBar compares against
    /// it to choose which count to show.
    /// </summary>
    private int BGsetOnOpeningScreen;
    /// <summary>
    /// Target background chosen by nextBgIs and used by click_Explore.
    /// </summary>
    private int unlockNextBG;
    /// <summary>
    /// Transition overlay whose alpha FadeOutBackground raises until the canvas is rebuilt.
    /// </summary>
    GameObject faderElement;
    

    public Text levelTitle;
    public Text currentBGCompleteMsg;
    public Image currBGCompletePanel;
    public Image removeadsPanel;
    public Image levelIcon;
    public Image requestRemoveAds;

    // Level Icons
    public Sprite SanFrancisco;
    public Sprite Goa;
    public Sprite Australia;
    public Sprite Patagonia;
    public Sprite Space;
    public Sprite Mereen;
    public Sprite KingsLanding;
    public Sprite Braavos;
    public Sprite Castle;
    public Sprite Winterfell;

	public ParticleSystem snowParticle;
	
	/// <summary>
	/// Makes the DIE handling in Update run once per death even though Update sees DIE on many
	/// frames; showCompleteBgPanel clears it again.
	/// </summary>
	private static bool gameSaved;
    /// <summary>
    /// True once setProgressBar has drawn the bar; while false, Update redraws it on the opening
    /// scene. Cleared on death and by updateProgressBar.
    /// </summary>
    private static bool progressbarSet;
    /// <summary>
    /// Lets scaleUpElement start its tween only once per canvas load; loadScriptOnCanvas clears it.
    /// </summary>
    private bool tweenscaling;
    /// <summary>
    /// Read by translateElementWithShake; while false, the sideways shake tween is added.
    /// </summary>
    private bool ishorizontalBlob;
    
    /// <summary>
    /// Scratch colour shared by the fade and opacity helpers.
    /// </summary>
    private Color tempColor;
    
    private GameObject mainPlayButton;
    
    public Sprite got_play_sprite;
    public Sprite normal_play_sprite;
    public GameObject snowPrefabObject;

    /// <summary>
    /// Order matters: the lookups come first because loadPreviousGame uses mainPlayButton, and
    /// loadScriptOnCanvas and calculateMovesForNextUnlock both need the currentBG and unlocked
    /// count that the first-launch or load branch sets.
    /// </summary>
    void Start()
    {
        snowParticle.Clear();
        snowParticle.Pause();
        
        //App related settings
        mainPlayButton = GameObject.FindGameObjectWithTag("MainPlayButton");
        backgroundcanvas = GameObject.Find("BGCanvas");
        scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
        blob = GameObject.Find("BLOB").GetComponent<blobScript>();
        progressbar = GameObject.Find("UnlockedElementsPanel").GetComponent<progressBarScript>();
        uimanager = GameObject.Find("UIManager").GetComponent<UIScript>();
        
        
        alreadyUnlockedConstant = 0;
        gameSaved = false;
        progressbarSet = false;
        tempMoves = 0;
        // GetInt returns 0 for a missing key, so with no "bglaunch" stored the game starts on
        // background 1; setInitialBackground then stores bglaunch = 1, and later launches take the
        // load branch.
        if ( PlayerPrefs.GetInt("bglaunch") == 0)
        {
            SerializableGame._CURRENTGAME.metrics.ElementsUnlocked = 0;
            setInitialBackground(1);
        }
        else
        {
            loadPreviousGame();
        }
        // Baseline for the first setProgressBar call outside the opening scene.
        unlockedElementsBeforeGameSession = currentLevelsUnlockedForBG;
        loadScriptOnCanvas();
        calculateMovesForNextUnlock();
        // Unlocked count scaled by the scene manager's unlock interval; for example 4 unlocked
        // with an interval of 10 gives 40, and Update adds the blob's swipes to it.
        alreadyUnlockedConstant = getCurrentLevelsUnlockedForBG() * scenemanager.getUNLOCK_EVERY();
    }

    /// <summary>
    /// Each state check below is independent and repeats every frame while its state lasts, so
    /// one-time work is guarded by gameSaved and progressbarSet.
    /// </summary>
    void Update()
    {

        if (scenemanager.isState(sceneManagerScript.GAMESTATE.OPENINGSCENE) && !progressbarSet)
        {
            setProgressBar();
        }
        
        // Keeps a record of the background chosen before play and stores the current count as
        // PreviousElementsUnlocked, so saveGameFinalProgress measures the session's gain from
        // here.
        if (scenemanager.isState(sceneManagerScript.GAMESTATE.INITIALIZE))
        {
        	BGsetOnOpeningScreen = currentBG;
        	SerializableGame._CURRENTGAME.metrics.PreviousElementsUnlocked = currentLevelsUnlockedForBG;
        }

        if (scenemanager.isState(sceneManagerScript.GAMESTATE.PLAY))
        {
                calculatedCurrentLevel = alreadyUnlockedConstant + blob.getSwipes();

                // At most one element unlocks per frame. unlockElement zeroes tempMoves and the
                // threshold is recomputed with the new count; with a threshold of 5, the fifth
                // move unlocks one element and counting restarts at 0.
                if (tempMoves >= movesToUnlock)
                {
                    unlockElement();
                    calculateMovesForNextUnlock();
                }
        }

        // saveGameFinalProgress also switches the scene manager to GAMEOVERSCENE, so the DIE
        // branch normally ends on the following frame.
        if (scenemanager.isState(sceneManagerScript.GAMESTATE.DIE))
        {
            resetTempMoves();
            progressbarSet = false;
            if (!gameSaved)
            {
                unlockAchievements();
                saveGameFinalProgress();
                gameSaved = true;
            }
        }

		if (scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE))
        {
			// The completion panel is handled only while "showHighScore" is 0.
			if(PlayerPrefs.GetInt("showHighScore") == 0)
			{
				showCompleteBgPanel();
			}
        }
    }
    
    /// <summary>
    /// Called every frame on the game-over scene. When "isCurrentBGComplete" is 1 it fills in the
    /// message and icon and, only if the panel is hidden, shows it with a scale tween, so the tween
    /// is not restarted each frame; otherwise it hides the panel. It then draws the progress bar if
    /// needed and clears gameSaved so the next death is saved again.
    /// </summary>
    public void showCompleteBgPanel()
    {
        if (PlayerPrefs.GetInt("isCurrentBGComplete") == 1)
        {
            currentBackgroundComplete();

            if (!currBGCompletePanel.gameObject.activeSelf)
            {
                // With ads disabled, the remove-ads panel is hidden and the completion panel is
                // stretched to its anchors by zeroing both offsets.
                if (PlayerPrefs.GetInt ("DISABLEADS") == 1)
                {
                    removeadsPanel.gameObject.SetActive(false);
                    resetExplorePanel();
                }

                currBGCompletePanel.gameObject.SetActive (true);
                iTween.ScaleTo (currBGCompletePanel.gameObject, Vector2.one, 0.3f);
            }
        }
        else
        {
            if (currBGCompletePanel.gameObject.activeSelf)
            {
                currBGCompletePanel.gameObject.SetActive(false);
            }
        }
        if(!progressbarSet)
        {
            setProgressBar();
        }
        gameSaved = false;
    }

    public void resetExplorePanel()
    {
        currBGCompletePanel.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        currBGCompletePanel.GetComponent<RectTransform>().offsetMin = Vector2.zero;
    }
    
    public void showRemoveAdRequest()
    {
        // Only stores the request flag; nothing here shows a panel.
        PlayerPrefs.SetInt("showRemoveAds", 1);
    }
    
    /// <summary>
    /// Hides the remove-ads request and clears its flag.
    /// </summary>
    public void click_no()
    {
        requestRemoveAds.gameObject.SetActive(false);
        PlayerPrefs.SetInt("showRemoveAds", 0);
    }


    /// <summary>
    /// On the first save, it grants again the full achievement set of each of backgrounds 1 to 5
    /// that PlayerPrefs marks as completed. It then grants the count-based achievements of the
    /// current background; backgrounds 6 to 10 have none. For example, background 2 with 31
    /// unlocked grants AU_allSunRays, AU_continent and AU_allRainbows.
    /// </summary>
    private void unlockAchievements()
    {
        AchievementsScript ach = new AchievementsScript();
        if (SerializableGame._CURRENTGAME.metrics.IsFirstSave)
        {
            if (PlayerPrefs.GetInt("CompletedBg1") == 1)
            {
                ach.unlockAchievement(ach.SF_allSunRays);
                ach.unlockAchievement(ach.SF_allBuildings);
                ach.unlockAchievement(ach.SF_allClouds);
                ach.unlockAchievement(ach.SF_allRainbows);
            }
            if (PlayerPrefs.GetInt("CompletedBg2") == 1)
            {
                ach.unlockAchievement(ach.AU_allSunRays);
                ach.unlockAchievement(ach.AU_continent);
                ach.unlockAchievement(ach.AU_allRainbows);
                ach.unlockAchievement(ach.AU_skydivers);
                ach.unlockAchievement(ach.AU_unlocked);
            }

            if (PlayerPrefs.GetInt("CompletedBg3") == 1)
            {
                ach.unlockAchievement(ach.GO_bagaBeach);
                ach.unlockAchievement(ach.GO_aswemBeach);
                ach.unlockAchievement(ach.GO_palolemBeach);
                ach.unlockAchievement(ach.GO_allSunRays);
                ach.unlockAchievement(ach.GO_unlocked);
            }

            if (PlayerPrefs.GetInt("CompletedBg4") == 1)
            {
                ach.unlockAchievement(ach.PA_treeHouse);
                ach.unlockAchievement(ach.PA_plains);
                ach.unlockAchievement(ach.PA_mountainLayers);
                ach.unlockAchievement(ach.PA_allCrows);
                ach.unlockAchievement(ach.PA_unlocked);
            }
            
            if (PlayerPrefs.GetInt("CompletedBg5") == 1)
            {
                ach.unlockAchievement(ach.SP_mars);
                ach.unlockAchievement(ach.SP_moon);
                ach.unlockAchievement(ach.SP_milkyWay);
                ach.unlockAchievement(ach.SP_settlement);
                ach.unlockAchievement(ach.SP_unlocked);
            }
        }

            // Each threshold is tested on its own, so a high count grants every lower-threshold
            // achievement of that background in the same call.
            switch (currentBG)
            {
                case 1:
                if (currentLevelsUnlockedForBG >= 8)
                    ach.unlockAchievement(ach.SF_allSunRays);
                if (currentLevelsUnlockedForBG >= 33)
                    ach.unlockAchievement(ach.SF_allBuildings);
                if (currentLevelsUnlockedForBG >= 44)
                    ach.unlockAchievement(ach.SF_allClouds);
                if (currentLevelsUnlockedForBG >= 53)
                    ach.unlockAchievement(ach.SF_allRainbows);
                    break;
                case 2:
                    if (currentLevelsUnlockedForBG >= 11)
                        ach.unlockAchievement(ach.AU_allSunRays);
                    if (currentLevelsUnlockedForBG >= 23)
                        ach.unlockAchievement(ach.AU_continent);
                    if (currentLevelsUnlockedForBG >= 31)
                        ach.unlockAchievement(ach.AU_allRainbows);
                    if (currentLevelsUnlockedForBG >= 43)
                        ach.unlockAchievement(ach.AU_skydivers);
                    break;
                case 3:
                    if (currentLevelsUnlockedForBG >= 45)
                        ach.unlockAchievement(ach.GO_bagaBeach);
                    if (currentLevelsUnlockedForBG >= 52)
                        ach.unlockAchievement(ach.GO_aswemBeach);
                    if (currentLevelsUnlockedForBG >= 75)
                        ach.unlockAchievement(ach.GO_palolemBeach);
                    if (currentLevelsUnlockedForBG >= 84)
                        ach.unlockAchievement(ach.GO_allSunRays);
                    break;
                case 4:
                    if (currentLevelsUnlockedForBG >= 21)
                        ach.unlockAchievement(ach.PA_treeHouse);
                    if (currentLevelsUnlockedForBG >= 52)
                        ach.unlockAchievement(ach.PA_plains);
                    if (currentLevelsUnlockedForBG >= 57)
                        ach.unlockAchievement(ach.PA_mountainLayers);
                    if (currentLevelsUnlockedForBG >= 61)
                        ach.unlockAchievement(ach.PA_allCrows);
                    break;
                case 5:
                    if (currentLevelsUnlockedForBG >= 24)
                        ach.unlockAchievement(ach.SP_mars);
                    if (currentLevelsUnlockedForBG >= 32)
                        ach.unlockAchievement(ach.SP_moon);
                    if (currentLevelsUnlockedForBG >= 53)
                        ach.unlockAchievement(ach.SP_milkyWay);
                    if (currentLevelsUnlockedForBG >= 42)
                        ach.unlockAchievement(ach.SP_settlement);
                    break;
            default:
                break;
            }
    }

    /// <summary>
    /// Saves the background and count without the metrics bookkeeping or state change of
    /// saveGameFinalProgress, then logs an analytics event if the UI manager and its analytics
    /// manager both exist.
    /// </summary>
    void OnApplicationPause()
    {
        saveGame();
        if (getUIManager() != null && getUIManager().flurryManager != null)
            getUIManager().flurryManager.getFlurryInstance().LogEvent("App Paused");
    }

    /// <summary>
    /// Full save; this also switches the scene manager to GAMEOVERSCENE before the termination
    /// event is logged.
    /// </summary>
    void OnApplicationQuit()
    {
        saveGameFinalProgress();
        getUIManager().flurryManager.getFlurryInstance().LogEvent("App Terminated");
    }

    /// <summary>
    /// Resets the move counter and, while the count is below the background's size, activates the
    /// canvas child "bg&lt;background&gt;_&lt;count&gt;". If that child is already active it
    /// activates "bg&lt;background&gt;_&lt;count+1&gt;" instead; either way the count rises by
    /// exactly one. For example, background 2 with 3 unlocked activates bg2_3 and the count becomes
    /// 4. At full size only the reset happens.
    /// </summary>
    void unlockElement()
    {
		resetTempMoves ();
        int currentLevel = getCurrentLevelsUnlockedForBG();
		if (currentLevel < getCurrentBGSize()) {
			GameObject gobj= backgroundcanvas.transform.Find("bg" + currentBG + "_" + currentLevel).gameObject;

			if(gobj.activeSelf)
			{
				gobj = backgroundcanvas.transform.Find("bg" + currentBG + "_" + (currentLevel+1)).gameObject;
				gobj.SetActive(true);
				currentLevelsUnlockedForBG++;
			}else{
				gobj.SetActive(true);
				currentLevelsUnlockedForBG++;
			}

		}


    }

    /// <summary>
    /// Element count of the current background from CONSTANTS; any number outside 1 to 10 gives 1.
    /// </summary>
    int getCurrentBGSize()
    {
        switch (currentBG)
        {
           case 1:
            return CONSTANTS._SIZEBG1;
           case 2:
            return CONSTANTS._SIZEBG2;
           case 3:
            return CONSTANTS._SIZEBG3;
           case 4:
            return CONSTANTS._SIZEBG4;
           case 5:
            return CONSTANTS._SIZEBG5;
           case 6:
            return CONSTANTS._SIZEBG6;
           case 7:
            return CONSTANTS._SIZEBG7;
           case 8:
            return CONSTANTS._SIZEBG8;
           case 9:
            return CONSTANTS._SIZEBG9;
           case 10:
            return CONSTANTS._SIZEBG10;
           default:
                return 1;
        }
    }

    void calculateMovesForNextUnlock()
    {
        // Threshold is constant + count × multiplier, rounded, with both values indexed by
        // currentBG − 1 because the scene manager's tables start at zero. For example, constant 3,
        // multiplier 0.6 and 5 unlocked give 6 moves.
        movesToUnlock = (int)Mathf.Round(scenemanager.getUnlockLayerConstant(currentBG-1) + (getCurrentLevelsUnlockedForBG() * scenemanager.getUnlockLayerMultiplier(currentBG-1)));
    }


    void resetTempMoves()
    {
        tempMoves = 0;
    }

    /// <summary>
    /// Rotates by direction × 5 degrees per second, independent of frame rate.
    /// </summary>
    public void rotateElement(GameObject gameobj,Vector3 direction)
    { 
        gameobj.transform.Rotate(direction * Time.deltaTime * 5);
    }


    /// <summary>
    /// Starts one linear scale-to-one tween per canvas load; later calls do nothing until
    /// loadScriptOnCanvas clears tweenscaling.
    /// </summary>
    public void scaleUpElement(GameObject gameobj, float time)
    {
        if (!tweenscaling)
        {
            iTween.ScaleTo(gameobj, iTween.Hash("scale", Vector3.one, "time", time, "easetype", "linear"));
            tweenscaling = true;
        }
    }

    /// <summary>
    /// Endless vertical ping-pong by offset over time seconds.
    /// </summary>
    public void tweenBob(GameObject gameobj, float offset, float time)
    {
        iTween.MoveBy(gameobj, iTween.Hash("y", offset, "looptype", "pingPong", "time", time));
    }

    public void tweenBobNew(GameObject gameobj, float offset, float time, float delay)
    {
        // Like tweenBob, but linear, additive and starting after delay seconds.
        iTween.MoveAdd(gameobj, iTween.Hash("y", offset, "easetype", iTween.EaseType.linear, "looptype", "pingPong", "time", time, "delay", delay));
    }
    

    
    

    public void tweenTranslate(GameObject gameobj,Vector3 position)
    {
        // Tweens to the target position over five seconds.
        iTween.MoveTo(gameobj, iTween.Hash("position", position, "time", 5));
    }

    /// <summary>
    /// The step is distance × deltaTime, so each frame covers a fixed fraction of the remaining gap
    /// and the motion slows near the target; 10 units away at 0.02 s per frame moves 0.2 units.
    /// </summary>
    public void translateElement(GameObject gameobj, Vector3 postion)
    {
        float distance = Vector3.Distance(gameobj.transform.position, postion);
        float speed = distance * Time.deltaTime;
        if (gameobj.transform.position != postion)
        {
            gameobj.transform.position = Vector3.MoveTowards(gameobj.transform.position, postion, speed);
        }
    }

    /// <summary>
    /// Approaches the target the same way as translateElement while at least 0.05 units away,
    /// adding a sideways ping-pong tween on each call unless ishorizontalBlob is set. Within 0.05
    /// units it stops every iTween on the object.
    /// </summary>
    public void translateElementWithShake(GameObject gameobj, Vector3 postion,float shakeAmount, float time, float delay)
    {
        float distance = Vector3.Distance(gameobj.transform.position, postion);
        
        float speed = distance * Time.deltaTime;

        if (distance >= 0.05)
        {
            gameobj.transform.position = Vector3.MoveTowards(gameobj.transform.position, postion, speed);
            if (!ishorizontalBlob)
            {
                iTween.MoveAdd(gameobj, iTween.Hash("x", shakeAmount, "easetype", iTween.EaseType.linear, "looptype", "pingPong", "time", time, "delay", delay));
            }
        }
        else
        {
            if (iTween.Count(gameobj) > 0)
                iTween.Stop(gameobj);
        }
    }

    public void setLockedScaleElement(GameObject gameobj)
    {
        // Puts the element back at full scale.
        gameobj.transform.localScale = Vector3.one;
    }
    /// <summary>
    /// Raises alpha by CONSTANTS._FADEINFACTOR on each call while it is below 1, so the fade takes
    /// several frames.
    /// </summary>
    public void fadeInElement(GameObject gameobj)
    {
        tempColor = gameobj.GetComponent<Image>().color;
        if (tempColor.a < 1)
        {
            tempColor.a += CONSTANTS._FADEINFACTOR;
            gameobj.GetComponent<Image>().color = tempColor;
        }
    }

    /// <summary>
    /// Starts progress from nothing: stores zero progression for the background, marks the game as
    /// launched and background 1 as unlocked, and stores LASTGAME as "background,count".
    /// </summary>
    void setInitialBackground(int background)
    {
        currentBG=background;
        currentLevelsUnlockedForBG = 0;
        PlayerPrefs.SetInt("PROGRESSION_BG"+currentBG, currentLevelsUnlockedForBG);

        PlayerPrefs.SetInt("bglaunch", 1);
        PlayerPrefs.SetInt("isBG1Unlocked", 1);
        PlayerPrefs.SetString("LASTGAME", currentBG + "," + currentLevelsUnlockedForBG);

		// A stored cumulative level total is converted to an unlocked count by integer division by
		// 50, capped at 53; for example, 1234 gives 24. The converted count reaches PlayerPrefs
		// only at the next save.
		if (PlayerPrefs.HasKey("CUMULATIVELEVELS") && PlayerPrefs.GetInt ("CUMULATIVELEVELS") > 0)
        {
	        currentLevelsUnlockedForBG = PlayerPrefs.GetInt("CUMULATIVELEVELS")/50;
            if(currentLevelsUnlockedForBG > 53)
                currentLevelsUnlockedForBG = 53;
        }

        // Deleting the key makes the conversion happen only once.
        PlayerPrefs.DeleteKey("CUMULATIVELEVELS");
        
        PlayerPrefs.Save();

    }


    /// <summary>
    /// LASTGAME holds "background,count"; int.Parse throws if either part is missing or not a
    /// number. A stored background of 0 is treated as 1.
    /// </summary>
    void loadPreviousGame()
    {
        string[] bg_level = PlayerPrefs.GetString("LASTGAME").Split(',');
        currentBG = int.Parse(bg_level[0]);
        if (currentBG == 0)
            currentBG = 1;
		currentLevelsUnlockedForBG = int.Parse( bg_level[1]);
        SerializableGame._CURRENTGAME.metrics.PreviousElementsUnlocked = currentLevelsUnlockedForBG;

        // Backgrounds above 5 switch to the alternate play-button sprite and start the snow
        // particles; the rest use the normal sprite with snow cleared. Both paths restart the
        // music sequence.
        if(currentBG > 5){
            mainPlayButton.GetComponent<Image>().sprite = got_play_sprite;
            musicManager.instance.restartTrackSequence();
            snowParticle.Play();
        }else{
            mainPlayButton.GetComponent<Image>().sprite = normal_play_sprite;
            musicManager.instance.restartTrackSequence();
            snowParticle.Clear();
            snowParticle.Pause();
        }

		// Same one-time cumulative-level conversion as setInitialBackground, overriding the count
		// just loaded.
		if (PlayerPrefs.HasKey("CUMULATIVELEVELS") && PlayerPrefs.GetInt ("CUMULATIVELEVELS") > 0) {
			currentLevelsUnlockedForBG = PlayerPrefs.GetInt("CUMULATIVELEVELS")/50;
            if (currentLevelsUnlockedForBG > 53)
                currentLevelsUnlockedForBG = 53;
		}

        PlayerPrefs.DeleteKey("CUMULATIVELEVELS");
    }

	/// <summary>
	/// Clears the canvas, then attaches the script for the current background and sets the title. A
	/// background outside 1 to 10 gets no script and an empty title.
	/// </summary>
	void loadScriptOnCanvas()
    {
        removeOlderscripts();
        string currentbgname = string.Empty;

        tweenscaling = false;

        switch(currentBG)
        {
            case 1:
                backgroundcanvas.AddComponent<bgSanFranciscoScript>();
                currentbgname = "San Francisco";
                break;
            case 2:
                backgroundcanvas.AddComponent<bgAustraliaScript>();
                currentbgname = "Australia";
                break;
            case 3:
                backgroundcanvas.AddComponent<bgGoaScript>();
                currentbgname = "Goa";
                break;
            case 4:
                backgroundcanvas.AddComponent<bgPatagoniaScript>();
                currentbgname = "Patagonia";
                break;
            case 5:
                backgroundcanvas.AddComponent<bgSpaceScript>();
                currentbgname = "Space";
                break;
            case 6:
                backgroundcanvas.AddComponent<bgMereenScript>();
                currentbgname = "Home of Dragons";
                break;
            case 7:
                backgroundcanvas.AddComponent<bgKingsLandingScript>();
                currentbgname = "Land of Kings";
                break;
            case 8:
                backgroundcanvas.AddComponent<bgBraavosScript>();
                currentbgname = "Land of Titans";
                break;
            case 9:
                backgroundcanvas.AddComponent<BGCastleBlackScript>();
                currentbgname = "The Wall";
                break;
            case 10:
                backgroundcanvas.AddComponent<bgWinterFellScript>();
                currentbgname = "Icy Castle";
                break;
            default:
                break;
        }
        levelTitle.text= currentbgname;
    }


    /// <summary>
    /// Destroy is deferred to the end of the frame, so the old children and scripts still exist
    /// while the new script is being added. Removing the children also removes any fade overlay.
    /// </summary>
    void removeOlderscripts()
    {
        foreach(Transform child in backgroundcanvas.transform)
        {
            Destroy(child.gameObject);
        }
        Destroy(backgroundcanvas.GetComponent<bgSanFranciscoScript>());
        Destroy(backgroundcanvas.GetComponent<bgAustraliaScript>());
        Destroy(backgroundcanvas.GetComponent<bgGoaScript>());
        Destroy(backgroundcanvas.GetComponent<bgPatagoniaScript>());
        Destroy(backgroundcanvas.GetComponent<bgSpaceScript>());
        Destroy(backgroundcanvas.GetComponent<bgMereenScript>());
        Destroy(backgroundcanvas.GetComponent<bgKingsLandingScript>());
        Destroy(backgroundcanvas.GetComponent<bgBraavosScript>());
        Destroy(backgroundcanvas.GetComponent<BGCastleBlackScript>());
        Destroy(backgroundcanvas.GetComponent<bgWinterFellScript>());
    }


    /// <summary>
    /// Writes the background, count and per-background progression, and builds LASTGAME from the
    /// two values just stored. It adds the session gain to the metrics total; for example, previous
    /// 10 and current 14 add 4. Because the previous value then becomes 14, a repeated call adds 0.
    /// Finally it switches the scene manager to GAMEOVERSCENE.
    /// </summary>
    void saveGameFinalProgress()
    {
        PlayerPrefs.SetInt("CURRENTBACKGROUND", currentBG);
        PlayerPrefs.SetInt("CURRENTLEVEL", currentLevelsUnlockedForBG);
        PlayerPrefs.SetInt("PROGRESSION_BG" + currentBG, currentLevelsUnlockedForBG);
        PlayerPrefs.SetString("LASTGAME", PlayerPrefs.GetInt("CURRENTBACKGROUND") + "," + PlayerPrefs.GetInt("CURRENTLEVEL"));
        PlayerPrefs.Save();
        int unlockedElements = currentLevelsUnlockedForBG-SerializableGame._CURRENTGAME.metrics.PreviousElementsUnlocked;
        SerializableGame._CURRENTGAME.metrics.ElementsUnlocked += unlockedElements;
        SerializableGame._CURRENTGAME.metrics.PreviousElementsUnlocked = currentLevelsUnlockedForBG;
        scenemanager.changeStateToGAMEOVERSCENE();
    }

    /// <summary>
    /// Skipped while scenemanager is unset. Unlike saveGameFinalProgress, it writes neither
    /// PROGRESSION_BG&lt;n&gt; nor metrics.
    /// </summary>
    void saveGame()
    {
        if (scenemanager != null)
        {
            PlayerPrefs.SetInt("CURRENTBACKGROUND", currentBG);
            PlayerPrefs.SetInt("CURRENTLEVEL", currentLevelsUnlockedForBG);
            PlayerPrefs.SetString("LASTGAME", PlayerPrefs.GetInt("CURRENTBACKGROUND") + "," + PlayerPrefs.GetInt("CURRENTLEVEL"));
            PlayerPrefs.Save();
            
        }
        
    }
    
    /// <summary>
    /// Switches to another background. Its count comes from PROGRESSION_BG&lt;n&gt; (0 if never
    /// saved), then the metrics baseline, move threshold and progress bar are reset. The canvas
    /// script is replaced only after the fade finishes. Backgrounds 2 to 5 also grant their
    /// unlocked achievement.
    /// </summary>
    public void setBackground(int bgnum)
    {
        if(bgnum > 5){
            mainPlayButton.GetComponent<Image>().sprite = got_play_sprite;
        }else{
            mainPlayButton.GetComponent<Image>().sprite = normal_play_sprite;
        }

        currentBG = bgnum;
        // A zero baseline makes the next bar refresh count every element of the new background.
        unlockedElementsBeforeGameSession = 0;
        currentLevelsUnlockedForBG = PlayerPrefs.GetInt("PROGRESSION_BG"+bgnum);
        SerializableGame._CURRENTGAME.metrics.PreviousElementsUnlocked = currentLevelsUnlockedForBG;
        calculateMovesForNextUnlock();
        progressbar.resetProgressValueFrom();
        progressbar.changeIcon(currentBG);
        progressbar.resetProgressBar();
        setProgressBar();
        FadeOutPreviousElements();
        AchievementsScript ach = new AchievementsScript();
        switch(bgnum)
        {
            case 1:
                break;
            case 2:
				ach.unlockAchievement(ach.AU_unlocked);
                break;
            case 3:
				ach.unlockAchievement(ach.GO_unlocked);
                break;
            case 4:
				ach.unlockAchievement(ach.PA_unlocked);
                break;
            case 5:
				ach.unlockAchievement(ach.SP_unlocked);
                break;
            default:
                break;
        }
    }
    
    /// <summary>
    /// Adds the fade overlay prefab from Resources to the canvas and raises its alpha every 0.03 s,
    /// starting after 1 s.
    /// </summary>
    void FadeOutPreviousElements()
    {
        GameObject newElement = (GameObject)Instantiate(Resources.Load("BGCanvasPrefabs/BackgroundTransitionFade"));
        newElement.name = "BackgroundTransitionFade";
        newElement.transform.SetParent(backgroundcanvas.transform, false);
        faderElement = newElement;
        InvokeRepeating("FadeOutBackground", 1, 0.03f);
    }

    /// <summary>
    /// At full alpha it cancels every Invoke on this behaviour and rebuilds the canvas, which
    /// removes the overlay. Otherwise alpha rises by 0.08 per tick; from 0 it takes 13 ticks to
    /// reach 1.04, and the next tick finishes.
    /// </summary>
    void FadeOutBackground()
    {
        if (faderElement.GetComponent<Image>().color.a >= 1)
        {
            CancelInvoke();
            loadScriptOnCanvas ();
            return;
        }
        tempColor = faderElement.GetComponent<Image>().color;
        tempColor.a += 0.08f;
        faderElement.GetComponent<Image>().color = tempColor;
    }


    /// <summary>
    /// Marks the background as unlocked in PlayerPrefs and grants its unlocked achievement for
    /// backgrounds 2 to 5.
    /// </summary>
    public void unlockBackground(int bgnumbr)
    {
        PlayerPrefs.SetInt("isBG" + bgnumbr + "Unlocked", 1);
        PlayerPrefs.Save();
		AchievementsScript ach = new AchievementsScript();
		switch(bgnumbr)
		{
		case 1:
			break;
		case 2:
			ach.unlockAchievement(ach.AU_unlocked);
			break;
		case 3:
			ach.unlockAchievement(ach.GO_unlocked);
			break;
		case 4:
			ach.unlockAchievement(ach.PA_unlocked);
			break;
		case 5:
			ach.unlockAchievement(ach.SP_unlocked);
			break;
		default:
			break;
		}
    }


    /// <summary>
    /// Computes the fraction unlocked and the number left; for example, 12 of 48 gives 0.25 with 36
    /// left. A background outside 1 to 10 gives 0 and 0.
    /// </summary>
    void setProgressBar()
    {
        float progress = 0;
        int nextUnlock=0;
        switch (currentBG)
        {
            case 1:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG1; 
                nextUnlock = CONSTANTS._SIZEBG1 - currentLevelsUnlockedForBG;
                break;
            case 2:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG2; 
                nextUnlock = CONSTANTS._SIZEBG2 - currentLevelsUnlockedForBG;
                break;
            case 3:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG3; 
                nextUnlock = CONSTANTS._SIZEBG3 - currentLevelsUnlockedForBG;
                break;
            case 4:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG4; 
                nextUnlock = CONSTANTS._SIZEBG4 - currentLevelsUnlockedForBG;
                break;
            case 5:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG5; 
                nextUnlock = CONSTANTS._SIZEBG5 - currentLevelsUnlockedForBG;
                break;
            case 6:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG6; 
                nextUnlock = CONSTANTS._SIZEBG6 - currentLevelsUnlockedForBG;
                break;
            case 7:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG7; 
                nextUnlock = CONSTANTS._SIZEBG7 - currentLevelsUnlockedForBG;
                break;
            case 8:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG8; 
                nextUnlock = CONSTANTS._SIZEBG8 - currentLevelsUnlockedForBG;
                break;
            case 9:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG9; 
                nextUnlock = CONSTANTS._SIZEBG9 - currentLevelsUnlockedForBG;
                break;
            case 10:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG10; 
                nextUnlock = CONSTANTS._SIZEBG10 - currentLevelsUnlockedForBG;
                break;
            default:
                break;
        }
        // On the opening scene, or when the background differs from the one chosen at INITIALIZE,
        // the whole count is shown; otherwise only the gain since the previous call.
        int unlockedElements = 0;
        if(scenemanager.isState(sceneManagerScript.GAMESTATE.OPENINGSCENE)){
            unlockedElements = currentLevelsUnlockedForBG;
        }else{
            unlockedElements = currentLevelsUnlockedForBG - unlockedElementsBeforeGameSession;
        }
        progressbar.setProgress(progress);
        if (currentBG == BGsetOnOpeningScreen)
        {
            progressbar.setUnlocksBar(progress, unlockedElements, nextUnlock);
        }
        else
        {
            unlockedElements = currentLevelsUnlockedForBG;
            progressbar.setUnlocksBar(progress, unlockedElements, nextUnlock);
        }
        progressbar.changeIcon(currentBG);
        // Moves the baseline forward so the next call counts only new unlocks.
        unlockedElementsBeforeGameSession = currentLevelsUnlockedForBG;
        progressbarSet = true;
    }

    //getter functions
    
    public int getCurrentLevelsUnlockedForBG() 
    {
        return currentLevelsUnlockedForBG; 
    }
    public int getCalculatedCurrentLevel(){
        return calculatedCurrentLevel;
    }
    
    public int getBGsetOnOpeningScreen(){
        return BGsetOnOpeningScreen;
    }
    public int getCurrentBG(){
        return currentBG;
    }
    
    
    /// <summary>
    /// Names without spaces, or "undefined" for any other number.
    /// </summary>
    public string getCurrentProgressBgName()
    {
        string bgName = "undefined";

        switch(getCurrentBG()){
            case 1:
                bgName = "SanFrancisco";
                break;
            case 2:
                bgName = "Australia";    
                break;
            case 3:
                bgName = "Goa";
                break;
            case 4:
                bgName = "Patagonia";
                break;
            case 5:
                bgName = "Space";
                break;
            case 6:
                bgName = "HomeofDragons";
                break;
            case 7:
                bgName = "LandofKings";
                break;
            case 8:
                bgName = "LandofTitans";
                break;
            case 9:
                bgName = "TheWall";
                break;
            case 10:
                bgName = "IcyCastle";
                break;
            default:
                break;                
        }
        
        return bgName;
    }

    /// <summary>
    /// Display names with spaces, matching the canvas titles; "undefined" for any other number.
    /// </summary>
    public string getBgNameFromBgNumber(int bgNo)
    {
        string bgName = "undefined";
        
        switch(bgNo){
            case 1:
                bgName = "San Francisco";
                break;
            case 2:
                bgName = "Australia";    
                break;
            case 3:
                bgName = "Goa";
                break;
            case 4:
                bgName = "Patagonia";
                break;
            case 5:
                bgName = "Space";
                break;
            case 6:
                bgName = "Home of Dragons";
                break;
            case 7:
                bgName = "Land of Kings";
                break;
            case 8:
                bgName = "Land of Titans";
                break;
            case 9:
                bgName = "The Wall";
                break;
            case 10:
                bgName = "Icy Castle";
                break;
            default:
                break;                
        }
        
        return bgName;
    }

    /// <summary>
    /// Same fraction as setProgressBar, and 0 for a background outside 1 to 10.
    /// </summary>
    public float getCurrentProgressFraction()
    {
        float progress = 0;
        switch (currentBG)
        {
            case 1:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG1; 
                break;
            case 2:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG2; 
                break;
            case 3:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG3; 
                break;
            case 4:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG4; 
                break;
            case 5:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG5; 
                break;
            case 6:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG6; 
                break;
            case 7:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG7; 
                break;
            case 8:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG8; 
                break;
            case 9:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG9; 
                break;
            case 10:
                progress = (float)currentLevelsUnlockedForBG / (float)CONSTANTS._SIZEBG10; 
                break;
            default:
                break;   
        }
            
        return progress;
    }
	/// <summary>
	/// Chooses the completion message, next background and icon. The next-background order is 1, 3,
	/// 4, 2, 5 and back to 1, and 6, 7, 8, 9, 10 and back to 6. Any other number clears the icon
	/// and leaves the message and target unchanged.
	/// </summary>
	private void currentBackgroundComplete()
	{
		switch (currentBG) {
		case 1:
			nextBgIs ("San Francisco", "Goa",3);
            levelIcon.sprite = SanFrancisco;
			break;
		case 2:
			nextBgIs ("Australia", "Space",5);
            levelIcon.sprite = Australia;
			break;
		case 3:	
			nextBgIs ("Goa", "Patagonia",4);
            levelIcon.sprite = Goa;
			break;
		case 4:
			nextBgIs ("Patagonia", "Australia",2);
            levelIcon.sprite = Patagonia;
			break;
		case 5: 
            nextBgIs ("Space", "now beat your high score!",1);
            levelIcon.sprite = Space;
			break;
        case 6:
                nextBgIs ("Home of Dragons", "Land of Kings",7);
            levelIcon.sprite = Mereen;
                break;
        case 7:
                nextBgIs ("Land of Kings", "Land of Titans",8);
            levelIcon.sprite = KingsLanding;
                break;
        case 8:
                nextBgIs ("Land of Titans", "The Wall",9);
            levelIcon.sprite = Braavos;
                break;
        case 9:
                nextBgIs ("The Wall", "Icy Castle",10);
            levelIcon.sprite = Castle;
                break;
        case 10: 
                nextBgIs ("Icy Castle", "now beat your high score!",6);
            levelIcon.sprite = Winterfell;
			break;
		default:
            levelIcon.sprite = null;
			break;
		}

	}

	/// <summary>
	/// Backgrounds 5 and 10 use the alternate message, with nextBg shown as plain text, while the
	/// others name the next background. The index is stored for click_Explore.
	/// </summary>
	private void nextBgIs(string currbg, string nextBg, int nextBgIndex)
	{
        string currentBGCompleteMsgTxt = string.Empty;
        if(currentBG == 5 || currentBG == 10)
        {
            currentBGCompleteMsgTxt = "You've explored all of " + currbg + "! \n " + nextBg;
        }else{
		    currentBGCompleteMsgTxt = "You discovered all of " + currbg + "! \n Start exploring " + nextBg + ".";
        }
        currentBGCompleteMsg.text = currentBGCompleteMsgTxt;
        unlockNextBG = nextBgIndex;
	}
	
	/// <summary>
	/// Switches to the stored next background, clears the completion flag, shrinks the panel,
	/// starts play and logs an analytics event.
	/// </summary>
	public void click_Explore(){
        setBackground(unlockNextBG);
        PlayerPrefs.SetInt("isCurrentBGComplete",0);
        

        iTween.ScaleTo (currBGCompletePanel.gameObject, Vector2.zero, 0.3f);
        uimanager.click_Play();
        uimanager.flurryManager.getFlurryInstance().LogEvent("Explore Button Pressed");
    }
    
    void setElementActive(GameObject gameobj)
    {
        gameobj.SetActive(true);
    }
    
    /// <summary>
    /// Activates the element and forces its image to full opacity.
    /// </summary>
    public void setElementsVisible(GameObject gameobj)
    {
        gameobj.SetActive(true);
        setLockedOpacityElement(gameobj);
    }
    
    public void setLockedOpacityElement(GameObject gameobj)
    {
        tempColor = gameobj.GetComponent<Image>().color;
        tempColor.a = 1;
        gameobj.GetComponent<Image>().color = tempColor;
    }

	public void confirmBGPurchase(){
	}

    public void updateProgressBar()
    {
        // Makes the bar redraw on the next opening-scene frame in Update or on the next
        // showCompleteBgPanel call.
        progressbarSet = false;
    }
    //movecounter increase
    
    public void incrementBackgroundMoves()
    {
        // Each call counts one move; Update compares the total with movesToUnlock only in the PLAY
        // state.
        tempMoves++;
    }
    public void click_ClearCache()
    {
        // Deletes every key, "bglaunch" included, so the next Start treats the game as a first
        // launch.
        PlayerPrefs.DeleteAll();
    }

    public UIScript getUIManager()
    {
        return uimanager;
    }
}
