/*
 * Registers itself with UIButtonLogManager on Awake and ignores presses.
 */
using UnityEngine;

public class UIButtonLog : UIButton {
    private void Awake() {
        UIButtonLogManager.Register(this);
    }

    public override void OnPress(bool isPressed) {
    }
}
