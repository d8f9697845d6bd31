/*
 * Localizes the label on Start and on each OnEnable, then shortens any text longer than
 * maxCharLength so it ends with an ellipsis.
 */
using UnityEngine;

[RequireComponent(typeof(UILocalize))]
public class LocalizeTruncate : MonoBehaviour {
	
	[SerializeField]private int maxCharLength = 22;
	
	private void Start(){
		LocalizeTruncateNow();
	}
	
	private void OnEnable(){
		LocalizeTruncateNow();
	}
	
	private void LocalizeTruncateNow(){
		UILocalize uiLocalize = GetComponent<UILocalize>();
		uiLocalize.Localize();
		UILabel label = GetComponent<UILabel>();
		
		if (label.text.Length <= this.maxCharLength) {
			return;
		}
		else {
			// Keeps the first maxCharLength - 3 characters. Max 22 and length 30 give Remove(19,
			// 11), leaving 19 characters plus "..." for 22; maxCharLength must be at least 3.
			label.text = label.text.Remove(label.text.Length - (label.text.Length - this.maxCharLength) - 3, (label.text.Length - this.maxCharLength) + 3);
			label.text = string.Format("{0}{1}", label.text, "...");
		}
	}
}
