using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Automates to replace substring with another substring.
/// </summary>
public class OnLocalizeReplaceStringAll : MonoBehaviour
{
    [SerializeField]
    string oldValue = "(newline)";

    [SerializeField]
    string newValue = "(space)";

    protected UILabel LocalizedLabel {
        get { return GetComponent<UILabel>(); }
    }

    /// <summary>
    /// Tokens for characters that are awkward to type in the inspector. With the defaults, newlines
    /// become spaces.
    /// </summary>
    Dictionary<string, string> SpecialCharacterCodes = 
        new Dictionary<string, string>() 
        {
            {"(newline)", "\n"},
            {"(space)", " "}
        };

    private void OnEnable()
    {
        StartCoroutine(WaitAndReplace());   // need to wait a frame to allow DynamicFontSizer to unapply incorrectly applied label size from insert image background, we need original font size
    }
	
	/// <summary>
	/// Every call starts its own coroutine, so enabling and localizing in the same frame runs the
	/// replace twice.
	/// </summary>
	void OnLocalize(Localization loc)
    {
        StartCoroutine(WaitAndReplace());    // need to wait a frame to allow DynamicFontSizer to unapply incorrectly applied label size from insert image background, we need original font size
	}

    private IEnumerator WaitAndReplace()
    {
        yield return new WaitForEndOfFrame();
        DoReplace();
    }

    protected virtual void DoReplace()
    {
        string textStr = LocalizedLabel.text;
        // String.Replace throws on an empty oldValue, so oldValue must contain at least one
        // character.
        textStr = textStr.Replace(TryCheckSpecial(oldValue), TryCheckSpecial(newValue));
        LocalizedLabel.text = textStr;
    }

    /// <summary>
    /// Maps a known token to its character, for example "(newline)" to "\n". Any other input is
    /// returned unchanged.
    /// </summary>
    public string TryCheckSpecial(string input)
    {
        string str = string.Empty;
        if (SpecialCharacterCodes.TryGetValue(input, out str))
        {
            return str;
        }
        return input;
    }
}
