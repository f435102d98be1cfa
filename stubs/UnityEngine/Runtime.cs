// Stand-in for the Unity engine's runtime services: Time, Input (whose state the host sets), PlayerPrefs
// (kept in memory), Application (load and quit requests kept for the host to act on) and Debug.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static int frameCount;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static string[] joysticks = new string[0];
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static bool mouseDown;

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static string[] GetJoystickNames() { return joysticks; }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		// The host presses a key or the mouse button for the next frame.
		public static void PressKey(KeyCode key) { keysDown.Add(key); }
		public static void PressMouse(Vector3 position) { mousePosition = position; mouseDown = true; }

		internal static void EndFrame() { keysDown.Clear(); mouseDown = false; }
		internal static void Reset() { EndFrame(); axes.Clear(); }
	}

	public static class PlayerPrefs
	{
		static SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); }
		public static void Save() { }

		// For the host: every saved key and value.
		public static IEnumerable<KeyValuePair<string, object>> All { get { return prefs; } }
	}

	public static class Application
	{
		// What the game asked the engine for, for the host to act on.
		public static string levelToLoad, additiveLevel;
		public static bool quitRequested;

		public static void LoadLevel(string name) { levelToLoad = name; }
		public static void LoadLevelAdditiveAsync(string name) { additiveLevel = name; }
		public static void Quit()
		{
			quitRequested = true;
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.activeInHierarchy) g.SendMessage("OnApplicationQuit");
		}
		internal static void Reset() { levelToLoad = additiveLevel = null; quitRequested = false; }
	}

	public static class Debug
	{
		public static List<string> History = new List<string>();
		public static void Log(object message)
		{
			string s = Convert.ToString(message, CultureInfo.InvariantCulture);
			History.Add(s);
			Console.WriteLine(s);
		}
	}
}
