/*
 * Button handler that taps every board on allowed devices and otherwise destroys itself.
 */
using UnityEngine;

public class DebugTapAllBingos: MonoBehaviour
{
	private void OnClick()
	{
		if(AllowedDevices.CompanyDevice())
		{
			Game.getInstance().TapAllBoards();
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
