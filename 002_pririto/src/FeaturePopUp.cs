/*
 * Shows an "unlocked" popup for a feature. SetUp fills the icon and labels and remembers the
 * feature name. ShowOptions later reveals the launch option group if SetUp asked for it. Either
 * launch method passes the remembered name to FeatureLocker and then destroys the popup.
 */
using UnityEngine;

public class FeaturePopUp : MonoBehaviour {
	public UILabel titleLabel;
	public UILabel unlockedLabel;
	public UILabel buttonLabel;
	public UILabel infoLabel;
	public UISprite featureIcon;
	public GameObject optionGroup;
	public TweenAlpha alphaTween;

	public GameObject mainMessage;
	public GameObject warningMessage;

	[SerializeField] private GameObject launchButton;

	private string fiveStarWarnring = "[ffc800]Warning:[-] This will exit the machine. Any star progress will be lost.";

	private bool showGroup = false;
	private string m_featureName = string.Empty;

	/// <summary>
	/// Must run before ShowOptions or the launch methods, which read the flag and name stored here.
	/// The alpha tween runs only when no launch options are offered.
	/// </summary>
	public void SetUp(string featureName, string spriteName, UIAtlas atlas, bool launchOptions, string infoText) {
		// hide this group until we need to show it
		NGUITools.SetActive(optionGroup, false);

		// hide warning message until we need to show it
		NGUITools.SetActive(warningMessage, false);

		// show main message group
		NGUITools.SetActive(mainMessage, true);

		showGroup = launchOptions;

		m_featureName = featureName;
		if(atlas != null)
			featureIcon.atlas = atlas;
		
		featureIcon.spriteName = spriteName;
		featureIcon.MakePixelPerfect();
		alphaTween.enabled = !launchOptions;

		unlockedLabel.text = Localization.Localize("unlocked", "UNLOCKED!");

		// Only the clubs feature gets its title and button text set here; for any other name those
		// labels keep their prefab text.
		if(featureName == "CLUBS") {
			titleLabel.text = Localization.Localize("clubs", "CLUBS");
			buttonLabel.text = Localization.Localize("go_to_clubs", "Go To Clubs");
		}

		infoLabel.text = infoText;
	}

	public void DestroyPopUp() {
		NGUITools.SetActive(gameObject, false);
		NGUITools.Destroy(gameObject);
	}
	
	public void ShowOptions() {
		NGUITools.SetActive(optionGroup, showGroup);
	}

	/// <summary>
	/// Does the same steps as LaunchFeature: hands the stored name to FeatureLocker, then hides and
	/// destroys the popup.
	/// </summary>
	public void ContinueLaunchFeature() {
		string featureName = m_featureName;

		FeatureLocker.Instance.LaunchingFeature(featureName);

		DestroyPopUp();
	}

	public void LaunchFeature() {
		string featureName = m_featureName;

		FeatureLocker.Instance.LaunchingFeature(featureName);

		DestroyPopUp();
	}
}
