/*
 * Base component shared by the purchase handlers. It grants consumables to the current player and
 * looks up package data through PackagesManager. It also defines the string keys for package and
 * coupon types. Subclasses call RewardPlayer with either an int or a decimal amount, and the
 * decimal overload passes through to the int one for most types.
 */
using pririto.storage;
using UnityEngine;

public class DefaultHandler : MonoBehaviour
{

    public const string CREDITS = "credits";
    public const string POWERUPS = "powerups";
    public const string KEYS = "keys";
    public const string EGGS = "eggs";
    public const string POWERSPINS = "powerspin";
    public const string CHEST = "chest";
    public const string COUPONS = "coupon";
    public const string BUNDLES = "bundle";
    /// <summary>
    /// SPECIAL and COUPON_SPECIAL have the same value, "special", so they cannot be told apart by
    /// string.
    /// </summary>
    public const string SPECIAL = "special";
    public const string ALTERNATE_CREDITS = "coins";

    public const string COUPON_FIRST_TIME = "first_time";
    public const string COUPON_BOGO = "bogo";
    public const string COUPON_DISCOUNT = "discount";
    public const string COUPON_BONUS = "bonus";
    public const string COUPON_SPECIAL = "special";

    private Player player;

    /// <summary>
    /// Caches App.Player on first use. If App.Player is still null at that point, the next access
    /// asks for it again.
    /// </summary>
    protected Player Player
    {
        get
        {
            if (player == null)
            {
                player = App.Player;
            }
            return player;
        }
    }
    
    /// <summary>
    /// Only credits, keys, powerups and alternate credits are handled. Any other Consumable falls
    /// through the switch and grants nothing.
    /// </summary>
    protected void RewardPlayer(Consumable theType, int amount)
    {
        switch (theType) {
            case Consumable.credits:
                Player.AddCredits(amount, true);
                break;
            case Consumable.keys:
                Player.AddKeys(amount, true);
                break;
            case Consumable.powerups:
                Player.Properties.PurchasedPowerups(amount);
                break;  
            case Consumable.alternate_credits:
                Player.AddCoins(amount, true);
                break;
        }                         
    }

    /// <summary>
    /// Credits and coins keep their fractional amount here. Every other type is cast to int and
    /// sent to the int overload, which truncates toward zero, so 2.9 keys becomes 2.
    /// </summary>
    protected void RewardPlayer(Consumable theType, decimal amount) {
        switch (theType) {
            case Consumable.credits:
                Player.AddCredits(amount, true);
                break;

            case Consumable.alternate_credits:
                Player.AddCoins(amount, true);
                break;

		    default:
                RewardPlayer(theType, (int)amount);
                break;
        }
    }

    /// <summary>
    /// Both helpers delegate straight to PackagesManager.
    /// </summary>
    protected int GetTotalAmountByPackage(JsonDictionary packageDictionary, string packageType)
    {
        return PackagesManager.GetTotalAmountByPackage(packageDictionary, packageType);
    }

    protected JsonDictionary GetPackage(string id)
    {
        return PackagesManager.GetPackageById(id);
    }

}
