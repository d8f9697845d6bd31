using UnityEngine;
using pririto.bingo;

/// <summary>
/// Hides the listed buy-card buttons whenever the current game's room is locationToConstrain.
/// </summary>
public class BuyCardsConstrain : MonoBehaviour {

	public string locationToConstrain;
	public GameObject[] buyCardsNotShown;

	void OnEnable ()
	{
		// Only hides the buttons here. Nothing turns them back on for other rooms.
		if (LocationsManager.Instance.GetLocationIdByIndex (BingoApp.Data.GetCurrentGame ().LocationIndex) == locationToConstrain)
		{
			for (int i = 0; i < buyCardsNotShown.Length; i++)
			{
				buyCardsNotShown [i].SetActive (false);
			}
		}
	}
}
