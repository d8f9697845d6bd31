/*
 * Subclass of UISavedLayout that adds no members and gives it a separate component type.
 */
using UnityEngine;

public class UISavedLayoutPanel : UISavedLayout {

}
