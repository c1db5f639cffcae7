// Stand-in for the Google Play Games plug-in: sign-in is not rebuilt, so it is never authenticated and its UI calls are printed.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static PlayGamesPlatform Instance { get; private set; }

		public static void Activate()
		{
			Instance = new PlayGamesPlatform();
			Console.WriteLine("PlayGames: platform activated");
		}

		public bool IsAuthenticated() { return false; }

		public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("PlayGames: show leaderboard " + leaderboardId); }

		public void ShowAchievementsUI() { Console.WriteLine("PlayGames: show achievements"); }
	}
}
