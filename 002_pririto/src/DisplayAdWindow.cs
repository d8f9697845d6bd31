/*
 * On enable, shows an interstitial for the current context and hides itself half a second later.
 * On disable, the context returns to OOCFLOW, so a context set for one showing does not carry into
 * the next.
 */
using UnityEngine;
using System.Collections;

public class DisplayAdWindow : MonoBehaviour
{
	public InterstitialContext contextOfAd = InterstitialContext.OOCFLOW;
	
	void OnEnable()
	{
		AdsWrapper.ShowInterstitial(this.contextOfAd);
		
		StartCoroutine(yieldDisable());
	}
	
	void OnDisable()
	{
		this.contextOfAd = InterstitialContext.OOCFLOW;
	}
	
	IEnumerator yieldDisable()
	{
		yield return new WaitForSeconds(0.5f);
		
		NGUITools.SetActive(gameObject, false);
	}
}
