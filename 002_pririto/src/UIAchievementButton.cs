/*
 * Makes the button group active on start, and opens the achievements display when the button is
 * clicked.
 */
using UnityEngine;

public class UIAchievementButton : MonoBehaviour {
    public GameObject buttonGroup;

    private void Start() {
        this.CheckVisibility();
    }

    private void CheckVisibility() {
        NGUITools.SetActive(this.buttonGroup, true);
    }

    public void ButtonClicked() {
        AchievementsManager.DisplayAchievements();
    }
}
