using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Adjust (attribution) settings asset held by App (App.AdjustConfig): the event tokens of this
/// build, read from Resources/AdjustConfig (key=value lines named after AdjustProductConfig's
/// fields). An empty token leaves its event unlinked.
/// </summary>
public class AdjustConfig : ScriptableObject
{
	public const string SETTINGS_FILE = "AdjustConfig";

	private AdjustProductConfig product;

	public AdjustProductConfig Product
	{
		get
		{
			if (product == null)
			{
				Dictionary<string, string> s = ApplicationConfig.ReadSettings(SETTINGS_FILE);
				product = new AdjustProductConfig();
				foreach (System.Reflection.FieldInfo f in typeof(AdjustProductConfig).GetFields())
				{
					string token;
					if (s.TryGetValue(f.Name, out token)) f.SetValue(product, token);
				}
			}
			return product;
		}
	}

	/// <summary>
	/// Gives the tracker the token of each event it reports. Level milestones are linked as the
	/// level event name followed by the level, space separated.
	/// </summary>
	public void LinkTokens(AdjustTracking adjust)
	{
		AdjustProductConfig p = Product;
		Link(adjust, Events.APP_LAUNCHED, p.app_launched);
		Link(adjust, Events.SIGNUP, p.signup);
		Link(adjust, Events.GAME_INITIATED_FTUX, p.game_initiated);
		Link(adjust, Events.PURCHASE_INTENT, p.purchase_intent);
		Link(adjust, Events.BUY_BUTTON, p.buy_button);
		Link(adjust, Events.CURRENT_LEVEL, p.level_up);
		Link(adjust, Events.CURRENT_LEVEL + " 2", p.level_up_2);
		Link(adjust, Events.CURRENT_LEVEL + " 3", p.level_up_3);
		Link(adjust, Events.CURRENT_LEVEL + " 5", p.level_up_5);
		Link(adjust, Events.CURRENT_LEVEL + " 10", p.level_up_10);
		Link(adjust, Events.TRANSACTION, p.revenue);
	}

	private static void Link(AdjustTracking adjust, string eventName, string token)
	{
		if (string.IsNullOrEmpty(token)) return;
		adjust.SetEventToken(eventName, token);
	}
}
