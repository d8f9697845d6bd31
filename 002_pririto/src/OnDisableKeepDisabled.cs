/*
 * Once the object has been disabled, every later enable switches it straight back off.
 */
using UnityEngine;

public class OnDisableKeepDisabled : MonoBehaviour
{
    private bool wasDisabled;
    
    void OnEnable()
    {
        if(wasDisabled)
        {
            NGUITools.SetActive(this.gameObject,false);
        }
    }
    
    void OnDisable(){
        wasDisabled = true;
    }
}
