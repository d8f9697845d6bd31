/*
 * Keeps a main label and its shadow label showing the same text: the setter writes both, and the
 * getter returns the stored string.
 */
using UnityEngine;

public class UILabelWithShadow : MonoBehaviour {

    [SerializeField] UILabel label;
    [SerializeField] UILabel labelShadow;
    private string mText = string.Empty;

    public string text
    {
        get
        {
            return mText;
        }
        set
        {
            mText = value;
            label.text = text;
            labelShadow.text = text;
        }
    }
}
