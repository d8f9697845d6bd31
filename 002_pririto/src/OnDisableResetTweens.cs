/*
 * On disable, walks this object and all its descendants, calling Reset on every UITweener found
 * and re-enabling it. ResetAndPlay runs the same walk on demand.
 */
using UnityEngine;

public class OnDisableResetTweens : MonoBehaviour
{
    public OnDisableResetTweens()
    {
    }

    void OnDisable(){
        ResetEffectRecursively(transform, false);
    }

    public void ResetAndPlay(){
        ResetEffectRecursively(transform, true);
    }

    /// <summary>
    /// Walks depth-first: the tweens on t are handled before any of its children.
    /// </summary>
    public void ResetEffectRecursively(Transform t, bool play = false){
        UITweener[] tweens = t.GetComponents<UITweener>();
        if (tweens.Length > 0){
            for (int i = 0; i < tweens.Length; i++){
                tweens[i].Reset();
                tweens[i].enabled = true;
            }
        }
        foreach (Transform child in t)
        {  
            ResetEffectRecursively(child,play);
        }
    }
}
