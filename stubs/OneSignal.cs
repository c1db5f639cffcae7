// Stand-in for the OneSignal push plug-in: no push service here, Init prints what it was given.
using System;
using System.Collections.Generic;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);

	public static void Init(string appId, string googleProjectNumber, NotificationReceived handler)
	{
		Console.WriteLine("OneSignal: init " + appId + " for project " + googleProjectNumber + " with handler " + handler.Method.Name);
	}
}
