/*
 * Wraps a localized label in a fixed prefix and suffix. It localizes again on Start and on each
 * OnEnable, so the wrap is applied to freshly localized text.
 */
using UnityEngine;

[RequireComponent(typeof(UILocalize))]
public class LocalizeConcat : MonoBehaviour {
	
	[SerializeField] private string prefix;
	[SerializeField] private string sufix;
	
	void Start(){
		LocalizeConcatNow();
	}
	
	void OnEnable(){
		LocalizeConcatNow();
	}
	void LocalizeConcatNow() {
		
		UILocalize uiLocalize = GetComponent<UILocalize>();
		uiLocalize.Localize();
		UILabel label = GetComponent<UILabel>();
		label.text = prefix + label.text + sufix;

	}
}
