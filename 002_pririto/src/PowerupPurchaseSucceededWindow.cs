/*
 * Shown after a power-up purchase. SetPowerup stores the multiplier and labels it, so 3 becomes
 * 3X, and the activate button sends that multiplier to GameControlUI.
 */
using UnityEngine;

public class PowerupPurchaseSucceededWindow : MonoBehaviour
{
	public UILabel mutliplierLabel;
	public UIButton activateButton;
	public int multiplier = 2;
	
	private void Start()
	{
		UIEventListener.Get(activateButton.gameObject).onClick += onActivateClicked;
	}
	
	public void SetPowerup(int mult)
	{
		multiplier = mult;
		mutliplierLabel.text = mult + "X";
	}
	public void onActivateClicked(GameObject sender)
	{
		MonoSingleton<GameControlUI>.Instance.OnPowerUpMultiplierPressed(multiplier);
	}
}
