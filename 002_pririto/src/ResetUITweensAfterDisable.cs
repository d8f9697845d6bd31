/*
 * Replays the UITweeners on its GameObject, and optionally on its children, each time the object
 * comes back after being disabled. OnDisable clears the reset flag, and the next Update then
 * resets every cached tweener and plays it forward. When clearCallWhenFinished is set, each
 * tweener's finish callback is cleared first.
 */
using System;
using UnityEngine;

public class ResetUITweensAfterDisable : MonoBehaviour {
    private UITweener tweener;
    private UITweener[] tweeners;
    public bool includeChildren = true;
    public bool clearCallWhenFinished;
    private bool reset = true;

    private void Awake() {
        this.tweener = base.gameObject.GetComponent<UITweener>();
        if (this.includeChildren) {
            // Collected once in Awake, so children added later are not included. The result also
            // contains this object's own tweener.
            this.tweeners = base.GetComponentsInChildren<UITweener>();
        }
    }

    /// <summary>
    /// Deactivates the object and rewinds its tweeners without replaying them.
    /// </summary>
    private void DisableSelf() {
        NGUITools.SetActive(base.gameObject, false);
        if (this.tweener) {
            this.tweener.Reset();
        }
        if (this.tweeners != null) {
            foreach (UITweener tweener in this.tweeners) {
                if (tweener) {
                    tweener.Reset();
                }
            }
        }
    }

    private void OnDisable() {
        this.reset = false;
    }

    private void ResetTweener(UITweener tweener) {
        if (this.clearCallWhenFinished) {
            tweener.callWhenFinished = String.Empty;
            tweener.eventReceiver = null;
        }
        tweener.Reset();
        tweener.Play(true);
    }

    private void Update() {
        if (!this.reset) {
            this.Reset();
        }
    }

    private void Reset() {
        this.reset = true;
        if (this.tweener) {
            this.ResetTweener(this.tweener);
        }
        if (this.tweeners != null) {
            foreach (UITweener tweener in this.tweeners) {
                if (tweener) {
                    this.ResetTweener(tweener);
                }
            }
        }
    }
}
