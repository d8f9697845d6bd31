using UnityEngine;


//this script is meant to fix a problem of the PanelFacebookPopup new layout, the tweener set the alpha =0 at start and 
//the enable until the tween give to 1. This stop the widget, but i really don't want to change the complete Facebook popup stuff right
//now...

public class SetAlphaOnEnable : MonoBehaviour
{
    public float alpha;
    public bool runOnce;
    private bool ranAlready;
    
    public SetAlphaOnEnable()
    {
    }

    /// <summary>
    /// Applies alpha to the panel and the widget on this object, whichever exist. With runOnce set,
    /// only the first enable does this.
    /// </summary>
    public void OnEnable()
    {
        if (runOnce == true && ranAlready == true)
        {
            return;   
        }
        
        // Set on every run, so turning runOnce on later also skips any enable after one that has
        // already run.
        ranAlready = true;
        UIPanel p = gameObject.GetComponent<UIPanel>();

        if (p != null)
        {
            p.alpha = alpha;
        }

        UIWidget w = gameObject.GetComponent<UIWidget>();
        
        if (w != null)
        {
            w.alpha = alpha;
        }
    }

    public void Update()
    {
    }
}
