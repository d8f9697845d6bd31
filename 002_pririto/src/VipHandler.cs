/*
 * Derives a player's VIP level from total purchase spend and turns it into rewards and progress
 * numbers. VIPBonuses is an ordered list of levels, each with a spend threshold ("amount"), a
 * bonus percentage and club points. The level is the count of thresholds reached, and level n
 * reads entry n-1. ProcessPurchase grants the level's bonus percentage of a purchase's credits as
 * extra credits and records the level on the purchase model. The singleton survives scene loads
 * and is created on demand if none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipHandler : DefaultHandler
{
	public const bool isEnabled = true;
    private static List<Dictionary<string, int>> VIPBonuses;
	static VipHandler()
	{
        // Thresholds rise strictly, which GetVIPLevel relies on because it stops at the first
        // unmet one; the 25 entries give levels 0 to 25.
        VIPBonuses = new List<Dictionary<string, int>>
        {
                new Dictionary<string,int> { { "amount",   15 }, { COUPON_BONUS,   20 }, { "club_points",   10 } },
                new Dictionary<string,int> { { "amount",   40 }, { COUPON_BONUS,   30 }, { "club_points",   15 } },
                new Dictionary<string,int> { { "amount",   65 }, { COUPON_BONUS,   40 }, { "club_points",   20 } },
                new Dictionary<string,int> { { "amount",  100 }, { COUPON_BONUS,   50 }, { "club_points",   25 } },
                new Dictionary<string,int> { { "amount",  135 }, { COUPON_BONUS,   55 }, { "club_points",   35 } },
                new Dictionary<string,int> { { "amount",  185 }, { COUPON_BONUS,   60 }, { "club_points",   45 } },
                new Dictionary<string,int> { { "amount",  250 }, { COUPON_BONUS,   65 }, { "club_points",   55 } },
                new Dictionary<string,int> { { "amount",  325 }, { COUPON_BONUS,   70 }, { "club_points",   65 } },
                new Dictionary<string,int> { { "amount",  400 }, { COUPON_BONUS,   80 }, { "club_points",   75 } },
                new Dictionary<string,int> { { "amount",  500 }, { COUPON_BONUS,   90 }, { "club_points",  100 } },
                new Dictionary<string,int> { { "amount",  600 }, { COUPON_BONUS,  100 }, { "club_points",  125 } },
                new Dictionary<string,int> { { "amount",  700 }, { COUPON_BONUS,  110 }, { "club_points",  150 } },
                new Dictionary<string,int> { { "amount",  800 }, { COUPON_BONUS,  120 }, { "club_points",  175 } },
                new Dictionary<string,int> { { "amount",  900 }, { COUPON_BONUS,  130 }, { "club_points",  200 } },
                new Dictionary<string,int> { { "amount", 1000 }, { COUPON_BONUS,  140 }, { "club_points",  225 } },
                new Dictionary<string,int> { { "amount", 1250 }, { COUPON_BONUS,  160 }, { "club_points",  275 } },
                new Dictionary<string,int> { { "amount", 1500 }, { COUPON_BONUS,  180 }, { "club_points",  325 } },
                new Dictionary<string,int> { { "amount", 1750 }, { COUPON_BONUS,  200 }, { "club_points",  375 } },
                new Dictionary<string,int> { { "amount", 2000 }, { COUPON_BONUS,  220 }, { "club_points",  425 } },
                new Dictionary<string,int> { { "amount", 2500 }, { COUPON_BONUS,  250 }, { "club_points",  500 } },
                new Dictionary<string,int> { { "amount", 3000 }, { COUPON_BONUS,  300 }, { "club_points",  575 } },
                new Dictionary<string,int> { { "amount", 3500 }, { COUPON_BONUS,  350 }, { "club_points",  650 } },
                new Dictionary<string,int> { { "amount", 4000 }, { COUPON_BONUS,  400 }, { "club_points",  725 } },
                new Dictionary<string,int> { { "amount", 4500 }, { COUPON_BONUS,  450 }, { "club_points",  800 } },
                new Dictionary<string,int> { { "amount", 5500 }, { COUPON_BONUS,  500 }, { "club_points", 1000 } }
        };
		// Stays false until Awake runs on an instance.
		_initialized = false;
	}
	public float TotalPlayerPurchase
	{
		get
		{
			// A positive "player_got_free_item" preference adds 1.99 to the spend; for example,
			// 38.50 spent plus the flag gives 40.49.
			var bonusForNotPermanentPurchase = PlayerPrefs.GetInt("player_got_free_item", 0) > 0 ? 1.99f : 0;
			return Player.TotalPurchase + bonusForNotPermanentPurchase;
		}
	}
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{ 
		#region Apply VIP credits amount
		// Purchases without credits get no VIP bonus and leave the model unchanged.
		if(currentPurchase.Credits <= 0)
			return;
		// Credits are capped at int.MaxValue, scaled by the level's percentage and truncated; at
		// level 2 (30 percent), 1000 credits add 300.
		int currentAmount = (int)GetAdditionalAmountByAmount(System.Math.Min(currentPurchase.Credits, int.MaxValue));
		RewardPlayer(Consumable.credits, currentAmount);
		
		currentPurchase.VipLevel = GetVIPLevel();
		currentPurchase.VipApplied = true;
		currentPurchase.VipContribution = currentAmount;
		#endregion		
	}
	public int GetAdditionalAmountByAmount(int amount)
	{
		// Truncates toward zero, so 15 credits at 30 percent gives 4.
		return (int)(amount * GetAdditionalPercentageByLevel());
	}
	public decimal GetAdditionalAmountByAmount(decimal amount)
	{
		return amount * (decimal)GetAdditionalPercentageByLevel();
	}
	public float GetAdditionalPercentageByLevel()
	{
		int vipLevel = GetVIPLevel();
		/// Reducing by 1 Because zero-index based
		vipLevel--;
		// Level 0 has no table entry and yields 0; level 3 reads entry 2, whose bonus of 40
		// returns 0.4.
		int bonusCoupon = vipLevel >= 0 ? VIPBonuses[vipLevel][COUPON_BONUS] : 0;
		return bonusCoupon / 100.0f;
	}
	public float GetAdditionalAmountByLevel()
	{
		int vipLevel = GetVIPLevel();
		/// Reducing by 1 Because zero-index based
		vipLevel--;
		int amountByLevel = vipLevel >= 0 ? VIPBonuses[vipLevel]["amount"] : 0;
		return amountByLevel;
	}

	public int GetClubPointsByLevel()
	{
		int vipLevel = GetVIPLevel();
		/// Reducing by 1 Because zero-index based
		vipLevel--;
		int pointsByLevel = vipLevel >= 0 ? VIPBonuses[vipLevel]["club_points"] : 0 ;
		return pointsByLevel;
	}
	public float AmountNeededForNextVIPLevel()
	{
		int currLevel = GetVIPLevel();
		// Entry currLevel holds the next level's threshold; at level 2 with 50 spent, this gives
		// 65 - 50 = 15.
		return VIPBonuses[currLevel]["amount"] - TotalPlayerPurchase;
	}
	public float GetLevelProgressPercent()
	{
		// At max level it returns 1 without reading a level band.
		if(IsMaxLevel())
			return 1.0f;
		float spent = GetAmountSpentThisLevel();
		float total = GetTotalAmountToSpendThisLevel();
		// Level 2 with 50 spent: spent = 50 - 40 = 10 and band = 65 - 40 = 25, giving 0.4.
		return spent / total;
	}
	public float GetAmountSpentThisLevel()
	{
		int currLevel = GetVIPLevel();
		float prevAmount = currLevel > 0 ? GetVIPAmountByIndex(currLevel - 1) : 0;
		// Clamped at zero.
		float spent = Mathf.Max(TotalPlayerPurchase - prevAmount, 0);

		return spent;
	}
	public float GetAmountSpentPrevLevel()
	{
		int currLevel = GetVIPLevel();
		// Width of the band the player just left; level 3 gives 65 - 40 = 25, and level 1 gives 15
		// - 0 = 15.
		float prevLevelAmount = currLevel > 1 ? GetVIPAmountByIndex(currLevel-2) : 0;
		float prevAmount = currLevel > 0 ? GetVIPAmountByIndex(currLevel-1) : 0;
		float spent = Mathf.Max(prevAmount - prevLevelAmount, 0);
		
		return spent;
	}
	public float GetTotalAmountToSpendThisLevel()
	{
		int currLevel = GetVIPLevel();
		float amount = GetVIPAmountByIndex(currLevel);
		float prevAmount = currLevel > 0 ? GetVIPAmountByIndex(currLevel-1) : 0;
		float total = amount - prevAmount;

		return total;
	}
	public bool IsMaxLevel()
	{
		return GetVIPLevel() >= GetMaxVIPLevel();
	}
	public int GetMaxVIPLevel()
	{
		    return VIPBonuses.Count;
	}
	public int GetVIPLevel()
	{
		// Spend is rounded up before comparing, so 39.01 counts as 40 and reaches level 2.
		var roundTotalPlayerPurchase = (int)Mathf.Ceil(TotalPlayerPurchase);
		var vipLevel = 0;
		foreach (var bonus in VIPBonuses)
		{
			if(roundTotalPlayerPurchase >= bonus["amount"])
				vipLevel++;				
			else
				break;
		}

        return vipLevel;
	}
    public List<Dictionary<string, int>> GetVIPConfiguration()
    {
        return VIPBonuses;
    }
    public int GetClubPointsByIndex(int index)
    {
        return VIPBonuses[index]["club_points"];
    }
    public int GetVIPBonusByIndex(int index)
    {
        return VIPBonuses[index][COUPON_BONUS];
    }
	public int GetVIPAmountByIndex(int index)
	{
		// Indexes past the table return the top threshold instead of throwing.
		if(index >= VIPBonuses.Count)
			return GetMaxAmount();
		return VIPBonuses[index]["amount"];
	}
	public int GetMaxAmount()
	{			
		return VIPBonuses[VIPBonuses.Count-1]["amount"];
	}
	public int GetMaxBonus()
	{
		return VIPBonuses[VIPBonuses.Count-1][COUPON_BONUS];
	}
    public int GetMaxClubPoints()
    {
        return VIPBonuses[VIPBonuses.Count - 1]["club_points"];
    }
    public int GetMaxAmountAchievable()
    {
        // Reads the second-to-last entry, unlike the GetMax methods above, which read the last.
        return VIPBonuses[VIPBonuses.Count - 2]["amount"];
    }
    public int GetMaxBonusAchievable()
    {
        return VIPBonuses[VIPBonuses.Count - 2][COUPON_BONUS];
    }
    public int GetMaxClubPointsAchievable()
    {
        return VIPBonuses[VIPBonuses.Count - 2]["club_points"];
    }
	private void Awake()
	{
		// Detaching first is needed because DontDestroyOnLoad only applies to root objects.
		gameObject.transform.parent = null;
		DontDestroyOnLoad (gameObject);
		
		_instance = this;
		_initialized = true;
	}
	
	private static bool _initialized;
	private static VipHandler _instance;
	
	public static VipHandler Instance
	{
		get
		{
			if(_instance == null)
			{

				// With no instance yet, a new object is created; AddComponent runs Awake, which
				// makes it persistent and marks it initialized.
				GameObject go = new GameObject("VipHandler");
				_instance = go.AddComponent<VipHandler>();
			};
			return _instance;
		}
	}
}
