using System.Collections.Generic;
using pririto.storage;

/// <summary>
/// One store package and what a purchase of it gave: the package contents, prices and kind read from
/// the package data, plus what the purchase handlers add (rewards, VIP, clubs, scratch card).
/// </summary>
public class PurchaseModel
{
	/// <summary>
	/// Kinds compared with PurchaseType.
	/// </summary>
	public static class TYPE
	{
		public const Consumable CREDITS = Consumable.credits;
	}

	public string Id = string.Empty;
	public Consumable PurchaseType = Consumable.special;
	public int PurchaseScale = 1;

	public decimal Credits;
	public decimal Keys;
	public decimal Powerups;
	public decimal Eggs;
	public decimal Powerspins;
	public decimal Alternate_Credits;

	public float SalePrice;
	public float FalsePrice;
	public bool IsSale;
	public int TargetSalePrice;

	public bool IsCoupon;
	public CouponType TypeOfCoupon;
	public ScratchCardType TypeOfScratchcard = ScratchCardType.NONE;
	public int ScratchCardAmount;

	public bool VipApplied;
	public int VipLevel;
	public int VipContribution;
	public bool ClubsApplied;
	public int ClubsContribution;

	public TrackerPurchasePoints TrackerPurchasePoint = TrackerPurchasePoints.UNKNOWN;

	public PurchaseModel()
	{
	}

	public PurchaseModel(JsonDictionary package)
	{
		Load(package);
	}

	/// <summary>
	/// Adds the package's contents to this model and takes its id, prices and kind. Amounts add up, so
	/// loading into a model that already holds amounts doubles them.
	/// </summary>
	public void Load(JsonDictionary package)
	{
		Id = package.getString("id", Id);
		Credits += package.getInt(PackagesManager.CREDITS, 0);
		Keys += package.getInt(PackagesManager.KEYS, 0);
		Powerups += package.getInt(PackagesManager.POWERUPS, 0);
		Eggs += package.getInt(PackagesManager.EGGS, 0);
		Powerspins += package.getInt(DefaultHandler.POWERSPINS, 0);
		Alternate_Credits += package.getInt(PackagesManager.ALTERNATE_CREDITS, 0) + package.getInt(PackagesManager.COINS, 0);
		SalePrice = package.getFloat(PackagesManager.PRICE, 0f);
		FalsePrice = package.getFloat("regular_price", SalePrice);
		IsSale = package.getBool("on_sale");
		TargetSalePrice = package.getInt("target_sale_price", 0);
		PurchaseType = KindOf(Id);
		PurchaseScale = ScaleOf(Id);
	}

	/// <summary>
	/// The package kind named in the id, e.g. "bingo_keys2" is keys; an id naming no kind is special.
	/// </summary>
	public static Consumable KindOf(string id)
	{
		if (id.Contains(DefaultHandler.COUPONS)) return Consumable.coupons;
		if (id.Contains(DefaultHandler.CREDITS)) return Consumable.credits;
		if (id.Contains(DefaultHandler.KEYS)) return Consumable.keys;
		if (id.Contains(DefaultHandler.POWERUPS)) return Consumable.powerups;
		if (id.Contains(DefaultHandler.EGGS)) return Consumable.eggs;
		if (id.Contains(DefaultHandler.ALTERNATE_CREDITS)) return Consumable.alternate_credits;
		if (id.Contains(DefaultHandler.BUNDLES)) return Consumable.bundles;
		if (id.Contains(DefaultHandler.POWERSPINS)) return Consumable.powerspins;
		return Consumable.special;
	}

	/// <summary>
	/// The number the id ends with, e.g. 3 for "bingo_credits3"; 1 when it ends with none.
	/// </summary>
	private static int ScaleOf(string id)
	{
		int end = id.Length;
		int start = end;
		while (start > 0 && char.IsDigit(id[start - 1]))
			start--;
		int scale;
		if (start < end && int.TryParse(id.Substring(start, end - start), out scale))
			return scale;
		return 1;
	}

	/// <summary>
	/// Records an extra amount a handler granted with this purchase (the handler pays it itself), so
	/// receipts and tracking include it. type is a currency name such as "credits" or "keys".
	/// </summary>
	public void AddReward(string type, int amount)
	{
		switch (type)
		{
			case DefaultHandler.CREDITS: Credits += amount; break;
			case DefaultHandler.KEYS: Keys += amount; break;
			case DefaultHandler.POWERUPS: Powerups += amount; break;
			case DefaultHandler.EGGS: Eggs += amount; break;
			case DefaultHandler.POWERSPINS: Powerspins += amount; break;
			case DefaultHandler.ALTERNATE_CREDITS:
			case PackagesManager.ALTERNATE_CREDITS: Alternate_Credits += amount; break;
			default: UnityEngine.Debug.LogWarning("PurchaseModel.AddReward: unknown reward type " + type); break;
		}
	}

	/// <summary>
	/// One purchase receipt per amount the purchase gave, VIP credits as their own receipt.
	/// </summary>
	public List<ConsumableAmountPair> EasyAmountsList
	{
		get
		{
			List<ConsumableAmountPair> list = new List<ConsumableAmountPair>();
			AddPair(list, Consumable.credits, Credits);
			AddPair(list, Consumable.keys, Keys);
			AddPair(list, Consumable.powerups, Powerups);
			AddPair(list, Consumable.eggs, Eggs);
			AddPair(list, Consumable.powerspins, Powerspins);
			AddPair(list, Consumable.alternate_credits, Alternate_Credits);
			if (VipApplied)
				AddPair(list, Consumable.credits, VipContribution);
			return list;
		}
	}

	private void AddPair(List<ConsumableAmountPair> list, Consumable type, decimal amount)
	{
		if (amount > 0)
			list.Add(new ConsumableAmountPair(type, amount, PurchaseScale, ReceiptType.PURCHASE));
	}

	public override string ToString()
	{
		return string.Format("[PurchaseModel {0} {1} ${2} credits={3} keys={4} powerups={5} eggs={6} coins={7}]",
			Id, PurchaseType, SalePrice, Credits, Keys, Powerups, Eggs, Alternate_Credits);
	}
}
