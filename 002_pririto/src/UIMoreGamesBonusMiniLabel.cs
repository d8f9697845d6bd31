/*
 * A small bonus display that redraws from the manager's static values on enable and on each
 * refreshRatio event, skipping any label that isn't assigned. Once all games are installed, the
 * per-game hint is hidden, and nothing here turns it back on.
 */
using UnityEngine;

public class UIMoreGamesBonusMiniLabel : MonoBehaviour {

	public UILabel bonusLabel;
	public UILabel installedLabel;
	public UILabel infoLabel;

	void Awake()
	{
		MoreGamesBonusManager.refreshRatio += Refresh;
	}
	
	void OnEnable()
	{
		Refresh();
	}

	void OnDestroy()
	{
		MoreGamesBonusManager.refreshRatio -= Refresh;
	}

	void Refresh()
	{
		if (bonusLabel)
		{
			// The format adds group separators for the current culture and shows at least one
			// digit, so 0 shows as "0".
			bonusLabel.text = MoreGamesBonusManager.GetTotalBonus().ToString("#,##0");
		}

		if (installedLabel)
		{
			installedLabel.text = "for_upper".Localized("FOR") + " " + MoreGamesBonusManager.GamesInstalledRatio + " " + "games_upper".Localized("GAMES");
		}

		if (infoLabel)
		{
			infoLabel.text = "+" + MoreGamesBonusManager.amountPerInstall.ToString("#,##0") + " " + "each_game_installed_upper".Localized("EACH GAME INSTALLED");
		}

		if (infoLabel && MoreGamesBonusManager.AllInstalled)
		{
			NGUITools.SetActive(infoLabel.gameObject, false);
		}
	}
}
