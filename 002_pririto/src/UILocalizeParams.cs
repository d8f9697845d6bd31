/*
 * On each enable, fills the sibling UILabel with the localized text for Key, with Params put into
 * its {0}, {1} placeholders.
 */
using UnityEngine;

public class UILocalizeParams : MonoBehaviour {
    public string Key;
    public string[] Params;

    void OnEnable() {
        refreshLabel();
    }

    public void refreshLabel()
    {
        UILabel uilabel = (UILabel)gameObject.GetComponent(typeof(UILabel));
        if (uilabel != null)
        {
            uilabel.text = string.Format(Localization.Localize(Key), Params);
        }
    }
}
