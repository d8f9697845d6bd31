/*
 * Shows either the free-item object or the normal-item object depending on a PlayerPrefs flag, and
 * sets that flag once the free item is used.
 */
using UnityEngine;

public class GeneralFreeItemOffer : MonoBehaviour {
	public GameObject freeItem = null;
	public GameObject normalItem = null;
	
	private int gotFreeAlready = 1;
	
	// Use this for initialization
	void Start () {
		// An unset key reads as 0, so the free offer shows until ActivatedFreeItem stores 1.
		gotFreeAlready = PlayerPrefs.GetInt("GotFreeItemAlready");
		
		SetFreeItemButtonState();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public bool isFreeOfferAvailable()
	{
		if(gotFreeAlready == 1)
			return false;
		else
			return true;
	}
	
	public void ActivatedFreeItem()
	{
		PlayerPrefs.SetInt("GotFreeItemAlready", 1);
		gotFreeAlready = 1;
		
		SetFreeItemButtonState();
	}
	
	private void SetFreeItemButtonState()
	{
		if(gotFreeAlready == 1){
			NGUITools.SetActive(normalItem, true);
			NGUITools.SetActive(freeItem, false);
		}
		else{
			NGUITools.SetActive(freeItem, true);
			NGUITools.SetActive(normalItem, false);
		}
	}
}
