/*
 * On Start, registers OnTabButtonClicked as the click handler of each checkbox in tabsButtons.
 */
using UnityEngine;

public class TabsPanel : MonoBehaviour {
	public UICheckbox[] tabsButtons;
	// Use this for initialization
	public void Start ()
    {
        for (int i = 0; i < tabsButtons.Length; i++)
        {
            UIEventListener.Get(tabsButtons[i].gameObject).onClick += OnTabButtonClicked;
        }
	}

    void OnTabButtonClicked(GameObject sender)
    {
    }
}
