// Stand-in for the Unity engine (time, log, prefs, resources, scenes, screen, input, analytics):
// written for this project from the scripts' calls, not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime => Host.Step * timeScale;
		public static float time => (float)Engine.time;
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string line = message == null ? "Null" : message.ToString();
			Host.Log.Add(line);
			if (Host.Echo) Console.WriteLine(line);
		}
	}

	/// <summary>Read back from the save folder on first use in a launch; written there on Save and when the start quits.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.json";
		static Dictionary<string, object> loaded;
		// The file keeps each value as text behind its kind: "i:", "f:" or "s:".
		static Dictionary<string, object> values => loaded ??= SaveFolder.Read<string>(FileName).ToDictionary(p => p.Key, p => Parse(p.Value));
		static object Parse(string v) => v[0] == 'i' ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture)
			: v[0] == 'f' ? float.Parse(v.Substring(2), CultureInfo.InvariantCulture) : (object)v.Substring(2);
		static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out object v) && v is T t ? t : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void Save() => SaveFolder.Write(FileName, values.ToDictionary(p => p.Key,
			p => (p.Value is int ? "i:" : p.Value is float ? "f:" : "s:") + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		internal static void Unload() { loaded = null; }
	}

	/// <summary>
	/// Where the saved game lasts from one launch to the next, as a phone keeps an app's data: the
	/// folder named by FOOTBALL_RUNNER_SAVE, else ~/.football-runner. Null keeps it in memory only.
	/// </summary>
	internal static class SaveFolder
	{
		internal static string path = Environment.GetEnvironmentVariable("FOOTBALL_RUNNER_SAVE")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".football-runner");

		internal static Dictionary<string, T> Read<T>(string file)
		{
			string f = path == null ? null : Path.Combine(path, file);
			return f != null && System.IO.File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, T>>(System.IO.File.ReadAllText(f)) : new Dictionary<string, T>();
		}

		internal static void Write<T>(string file, Dictionary<string, T> values)
		{
			if (path == null) return;
			Directory.CreateDirectory(path);
			System.IO.File.WriteAllText(Path.Combine(path, file), JsonSerializer.Serialize(values));
		}
	}

	/// <summary>Returns what the host registered under a path, null for anything else.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class Application
	{
		public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host's pointer: a tap is a mouse press in one frame and its release in the next.</summary>
	public static class Input
	{
		internal static bool down, up;
		public static Vector3 mousePosition { get; internal set; }
		public static int touchCount => 0;
		public static Touch GetTouch(int index) => throw new ArgumentOutOfRangeException(nameof(index));
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>Loads at the end of the frame, through the builder the host registered for the name.</summary>
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
	}
}

namespace UnityEngine.Analytics
{
	/// <summary>Analytics stand-in: writes each event to the log; nothing is sent.</summary>
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Debug.Log("[analytics] " + customEventName + " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
		}
	}
}
