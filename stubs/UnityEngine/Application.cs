// Stand-in for the Unity engine's player services (UnityEngine.Application, Debug, Screen, Input, SystemInfo, QualitySettings, Caching ...): no scenes, no device, fixed values.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Application
	{
		static string levelName, dataDir;
		static int levelIndex;
		static string pendingLevel;
		static int pendingIndex = -1;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
		public static string temporaryCachePath { get { return Path.GetTempPath(); } }
		public static string persistentDataPath
		{
			get
			{
				if (dataDir == null)
				{
					var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					dataDir = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-data") : env;
					Directory.CreateDirectory(dataDir);
				}
				return dataDir;
			}
		}
		public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static string version { get { return "1.0"; } }
		public static string unityVersion { get { return "4.6.0f3"; } }
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }

		public static int loadedLevel { get { return levelIndex; } }
		public static string loadedLevelName { get { return levelName ?? (Engine.LevelNames.Count > 0 ? Engine.LevelNames[0] : ""); } }
		public static bool isLoadingLevel { get { return pendingLevel != null; } }

		/// <summary>No scenes: at the end of the frame every object not kept by DontDestroyOnLoad is destroyed and OnLevelWasLoaded is sent.</summary>
		public static void LoadLevel(string name)
		{
			if (Engine.LevelNames.Count == 0) Engine.LevelNames.Add("");
			if (!Engine.LevelNames.Contains(name)) Engine.LevelNames.Add(name);
			pendingLevel = name; pendingIndex = Engine.LevelNames.IndexOf(name);
		}
		public static void LoadLevel(int index) { pendingIndex = index; pendingLevel = index >= 0 && index < Engine.LevelNames.Count ? Engine.LevelNames[index] : "Level" + index; }
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
		public static void LoadLevelAdditive(string name) { Debug.Log("LoadLevelAdditive(" + name + "): no scenes in this build"); }

		internal static void FinishLevelLoad()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel; int index = pendingIndex;
			pendingLevel = null; pendingIndex = -1;
			foreach (var g in Engine.objects.ToArray())
				if (!g.destroyed && g.transform.parentField == null && !g.keepOnLoad) Engine.DestroyNow(g);
			levelName = name;
			levelIndex = index < 0 ? 0 : index;
			Engine.ResetLevelTime();
			foreach (var mb in Engine.behaviours.ToArray()) if (mb.live) Engine.Send(mb, "OnLevelWasLoaded", levelIndex);
		}

		internal static void ResetState() { dataDir = null; levelName = null; levelIndex = 0; pendingLevel = null; pendingIndex = -1; }

		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Engine.DeviceCalls.Add("Application.OpenURL(" + url + ")"); }
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		public static void CaptureScreenshot(string filename, int superSize) { Engine.DeviceCalls.Add("Application.CaptureScreenshot(" + filename + ", " + superSize + ")"); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + (message ?? "Null")); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + (message ?? "Null")); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception exception) { Console.WriteLine("[Error] " + exception); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError("Assertion failed: " + message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void Break() { }
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}

	public static class Screen
	{
		static ScreenOrientation orient = ScreenOrientation.LandscapeLeft;
		public static int width { get { return orient == ScreenOrientation.Portrait || orient == ScreenOrientation.PortraitUpsideDown ? 720 : 1280; } }
		public static int height { get { return orient == ScreenOrientation.Portrait || orient == ScreenOrientation.PortraitUpsideDown ? 1280 : 720; } }
		public static float dpi { get { return 320f; } }
		public static ScreenOrientation orientation { get { return orient; } set { if (value != ScreenOrientation.AutoRotation && value != ScreenOrientation.Unknown) orient = value; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool fullScreen { get; set; } = true;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	/// <summary>No input device: nothing is pressed or touched.</summary>
	public static class Input
	{
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKey(string name) { return false; }
		public static bool GetKeyDown(string name) { return false; }
		public static bool GetKeyUp(string name) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
		public static bool GetButtonDown(string buttonName) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
		public static string deviceName { get { return "stand-in"; } }
		public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("GAME_DEVICE_ID") ?? "00000000-0000-0000-0000-000000000000"; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static string graphicsDeviceName { get { return "StandIn GPU"; } }
		public static string graphicsDeviceVendor { get { return "StandIn"; } }
		public static int graphicsMemorySize { get { return 512; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return "ARMv7 VFPv3 NEON"; } }
		public static int systemMemorySize { get { return 2048; } }
	}

	public static class QualitySettings
	{
		static int level = 5;
		public static string[] names { get { return new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, 5); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static bool CleanCache() { Engine.DeviceCalls.Add("Caching.CleanCache()"); return true; }
	}
}
