/// <summary>
/// Item kinds: credits is pinned to 0 and each later entry counts up by one.
/// </summary>
public enum Consumable
{
    credits = 0,
    powerups,
    keys,
    eggs,
    powerspins,
    coupons,
    bundles,
    special,
    chest,
    alternate_credits,
    tickets,
}
