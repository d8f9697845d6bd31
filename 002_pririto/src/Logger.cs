/*
 * Gates logging behind a static Enabled flag that Setup changes. Exception sends the exception to
 * Unity's log only while the flag is on. The single-letter methods, DebugLogEnabled and describe
 * pass straight to the Google Play Games logger, whatever the flag's value.
 */
using System;
using GooglePlayGames.OurUtils;
using UnityEngine;

public class Logger
{
	private static bool Enabled = true;

	public static void Setup(bool val)
	{
		Enabled = val;
	}

	public static void Exception(Exception ex)
	{
		// If the first LogException call throws, the catch logs that second exception instead.
		if(!Enabled) { return; }

		try
		{
			Debug.LogException(ex);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	public static void Warn(object message)
	{
		if(!Enabled) { return; }

		try
		{
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	public static void Log(object message)
	{
		if(!Enabled) { return; }

		try
		{
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}
	public static void w (string msg) {
		GooglePlayGames.OurUtils.Logger.w(msg);
	}

	public static void d (string msg) {
		GooglePlayGames.OurUtils.Logger.d(msg);
	}

	public static void e (string msg) {
		GooglePlayGames.OurUtils.Logger.e(msg);
	}

	public static bool DebugLogEnabled{
		get {
			return GooglePlayGames.OurUtils.Logger.DebugLogEnabled;
		}
		set{ 
			GooglePlayGames.OurUtils.Logger.DebugLogEnabled = value;
		}
	}
	public static string describe (byte[] b) {
		return GooglePlayGames.OurUtils.Logger.describe (b);
	}

}
