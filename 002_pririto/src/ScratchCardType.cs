/// <summary>
/// The prize of a scratch card given with a purchase.
/// </summary>
public enum ScratchCardType
{
	NONE,
	FREE_CREDITS_10,
	FREE_CREDITS_25,
	FREE_CREDITS_50,
	JACKPOT,
	INSTANT_BONUS_UPSELL
}
