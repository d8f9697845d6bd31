/*
 * Fills one timeline slot with a feature's name, unlock level and icon, switching atlas only when
 * one is given.
 */
using UnityEngine;

public class TimelineItem : MonoBehaviour {
	
	public UILabel featureLabel;
	public UILabel levelLabel;
	public UISprite iconSprite;

	public void SetUp(string featureName, int unlockLevel, string spriteName, UIAtlas atlas = null) {
		featureLabel.text = featureName;
		levelLabel.text = unlockLevel.ToString();

		if(atlas != null)
			iconSprite.atlas = atlas;
		
		iconSprite.spriteName = spriteName;
		iconSprite.MakePixelPerfect();
	} 
}
