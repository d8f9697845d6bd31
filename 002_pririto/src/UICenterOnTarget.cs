/*
 * Moves a draggable panel with a spring so that a target object lands at its center.
 * centerOnObject springs dragPanel so the object's position lands at the panel's local origin.
 * RecenterOnGameObject finds the draggable panel among the parents and measures the target against
 * the center of the panel's clip area.
 */
using UnityEngine;

/// <summary>
/// Centers a draggable panel on a given target object.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Center On Target (velvavia)")]
public class UICenterOnTarget : MonoBehaviour
{
    public UIDraggablePanel dragPanel;
    UIDraggablePanel mDrag;

    GameObject mCenteredObject;

    public float springStrength = 8f;

    public GameObject centeredObject
    { get { return mCenteredObject; } }

    public void centerOnObject(GameObject go, float strenght)
    {
        if (dragPanel == null)
        {
            return;
        }

        // The target's position in panel space is negated, so the panel shifts by exactly the
        // distance that brings the object to its origin.
        Vector3 target = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4((go as GameObject).transform.position);
        SpringPanel.Begin(dragPanel.gameObject, -target, strenght);
    }

    /// <summary>
    /// Recenter the draggable list on the given target.
    /// </summary>
    public void RecenterOnGameObject(GameObject target)
    {
        if (mDrag == null)
        {
            mDrag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
            if (mDrag == null)
            {
                // With no draggable panel among the parents, the component turns itself off.
                enabled = false;
                return;
            }
        }

        if (mDrag.panel == null) return;

        // Calculate the panel's center in world coordinates
        Vector4 clip = mDrag.panel.clipRange;
        Transform t = mDrag.panel.cachedTransform;
        Vector3 panelCenter = t.localPosition;
        panelCenter.x += clip.x;
        panelCenter.y += clip.y;
        // Clip x and y offset the panel's local position to the visible center, then the parent
        // transform turns it into world space.
        panelCenter = t.parent.TransformPoint(panelCenter);
        
        // Stop the motion
        mDrag.currentMomentum = Vector3.zero;
        if (target != null)
        {
            mCenteredObject = target;

            Vector3 targetCenter = t.InverseTransformPoint(target.transform.position);
            Vector3 panelCenterd = t.InverseTransformPoint(panelCenter);
            Vector3 offset = targetCenter - panelCenterd;


            // Axes the panel cannot drag along get no offset, so a horizontal-only list only
            // slides horizontally.
            if (mDrag.scale.x == 0f) offset.x = 0f;
            if (mDrag.scale.y == 0f) offset.y = 0f;
            if (mDrag.scale.z == 0f) offset.z = 0f;
            SpringPanel.Begin(mDrag.gameObject, t.localPosition - offset, springStrength);
        }
        else
        {
            // A null target clears the centered object; momentum is still stopped, but no spring
            // starts.
            mCenteredObject = null;
        }
    }
}
