/*
 * Builds one radio button per language loaded by Localization, cloning buttonPrefab and laying the
 * buttons out with the required UIGrid. Each button is named after its language asset, so
 * onLanguageClicked passes sender.name straight to Localization as the new language, then closes
 * windowRoot a quarter second later. TweenAndClose plays closeTween backwards and closes after it
 * ends.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
[AddComponentMenu("Language Selection (Radio Buttons)")]
public class LanguageRadioButtons : MonoBehaviour
{
    private UIGrid    grid;   // The grid that fills out the button container
	public UICheckbox buttonPrefab;                   // This prefab will be used for each language
    public Transform  windowRoot;                     // Which window will be enabled/disabled when closing the windows.
    public UITweener  closeTween;

	void Start ()
    {
        grid = GetComponent<UIGrid>();
        UpdateLanguages();
	}

	// Handles updating the list of languages in the UI
	void UpdateLanguages()
	{
	    if (Localization.instance == null || Localization.instance.languages == null)
	        return;

	    for (int index = 0, count = Localization.instance.languages.Length; index < count; ++index)
	    {
	        TextAsset ta = Localization.instance.languages[index];
	        if (ta == null) continue;

	        GameObject go = NGUITools.AddChild(gameObject, buttonPrefab.gameObject, false);
	        go.name = ta.name;

	        UICheckbox ck = go.GetComponent<UICheckbox>();

	        // Giving every button the same radioButtonRoot groups them, so checking one unchecks
	        // the others.
	        ck.radioButtonRoot = transform;

	        if (ta.name == Localization.instance.currentLanguage)
                ck.isChecked = true;

	        UILabel lbl = go.GetComponentInChildren(typeof(UILabel)) as UILabel;

	        if (lbl != null)
	            lbl.text = ta.name;

            UIEventListener.Get(go).onClick += onLanguageClicked;
		}

		grid.Reposition(false);
	}
	
	public void onLanguageClicked(GameObject sender)
    {
        if (Localization.instance != null)
            Localization.instance.currentLanguage = sender.name;
        
        // Dropping any pending Close makes repeated clicks restart the 0.25 s delay instead of
        // queueing extra closes.
        CancelInvoke();
        Invoke("Close", 0.25f);
	}

    public void Close()
    {
        NGUITools.SetActive(windowRoot.gameObject, false);
    }

    public void TweenAndClose()
    {
        closeTween.Play(false);

        CancelInvoke();
        Invoke("Close", closeTween.duration + 0.1f);
    }
}
