using System;
using System.IO;

/// <summary>
/// Starts the game at its splash scene and plays the engine's part from commands on standard
/// input. The save folder is the first argument, else GAME_SAVE_DIR, else a folder in the home.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string save = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		if (string.IsNullOrEmpty(save))
			save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".swipe-puzzle");
		Scenes.Launch(save);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Commands.Execute(line))
				return;
		Commands.Execute("quit");
	}
}
