/*
 * Popup with empty Invite and Close handlers; Dequeue hides its GameObject.
 */
using UnityEngine;


public class FacebookInvitePopup : MonoBehaviour
{
	
	public void Invite()
	{
	}
	
	public void Close()
	{
	}
	
	private void Dequeue()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
