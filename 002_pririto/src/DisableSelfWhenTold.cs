/*
 * Deactivates its GameObject through NGUITools when told to. It waits delay seconds first if delay
 * is positive, otherwise it acts at once.
 */
using UnityEngine;

public class DisableSelfWhenTold : MonoBehaviour {
    public float delay;

    public void OnEnable() {
        // Re-enabling the object cancels a pending delayed deactivation.
        base.CancelInvoke();
    }

    public void DisableSelf() {
        if (this.delay > 0f) {
            base.Invoke("Deactivate", this.delay);
        } else {
            this.Deactivate();
        }
    }

    private void Deactivate() {
        NGUITools.SetActive(base.gameObject, false);
    }
}
