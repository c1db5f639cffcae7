using Xunit;

public class PlayTests
{
	[Fact]
	public void TutorialTakesOnlyThePromptedSwipes()
	{
		using (GameRun game = new GameRun())
		{
			game.Run("click ThroneUpdateCanvas(Clone) discoverWorldsPressed", "click UIManager click_Play", "wait 3");
			Assert.Contains("state=PLAY score=0 swipes=0 diamonds=5 high=0 world=1 (San Francisco) unlocked=0 label=\"Swipe Up\"", game.Run("show"));
			Assert.Contains("swipes=1 ", game.Run("swipe up", "wait 2", "show"));
			Assert.Contains("label=\"Swipe Right\"", game.Run("show"));
			Assert.Contains("state=PLAY score=0 swipes=1 ", game.Run("swipe left", "wait 2", "show"));
			Assert.Contains("swipes=2 ", game.Run("swipe right", "wait 2", "show"));
		}
	}
}
