/*
 * Shows a label that ticks from a start value to a final value, then slides out and deactivates.
 * Show sets the start text, stores the target and queues the object with the windows manager.
 * IntroTweenFinished starts the tick, and two timed Invokes chain the exit tween and then the
 * deactivation.
 */
using UnityEngine;

/// <summary>
/// controls the action of the "got credits" from the angel chandelier animation.
/// </summary>
public class CreditsGainedAngelDisplay : MonoBehaviour {
    [SerializeField] private TickUpLabel fakeStatView;
    [SerializeField] private TweenPosition exitTween;

    private decimal finalCountdown;

    public void Show(decimal startValue, decimal finalValue, int priority = 128)        {
        // Animates a fake stat increasing
        fakeStatView.SetText(startValue, "#,##0");
        finalCountdown = finalValue;
        AbstractWindowsManager.Instance.AddToQueue(gameObject, priority);
    }

    private void IntroTweenFinished() {
        fakeStatView.TickTo(finalCountdown, "#,##0", TickUpLabel.TickOptions.TickTo);
        Invoke("ConcludeAnimation", fakeStatView.GetCountUpTimeLeft() + 0.3f);
    }

    private void ConcludeAnimation() {
        exitTween.Play(true);
        Invoke("DisableThis", exitTween.duration);
    }

    private void DisableThis() {
        exitTween.enabled = false;
        NGUITools.SetActive(gameObject, false);
    }
}
