// Stand-in for the game engine's services (UnityEngine): time, screen, log, application (levels,
// URLs, quit, system language) and player preferences kept in memory and saved to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float realtimeSinceStartup { get { return time; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		/// <summary>Every line logged, with its level.</summary>
		public static readonly List<string> logs = new List<string>();

		static void Write(string level, object message)
		{
			string line = level + ": " + message;
			logs.Add(line);
		}
		public static void Log(object message) { Write("Log", message); }
		public static void LogWarning(object message) { Write("Warning", message); }
		public static void LogError(object message) { Write("Error", message); }
	}

	public enum SystemLanguage { English, French, Japanese }

	public static class Application
	{
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string loadedLevelName = string.Empty;
		/// <summary>What the device was asked to open and whether it was asked to quit.</summary>
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quitRequested;

		public static void OpenURL(string url)
		{
			Debug.Log("Open URL: " + url);
			openedURLs.Add(url);
		}

		public static void Quit()
		{
			Debug.Log("Quit requested");
			quitRequested = true;
		}

		/// <summary>At the end of the frame every object not kept on load is dropped and the level's contents built.</summary>
		public static void LoadLevel(string name)
		{
			Debug.Log("Load level: " + name);
			loadedLevelName = name;
			Scene.pendingLevel = name;
		}

		internal static void Reset()
		{
			openedURLs.Clear();
			quitRequested = false;
			loadedLevelName = string.Empty;
			systemLanguage = SystemLanguage.English;
		}
	}

	public static class PlayerPrefs
	{
		public static string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(path)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue; }
		public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }

		/// <summary>Forgets the values in memory without reading the file again.</summary>
		internal static void Reset() { values = new Dictionary<string, JsonElement>(); }
	}
}
