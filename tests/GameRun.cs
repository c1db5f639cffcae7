using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game as the example starts it, on the tests' save folder, driven by the
/// example's own commands; the printed lines are kept for the checks.
/// </summary>
public sealed class GameRun : IDisposable
{
	// SaveLoadGame keeps its path for the whole process, so every test shares this folder.
	public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "swipe-puzzle-tests");
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	bool quit;

	public GameRun(bool freshSave = true, Action savedPrefs = null, string firstCommand = "wait 3")
	{
		if (freshSave && Directory.Exists(SaveFolder))
			Directory.Delete(SaveFolder, true);
		if (savedPrefs != null)
		{
			Engine.Boot(SaveFolder);
			savedPrefs();
			PlayerPrefs.Save();
		}
		UnityEngine.Random.InitState(7);
		Console.SetOut(output);
		Scenes.Launch(SaveFolder);
		Run(firstCommand);
	}

	public string Output { get { return output.ToString(); } }

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
			quit |= !Commands.Execute(command);
		return output.ToString().Substring(from);
	}

	/// <summary>The wall the blob's colour matches, as show reports it.</summary>
	public string Matching() { return Regex.Match(Run("show"), "blob-matches=(\\w+)").Groups[1].Value; }

	public void SwipeMatching() { Run("swipe " + Matching(), "wait 1.2"); }

	public string SwipeWrong()
	{
		string m = Matching();
		return Run("swipe " + (m == "up" ? "down" : m == "down" ? "up" : m == "left" ? "right" : "left"), "wait 2");
	}

	/// <summary>Closes the mode popup if it shows, presses play and makes the four tutorial moves.</summary>
	public void PlayTutorial()
	{
		if (GameObject.Find("ThroneUpdateCanvas(Clone)") != null)
			Run("click ThroneUpdateCanvas(Clone) discoverWorldsPressed");
		Run("click UIManager click_Play", "wait 3");
		for (int i = 0; i < 4; i++)
			SwipeMatching();
	}

	public void GiveUp()
	{
		SwipeWrong();
		Run("click UIManager click_GiveUp", "wait 2");
	}

	public void Dispose()
	{
		if (!quit)
			Run("quit");
		Console.SetOut(console);
		Assert.Equal(0, Engine.exceptions);
	}
}
