/*
 * Builds a fixed row of four timeline items at start and fills them with FeatureLocker's locked
 * features. The first four in list order are shown, and unused slots are hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class FeatureTimeLine : MonoBehaviour {
	public UITable table;
	public GameObject timeLinePrefab;
	public UILabel completeLabel;

	private List<TimelineItem> timeLineList = new List<TimelineItem>();

	private bool isReady = false;
	private int itemCount = 4;

	void Start () {
	
		CreateItems();

		SetUpTimeLine();
	}

	private void CreateItems() {

		for(int n=0;n<itemCount;n++) {
			GameObject go = NGUITools.AddChild(table.gameObject, timeLinePrefab, false);
			go.name = "timeline_" + n;

			TimelineItem times = go.GetComponent<TimelineItem>();

			timeLineList.Add(times);
		}

		table.Reposition();

		isReady = true;
	}

	public void SetUpTimeLine() {

		// Skips calls made before Start has created the items.
		if(!isReady) return;
	
		if(timeLineList.Count == itemCount && FeatureLocker.Instance != null) {

			List<FeatureLocker.LockedFeature> lockedList =  FeatureLocker.Instance.TimelineFeatures;

			completeLabel.text = (lockedList.Count > 0)?string.Empty:"ALL FEATURES UNLOCKED!";

			// Example: with two locked features, items 0 and 1 show them and items 2 and 3 are
			// hidden. With none, all four are hidden and the completion text shows.
			for(int n=0;n<itemCount;n++) {
				if(lockedList.Count > 0 && n < lockedList.Count) {
					NGUITools.SetActive(timeLineList[n].gameObject, true);

					FeatureLocker.LockedFeature feature = lockedList[n];
					timeLineList[n].SetUp(feature.featureName, feature.unlockLevel, feature.spriteName, feature.spriteAtlas);
				} else {
					NGUITools.SetActive(timeLineList[n].gameObject, false);
				}
			}
		}
	}
}
