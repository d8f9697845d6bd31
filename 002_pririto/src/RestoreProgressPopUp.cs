/*
 * Collects a support id and link code typed by the player and, on the sendRestoreProgressInfo
 * event, asks the server to import that saved progress. On enable it closes itself with an error
 * if the API or network is unreachable; otherwise it clears both fields and sets the hint labels.
 * Each input hides the error message. A request is sent only when both fields are filled and the
 * support id contains a dash, and SaveGameManager is registered first so it can report the
 * import's success or failure.
 */
using UnityEngine;

public class RestoreProgressPopUp : MonoBehaviour {

	[SerializeField] private UILabel supportIdLabel;
	[SerializeField] private UILabel linkCodeLabel;
	[SerializeField] private UILabel errorMessage;
    private string supportId = string.Empty;
    private string linkCode = string.Empty;

    public void Awake(){
		// The listener is added in Awake and removed in OnDestroy, so it stays in place while the
		// object is disabled.
		this.AddGlobalEventListener("sendRestoreProgressInfo", sendRecoverRequest, 1);
    }

    public void OnEnable()
    {
        if(!App.ApiRequester.Reachable() || Application.internetReachability == NetworkReachability.NotReachable)
        {
            ErrorPopup.ShowErrorPopup("connection_failed".Localized(), "connected_internet".Localized());
            NGUITools.SetActive(gameObject, false);
            return;
        }

        // A player id of a single space is handled like a failed connection, except that a data
        // flush is also requested before closing.
        if (App.Player.id == " ") {
            ErrorPopup.ShowErrorPopup("connection_failed".Localized(), "connected_internet".Localized());
			NGUITools.SetActive(gameObject, false);
            ServerHandler.Instance.RequestDataFlush(false);
			return;
        }

        // Both fields are cleared on each opening, so values from an earlier attempt are not
        // resent.
        supportId = string.Empty;
        linkCode = string.Empty;

        NGUITools.SetActive(errorMessage.gameObject, false);

        supportIdLabel.text = "support_id".Localized() + " (ex. 1234-5678-9100)";
        linkCodeLabel.text = "link_code".Localized();
    }

	public void OnSupportIdInput(string input) {
        NGUITools.SetActive(errorMessage.gameObject, false);
        supportId = input;
	}

	public void OnLinkCodeInput(string input) {
        NGUITools.SetActive(errorMessage.gameObject, false);
        linkCode = input;
	}

    public void sendRecoverRequest(IEventObject obj) {
        // "1234-5678-9100" with a link code passes; "123456789100" fails the dash check; an empty
        // field fails the first check.
        if (supportId.Length == 0 || linkCode.Length == 0)
        {
            errorMessage.text = "invalid_code".Localized("Invalid Support Id or Link Code");
            NGUITools.SetActive(errorMessage.gameObject, true);
            return;
        }
        if(!supportId.Contains("-"))
        {
            errorMessage.text = "Invalid Support Id, add dashes ex. 1234-5678-9100";
            NGUITools.SetActive(errorMessage.gameObject, true);
            return;
        }

        // Observers are added before the request so the reply notifications find a listener.
        SaveGameManager.Instance.AddObserverImport();
        ServerHandler.Instance.importProgress(supportId, linkCode);
        NGUITools.SetActive(gameObject, false);
    }

    void OnDestroy()
    {
        this.RemoveGlobalEventListener("sendRestoreProgressInfo", sendRecoverRequest);
    }
}
