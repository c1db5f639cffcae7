/*
 * Drives the tutorial with full swipes and with short drags, and checks that only the prompted
 * direction counts. It also checks that a reloaded scene remembers the finished tutorial.
 */
using UnityEngine;
using Xunit;

public class PlayTests
{
	// A drag shorter than the swipe threshold, exactly along an axis, taken on release.
	static string shortSwipe(GameRun game, float x, float y)
	{
		// The press and the release are separated by one engine frame, so the touch is seen as
		// held before it ends 30 pixels away.
		Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
		Input.SetTouch(true, centre);
		Engine.Frame();
		Input.SetTouch(false, centre + new Vector2(x, y));
		return game.Run("wait 2", "show");
	}

	[Fact]
	public void TutorialTakesOnlyThePromptedSwipes()
	{
		using (GameRun game = new GameRun())
		{
			game.Run("click ThroneUpdateCanvas(Clone) discoverWorldsPressed", "click UIManager click_Play", "wait 3");
			Assert.Contains("state=PLAY score=0 swipes=0 diamonds=5 high=0 world=1 (San Francisco) unlocked=0 label=\"Swipe Up\"", game.Run("show"));
			Assert.Contains("swipes=1 ", game.Run("swipe up", "wait 2", "show"));
			Assert.Contains("label=\"Swipe Right\"", game.Run("show"));
			// During the tutorial a swipe against the prompt is ignored: the count stays at 1 and
			// the state stays PLAY.
			Assert.Contains("state=PLAY score=0 swipes=1 ", game.Run("swipe left", "wait 2", "show"));
			Assert.Contains("swipes=2 ", game.Run("swipe right", "wait 2", "show"));
		}
		using (GameRun game = new GameRun())
		{
			game.Run("click ThroneUpdateCanvas(Clone) discoverWorldsPressed", "click UIManager click_Play", "wait 3");
			// Short drags follow the prompt order up, right, down, left, with positive y meaning
			// up, and each one counts as one swipe.
			Assert.Contains("swipes=1 ", shortSwipe(game, 0, 30));
			Assert.Contains("swipes=2 ", shortSwipe(game, 30, 0));
			Assert.Contains("swipes=3 ", shortSwipe(game, 0, -30));
			Assert.Contains("swipes=4 ", shortSwipe(game, -30, 0));
		}
	}

	[Fact]
	public void AReloadedSceneKeepsTheFinishedTutorialAndScoresTheFirstMove()
	{
		using (GameRun game = new GameRun())
		{
			game.PlayTutorial();
			// After the reload, the tutorial is not shown again, so the very first matching swipe
			// already scores.
			Application.LoadLevel("oGame");
			game.Run("wait 3", "click UIManager click_Play", "wait 3");
			game.SwipeMatching();
			Assert.True(Scenes.blob.getSCORE() > 0);
		}
	}
}
