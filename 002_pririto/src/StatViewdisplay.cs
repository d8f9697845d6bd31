/*
 * Drives one currency stat view from a Consumable type. Credits, keys, powerups and alternate
 * credits each set the view's sprite type and refresh it; alternate credits map to the coins
 * sprite. Any other type hides the view. The class also forwards value holding and the remaining
 * tick time to that view.
 */
using static VariableGameBasedSprite;

public class StatViewDisplay : MonoSingleton<StatViewDisplay> 
{
	[UnityEngine.SerializeField]
	private CurrencyStatView StatViewPrefab;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject parentObject;
	private bool initialized;

	public void UpdateCurrency(Consumable type)
	{
		switch (type)
		{
		case Consumable.credits:
			StatViewPrefab.currency = VariableSpriteType.credits;
			StatViewPrefab.UpdateData(false);
			break;
			
		case Consumable.keys:
			StatViewPrefab.currency = VariableSpriteType.keys;
			StatViewPrefab.UpdateData(false);
			break;
			
		case Consumable.powerups:
			StatViewPrefab.currency = VariableSpriteType.powerups;
			StatViewPrefab.UpdateData(false);
			break;

		case Consumable.alternate_credits:
			StatViewPrefab.currency = VariableSpriteType.coins;
			StatViewPrefab.UpdateData(false);
			break;
		default:
			ShowStatView(false);
			break;
		}

	}
	public void ShowStatView(bool state)
	{
		// The displayed value is held before visibility changes, both when showing and when
		// hiding.
		StatViewPrefab.HoldDisplayValue(true);
		NGUITools.SetActive(StatViewPrefab.gameObject, state);
	}

	public float GetTickLabelDuration()
	{
		return StatViewPrefab.GetTickTimeLeft();
	}

	public void HoldDisplayValue(bool state)
	{
		StatViewPrefab.HoldDisplayValue(state);
	}

}
