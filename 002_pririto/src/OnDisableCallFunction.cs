/*
 * When disabled, sends the named message to eventListener. Nothing happens if the listener is
 * unset or has no matching method.
 */
using UnityEngine;

public class OnDisableCallFunction : MonoBehaviour
{
    public GameObject eventListener;
    public string functionName;

    public OnDisableCallFunction()
    {
    }

    void OnDisable()
    {
        if (this.eventListener != null)
        {
            this.eventListener.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
        }
    }
}
