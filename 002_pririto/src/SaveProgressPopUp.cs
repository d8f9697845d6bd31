/*
 * Shows the player's support id and link code so progress can be restored later, and mails them on
 * the sendSaveProgressInfo event. On enable it closes with an error when unreachable; otherwise it
 * requests a data flush and fills the label. SaveGameManager calls updateProgressInformation(true)
 * to prefix both lines with "New".
 */
using UnityEngine;

public class SaveProgressPopUp : MonoBehaviour {

    [SerializeField] private UILabel linkCodeInfoLabel;

	public void Awake(){
		this.AddGlobalEventListener("sendSaveProgressInfo", sendSaveProgressInfo, 1);
    }

    public void OnEnable()
    {
        if (!App.ApiRequester.Reachable() || Application.internetReachability == NetworkReachability.NotReachable)
        {
            ErrorPopup.ShowErrorPopup("connection_failed".Localized(), "connected_internet".Localized());
            NGUITools.SetActive(gameObject, false);
            return;
        }

        ServerHandler.Instance.RequestDataFlush(false);
        updateProgressInformation();
    }

    public void updateProgressInformation(bool isNewInformation = false)
    {
        // The label gets two lines, "support id: value" and "link code: value"; the flag changes
        // only the prefix.
        string text = "{0}: {1}\n{2}: {3}";
        if (isNewInformation)
            text = "New {0}: {1}\nNew {2}: {3}";

        linkCodeInfoLabel.text = string.Format(text,
                                               "support_id".Localized(), App.Player.support,
                                               "link_code".Localized(), App.Player.linkCode);
    }

    public void sendSaveProgressInfo(IEventObject obj) {
        // The localized subject is a format string taking the game name; the body takes the
        // support id as {0} and the link code as {1}.
        string subject = string.Format("save_progress_mail_subject".Localized(), App.Config.gameName);

        string body = string.Format("save_progress_mail_body".Localized(),
                                    App.Player.support,
                                    App.Player.linkCode);

		pririto.plugins.ContactsPlugin.sendMail(subject, body, "");
    }

    void OnDestroy()
    {
        this.RemoveGlobalEventListener("sendSaveProgressInfo", sendSaveProgressInfo);
    }

}
