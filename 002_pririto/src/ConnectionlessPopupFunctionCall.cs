using UnityEngine;

/// <summary>
/// Used to process a On Click event from a window that has the ConnectionlessPopupManager attatched to it.
/// </summary>

public class ConnectionlessPopupFunctionCall : MonoBehaviour
{
    // The name of the function to call on the window that invoked this script.
    [SerializeField]
    private string functionName;
	
    /// <summary>
    /// Sends to this same GameObject; with no receiver for functionName the call does nothing
    /// instead of logging an error.
    /// </summary>
    public void DoFunctionCall() 
    {
        gameObject.SendMessage(functionName,SendMessageOptions.DontRequireReceiver);
    }
}
