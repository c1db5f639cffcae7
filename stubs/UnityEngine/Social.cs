// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms): sign-in is not rebuilt, so nobody is ever signed in and reports are printed; also the Unity Analytics namespace's one empty type, which the game imports and never calls.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class SignedOutUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Console.WriteLine("Social: sign-in is not available, not signed in");
				callback(false);
			}
		}

		public static ILocalUser localUser = new SignedOutUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("Social: report score " + score + " to " + board);
			callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("Social: report achievement " + achievementID + " at " + progress + "%");
			callback(false);
		}
	}
}

namespace UnityEngine.Analytics
{
	// Stand-in for Unity Analytics: the game imports the namespace and calls nothing in it.
	public static class AnalyticsEvent { }
}
