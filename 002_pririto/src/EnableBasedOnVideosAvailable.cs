/*
 * Each time it is enabled, it shows or hides the child object depending on whether video rewards
 * are available.
 */
using UnityEngine;

public class EnableBasedOnVideosAvailable : MonoBehaviour
{
	[SerializeField] GameObject childToEnableDisable;

	void OnEnable()
	{
		NGUITools.SetActive(childToEnableDisable, AdsWrapper.VideoRewardsAvailable());
	}
}
