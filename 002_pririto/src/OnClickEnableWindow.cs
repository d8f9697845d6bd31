/*
 * On click, asks the popup manager to open the window named in windowToEnable, unqueued; an empty
 * name does nothing.
 */
using UnityEngine;

public class OnClickEnableWindow : MonoBehaviour 
{
    [SerializeField]
    private string windowToEnable;
	
    private void OnClick()
    {
        if (string.IsNullOrEmpty(windowToEnable))
        {
            return;
        }

		ConnectionlessPopupManager.EnableWindow(windowToEnable, (int) QueueName.UNQUEUED, true);
    }
}
