/*
 * Resets the NGUI UITweeners on this object, and by default on every descendant, each time the
 * object is disabled, and optionally once in Awake. For each tween it can skip listed groups,
 * force a play direction before Reset, drop the finished callback, snap delayed color, alpha,
 * position and scale tweens to their from values, and enable or disable the tween by group.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class OnDisableResetTweensAdvanced : MonoBehaviour
{
    /// <summary>
    /// Passed as isRecursive from Awake and OnDisable. When false, only this object's own tweens
    /// are touched.
    /// </summary>
    public bool doRecursively = true;

    public enum DIRECTION
    {
        NONE,
        //- Forward if always forward, or forces tween direction to forward.
        FORWARD,
        //- Reverse if always reverse, or forces tween direction to reverse.
        REVERSE
    }
    
    [Tooltip("Force a particular direction every time this tween is reset on disable")]
    public DIRECTION resetTo = DIRECTION.NONE;
    
    [Tooltip("Allows for widgets to start with 'from' values before animating with a delay")]
    public bool prewarmStartValues = false;
    /// <summary>
    /// Runs the same reset walk once in Awake, before any disable.
    /// </summary>
    public bool prewarmAtAwake = false;
    public bool clearCallWhenFinished = false;

    [Tooltip("Will skip over these tweens and not effect these tweens in any way.")]
    public List<int> ignoreTheseTweenGroups;

    [Tooltip("On reset, set 'enabled' to false on these tweens (by group, 0 means don't do anything).\nMainly for separate components used to close a window rather than tween reverse.")]
    public int ignoreEnableTweenGroup = 0;
        
    public OnDisableResetTweensAdvanced()
    {
    }

    void Awake()
    { 
        if (prewarmAtAwake == true)
        {
            ResetEffectRecursively(transform, doRecursively);
        }
    }

    void OnDisable()
    { 
        ResetEffectRecursively(transform, doRecursively);
    }
    
    public void ResetEffectRecursively(Transform t, bool isRecursive)
    {
        UITweener[] tweens = t.GetComponents<UITweener>();
        if (tweens.Length > 0)
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                // A tween whose tweenGroup is in this list is skipped entirely: it gets no reset
                // and no change to enabled.
                if (ignoreTheseTweenGroups.Count  > 0)
                {
                    if (ignoreTheseTweenGroups.Contains(tweens[i].tweenGroup) == true)
                    {
                        continue;
                    }
                }
                
                
                //make sure tween doesn't mess with direction when triggered to reset
                if (resetTo != DIRECTION.NONE)
                {
                    // The direction is forced before Reset runs, so Reset sees the forced
                    // direction.
                    ForceDirection(tweens[i]);                   
                }
                
                //reset scripted properly
                tweens[i].Reset();

                // Clears both the receiver object and the method name used for the finished
                // callback.
                if (clearCallWhenFinished == true)
                {
                    tweens[i].eventReceiver = null;
                    tweens[i].callWhenFinished = string.Empty;
                }

                if (prewarmStartValues == true)
                {
                    PrewarmTweener(tweens[i]);
                }
                
                // Example with ignoreEnableTweenGroup set to 2: tweens in groups 0 and 1 end
                // enabled, and group 2 ends disabled. With the default of 0 the second test never
                // matches, so every tween ends enabled.
                if (tweens[i].tweenGroup == 0 || tweens[i].tweenGroup != ignoreEnableTweenGroup)
                {                   
                    tweens[i].enabled = true;                             
                }
                
                //default 0 means do nothing, this can be set to close windows
                if (tweens[i].tweenGroup != 0 && tweens[i].tweenGroup == ignoreEnableTweenGroup)
                {
                    tweens[i].enabled = false;
                }

            } 
        } 
        // Once the walk descends, every deeper level is descended too, because children are always
        // passed true.
        if (isRecursive == true)
        {
            foreach (Transform child in t)
            {  
                ResetEffectRecursively(child, true);
            }
        }
    }

    /// <summary>
    /// Each tween type is looked up on the tweener's GameObject rather than taken from UIT. With
    /// several tweeners on one object, every call therefore re-applies all of their from values.
    /// Only tweens with a positive delay are snapped.
    /// </summary>
    public void PrewarmTweener(UITweener UIT)
    {
        TweenColor tC = UIT.GetComponent<TweenColor>();
        if (tC != null)
        {
            if (tC.delay > 0)
            {
                var UIWidget = tC.transform.GetComponent<UIWidget>();
                if (UIWidget != null)
                {
                    UIWidget.color = tC.from;
                }
            }
        }

        TweenAlpha tA = UIT.GetComponent<TweenAlpha>();
        if (tA != null)
        {
            if (tA.delay > 0)
            {
                var UIWidget = tA.transform.GetComponent<UIWidget>();
                if (UIWidget != null)
                {
                    // Color is a struct, so the alpha is changed on a copy that is then assigned
                    // back.
                    var colorTemp = UIWidget.color;
                    colorTemp.a = tA.from;
                    UIWidget.color = colorTemp;
                }

                // The panel's alpha is set as well, for objects that carry a UIPanel instead of a
                // widget or alongside one.
                var UIPanel = tA.transform.GetComponent<UIPanel>();
                if (UIPanel != null)
                {
                    UIPanel.alpha = tA.from;
                }
            }
        }

        TweenPosition tP = UIT.GetComponent<TweenPosition>();
        if (tP != null)
        {
            if (tP.delay > 0)
            {
                tP.transform.localPosition = tP.from;
            }
        }

        TweenScale tS = UIT.GetComponent<TweenScale>();
        if (tS != null)
        {
            if (tS.delay > 0)
            {
                tS.transform.localScale = tS.from;
            }
        }
    }

    /// <summary>
    /// Only flips tweens running the other way. For FORWARD, an amountPerDelta below zero means the
    /// tween is reversing, and Play(true) turns it forward. REVERSE handles the mirror case, and
    /// NONE changes nothing.
    /// </summary>
    public void ForceDirection(UITweener UIT)
    {
        switch (resetTo)
        {
            case DIRECTION.FORWARD:
            if (UIT.amountPerDelta < 0)
            {
                UIT.Play(true);       
            }
            break;
            case DIRECTION.REVERSE:
            if (UIT.amountPerDelta > 0)
            {
                UIT.Play(false);
            } 
            break;   
            case DIRECTION.NONE:
            break; 
        }
    }
}
