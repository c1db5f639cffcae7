// Stand-in for the Flurry analytics plug-in (Analytics.IAnalytics, Flurry, MonoSingleton, FlurryAndroid): the session and its events are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Analytics
{
	public interface IAnalytics
	{
		void StartSession(string iosApiKey, string androidApiKey);
		void LogEvent(string eventName);
		void LogEvent(string eventName, Dictionary<string, string> parameters);
	}

	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				return instance;
			}
		}
	}

	public class Flurry : MonoSingleton<Flurry>, IAnalytics
	{
		bool sessionStarted;

		/// <summary>
		/// The iOS key is ignored here, and events are printed rather than sent to Flurry.
		/// </summary>
		public void StartSession(string iosApiKey, string androidApiKey)
		{
			sessionStarted = true;
			Console.WriteLine("Flurry: session started with key " + androidApiKey);
		}

		public void LogEvent(string eventName) { LogEvent(eventName, null); }

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			string text = "Flurry: event \"" + eventName + "\"" + (sessionStarted ? "" : " (no session)");
			if (parameters != null)
				foreach (KeyValuePair<string, string> p in parameters)
					text += " " + p.Key + "=" + p.Value;
			Console.WriteLine(text);
		}
	}

	public static class FlurryAndroid
	{
		public static void SetLogEnabled(bool enabled) { Console.WriteLine("Flurry: log " + (enabled ? "enabled" : "disabled")); }
	}
}
