/*
 * Defines integer codes for goal kinds as constants, with zero meaning none and nine codes after
 * it.
 */
using UnityEngine;

public class GoalItem
{
	/// <summary>
	/// Codes run consecutively from zero, each value distinct.
	/// </summary>
	public const int None = 0;
	public const int BonusCollect = 1;
	public const int Items = 2;
	public const int Bingo = 3;
	public const int BingoAutoDaud = 4;
	public const int Cards = 5;
	public const int PowerUp = 6;
	public const int CardsAutoDaud = 7;
	public const int Chest = 8;
	public const int CoinSquares = 9;
}
