using UnityEngine;
using System.Collections.Generic;

public class OneSignalPushManager : MonoBehaviour {

	public string appId = "YOUR_ONESIGNAL_APP_ID";
	public string googleProjectNumber = "YOUR_GOOGLE_PROJECT_NUMBER";
	
	System.Action<string, Dictionary<string, object>, bool> ActionGameThriveNotificationReceived;
	
	// Use this for initialization
	void Start () {
		
		OneSignal.Init(appId, googleProjectNumber,
		               new OneSignal.NotificationReceived(HandleNotification));
	}

	/// <summary>
	/// Empty by intent; OneSignal shows notifications itself, and the callback is only needed to
	/// satisfy Init.
	/// </summary>
	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
		//Don't do any action here, leave this empty, OneSignal will handle notification on its own.
	}
}
