/*
 * Builds a new one-item list holding the configured no-ads upgrade key.
 */
using System.Collections.Generic;

public class InGamePurchasesConstants
{
	public static List<string> GetInGamePurchases()
	{
		List<string> list = new List<string>();
		list.Add(App.Config.Key("noAdsUpgrade"));
		return list;
	}
}
