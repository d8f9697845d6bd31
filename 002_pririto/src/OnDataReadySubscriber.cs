/*
 * Base component whose subclasses override DoAwake and DoOnDataReady. Awake registers with
 * NotificationCenter.DefaultCenter under "OnDataReady" and then runs DoAwake once. OnDataReady
 * forwards to DoOnDataReady only after that has finished.
 */
using UnityEngine;

public class OnDataReadySubscriber : MonoBehaviour
{
    private bool _initialized = false;

    public OnDataReadySubscriber()
    {
    }

    private void Awake()
    {
      NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
      this.InitializeSelf();
    }

    private void InitializeSelf()
    {
        if (!this._initialized) 
        {
            this.DoAwake();
            // The flag is set only after DoAwake returns, so an OnDataReady call made while
            // DoAwake is still running is ignored.
            this._initialized = true;
        }
    }
    
    private void OnDataReady()
    {
        if (!this._initialized)
        {
            return;
        }
        
        this.DoOnDataReady();
    }

    
    protected virtual void DoAwake()
    {
    }

    protected virtual void DoOnDataReady()
    {
    }
}
