// Stand-in for the Unity engine's player services (UnityEngine.Application, Debug, Screen, Input, SystemInfo, QualitySettings, Caching ...): no scenes, no device, fixed values.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }
	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10 }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum KeyCode
	{
		Escape = 27,
		B = 98, G = 103, M = 109, V = 118, Y = 121,
		F12 = 293,
		LeftShift = 304, LeftControl = 306, LeftAlt = 308
	}

	public static class Application
	{
		static string levelName, dataDir;
		static int levelIndex;
		static string pendingLevel;
		static int pendingIndex = -1;

		/// <summary>
		/// Always reports Android, whatever the host runs on; Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string persistentDataPath
		{
			get
			{
				if (dataDir == null)
				{
					// Not a device folder as in Unity: GAME_DATA_DIR if set, else a game-data
					// folder under the temp directory, created once and kept until ResetState.
					var env = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
					dataDir = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "game-data") : env;
					Directory.CreateDirectory(dataDir);
				}
				return dataDir;
			}
		}
		public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		public static int loadedLevel { get { return levelIndex; } }
		public static string loadedLevelName { get { return levelName ?? (Engine.LevelNames.Count > 0 ? Engine.LevelNames[0] : ""); } }

		/// <summary>No scenes: at the end of the frame every object not kept by DontDestroyOnLoad is destroyed and OnLevelWasLoaded is sent.</summary>
		public static void LoadLevel(string name)
		{
			if (Engine.LevelNames.Count == 0) Engine.LevelNames.Add("");
			// A name not yet listed is appended, so the load never fails as Unity's does for a
			// scene missing from the build.
			if (!Engine.LevelNames.Contains(name)) Engine.LevelNames.Add(name);
			pendingLevel = name; pendingIndex = Engine.LevelNames.IndexOf(name);
		}
		public static void LoadLevel(int index) { pendingIndex = index; pendingLevel = index >= 0 && index < Engine.LevelNames.Count ? Engine.LevelNames[index] : "Level" + index; }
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
			foreach (var mb in Engine.behaviours.ToArray()) if (mb.live) Engine.Send(mb, "OnLevelWasLoaded", levelIndex);
		}

		internal static void ResetState() { dataDir = null; levelName = null; levelIndex = 0; pendingLevel = null; pendingIndex = -1; }

		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Engine.DeviceCalls.Add("Application.OpenURL(" + url + ")"); }
		/// <summary>
		/// Only recorded in Engine.DeviceCalls; no image file is written, unlike Unity.
		/// </summary>
		public static void CaptureScreenshot(string filename) { CaptureScreenshot(filename, 1); }
		public static void CaptureScreenshot(string filename, int superSize) { Engine.DeviceCalls.Add("Application.CaptureScreenshot(" + filename + ", " + superSize + ")"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message ?? "Null"); }
		public static void LogWarning(object message) { Console.WriteLine("[Warning] " + (message ?? "Null")); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("[Error] " + (message ?? "Null")); }
		public static void LogException(Exception exception) { Console.WriteLine("[Error] " + exception); }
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
		/// <summary>
		/// AutoRotation and Unknown are ignored and the last fixed orientation stays, so rotation
		/// never turns on as it does in Unity.
		/// </summary>
		public static ScreenOrientation orientation { get { return orient; } set { if (value != ScreenOrientation.AutoRotation && value != ScreenOrientation.Unknown) orient = value; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	/// <summary>No input device: nothing is pressed or touched.</summary>
	public static class Input
	{
		public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.Unknown; } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "StandIn Device"; } }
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
	}

	public static class Caching
	{
		public static long maximumAvailableDiskSpace { get; set; } = long.MaxValue;
		public static bool CleanCache() { Engine.DeviceCalls.Add("Caching.CleanCache()"); return true; }
	}
}
