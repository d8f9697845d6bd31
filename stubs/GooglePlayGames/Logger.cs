// Stand-in for the Google Play Games plugin's logger (GooglePlayGames.OurUtils.Logger): debug lines only when enabled, warnings and errors always.
using UnityEngine;

namespace GooglePlayGames.OurUtils
{
	public static class Logger
	{
		public static bool DebugLogEnabled;

		public static void d(string msg) { if (DebugLogEnabled) Debug.Log(" *** [Play Games Plugin] " + msg); }

		public static void w(string msg) { Debug.LogWarning(" !!! [Play Games Plugin] WARNING: " + msg); }

		public static void e(string msg) { Debug.LogWarning(" *** [Play Games Plugin] ERROR: " + msg); }

		public static string describe(byte[] b) { return b == null ? "(null)" : "byte[" + b.Length + "]"; }
	}
}
