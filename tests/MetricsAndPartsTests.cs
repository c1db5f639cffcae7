/*
 * Plays short rounds to check that metrics are saved and reloaded, and that daily and weekly
 * values roll over once. It also checks the progress bar's marks and fading, and several small
 * scene pieces: FPS text, debug canvas, credits, sorting layers, blink and the plane and comet
 * loop. Runs with freshSave false load the save folder left by the previous run, so the order of
 * runs inside a test matters.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MetricsAndPartsTests
{
	/// <summary>
	/// The four tutorial moves score nothing, so the returned score comes only from the
	/// correctMoves extra matching swipes. It is read before GiveUp makes a wrong swipe and ends
	/// the round.
	/// </summary>
	static int playRound(GameRun game, int correctMoves = 1)
	{
		game.PlayTutorial();
		for (int i = 0; i < correctMoves; i++)
			game.SwipeMatching();
		int score = Scenes.blob.getSCORE();
		game.GiveUp();
		return score;
	}

	[Fact]
	public void MetricsSurviveARestartAndRollOverOncePerDayAndWeek()
	{
		int first;
		using (GameRun game = new GameRun())
		{
			first = playRound(game);
			Assert.Contains("Metrics saved.", game.Run("pause"));
			Assert.True(File.Exists(Path.Combine(GameRun.SaveFolder, "ogame.elririo")));
		}
		// The save folder is kept, so this run loads the file that the pause wrote in the previous
		// run.
		using (GameRun game = new GameRun(freshSave: false))
		{
			Metrics loaded = SerializableGame._CURRENTGAME.metrics;
			Assert.Equal(1, loaded.GamesPlayed);
			Assert.Equal(first, loaded.AverageScore);
			Assert.Equal(first, loaded.DailyHighscore);
			// The session high is not carried over to a new launch, while the daily high and
			// average are.
			Assert.Equal(0, loaded.SessionHighscore);
			// The newest score sits in the last of the five slots.
			Assert.Equal(first, loaded.recentScoresArray[4]);
			Assert.False(loaded.IsFirstSave);
			// Dispose sends quit, and quit saves the metrics, so these backdated times reach the
			// third run. There, the next game over finds the day and the week out of date.
			loaded.Time_dailyHighscore = DateTime.Now.AddDays(-2);
			loaded.Time_weeklyMetric = DateTime.Now.AddDays(-8);
		}
		using (GameRun game = new GameRun(freshSave: false))
		{
			Metrics metrics = SerializableGame._CURRENTGAME.metrics;
			int second = playRound(game, 6);
			Assert.Equal(second, metrics.DailyHighscore);
			// After the week rolls over, the previous week's best becomes first, and this week's
			// total starts again from second.
			Assert.Equal(first, metrics.PastWeekHighscore);
			Assert.Equal(second, metrics.ThisWeekTotalscore);
			// Second beat the daily high, so its popup is closed before the next round begins.
			game.Run("click HighScoreCanvas killPanel", "wait 1");
			int third = playRound(game, 0);
			// With no extra moves, third scores below second. The daily high stays second, and the
			// past week's value does not roll a second time.
			Assert.True(third < second);
			Assert.Equal(second, metrics.DailyHighscore);
			Assert.Equal(first, metrics.PastWeekHighscore);
			Assert.Equal(second + third, metrics.ThisWeekTotalscore);
		}
	}

	[Fact]
	public void ProgressBarFillsTowardTheHighScoreAndPulsesItsMarksOnce()
	{
		int score;
		using (GameRun game = new GameRun())
			score = playRound(game);
		using (GameRun game = new GameRun(freshSave: false))
		{
			UserProgressBar bar = GameObject.Find("UserProgressBar").GetComponent<UserProgressBar>();
			// The score is halved with integer division, so a score of 7 sends 3 and should fill
			// 3/7, about 0.429.
			string said = game.Run("click UserProgressBar UpdateProgressBar " + (score / 2), "wait 0.5");
			Assert.Equal((float)(score / 2) / score, bar.progressBar.fillAmount, 3);
			// After one game the average equals score, so the average mark is only reached by the
			// full fill. The session mark pulses on the first fill and does not print again on the
			// second.
			Assert.Contains("Collision of SessionHighScore", said);
			Assert.DoesNotContain("Collision of AvgScore", said);
			said = game.Run("click UserProgressBar UpdateProgressBar " + score, "wait 0.5");
			Assert.Contains("Collision of AvgScore", said);
			Assert.DoesNotContain("Collision of SessionHighScore", said);
			game.Run("click UserProgressBar setVisible true", "wait 1");
			Assert.Equal(21f, bar.progressPanel.transform.position.y, 3);
			Assert.Equal(1f, bar.GetComponent<CanvasGroup>().alpha);
			game.Run("click UserProgressBar setVisible false", "wait 1");
			Assert.Equal(0f, bar.GetComponent<CanvasGroup>().alpha);
		}
	}

	[Fact]
	public void SmallScenePartsRun()
	{
		using (GameRun game = new GameRun())
		{
			Assert.Equal("FPSText: 50.00 FPS", game.Run("texts FPSText").Trim());
			Assert.Equal(Color.green, GameObject.Find("FPSText").GetComponent<Text>().color);
			Assert.Null(GameObject.Find("DebugCanvas"));
			game.Run("click DebugCanvas debugMessage Start");
			Assert.Equal("Start CLICKED!", GameObject.Find("message").GetComponent<Text>().text);
			game.Run("click DebugCanvas gotIt");
			Assert.Null(GameObject.Find("DebugCanvas"));
			Assert.Equal("_______________", GameObject.Find("txt_musicCredits(Clone)").GetComponent<Text>().text);
			Assert.Equal("Background", GameObject.Find("snowParticle").GetComponent<Renderer>().sortingLayerName);
			Assert.Equal(5, GameObject.Find("snowParticle").GetComponent<Renderer>().sortingOrder);
			Assert.Equal("Background", GameObject.Find("trailAnimation").GetComponent<Renderer>().sortingLayerName);
			Transform plane = GameObject.Find("Plane").transform, comet = GameObject.Find("SpaceComet").transform;
			Assert.True(plane.position.x < 7 && comet.position.x < 9);
			Animator blink = GameObject.Find("blinkAnimation").GetComponent<Animator>();
			Assert.False(blink.GetBool("isAnimate"));
			// The blink animation switches on only after about seven seconds.
			game.Run("wait 7.1");
			Assert.True(blink.GetBool("isAnimate"));
			game.Run("wait 10");
			float planeStart = 0, cometStart = 0;
			// The loop is capped at 300 steps of 0.02 s, six seconds in all. It records the
			// largest x the plane and comet reach after they have started from the left.
			for (int i = 0; i < 300 && (planeStart < 6.9f || cometStart < 8.9f); i++)
			{
				game.Run("wait 0.02");
				planeStart = Math.Max(planeStart, plane.position.x);
				cometStart = Math.Max(cometStart, comet.position.x);
			}
			Assert.True(planeStart >= 6.9f && cometStart >= 8.9f);
		}
	}
}
