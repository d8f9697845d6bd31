/*
 * Holds one arena chest button. SetButton stores its kind and list position, and a click forwards
 * that index to the matching UIBattleArena reveal method; NONE does nothing.
 */
using UnityEngine;

public class UIArenaChest : MonoBehaviour
{
	public UILabel numberLabel;
	public UISprite chestSprite;
	public Collider buttonCollider;
	private int index;
	public enum ArenaChestType
	{
		NONE = 0,
		PRIZE,
		ODDS,
		SPIN,
	}
	
	private ArenaChestType chestType;
	
	public void SetButton(ArenaChestType type, int chestIndex)
	{
		chestType = type;
		index = chestIndex;
	}

	void ButtonClick()
	{
		switch (chestType)
		{
			case ArenaChestType.NONE:
				break;

			case ArenaChestType.ODDS:
				UIBattleArena.Instance.RevealOddsChest(index);
				break;

			case ArenaChestType.PRIZE:
				UIBattleArena.Instance.RevealPrizeChest(index);
				break;

			case ArenaChestType.SPIN:
				UIBattleArena.Instance.RevealSpinChests(index);
				break;
		}
	}
}
