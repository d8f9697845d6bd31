/*
 * Deactivates its own GameObject through NGUITools whenever Disable is called.
 */
using UnityEngine;

public class DisableSelfMessage : MonoBehaviour
{
	public void Disable()
	{
		NGUITools.SetActive(this.gameObject, false);
	}
}
