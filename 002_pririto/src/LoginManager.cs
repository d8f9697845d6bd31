/*
 * At start, decides which bonus popup to open. A brand-new player gets the welcome bonus if the
 * periodic interval has elapsed. Other players are checked every 0.2 s until the Monolith,
 * MoreGamesBonusManager, SalesController and a current sale exist. Then the daily-bonus popup
 * opens if anything is collectable, and the current sale is marked unseen.
 */
using pririto.storage;
using UnityEngine;

public class LoginManager : MonoBehaviour
{
	public LoginManager()
	{
	}
	void Awake()
	{
	}
	void Start()
	{
		if (App.Player.isReallyNew)
		{
			CheckUser();
		}
		else
		{
			Invoke ("LoginCheck", 0.2f);
		}
	}
	void LoginCheck()
	{
		if(!MonoSingletonInstantiateFromResources<Monolith>.Instance 
			|| !MoreGamesBonusManager.Instance 
			|| !MonoSingleton<SalesController>.Instance || MonoSingleton<SalesController>.Instance.GetCurrentSale() == null)
		{
			Invoke ("LoginCheck", 0.2f);
			return;
		}

		if(MoreGamesBonusManager.CanCollect || (System.DateTime.UtcNow - App.Player.last_daily_credits).TotalSeconds > Economy.periodicIntervalSeconds)
		{
			ConnectionlessPopupManager.EnableWindow<CollectDailyBonus>(115);
		}
		else
		{
			// Clearing the flag makes a later opening of the daily-bonus popup use the
			// "login_bonus" title and award no tap coins.
			CollectDailyBonus.shownOnStartup = false;
		}

		MonoSingleton<SalesController>.Instance.GetCurrentSale().seen = false;
	}
	void CheckUser()
	{
		if ((System.DateTime.UtcNow - App.Player.last_daily_credits).TotalSeconds > Economy.periodicIntervalSeconds)
		{
			ConnectionlessPopupManager.EnableWindow<CollectWelcomeBonus>(128);
		}
	}
}
