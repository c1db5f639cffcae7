// Stand-in for the Unity engine's runtime services: Random, Time, Screen, Input, PlayerPrefs, Application, Debug, Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get; private set; }

		internal static void beginFrame()
		{
			deltaTime = Engine.FrameTime * timeScale;
			time += deltaTime;
		}

		internal static void reset() { timeScale = 1; time = 0; deltaTime = 0; }
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed portrait size, unlike Unity, which reports the real screen.
		/// </summary>
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class Input
	{
		static bool pressed, wasPressed;
		static Vector3 pointer;

		public static Vector3 mousePosition { get { return pointer; } }
		/// <summary>
		/// Only the left button is ever down, and the pointer moves only through SetTouch; other
		/// buttons always read false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }

		/// <summary>Set by the host before a frame: the touch, as the device would report it.</summary>
		public static void SetTouch(bool down, Vector2 position)
		{
			pressed = down;
			pointer = position;
		}

		internal static void endFrame() { wasPressed = pressed; }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values;

		static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> store
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							string[] part = line.Split('\t');
							string text = Uri.UnescapeDataString(part[2]);
							values[Uri.UnescapeDataString(part[1])] = part[0] == "i" ? (object)int.Parse(text) : text;
						}
				}
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return store.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { store[key] = value; }
		public static string GetString(string key)
		{
			object v;
			return store.TryGetValue(key, out v) && v is string ? (string)v : "";
		}
		public static void SetString(string key, string value) { store[key] = value; }
		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { store.Remove(key); }
		public static void DeleteAll() { store.Clear(); }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in store)
				lines.Add((kv.Value is int ? "i" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.ToString()));
			File.WriteAllLines(file, lines);
		}
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }
		/// <summary>
		/// This is always 1.0 here, while Unity returns the version set for the project.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "engine stand-in"; } }

		public static void LoadLevel(string name) { Engine.pendingScene = name; }

		/// <summary>
		/// The address is only printed; nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { Console.WriteLine("Error: " + message + " (" + context + ")"); }
	}

	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>The prefab the host registered under the path; missing art is a blank image.</summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			// A path with no prefab gives a new blank Image prefab here, unlike Unity, which
			// returns null.
			if (!prefabs.TryGetValue(path, out prefab))
			{
				prefab = Engine.MakePrefab(new GameObject(path.Substring(path.LastIndexOf('/') + 1), typeof(RectTransform), typeof(UI.Image)));
				prefabs[path] = prefab;
			}
			return prefab;
		}
	}
}
