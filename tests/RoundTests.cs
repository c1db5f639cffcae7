/*
 * Plays rounds to check scoring, wall recolouring, diamond rewards, the wrong-move and shrink-away
 * lose dialog, rising continue prices, the ad and rating cadence, and saving at game over. The
 * tests use fixed random seeding and fixed waits. A swipe counter counts the four tutorial moves,
 * so the first scoring swipe is the fifth.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// The walls' current colours, in wallArray order, are returned so that two moments can be
	/// compared.
	/// </summary>
	static Color[] wallColours()
	{
		return Scenes.walls.wallArray.Select(w => w.GetComponent<Renderer>().material.color).ToArray();
	}

	[Fact]
	public void CorrectSwipesScoreShrinkRecolourAndEarnDiamonds()
	{
		using (GameRun game = new GameRun())
		{
			game.PlayTutorial();
			Assert.Equal(0, Scenes.blob.getSCORE());
			Color[] before = wallColours();
			// The short 0.4 s wait keeps the floating "+gain" text alive; a second later it is
			// gone.
			game.Run("swipe " + game.Matching(), "wait 0.4");
			int gain = Scenes.blob.getGAIN();
			Assert.InRange(gain, 1, 10);
			Assert.Equal(gain, Scenes.blob.getSCORE());
			Assert.Equal("+" + gain, GameObject.Find("guiText").GetComponent<GUIText>().text);
			Assert.Equal(gain.ToString(), Scenes.ui.lbl_Score.text);
			// The stored high score is updated during the round, not only at game over.
			Assert.Equal(gain, PlayerPrefs.GetInt("HIGHSCORE"));
			Assert.True(Scenes.blob.transform.localScale.x < 1);
			game.Run("wait 1");
			Assert.Null(GameObject.Find("guiText"));
			// These are swipes six to nine. The walls keep their colours through the ninth swipe
			// and change on the tenth.
			for (int swipe = 6; swipe < 10; swipe++)
				game.SwipeMatching();
			Assert.Equal(before, wallColours());
			game.SwipeMatching();
			Assert.NotEqual(before, wallColours());
			int score = Scenes.blob.getSCORE();
			// Swipes 11 to 19 are followed by the twentieth, which earns a diamond. Each of those
			// ten swipes scores at least 1, so the score rises by at least 10, plus at least 5
			// more.
			for (int swipe = 11; swipe < 20; swipe++)
				game.SwipeMatching();
			Assert.Contains("play DiamondEarned", game.Run("swipe " + game.Matching(), "wait 0.4"));
			Assert.Equal(CONSTANTS._INITIALDIAMONDS + 1, PlayerPrefs.GetInt("LIVES"));
			Assert.True(Scenes.blob.getSCORE() >= score + 10 + 5);
			// An angle away from 0 shows the small diamond is spinning rather than at rest.
			Assert.InRange(GameObject.Find("smallDiamond").transform.eulerAngles.y, 10f, 350f);
		}
	}

	[Fact]
	public void WrongMoveSlowsAndOffersTheDiamondContinueThenGiveUpEndsTheRound()
	{
		using (GameRun game = new GameRun())
		{
			game.PlayTutorial();
			game.SwipeMatching();
			game.SwipeWrong();
			Assert.Equal(sceneManagerScript.GAMESTATE.WRONGMOVE, Scenes.sceneManager.getState());
			// A wrong move slows time to 0.2 and zooms the camera in. Giving up later restores the
			// camera to size 5.
			Assert.Equal(0.2f, Time.timeScale);
			Assert.True(GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize < 5);
			Assert.True(Scenes.ui.canvas_WrongMove.enabled);
			Assert.Equal("x 1", Scenes.ui.lbl_RequiredDiamondsText.text);
			game.Run("click UIManager click_Continue", "wait 2");
			// The first continue costs one diamond and raises the next price to 2.
			Assert.Equal(CONSTANTS._INITIALDIAMONDS - 1, PlayerPrefs.GetInt("LIVES"));
			Assert.Equal(2, Scenes.blob.getRequiredDiamondsToUnlock());
			Assert.Equal(sceneManagerScript.GAMESTATE.PLAY, Scenes.sceneManager.getState());
			Assert.Equal(1f, Time.timeScale);
			game.SwipeWrong();
			Assert.Equal("x 2", Scenes.ui.lbl_RequiredDiamondsText.text);
			game.Run("click UIManager click_Continue", "wait 2");
			game.SwipeWrong();
			// By the third wrong move, the diamonds left after paying 1 and then 2 fall short of
			// the next price. The diamond button is hidden and the plain continue is offered
			// instead.
			Assert.False(Scenes.ui.btn_ContinueDiamond.gameObject.activeSelf);
			Assert.True(Scenes.ui.btn_Continue.gameObject.activeSelf);
			string givenUp = game.Run("click UIManager click_GiveUp", "wait 1");
			Assert.Equal(sceneManagerScript.GAMESTATE.GAMEOVERSCENE, Scenes.sceneManager.getState());
			Assert.False(Scenes.ui.canvas_WrongMove.enabled);
			Assert.Equal(5f, GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize);
			// Giving up resets the music pitch to 1, while a wrong move in the new round lowers it
			// to 0.5.
			Assert.Contains("pitch 1", givenUp);
			game.Run("click UIManager click_Play", "wait 3");
			game.SwipeMatching();
			Assert.Contains("pitch 0.5", game.SwipeWrong());
		}
	}

	[Fact]
	public void ShrinkingAwayOpensTheLoseDialogAndPastTheCapOnlyRetryStays()
	{
		// Starting with ten diamonds lets the test pay each rising price up to the retry cap.
		using (GameRun game = new GameRun(savedPrefs: () => { PlayerPrefs.SetInt("launchCount", 1); PlayerPrefs.SetInt("ModePopUpShown", 1); PlayerPrefs.SetInt("LIVES", 10); }))
		{
			game.PlayTutorial();
			game.SwipeMatching();
			// Two seconds without a swipe let the blob shrink away. The lose dialog then opens
			// without the wrong-move image.
			game.Run("wait 2");
			Assert.False(Scenes.blob.gameObject.activeSelf);
			Assert.True(Scenes.ui.canvas_WrongMove.enabled);
			Assert.False(Scenes.ui.img_WrongMove.gameObject.activeSelf);
			game.Run("click UIManager click_Continue", "wait 1");
			Assert.True(Scenes.blob.gameObject.activeSelf);
			Assert.Equal(sceneManagerScript.GAMESTATE.PLAY, Scenes.sceneManager.getState());
			// Each price from 2 up to the cap still offers the diamond continue. One wrong move
			// past the cap leaves only a give-up button, labelled RETRY.
			for (int price = 2; price <= CONSTANTS._CAPVALUEFORRETRY; price++)
			{
				game.SwipeWrong();
				Assert.True(Scenes.ui.btn_ContinueDiamond.gameObject.activeSelf);
				game.Run("click UIManager click_Continue", "wait 2");
			}
			game.SwipeWrong();
			Assert.False(Scenes.ui.btn_ContinueDiamond.gameObject.activeSelf);
			Assert.False(Scenes.ui.btn_Continue.gameObject.activeSelf);
			Assert.Equal("RETRY", Scenes.ui.lbl_GiveUpText.text);
		}
	}

	[Fact]
	public void EveryThirdGiveUpShowsAnAdAndTheSeventhLaunchAsksForARatingOnce()
	{
		// A stored launch count of 6 makes this launch the seventh, which asks for a rating once.
		// The interstitial appears only after the third give-up.
		using (GameRun game = new GameRun(savedPrefs: () => { PlayerPrefs.SetInt("launchCount", 6); PlayerPrefs.SetInt("ModePopUpShown", 1); }))
		{
			game.PlayTutorial();
			game.GiveUp();
			for (int round = 2; round <= 3; round++)
			{
				Assert.DoesNotContain("Ads: interstitial shown", game.Output);
				game.Run("click UIManager click_Play", "wait 3");
				game.GiveUp();
			}
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.Output, "Ads: interstitial shown"));
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(game.Output, "Rate prompt: Loving this beautiful minimalist game"));
		}
	}

	[Fact]
	public void GameOverSavesProgressAndMetricsAndANewHighScoreOpensThePopUp()
	{
		int firstScore;
		using (GameRun game = new GameRun())
		{
			game.PlayTutorial();
			game.SwipeMatching();
			firstScore = Scenes.blob.getSCORE();
			game.SwipeWrong();
			game.Run("click UIManager click_GiveUp", "wait 2");
			Assert.Equal("1,0", PlayerPrefs.GetString("LASTGAME"));
			Metrics metrics = SerializableGame._CURRENTGAME.metrics;
			Assert.Equal(1, metrics.GamesPlayed);
			// The wrong swipe is not counted, so the swipes made stay at five.
			Assert.Equal(5, metrics.SwipesMade);
			Assert.Equal(firstScore, metrics.DailyHighscore);
			Assert.Equal(firstScore, metrics.recentScoresArray[4]);
			// This round ends without the high-score popup; it only opens in the second run below.
			Assert.False(Scenes.ui.HighScoreCanvas.gameObject.activeSelf);
			Assert.Equal(Vector3.one, Scenes.ui.btn_Play.transform.localScale);
			game.Run("click UIManager click_Play", "wait 3");
			Assert.Equal(sceneManagerScript.GAMESTATE.PLAY, Scenes.sceneManager.getState());
			Assert.Equal(0, Scenes.blob.getSCORE());
		}
		using (GameRun game = new GameRun(freshSave: false))
		{
			game.PlayTutorial();
			// Swiping continues until the score passes the first run's score, which plays the
			// HighScore sound. A further swipe plays it again and shows the today's-best text.
			while (Scenes.blob.getSCORE() <= firstScore)
				game.SwipeMatching();
			Assert.Contains("play HighScore", game.Output);
			Assert.Contains("play HighScore", game.Run("swipe " + game.Matching(), "wait 1.2"));
			Assert.Equal("Today's Best Score !", GameObject.Find("mainText").GetComponent<Text>().text);
			game.SwipeWrong();
			game.Run("click UIManager click_GiveUp", "wait 2");
			Assert.True(Scenes.ui.HighScoreCanvas.gameObject.activeSelf);
			Assert.Equal(PlayerPrefs.GetInt("HIGHSCORE").ToString(), GameObject.Find("highScoreText").GetComponent<Text>().text);
		}
	}
}
