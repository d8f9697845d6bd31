using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds what the app was opened with: a deep link (scene, promo, referral, currency reward) or a
/// local notification type. The native launch data is read on first use after start or after
/// Flush, so each login reads it once.
/// </summary>
public class DeeplinkComponent : AppComponent
{
	public enum PromoType
	{
		NONE,
		SALE,
		BONUS,
		EVENT,
		STORE
	}

	private static bool loaded;
	private static string scene;
	private static PromoType promo = PromoType.NONE;
	private static string referal;
	private static string notificationType;
	private static ConsumableAmountPair currentReward;

	public DeeplinkComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public override void initializeOnMainThread()
	{
		Load();
		Log("launch scene=" + scene + " promo=" + promo + " notification=" + notificationType);
	}

	public static string Scene { get { Load(); return scene; } }
	public static PromoType Promo { get { Load(); return promo; } }
	public static string Referal { get { Load(); return referal; } }
	public static string NotificationType { get { Load(); return notificationType; } }
	public static ConsumableAmountPair CurrentReward { get { Load(); return currentReward; } }

	/// <summary>
	/// Forgets the launch data once it has been reported; the next read asks the plugin again.
	/// </summary>
	public static void Flush()
	{
		scene = null;
		promo = PromoType.NONE;
		referal = null;
		notificationType = null;
		currentReward = null;
		loaded = false;
	}

	// The plugin hands over the launch URI (e.g. "app://open?scene=Lobby&promo=SALE") and the type
	// of the notification that opened the app, each consumed by the read.
	private static void Load()
	{
		if (loaded) return;
		loaded = true;
		AndroidJavaClass plugin = new AndroidJavaClass("com.pririto.plugins.DeeplinkPlugin");
		notificationType = plugin.CallStatic<string>("getNotificationType");
		Parse(plugin.CallStatic<string>("getDeeplinkData"));
	}

	private static void Parse(string uri)
	{
		if (string.IsNullOrEmpty(uri)) return;
		int q = uri.IndexOf('?');
		Dictionary<string, string> args = new Dictionary<string, string>();
		foreach (string pair in (q >= 0 ? uri.Substring(q + 1) : uri).Split('&'))
		{
			string[] kv = pair.Split(new char[] { '=' }, 2);
			if (kv.Length == 2) args[kv[0].ToLower()] = Uri.UnescapeDataString(kv[1]);
		}
		string value;
		if (args.TryGetValue("scene", out value)) scene = value;
		if (args.TryGetValue("referal", out value) || args.TryGetValue("referral", out value)) referal = value;
		if (args.TryGetValue("promo", out value))
		{
			try { promo = (PromoType)Enum.Parse(typeof(PromoType), value, true); }
			catch (ArgumentException) { promo = PromoType.NONE; }
		}
		// reward=<consumable>:<amount>, e.g. credits:500
		if (args.TryGetValue("reward", out value))
		{
			string[] r = value.Split(':');
			decimal amount;
			if (r.Length == 2 && Enum.IsDefined(typeof(Consumable), r[0]) && decimal.TryParse(r[1], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out amount))
				currentReward = new ConsumableAmountPair((Consumable)Enum.Parse(typeof(Consumable), r[0]), amount);
		}
	}
}
