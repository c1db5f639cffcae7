/*
 * Opens and closes the game's popups and panels through console clicks and checks what they show
 * and print. This covers the mode popup, stats, sharing, the high-score popup, the shop with its
 * ad prompt, and the sound and housekeeping buttons. Some tests pre-write PlayerPrefs through
 * savedPrefs before launch, for example to skip the mode popup.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopUpTests
{
	/// <summary>
	/// GameObject.Find gives null for a missing object, so using this helper on one throws instead
	/// of failing an assertion.
	/// </summary>
	static string text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

	[Fact]
	public void ModePopUpFadesOutOnceAndThronesOpenWorldSix()
	{
		using (GameRun game = new GameRun())
		{
			// Discovering worlds removes the popup, stores the flag, unmutes the audio and starts
			// the worlds playlist.
			string said = game.Run("click ThroneUpdateCanvas(Clone) discoverWorldsPressed", "wait 1");
			Assert.Null(GameObject.Find("ThroneUpdateCanvas(Clone)"));
			Assert.Equal(1, PlayerPrefs.GetInt("ModePopUpShown"));
			Assert.Contains("MasterAudio: unmute everything\nMasterAudio: playlist WorldsPlaylist", said.Replace("\r", ""));
		}
		// The kept save still holds ModePopUpShown, so the popup does not come back on the next
		// launch.
		using (GameRun game = new GameRun(freshSave: false))
		{
			Assert.Null(GameObject.Find("ThroneUpdateCanvas(Clone)"));
		}
		// A fresh save brings the popup back, so the throne choice can be tested. It turns on the
		// GoT mode and switches to background 6.
		using (GameRun game = new GameRun())
		{
			game.Run("click ThroneUpdateCanvas(Clone) discoverThronePressed", "wait 2");
			Assert.True(SerializableGame._CURRENTGAME.metrics.IsGoTMode);
			Assert.Equal(6, Scenes.background.getCurrentBG());
			Assert.Equal("Home of Dragons", text("levelTitle"));
			Assert.Contains("Flurry: event \"Discover Thrones Pressed\"", game.Output);
		}
	}

	[Fact]
	public void StatsShowTheMetricsAndRecentScoresThenFadeOut()
	{
		using (GameRun game = new GameRun())
		{
			game.PlayTutorial();
			game.SwipeMatching();
			int score = Scenes.blob.getSCORE();
			game.GiveUp();
			game.Run("click UIManager click_Stats", "wait 1");
			Assert.Equal("Average Score: " + score, text("avgScoreText"));
			// The four tutorial swipes and the one matching swipe make five; the wrong swipe made
			// by GiveUp does not count.
			Assert.Equal("Total Swipes: 5", text("totalSwipeText"));
			Assert.Equal("Today's Best: " + score, text("todaysBestText"));
			Assert.Equal("High Score: " + score, text("HighScoreText"));
			// The newest score fills the last bar completely, since it is the only and highest
			// score. The first bar stays empty because there are no earlier rounds.
			Image lastBar = GameObject.Find("bar4").GetComponent<Image>();
			Assert.Equal(1f, lastBar.fillAmount, 3);
			Assert.Equal(0f, GameObject.Find("bar0").GetComponent<Image>().fillAmount, 3);
			Assert.Equal(score.ToString(), lastBar.transform.Find("score").GetComponent<Text>().text);
			game.Run("click statsCanvas killPanel", "wait 1");
			Assert.Null(GameObject.Find("statsCanvas"));
			// Closing the panel resets the bars, so the next opening fills them again.
			Assert.Equal(0f, lastBar.fillAmount);
			// The panel is reopened 0.06 s into its fade-out and must still be standing a second
			// later.
			game.Run("click UIManager click_Stats", "wait 1", "click statsCanvas killPanel", "wait 0.06", "click UIManager click_Stats", "wait 1");
			Assert.NotNull(GameObject.Find("statsCanvas"));
		}
	}

	[Fact]
	public void SharingPrintsItsMessagesAndTheHighScoreShareGivesOneDiamondPerRound()
	{
		using (GameRun game = new GameRun())
		{
			// The high-score share is pressed twice but adds only one diamond, because the reward
			// is given once per round. The shared score is 0 since no round has been played.
			string said = game.Run("click UIManager click_ShareHighScoreText", "click UIManager click_ShareHighScoreText",
				"click UIManager click_Share", "click UIManager click_ShareDiscoverWorldText",
				"click UIManager click_Leaderboard", "click UIManager click_Achievements");
			Assert.Equal(CONSTANTS._INITIALDIAMONDS + 1, PlayerPrefs.GetInt("LIVES"));
			Assert.Contains("Share [Share]: 'O' yeah! Just scored 0", said);
			Assert.Contains("I just unlocked all of SanFrancisco", said);
			Assert.Contains("PlayGames: show leaderboard YOUR_LEADERBOARD_ID", said);
			Assert.Contains("PlayGames: show achievements", said);
			Assert.Contains("Flurry: event \"Achievements Button Pressed\"", said);
			// Opening the leaderboard shows it without reporting a score.
			Assert.DoesNotContain("report score", said);
		}
	}

	[Fact]
	public void HighScorePopUpClosesBackToTheBottomPanel()
	{
		using (GameRun game = new GameRun(savedPrefs: () => { PlayerPrefs.SetInt("launchCount", 2); PlayerPrefs.SetInt("ModePopUpShown", 1); }))
		{
			game.PlayTutorial();
			game.SwipeMatching();
			game.GiveUp();
			// The first round's score beats the stored high of 0, so the popup opens and shows it.
			Assert.Equal(Scenes.blob.getSCORE().ToString(), text("highScoreText"));
			Assert.Equal(1f, Scenes.ui.HighScoreCanvas.GetComponent<CanvasGroup>().alpha);
			string said = game.Run("click HighScoreCanvas killPanel", "wait 1");
			Assert.False(Scenes.ui.HighScoreCanvas.gameObject.activeSelf);
			Assert.True(Scenes.ui.getBottomPanelAnimBool());
			Assert.Contains("High Score Popup Close Button Pressed", said);
		}
	}

	[Fact]
	public void ShopOpensFromMenusAndFromTheLoseDialogResumesOncePaid()
	{
		// With showRemoveAds set, pressing play brings up the ad prompt, and closing the prompt
		// clears the pref.
		using (GameRun game = new GameRun(savedPrefs: () => { PlayerPrefs.SetInt("launchCount", 1); PlayerPrefs.SetInt("ModePopUpShown", 1); PlayerPrefs.SetInt("showRemoveAds", 1); }))
		{
			game.Run("click UIManager click_Shop");
			Assert.True(Scenes.ui.isShopActive());
			game.Run("click UIManager click_Close", "click UIManager click_Play", "wait 3");
			Assert.True(Scenes.ui.isAdPromptActive());
			game.Run("click UIManager click_Shop", "click UIManager click_Close", "click UIManager close_AdPrompt", "wait 1");
			Assert.False(Scenes.ui.isAdPromptActive());
			Assert.Equal(0, PlayerPrefs.GetInt("showRemoveAds"));
			for (int i = 0; i < 4; i++)
				game.SwipeMatching();
			Assert.Equal(4, Scenes.blob.getSwipes());
			game.SwipeWrong();
			int lives = PlayerPrefs.GetInt("LIVES");
			// Opening the shop from the lose dialog hides the wrong-move canvas, and closing the
			// shop brings the canvas back.
			game.Run("click UIManager click_getMoreDiamonds", "wait 1");
			Assert.True(Scenes.ui.isShopActive());
			Assert.False(Scenes.ui.canvas_WrongMove.enabled);
			game.Run("click UIManager click_Close");
			Assert.True(Scenes.ui.canvas_WrongMove.enabled);
			// A share made while that shop is open pays the pending continue. After the wait the
			// shop is gone, the round is in PLAY, and the next continue is priced at 2.
			game.Run("click UIManager click_getMoreDiamonds", "click UIManager click_ShareHighScoreText", "wait 3");
			Assert.False(Scenes.ui.isShopActive());
			Assert.Equal(2, Scenes.blob.getRequiredDiamondsToUnlock());
			Assert.Equal(lives, PlayerPrefs.GetInt("LIVES")); // one diamond shared, one spent
			Assert.Equal(sceneManagerScript.GAMESTATE.PLAY, Scenes.sceneManager.getState());
		}
	}

	[Fact]
	public void SoundLinksPushAnalyticsAndHousekeepingButtons()
	{
		using (GameRun game = new GameRun())
		{
			// Launching prints the analytics event and the push service set-up lines.
			Assert.Contains("Flurry: event \"App Data\"", game.Output);
			Assert.Contains("OneSignal: init YOUR_ONESIGNAL_APP_ID for project YOUR_GOOGLE_PROJECT_NUMBER with handler HandleNotification", game.Output);
			game.Run("click UIManager click_Sound");
			Assert.Equal(0, PlayerPrefs.GetInt("soundEnabled"));
			Assert.Equal(Scenes.ui.img_Mute, Scenes.ui.btn_Sound.image.sprite);
			game.Run("click UIManager click_Sound");
			Assert.Equal(1, PlayerPrefs.GetInt("soundEnabled"));
			Assert.Contains("Application.OpenURL: http://music.example/VelmarOfficial", game.Run("click UIManager click_MusicCredits"));
			// The button has shrunk to 0.95 scale by 0.26 s and is back at 1 after another 0.6 s.
			game.Run("click UIManager buttonScaleDownAnim btn_Sound", "wait 0.26");
			Assert.Equal(0.95f, Scenes.ui.btn_Sound.transform.localScale.x, 2);
			game.Run("wait 0.6");
			Assert.Equal(1f, Scenes.ui.btn_Sound.transform.localScale.x, 2);
			// Clearing the cache deletes PlayerPrefs keys, including the launch count.
			game.Run("click BackgroundManager click_ClearCache");
			Assert.False(PlayerPrefs.HasKey("launchCount"));
		}
	}
}
