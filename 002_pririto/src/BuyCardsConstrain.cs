using UnityEngine;
using pririto.bingo;

/// <summary>
/// Hides the listed buy-card buttons whenever the current game's room is locationToConstrain.
/// </summary>
public class BuyCardsConstrain : MonoBehaviour {

	public string locationToConstrain;
	public GameObject[] buyCardsNotShown;
	private bool hidden;

	void OnEnable ()
	{
		// Hides the buttons here; in other rooms it shows again only the buttons it hid itself.
		bool constrained = LocationsManager.Instance.GetLocationIdByIndex (BingoApp.Data.GetCurrentGame ().LocationIndex) == locationToConstrain;
		if (constrained || hidden)
		{
			for (int i = 0; i < buyCardsNotShown.Length; i++)
			{
				buyCardsNotShown [i].SetActive (!constrained);
			}
			hidden = constrained;
		}
	}
}
