// Stand-in for the Unity engine's global services: time, input, screen, quality and render settings,
// player preferences kept in a file, and the application's level loading. The host sets and reads them.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum KeyCode { Escape }

	public static partial class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	/// <summary>Axes, buttons, keys and the mouse, all as the host last set them.</summary>
	public static partial class Input
	{
		public static Vector3 mousePosition;

		public static float GetAxis(string axisName) { return s_Axes.ContainsKey(axisName) ? s_Axes[axisName] : 0; }
		public static bool GetButton(string buttonName) { return s_Held.Contains(buttonName) || s_Down.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return s_Down.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key.ToString()); }
		public static bool GetMouseButton(int button) { return s_Held.Contains("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return s_Down.Contains("mouse" + button); }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static partial class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static bool showCursor = true;
		public static Resolution[] resolutions = new Resolution[0];
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }

		/// <summary>
		/// Width and height change at once; Unity applies a new resolution only after the current
		/// frame.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class QualitySettings
	{
		public static int vSyncCount;
		public static int antiAliasing;
		public static int qualityLevel;
		public static void SetQualityLevel(int index) { qualityLevel = index; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	/// <summary>Key-value preferences; Save writes them to a file that a later run reads back.</summary>
	public static partial class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values == null) Load();
				return s_Values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Values.ContainsKey(key) && Values[key] is int ? (int)Values[key] : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { return Values.ContainsKey(key) && Values[key] is float ? (float)Values[key] : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = value; }

		/// <summary>
		/// Only this call writes the file; Unity also saves the preferences when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : "f";
				lines.Add(type + "\t" + pair.Key + "\t" + ((System.IFormattable)pair.Value).ToString(null, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(s_strFile, lines);
		}

		static void Load()
		{
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(s_strFile)) return;
			foreach (string line in File.ReadAllLines(s_strFile))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				if (parts[0] == "i") s_Values[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				else s_Values[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
			}
		}
	}

	public class AsyncOperation : YieldInstruction { }

	/// <summary>Levels come from the host's scene list; a load clears the scene at the end of the frame and asks the host to build the new one.</summary>
	public static partial class Application
	{
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get { return s_SceneNames.Count; } }

		public static void LoadLevel(int index) { s_iPendingLevel = index; }
		public static void LoadLevel(string name) { LoadLevel(s_SceneNames.IndexOf(name)); }
		/// <summary>
		/// The returned operation is empty, with no progress or isDone, unlike Unity's.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }

		public static void Quit() { s_bQuitRequested = true; }
		/// <summary>
		/// Only records the address; unlike Unity, nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { s_OpenedURLs.Add(url); }
	}
}
