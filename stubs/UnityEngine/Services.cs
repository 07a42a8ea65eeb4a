// Stand-in for the Unity engine: time, input, screen, application, player prefs, logging and device services.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>Time advances by a fixed 1/60 s a frame (scaled by timeScale); the unscaled clocks advance by 1/60 s.</summary>
	public static class Time
	{
		public const float FrameStep = 1f / 60f;
		public static float timeScale = 1f;
		public static int captureFramerate;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }
		public static float time { get; private set; }
		public static float deltaTime { get { return FrameStep * timeScale; } }
		public static float unscaledDeltaTime { get { return FrameStep; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// This counts frames at 1/60 s each, not wall-clock time as in Unity. After 120 frames it
		/// reads 2, however long they took.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		/// <summary>
		/// This is never reset when a scene loads in this stub. Unity counts from the last level
		/// load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += FrameStep; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
	}

	/// <summary>Mouse, touch and key state that the host and tests set; each lasts one frame as the engine's does.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
		static bool tapQueued, tapReleasePending;
		static int holdFrames;
		static GameObject tapTarget;
		static readonly List<Touch> touchList = new List<Touch>();
		static string nextText = string.Empty;
		/// <summary>The characters typed this frame ('\b' for a backspace).</summary>
		public static string inputString { get; private set; } = string.Empty;
		public static Vector3 mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		public static bool multiTouchEnabled = true;

		/// <summary>Presses a key for the next frame (down that frame, up the frame after).</summary>
		public static void PressKey(KeyCode key) { nextDown.Add(key); }

		/// <summary>Types text on the keyboard: it is the next frame's inputString.</summary>
		public static void TypeText(string text) { nextText += text; }

		internal static void QueueTap(GameObject target, int hold = 0) { tapQueued = true; tapTarget = target; holdFrames = hold; }

		internal static void BeginFrame()
		{
			down.Clear(); up.Clear(); touchList.Clear();
			foreach (KeyCode k in held) if (!nextDown.Contains(k)) up.Add(k);
			held.ExceptWith(up);
			foreach (KeyCode k in nextDown) { down.Add(k); held.Add(k); }
			nextDown.Clear();
			inputString = nextText; nextText = string.Empty;
		}

		internal static void DeliverTap()
		{
			if (tapReleasePending && holdFrames > 0)
			{
				// a long press: still held
				holdFrames--;
				up.Remove(KeyCode.Mouse0); held.Add(KeyCode.Mouse0);
				touchList.Add(new Touch { position = mousePosition, phase = TouchPhase.Stationary, tapCount = 1 });
			}
			else if (tapReleasePending)
			{
				tapReleasePending = false;
				held.Remove(KeyCode.Mouse0); up.Add(KeyCode.Mouse0);
				touchList.Add(new Touch { position = mousePosition, phase = TouchPhase.Ended, tapCount = 1 });
				GameObject t = tapTarget; tapTarget = null;
				EngineLoop.PressMessages(t, false);
			}
			else if (tapQueued)
			{
				tapQueued = false; tapReleasePending = true;
				down.Add(KeyCode.Mouse0); held.Add(KeyCode.Mouse0);
				touchList.Add(new Touch { position = mousePosition, phase = TouchPhase.Began, tapCount = 1 });
				EngineLoop.PressMessages(tapTarget, true);
			}
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// The name is parsed as a KeyCode enum name, ignoring case, so "Space" and "space" work.
		/// Unity's key names such as "up" or "left shift" are not recognised and give false.
		/// </summary>
		public static bool GetKey(string name) { return Enum.TryParse(name, true, out KeyCode k) && GetKey(k); }
		public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k); }
		/// <summary>The default input manager's buttons: "Fire1" is the left mouse button (a tap).</summary>
		public static bool GetButtonDown(string name) { return name == "Fire1" && GetKeyDown(KeyCode.Mouse0); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	/// <summary>A screen of a fixed size.</summary>
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 326f; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		/// <summary>
		/// This is an empty body in this stub: width and height stay 640 by 1136. In Unity the call
		/// changes the resolution.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public static class Application
	{
		/// <summary>The folder for saves: the setting GAME_DATA_PATH, else a folder in the temp dir.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string temporaryCachePath { get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; } }
		/// <summary>
		/// In this stub this is the persistent data folder. In Unity, dataPath is the folder of the
		/// game's own data.
		/// </summary>
		public static string dataPath { get { return persistentDataPath; } }
		public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = 60;
		public static bool runInBackground;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0.0"; } }
		public static string loadedLevelName { get { return EngineLoop.ActiveSceneName; } }
		public static void Quit() { EngineLoop.QuitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void LoadLevel(string name) { EngineLoop.RequestScene(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.RequestScene(name, false); }
		public static void LoadLevelAdditive(string name) { EngineLoop.RequestScene(name, true); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return EngineLoop.RequestScene(name, true); }
	}

	/// <summary>Kept in a file in the persistent data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
					}
				return values;
			}
		}
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (var kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}
		/// <summary>
		/// Each set writes the whole file at once in this stub. Unity keeps changes in memory and
		/// writes them on Save or on quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		/// <summary>Forgets what was read, so the next read comes from the file (a new start of the program).</summary>
		public static void Reload() { values = null; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	/// <summary>Prints to standard output.</summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
		public static void Break() { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public static class Handheld
	{
		public static bool Indicating { get; private set; }
		public static void StartActivityIndicator() { Indicating = true; }
		public static void StopActivityIndicator() { Indicating = false; }
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void Vibrate() { }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS (stand-in)"; } }
		public static string deviceModel { get { return "stand-in"; } }
		public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		/// <summary>
		/// An unknown name is added to the list here, and its new index is returned. For example,
		/// the first unknown name gets 6. Unity returns -1 for a layer name that is not defined.
		/// </summary>
		public static int NameToLayer(string name)
		{
			int i = names.IndexOf(name);
			if (i >= 0) return i;
			names.Add(name);
			return names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : string.Empty; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
	}
}
