/*
 * Connects menu buttons to Google Play Games and the Android share sheet. Awake looks up the
 * background manager, the BLOB and the scene manager by object name and activates the Play Games
 * platform, and Start then signs the player in. Each click handler plays the button sound, opens
 * the leaderboard, the achievements or a share intent, and logs an analytics event through the UI
 * manager. Sharing the high score grants one extra life once per game, and Update clears that
 * guard when the scene manager returns to INITIALIZE.
 */
using UnityEngine;
using GooglePlayGames;

public class NativePlatformScript : MonoBehaviour {

	private backgroundManagerScriptNoLock bgManagerScript;
	private blobScript blob;
	private sceneManagerScript scenemanager;
	private bool shareButtonClicked;

	void Awake()
	{
		bgManagerScript = GameObject.Find("BackgroundManager").GetComponent<backgroundManagerScriptNoLock>();
		blob = GameObject.Find("BLOB").GetComponent<blobScript>();
		scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		ShareButtonClicked = false;

		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
	}
	
	// Use this for initialization
	void Start ()
	{
		// The result is ignored; the leaderboard and achievement buttons sign in again if the
		// player is not authenticated.
		Social.localUser.Authenticate( (bool success) => {
		});
	}

	public void click_Leaderboard()
	{
		musicManager.instance.playButtonSound();
		
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
		}else{
			// The UI is opened in the callback whatever success reports, so ShowLeaderboardUI is
			// called even after a failed sign-in.
			Social.localUser.Authenticate((bool success) => {
				PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
			});
		}

		bgManagerScript.getUIManager().flurryManager.getFlurryInstance().LogEvent("Leaderboard Button Pressed" );
	}

	public void click_Achievements()
	{
		musicManager.instance.playButtonSound();
		
		if (PlayGamesPlatform.Instance.IsAuthenticated())
		{
			PlayGamesPlatform.Instance.ShowAchievementsUI();
		}else{
			Social.localUser.Authenticate((bool success) => {
				PlayGamesPlatform.Instance.ShowAchievementsUI();
			});
		}

		bgManagerScript.getUIManager().flurryManager.getFlurryInstance().LogEvent("Achievements Button Pressed" );
	}

	public void click_Share()
	{

		musicManager.instance.playButtonSound();
		string message = "Loving this beautiful minimalist puzzle game called 'Discover O'! http://share.example/game";
		AndroidSocialGate.StartShareIntent( "Share", message );

		bgManagerScript.getUIManager().flurryManager.getFlurryInstance().LogEvent("Share Button Pressed" );
	}

	public void click_ShareHighScoreText()
	{
		musicManager.instance.playButtonSound();
		
		string message = "'O' yeah! Just scored "+PlayerPrefs.GetInt("HIGHSCORE")+" on Discover O! check it out: http://signup.example #discoverO ";
		AndroidSocialGate.StartShareIntent( "Share", message );

		if (!ShareButtonClicked) {
			// Runs only on the first share since the flag was last cleared; LIVES in PlayerPrefs
			// rises by one, starting from 0 when the key is missing since GetInt defaults to 0.
			blob.PlusOneBonusAnim();
			PlayerPrefs.SetInt("LIVES",PlayerPrefs.GetInt("LIVES")+1);
			ShareButtonClicked = true;
		}

		bgManagerScript.getUIManager().flurryManager.getFlurryInstance().LogEvent("Share to Claim Diamond Pressed" );
	}

	public void click_ShareDiscoverWorldText(){

		string message = "I just unlocked all of "+bgManagerScript.getCurrentProgressBgName()+" on Discover O! check it out: http://signup.example #discoverO ";
		AndroidSocialGate.StartShareIntent( "Share", message );

		Debug.Log("click_ShareDiscoverWorldText"+message);

		musicManager.instance.playButtonSound();

		bgManagerScript.getUIManager().flurryManager.getFlurryInstance().LogEvent("Share on Level Complete" );
	}

	void Update()
	{
		// Re-arms the share bonus at the start of each new game.
		if (scenemanager.isState (sceneManagerScript.GAMESTATE.INITIALIZE) && ShareButtonClicked == true) {
			ShareButtonClicked = false;
		}
	}

	/// <summary>
	/// Private wrapper over the flag; only this class reads or sets it.
	/// </summary>
	private bool ShareButtonClicked{
		get{ return shareButtonClicked; }
		set{ shareButtonClicked = value; }
	}

}
