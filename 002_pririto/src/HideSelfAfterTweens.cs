using UnityEngine;

/// <summary>  
/// The class is expected to be attached to gameobjects that are HUD windows that hide themselves after tweens  
/// </summary>  
public class HideSelfAfterTweens : MonoBehaviour
{
    [TooltipAttribute("If null, this is gameObject")]
    [SerializeField]
    private GameObject objectToDisable;

    [HideInInspector]
    public float duration = 1.0f;

    public HideSelfAfterTweens()
    {
    }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    public void Awake()
    {
        // Includes this object's own tweens; inactive children are skipped.
        UITweener[] tweens = this.transform.GetComponentsInChildren<UITweener>();

        for (int outter = 0; outter < tweens.Length; outter++)
        {
            // Duration starts at 1, so it acts as a floor: panels whose tweens are all shorter
            // still wait one second.
            if (tweens[outter].duration > duration)
                duration = tweens[outter].duration;
        }
        
        if (null == objectToDisable)
        {
            objectToDisable = gameObject;
        }
    }

    /// <summary>
    /// Raises the enable event and schedules the close event
    /// </summary>
    public void OnEnable()
    {
        // Drops any pending hide, so each enable restarts the full wait instead of firing early.
        CancelInvoke ();
        Invoke ("HideSelf", duration);
    }

    /// <summary>
    /// Hides the self.
    /// </summary>
    void HideSelf()
    {
        NGUITools.SetActive(objectToDisable, false);
    }


    public void close()
    {
        NGUITools.SetActive(objectToDisable, false);
    }
}
