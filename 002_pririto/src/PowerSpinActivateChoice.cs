/*
 * Lets the player choose a power-up multiplier from a row of buttons. A click either buys that
 * button's package or activates a multiplier based on the button's position, and a charge sound
 * plays each time the panel is enabled.
 */
using UnityEngine;

public class PowerSpinActivateChoice : MonoBehaviour
{
	public PowerSpinItemButton[] powerSpinButtons;
	public Color[] powerSpinButtonColors;
	
	void Start()
	{
		foreach (var buyButton in powerSpinButtons)
		{
			UIEventListener.Get(buyButton.button.gameObject).onClick += onButtonClicked;
		}
	}
	

	void OnEnable()
	{
		SlotsSounds.Instance.PlaySound(SlotsSounds.Instance.rewards.powerupChargeSpin, "UI");
	}
	
	void onButtonClicked(GameObject sender)
	{
		for (int i = 0; i < powerSpinButtons.Length; i++)
		{
			if (sender.gameObject == powerSpinButtons[i].gameObject)
			{
				if (powerSpinButtons[i].purchaseNeeded)
				{
					PurchaseProxy.Purchase(powerSpinButtons[i].packageID);
				}
				else
				{
					// Multiplier is index plus two: the first button gives 2 and the third gives
					// 4.
					MonoSingleton<GameControlUI>.Instance.OnPowerUpMultiplierPressed(i+2);
				}
			}
		}
	}
	
	public void OnGetMorePressed()
	{
		SendMessageUpwards("OnButtonGetMorePressed", SendMessageOptions.DontRequireReceiver);
	}
}
