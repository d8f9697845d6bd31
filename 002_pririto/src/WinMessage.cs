/*
 * Shows a text message that fades in after a delay, stays visible for a set time, then fades and
 * slides out. ShowMessage resets the position, plays an optional particle effect and starts a
 * coroutine chain. The delayed show fades in the panel, or the label and sprite when there is no
 * panel, and can slide in from fadePosition. HideMessage fades out and slides toward fadePosition.
 * The label's fade-out tween then calls DisableLabel, which can destroy the object and reflow its
 * parent table.
 */
using UnityEngine;
using System.Collections;

public class WinMessage : MonoBehaviour {
    private UIPanel panel;
    public UILabel messageLabel;
    public UISprite messageSprite;
    public bool destroyWhenFinished;
    public float messageShowDelay;
    public float messageShowTime = 2f;
    public float fadeInSpeed = 0.25f;
    public float fadeOutSpeed = 0.25f;
    /// <summary>
    /// When false, no panel is looked up, so the label and sprite are faded one by one.
    /// </summary>
    public bool usePanelForFading = true;
    public bool tweenPositionIn;
    public Vector3 fadePosition;
    /// <summary>
    /// Captured in Start; ShowMessage resets to it and the slide-in ends there.
    /// </summary>
    private Vector3 originalPos;
    public ParticleSystem startParticle;
    UITable parentTable;

    void Start() {
        // The panel is looked for on this object first, then on its parent.
        if (panel == null && usePanelForFading) {
            panel = gameObject.GetComponent<UIPanel>();
        }

        if (panel == null && transform.parent != null && usePanelForFading) {
            panel = transform.parent.gameObject.GetComponent<UIPanel>();
        }

        parentTable = transform.parent.gameObject.GetComponent<UITable>();
        originalPos = transform.localPosition;

        if (panel != null) {
            // Starts fully transparent so the first fade-in begins from nothing.
            panel.alpha = 0f;
        }

        messageLabel.enabled = false;
    }

    void Update() {
    }

    void TestMessage() {
    }

    public void ShowMessage(string msg) {
        transform.localPosition = originalPos;
        StartParticle();
        StartCoroutine(ShowMessageDelayed(msg));
    }

    IEnumerator ShowMessageDelayed(string msg) {
        yield return new WaitForSeconds(messageShowDelay);
        messageLabel.enabled = true;
        messageLabel.text = msg;

        if (panel != null) {
            TweenAlpha.Begin(panel.gameObject, fadeInSpeed, 1);
        } else {
            TweenAlpha.Begin(messageLabel.gameObject, fadeInSpeed, 1);
            TweenAlpha.Begin(messageSprite.gameObject, fadeInSpeed, 1);
        }

        if (tweenPositionIn) {
            this.transform.localPosition = fadePosition;
            // The slide-in uses fadeOutSpeed as its duration, not fadeInSpeed.
            var tween = TweenPosition.Begin(gameObject, fadeOutSpeed, originalPos);
            tween.method = UITweener.Method.EaseIn;
        }

        // Fade-out starts messageShowDelay plus messageShowTime after ShowMessage: with a delay of
        // 0.5 and a show time of 2, that is 2.5 seconds.
        yield return StartCoroutine(WaitAndHideMessage(messageShowTime));
    }

    IEnumerator WaitAndHideMessage(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        HideMessage();
    }

    private void HideMessage() {

        UITweener uiTween;
        if (panel != null) {
            // eventReceiver is set to this object so that the named DisableLabel callback reaches
            // this component when the fade ends.
            TweenAlpha.Begin(panel.gameObject, fadeOutSpeed, 0f).callWhenFinished = "DisableLabel";
            uiTween = panel.gameObject.GetComponent<UITweener>();
            uiTween.eventReceiver = gameObject;
        } else {
            TweenAlpha.Begin(messageLabel.gameObject, fadeOutSpeed, 0f).callWhenFinished = "DisableLabel";
            // The sprite tween gets no callback, so only the label's fade triggers DisableLabel.
            TweenAlpha.Begin(messageSprite.gameObject, fadeOutSpeed, 0f);
            uiTween = messageLabel.GetComponent<UITweener>();
            uiTween.eventReceiver = gameObject;
        }

        var tw = TweenPosition.Begin(gameObject, fadeOutSpeed, fadePosition);
        tw.method = UITweener.Method.EaseIn;
    }

    public void DisableLabel() {
        messageLabel.enabled = false;
        if (destroyWhenFinished) {
            NGUITools.Destroy(this.gameObject);
            // Repositioning lets the remaining table entries close the gap left by this one.
            if (parentTable) {
                parentTable.Reposition();
            }
        }
    }

    void StartParticle() {
        if (startParticle) {
            startParticle.Play();
        }
    }
}
