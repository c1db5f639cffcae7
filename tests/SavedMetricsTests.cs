/*
 * Checks that saved metrics keep a bounded window of recent scores. It also checks that a save
 * file the loader rejects is reported and replaced by a fresh game, and that this game's play
 * count is saved over the bad file and read back by a second run.
 */
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class SavedMetricsTests
{
	[Fact]
	public void RecentScoresKeepTheLastFiveNewestLast()
	{
		Metrics metrics = new Metrics();
		// Six scores go into a five-slot window, so score 1 is dropped and the order stays oldest
		// first.
		for (int score = 1; score <= 6; score++)
			metrics.addRecentScore(score);
		Assert.Equal(new[] { 2, 3, 4, 5, 6 }, metrics.recentScoresArray);
	}

	[Fact]
	public void AFileTheBinderRefusesLeavesAFreshGameThatCountsAndIsSavedOverIt()
	{
		// Writing an ArrayList to the save path before startup makes loading fail with the
		// unexpected-type message.
		using (GameRun game = new GameRun(savedPrefs: () => {
			using (FileStream file = File.Create(Path.Combine(GameRun.SaveFolder, "ogame.elririo")))
				new BinaryFormatter().Serialize(file, new ArrayList { 1 });
		}))
		{
			Assert.Contains("Saved data could not be read: Unexpected type in saved data", game.Output);
			game.PlayTutorial();
			game.GiveUp();
			Assert.Equal(1, SerializableGame._CURRENTGAME.metrics.GamesPlayed);
		}
		// freshSave false keeps the file the first run wrote, so loading it shows the count
		// replaced the rejected data.
		using (GameRun game = new GameRun(freshSave: false))
		{
			Assert.Contains("Metrics found and loaded.", game.Output);
			Assert.Equal(1, SerializableGame._CURRENTGAME.metrics.GamesPlayed);
		}
	}
}
