/*
 * Starts an analytics session on wake through a shared Flurry singleton, then logs one event
 * recording the app and engine versions. Other scripts reach the service through
 * getFlurryInstance.
 */
using UnityEngine;
using System.Diagnostics;
using Analytics;

public class FlurryAnalyticsManager : MonoBehaviour
{
    public IAnalytics service;
	[Header ("Flurry Settings")]
	[SerializeField] private string _iosApiKey     = "YOUR_IOS_FLURRY_API_KEY";
    [SerializeField] private string _androidApiKey = "YOUR_ANDROID_FLURRY_API_KEY";
    
    void Awake()
    {
        service = MonoSingleton<Flurry>.Instance;
        FlurryAndroid.SetLogEnabled(true);
        service.StartSession(_iosApiKey, _androidApiKey);
        service.LogEvent("App Data",
            new System.Collections.Generic.Dictionary<string, string>()
            {
                { "AppVersion"  , Application.version },
                { "UnityVersion", Application.unityVersion }
            });
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public IAnalytics getFlurryInstance()
    {
        // The field is reassigned from the singleton on every call, so callers get the service
        // even if Awake has not run yet.
        service = MonoSingleton<Flurry>.Instance;
        return service;
    }

    /// <summary>
    /// The Conditional attribute removes every call to this method outside editor builds, and the
    /// arguments are not evaluated there either.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void Assert(bool condition, string message, Object context)
    {
        if (condition) return;

        UnityEngine.Debug.LogError(message, context);
    }

    [Conditional("UNITY_EDITOR")]
    private void AssertNotNull(object target, string message, Object context)
    {
    }
}
