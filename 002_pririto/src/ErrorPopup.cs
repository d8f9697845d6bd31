/*
 * Opens the error popup through the popup manager without queueing, then fills its title label in
 * upper case and its message label.
 */
using UnityEngine;

public class ErrorPopup : MonoBehaviour 
{
    private const string TITLE = "Title";
    private const string MESSAGE = "Message";

    public UILabel titleLabel;
    public UILabel messageLabel;
    
    private void Start()
    {
    }

    /// <summary>
    /// A label left unassigned is skipped; the default arguments give empty text.
    /// </summary>
    public static void ShowErrorPopup(string title = "", string message = "")
    {
        ConnectionlessPopupManager.EnableWindow<ErrorPopup>((int)QueueName.UNQUEUED, true);

        ErrorPopup popup = ConnectionlessPopupManager.GetWindow<ErrorPopup>();

        if (popup.titleLabel != null)
        {
            popup.titleLabel.text = title.ToUpper();
        }

        if (popup.messageLabel != null)
        {
            popup.messageLabel.text = message;
        }
    }
}
