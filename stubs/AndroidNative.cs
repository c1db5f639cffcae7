// Stand-in for the Android native plug-in (AndroidSocialGate, AndroidRateUsPopUp): prints the share sheet and the rating prompt that would be shown.
using System;

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message) { Console.WriteLine("Share [" + caption + "]: " + message); }
}

public static class AndroidRateUsPopUp
{
	public static void Create(string title, string message, string url) { Console.WriteLine("Rate prompt: " + title + " " + message + " (" + url + ")"); }
}
