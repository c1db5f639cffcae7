using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SavedMetricsTests
{
	[Fact]
	public void SavedGameLoadsBackWithItsMetrics()
	{
		Engine.Boot(GameRun.SaveFolder);
		SerializableGame._CURRENTGAME = new SerializableGame();
		SerializableGame._CURRENTGAME.metrics.GamesPlayed = 3;
		SerializableGame._CURRENTGAME.metrics.addRecentScore(42);
		SaveLoadGame.saveMetrics();

		SerializableGame._CURRENTGAME = new SerializableGame();
		SaveLoadGame.loadMetrics();
		Assert.Equal(3, SerializableGame._CURRENTGAME.metrics.GamesPlayed);
		Assert.Equal(42, SerializableGame._CURRENTGAME.metrics.recentScoresArray[4]);
		Assert.False(SerializableGame._CURRENTGAME.metrics.IsFirstSave);
	}

	[Fact]
	public void RecentScoresKeepTheLastFiveNewestLast()
	{
		Metrics metrics = new Metrics();
		for (int score = 1; score <= 6; score++)
			metrics.addRecentScore(score);
		Assert.Equal(new[] { 2, 3, 4, 5, 6 }, metrics.recentScoresArray);
	}

	[Fact]
	public void BinderRefusesAFileHoldingAnotherType()
	{
		Engine.Boot(GameRun.SaveFolder);
		using (FileStream file = File.Create(Path.Combine(GameRun.SaveFolder, "ogame.elririo")))
			new BinaryFormatter().Serialize(file, new ArrayList { 1 });
		Assert.Throws<SerializationException>(() => SaveLoadGame.loadMetrics());
	}
}
