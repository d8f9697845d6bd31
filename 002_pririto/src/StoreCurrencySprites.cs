/// <summary>
/// Sprite set used for the game's main currency in the store.
/// </summary>
public enum StoreCurrencySprites
{
	Coins,
	Credits,
	Chips,
	Cash
}
