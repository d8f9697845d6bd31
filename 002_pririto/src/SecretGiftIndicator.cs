/*
 * Keeps a label showing the next secret gift level from Economy, refreshing it when enabled and on
 * the OnDataReady notification; ToggleLevelLabel shows or hides that label.
 */
using UnityEngine;

public class SecretGiftIndicator : MonoSingleton<SecretGiftIndicator>
{
    public UILabel levelCounterLabel;

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
    }

    private void OnDataReady()
    {
        UpdateLevelCounter();
    }

    private void OnEnable()
    {
        UpdateLevelCounter();
    }

    public void UpdateLevelCounter()
    {
        levelCounterLabel.text = Economy.nextSecretGiftLevel.ToString();
    }

    public void ToggleLevelLabel(bool b)
    {
        NGUITools.SetActive(levelCounterLabel.gameObject, b);
    }
}
