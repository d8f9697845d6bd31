/*
 * Runs the overridable hook and then the assignable callback on the first Update, then once every
 * framesToSkip frames.
 */
using System;
using UnityEngine;


public class FrameSkipper : MonoBehaviour 
{
    protected int framesToSkip = 30;
    public Action updateLogic = () => { };

    private int frameSkipper;
    
    private void Update()
    {
        if (frameSkipper % framesToSkip == 0)
        {
            UpdateLogic();
            updateLogic();
            // Resetting keeps the counter small; with 30, logic runs on frames 1, 31, 61.
            frameSkipper = 0;
        }
        frameSkipper++;
    }
    
    protected virtual void UpdateLogic() { }
}
