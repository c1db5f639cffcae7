/*
 * Holds the player's score statistics as a serialisable record that is saved inside
 * SerializableGame. Callers read and write the counts, highscores and totals through plain
 * properties, and the two timestamps mark when the daily and weekly values were last reset. The
 * only logic is the five-slot window of recent scores, which addRecentScore shifts one place per
 * game.
 */
using UnityEngine;

[System.Serializable]
public class Metrics 
{
	private int dailyHighscore;
	private int sessionHighscore;
	private int averageScore;
	private int lifetimeTotalScore;
	private int previousScore;
	private int swipesMade;
	private int gamesPlayed;
	private int elementsUnlocked;
	private int previousElementsUnlocked;
	private int pastWeekHighscore;
	private int pastWeekTotalscore;
	private int thisWeekTotalscore;
	private int thisWeekHighscore;
	/// <summary>
	/// Five slots, oldest first; slots not yet filled hold 0.
	/// </summary>
	private int[] RecentScoresArray;
	private bool isFirstSave;
	private bool isGoTMode;

	private System.DateTime time_dailyHighscore;
	private System.DateTime time_weeklyMetric;

	/// <summary>
	/// A new record starts with zero counts, IsFirstSave true and both reset timestamps at the
	/// current local time, so the first day and week are counted from creation.
	/// </summary>
	public Metrics(){
		DailyHighscore			= 0;
		SessionHighscore		= 0;
		AverageScore			= 0;
		LifetimeTotalScore		= 0;
		PreviousScore			= 0;
		SwipesMade				= 0;
		GamesPlayed				= 0;
		ElementsUnlocked		= 0;
		PreviousElementsUnlocked = 0;
		PastWeekHighscore		= 0;
		PastWeekTotalscore		= 0;
		ThisWeekHighscore		= 0;
		ThisWeekTotalscore		= 0;
		IsFirstSave				= true;
		IsGoTMode				= false;

		RecentScoresArray		= new int[5];
		Time_weeklyMetric = Time_dailyHighscore = System.DateTime.Now;
	}

	/// <summary>
	/// Shifts the window one place left, dropping index 0, then writes the new score into the last
	/// slot. Example: [1,2,3,4,5] plus 9 gives [2,3,4,5,9]; a new record [0,0,0,0,0] plus 7 gives
	/// [0,0,0,0,7].
	/// </summary>
	public void addRecentScore(int latestScore){
		bool isFull = checkWhetherArrayFull();

		if(isFull)
			updateRecentScoreArray();

		RecentScoresArray[RecentScoresArray.Length-1] = latestScore;
	}

	/// <summary>
	/// Returns true in every case, so each addRecentScore shifts the array before writing.
	/// </summary>
	private bool checkWhetherArrayFull(){
		bool isFull = false;

		//currently hardcoded to be only 5, as storage on client side is limited for old devices
			isFull = true;

		return isFull;
	}

	/// <summary>
	/// Copies from index 1 upward, so each value is read before it is overwritten; the last slot
	/// keeps its old value until addRecentScore replaces it.
	/// </summary>
	private void updateRecentScoreArray(){
		//take away first index and shift everything one notch to left
		for (int i = 1; i < RecentScoresArray.Length; i++) {
			RecentScoresArray[i-1] = RecentScoresArray[i];
		}
	}

	public int DailyHighscore{
		get { return dailyHighscore; }
		set { dailyHighscore = value;}
	}

	public int SessionHighscore{
		get { return sessionHighscore; }
		set { sessionHighscore = value;}
	}

	public int AverageScore{
		get { return averageScore; }
		set { averageScore = value;}
	}

	public int LifetimeTotalScore{
		get { return lifetimeTotalScore; }
		set { lifetimeTotalScore = value;}
	}

	public int PreviousScore{
		get { return previousScore; }
		set { previousScore = value;}
	}

	public int SwipesMade{
		get { return swipesMade; }
		set { swipesMade = value;}
	}

	public int GamesPlayed{
		get { return gamesPlayed; }
		set { gamesPlayed = value;}
	}

	public int ElementsUnlocked{
		get { return elementsUnlocked; }
		set { elementsUnlocked = value;}
	}

	public int PreviousElementsUnlocked{
		get { return previousElementsUnlocked; }
		set { previousElementsUnlocked = value;}
	}

	public int PastWeekHighscore{
		get { return pastWeekHighscore; }
		set { pastWeekHighscore = value;}
	}

	public int PastWeekTotalscore{
		get { return pastWeekTotalscore; }
		set { pastWeekTotalscore = value;}
	}

	public System.DateTime Time_dailyHighscore{
		get { return time_dailyHighscore; }
		set { time_dailyHighscore = value;}
	}

	public System.DateTime Time_weeklyMetric{
		get { return time_weeklyMetric; }
		set { time_weeklyMetric = value;}
	}

	public int ThisWeekTotalscore{
		get { return thisWeekTotalscore; }
		set { thisWeekTotalscore = value;}
	}

	public int ThisWeekHighscore{
		get { return thisWeekHighscore; }
		set { thisWeekHighscore = value;}
	}

	public bool IsFirstSave{
		get { return isFirstSave; }
		set { isFirstSave = value;}
	}

	public bool IsGoTMode{
		get { return isGoTMode; }
		set { isGoTMode = value;}
	}

	/// <summary>
	/// Returns the array itself rather than a copy, so a caller writing into it changes the stored
	/// scores.
	/// </summary>
	public int[] recentScoresArray{
		get { return RecentScoresArray;}
	}
}
