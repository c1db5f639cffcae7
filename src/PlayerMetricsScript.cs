/*
 * Keeps the saved Metrics up to date across games. Awake creates a fresh SerializableGame, lets
 * SaveLoadGame replace it with the saved one if the file loads, zeroes the session highscore and
 * marks the daily and weekly values for reset by how long ago their timestamps were. Update
 * watches the scene manager: in INITIALIZE it re-arms the per-game update, and in GAMEOVERSCENE it
 * folds the BLOB's score and swipes into the metrics once. The metrics are written to disk
 * whenever the app pauses or quits.
 */
using UnityEngine;

public class PlayerMetricsScript : MonoBehaviour
{
	private sceneManagerScript scenemanager;
	private blobScript blob;
	private Metrics metric;
	private bool updatedMetrics;
	private bool isPerGameMetricsReset;
	private bool resetDailyHighscore;
	private bool resetWeeklyMetric;

	void Awake()
	{
		// Created before loading so metric is never null: a missing or unreadable save leaves this
		// new record in place.
		SerializableGame._CURRENTGAME = new SerializableGame();
		SaveLoadGame.loadMetrics();
		metric = SerializableGame._CURRENTGAME.metrics;
		metric.SessionHighscore = 0;
		scenemanager = GameObject.Find("SceneManager").GetComponent<sceneManagerScript>();
		blob = GameObject.Find("BLOB").GetComponent<blobScript>();
		updateTime();
	}

	void Update()
	{
		// The two flags make each state act once per game: updateMetrics sets UpdatedMetrics and
		// clears IsPerGameMetricsReset, and resetPerGameMetrics reverses both when the next game
		// initialises.
		if (scenemanager.isState (sceneManagerScript.GAMESTATE.INITIALIZE) && IsPerGameMetricsReset == false) {
			resetPerGameMetrics();
		}

		if(scenemanager.isState(sceneManagerScript.GAMESTATE.GAMEOVERSCENE) && UpdatedMetrics == false){
			updateMetrics();
		}
	}

	private void updateMetrics(){

		UpdatedMetrics = true;

		int latestScore = blob.getSCORE();

		// Pending resets are applied before the new score is compared, so a previous day's or
		// week's highscore does not carry over.
		if (ResetDailyHighscore) {
			updateDailyHighscore();
		}

		if (ResetWeeklyMetric) {
			updateWeeklyMetric();
		}

		metric.GamesPlayed++;
		metric.SwipesMade += blob.getSwipes();
		if (metric.DailyHighscore < latestScore)
			metric.DailyHighscore = latestScore;

		if (metric.ThisWeekHighscore < latestScore)
			metric.ThisWeekHighscore = latestScore;

		if (metric.SessionHighscore < latestScore)
			metric.SessionHighscore = latestScore;

		metric.PreviousScore = latestScore;
		metric.LifetimeTotalScore += latestScore;
		// Integer division truncates, so a lifetime total of 250 over 3 games gives 83;
		// GamesPlayed was incremented above, so it is at least 1 here.
		metric.AverageScore = metric.LifetimeTotalScore / metric.GamesPlayed;

		metric.ThisWeekTotalscore += latestScore;

		metric.addRecentScore (latestScore);

		//count total elements unlocked, if its the first game save

		if(metric.IsFirstSave){
			for(int i = 1; i <= 5; i++){

				int check = PlayerPrefs.GetInt("CompletedBg"+i);

				if(check == 1){

					switch(i)
					{
					case 1: metric.ElementsUnlocked += CONSTANTS._SIZEBG1;
						break;
					case 2: metric.ElementsUnlocked += CONSTANTS._SIZEBG2;
						break;
					case 3: metric.ElementsUnlocked += CONSTANTS._SIZEBG3;
						break;
					case 4: metric.ElementsUnlocked += CONSTANTS._SIZEBG4;
						break;
					case 5: metric.ElementsUnlocked += CONSTANTS._SIZEBG5;
						break;
					default: Debug.Log("Something wrong with the CompletedBg (bg number). i = "+i);
						break;
					}
				}	
			}
		}
	
		// Lets the next INITIALIZE state re-arm the game-over update.
		IsPerGameMetricsReset = false;
	}

	void OnApplicationPause()
	{
		SaveLoadGame.saveMetrics ();
	}

	private void updateTime(){
		System.DateTime tempTime = System.DateTime.Now;
		ResetDailyHighscore = false;
		resetWeeklyMetric = false;

		// TimeSpan.Days counts whole days, so 23 hours since the timestamp gives 0 and no reset;
		// the weekly reset needs 7 or more whole days.
		if ((tempTime - metric.Time_dailyHighscore).Days >= 1) {
			ResetDailyHighscore = true;
		}

		if ((tempTime - metric.Time_weeklyMetric).Days >= 7) {
			ResetWeeklyMetric = true;
		}
	}

	private void updateDailyHighscore(){
		ResetDailyHighscore = false;
		metric.DailyHighscore = 0;
		metric.Time_dailyHighscore = System.DateTime.Now;
	}

	private void updateWeeklyMetric(){
		// Copies this week's values into the past-week fields before zeroing them and restarting
		// the weekly clock.
		metric.PastWeekHighscore = metric.ThisWeekHighscore;
		metric.PastWeekTotalscore = metric.ThisWeekTotalscore;
		metric.ThisWeekHighscore = 0;
		metric.ThisWeekTotalscore = 0;
		metric.Time_weeklyMetric = System.DateTime.Now;
		ResetWeeklyMetric = false;
	}

	private void getProgressFromPlayerPrefs(){

		// grab the last game played
		string[] metrics = PlayerPrefs.GetString("LASTGAME").Split(new char[]{','});
		int lastBackPref = int.Parse(metrics[0]);
		int lastCollumn = int.Parse(metrics[1]);

	}

	private void resetPerGameMetrics(){
		IsPerGameMetricsReset = true;
		UpdatedMetrics = false;
	}

	void OnApplicationQuit()
	{
		SaveLoadGame.saveMetrics ();
	}

	public bool UpdatedMetrics{
		get { return updatedMetrics;}
		set { updatedMetrics = value;}
	}

	public bool IsPerGameMetricsReset{
		get { return isPerGameMetricsReset;}
		set { isPerGameMetricsReset = value;}
	}

	public bool ResetDailyHighscore{
		get { return resetDailyHighscore;}
		// Setting either reset flag also logs its new value.
		set { resetDailyHighscore = value; Debug.Log("resetDailyHighscore updated : "+resetDailyHighscore);}
	}

	public bool ResetWeeklyMetric{
		get { return resetWeeklyMetric;}
		set { resetWeeklyMetric = value; Debug.Log("resetWeeklyHighscore updated : "+resetWeeklyMetric);}
	}
}
