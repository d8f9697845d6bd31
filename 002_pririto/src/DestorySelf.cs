using UnityEngine;

/// <summary>
/// used to destory windows added to screen with ConnectionLessPopupManager.cs
/// </summary>
public class DestorySelf : MonoBehaviour 
{
    /// <summary>
    /// destroy self
    /// </summary>
    public void destorySelf()
    {
        // Destroys the whole GameObject, not just this component.
        Destroy(this.gameObject);
    }
}
