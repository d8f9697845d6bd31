using UnityEngine;

public class MoreGamesReturnToLobbyButton : MonoBehaviour 
{

	/// <summary>
	/// Lets the manager decide whether to reopen the bonus popup.
	/// </summary>
	void OnClick()
	{
		MoreGamesBonusManager.Instance.ReturnToLobby();
	}
}
