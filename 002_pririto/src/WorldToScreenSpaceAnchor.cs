/*
 * Keeps this object over a world-space target by projecting anchorTo through the world camera to a
 * screen point, then back into world space through the screen camera. Cameras come from the
 * inspector or from a search up the hierarchy. LateUpdate anchors once when doOnce is set, or on
 * every frame when doOnce starts false. A layout-changed event schedules one extra Anchor call 0.2
 * seconds later. The listener is added in OnEnable and removed in OnDisable, except while
 * quitting.
 */
using System;
using Com.EpixCode.Util.Events.EpixEvents;

public class WorldToScreenSpaceAnchor : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform anchorTo;
    private bool done;
    private bool lateUpdateOnce;

    public UnityEngine.Camera screenCamera;

    public bool doOnce = true;
    public UnityEngine.Camera worldCamera;

    private bool isQuitting;

    /// <summary>
    /// Looks for a camera from the hierarchy root when none is assigned and caches it in the field.
    /// </summary>
    private UnityEngine.Camera ScreenCamera
    {
        get
        {
            if (this.screenCamera == null)
            {
                this.screenCamera = FindCameraInHierarchy(this.transform.root);
            }
            return this.screenCamera;
        }
    }


    /// <summary>
    /// Looks for a camera from anchorTo upward when none is assigned.
    /// </summary>
    private UnityEngine.Camera WorldCamera
    {
        get
        {
            if (this.worldCamera == null)
            {
                this.worldCamera = FindCameraInHierarchy(this.anchorTo);
            }
            return this.worldCamera;
        }
    }

    private void OnEnable()
    {
        this.gameObject.AddEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, new System.Action<IEventObject>(this.HandleOnLayoutChanged), 1);
    }

    private void Start()
    {
        // The overloaded bool test also treats destroyed cameras as missing.
        if (!this.screenCamera)
        {
            this.screenCamera = FindCameraInHierarchy(base.transform);
        }
        if (!this.worldCamera)
        {
            this.worldCamera = FindCameraInHierarchy(this.anchorTo);
        }
    }

    private void LateUpdate()
    {
        if (this.doOnce)
        {
            this.doOnce = false;
            // Setting done keeps the per-frame branch from running after the single anchor.
            this.done = true;
            this.Anchor();
        }
        else if (!this.doOnce && !this.done)
        {
            this.Anchor();
        }
        if (this.lateUpdateOnce)
        {
            this.lateUpdateOnce = false;
            // Invoke finds the method by name, so renaming Anchor would silently stop this delayed
            // re-anchor.
            base.Invoke("Anchor", 0.2f);
        }
    }

    private void HandleOnLayoutChanged(IEventObject obj)
    {
        this.lateUpdateOnce = true;
    }

    public void Anchor()
    {
        // The screen point's z is the depth from the world camera. ScreenToWorldPoint reuses it,
        // so a target 10 units in front of the world camera lands 10 units in front of the screen
        // camera at the same pixel.
        UnityEngine.Vector3 position = this.WorldCamera.WorldToScreenPoint(this.anchorTo.position);
        base.transform.position = this.ScreenCamera.ScreenToWorldPoint(position);
    }

    /// <summary>
    /// GetComponentInParent checks t itself first, then its ancestors, and yields null if none has
    /// a camera.
    /// </summary>
    private UnityEngine.Camera FindCameraInHierarchy(UnityEngine.Transform t)
    {
        // Searches upward from t for a camera.
        UnityEngine.Camera camera = t.GetComponentInParent<UnityEngine.Camera>();
        return camera;
    }

    private void OnDrawGizmosSelected()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
        UnityEngine.Gizmos.DrawSphere(base.transform.position, 0.05f);
    }

    private void OnDisable()
    {
        if (!this.isQuitting) // Fix the null ref error spam when exiting play-mode in the editor
        {
            this.gameObject.RemoveEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, new System.Action<Com.EpixCode.Util.Events.EpixEvents.EventObject>(this.HandleOnLayoutChanged));
        }
    }

    // Set a flag when quitting so we don't accidentally remove event listeners after uievents is destroyed because it also receives a quit message. This was causing null ref errors
    void OnApplicationQuit()
    {
        // Unity sends this before OnDisable on exit, so the flag is set in time.
        this.isQuitting = true;
    }
}
