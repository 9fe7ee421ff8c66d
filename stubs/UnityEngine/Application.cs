// Stand-in for Unity's Application, scene loading, Time, Input and Event: scenes are the host's builders,
// time and input are what EngineDriver sets for each frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public enum SystemLanguage { Chinese, English, French, German, Japanese, Korean, Russian, Spanish, Unknown }

	public enum KeyCode { None, Escape }

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;
		/// <summary>
		/// Fixed at LinuxPlayer whatever the host runs on; Unity reports the platform the player
		/// really runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

		public static SystemLanguage systemLanguage
		{
			get {
				string l_language = CultureInfo.CurrentCulture.EnglishName.Split(' ')[0];
				return Enum.TryParse(l_language, out SystemLanguage l_found) ? l_found : SystemLanguage.Unknown;
			}
		}

		// as Unity's Linux player: $XDG_CONFIG_HOME/unity3d/<product>, ~/.config when unset
		public static string persistentDataPath
		{
			get {
				string l_path = EngineDriver.persistentDataPath;
				if (string.IsNullOrEmpty(l_path)) {
					string l_config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
					if (string.IsNullOrEmpty(l_config)) l_config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
					l_path = Path.Combine(l_config, "unity3d", "DiceKing");
				}
				Directory.CreateDirectory(l_path);
				return l_path;
			}
		}

		// the scene is loaded at the end of the frame
		public static void LoadLevel(string name) => EngineDriver.requestLoad(name);
		public static AsyncOperation LoadLevelAsync(string levelName) => EngineDriver.requestLoadAsync(levelName);
		/// <summary>
		/// Only sets a flag for the host to read; Unity's Quit ends the player.
		/// </summary>
		public static void Quit() => EngineDriver.isQuit = true;
		/// <summary>
		/// Only logs the URL; Unity opens it with the system's browser or handler.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
	}

	public class AsyncOperation
	{
		internal string sceneName;
		internal int framesWaited;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static bool s_nextMouse;
		internal static int s_nextClickCount = 1;
		internal static readonly Dictionary<string, float> s_nextAxes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> s_nextKeysUp = new HashSet<KeyCode>();
		internal static int s_clickCount;
		static bool s_mouse;
		static bool s_mouseBefore;
		static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> s_keysUp = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		internal static void reset()
		{
			s_nextMouse = s_mouse = s_mouseBefore = false;
			s_nextAxes.Clear();
			s_nextKeysUp.Clear();
			s_axes.Clear();
			s_keysUp.Clear();
		}

		// the host's input for this frame: axes and key releases last one frame
		internal static void beginFrame()
		{
			s_mouseBefore = s_mouse;
			s_mouse = s_nextMouse;
			s_clickCount = s_nextClickCount;
			s_axes.Clear();
			foreach (KeyValuePair<string, float> l_axis in s_nextAxes) s_axes[l_axis.Key] = l_axis.Value;
			s_nextAxes.Clear();
			s_keysUp.Clear();
			s_keysUp.UnionWith(s_nextKeysUp);
			s_nextKeysUp.Clear();
		}

		/// <summary>
		/// Only the left button (0) is ever pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && s_mouse;
		public static bool GetMouseButtonDown(int button) => button == 0 && s_mouse && !s_mouseBefore;
		public static bool GetMouseButtonUp(int button) => button == 0 && !s_mouse && s_mouseBefore;
		public static float GetAxis(string axisName) => s_axes.TryGetValue(axisName, out float l_value) ? l_value : 0f;
		public static bool GetKeyUp(KeyCode key) => s_keysUp.Contains(key);
	}

	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public int clickCount;
	}
}
