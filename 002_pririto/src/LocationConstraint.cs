/*
 * Serializable per-location display options; winUpToAmount defaults to 1000.
 */
using System;

[Serializable]
public class LocationConstraint {
	public LocationName LocationName;
	public int BuyCardsNotShown;
	public int showOnlyBuyCard;
	public bool bingoIn;
	public bool winUpTo;
	public float winUpToAmount = 1000f;
}
