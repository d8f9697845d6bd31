/*
 * A self-creating singleton that turns server notifications about saving and importing progress
 * into popups, and offers the save window around a level milestone. Each Add method registers its
 * notifications only once, guarded by a flag, so repeat calls don't double the handlers.
 * showNewProgressInfo shows the save window with the new codes after a successful import.
 */
using UnityEngine;

public class SaveGameManager : MonoSingletonSelfGenerating<SaveGameManager> {

    private const int LEVELUP_ADVICE = 30;
    /// <summary>
    /// This is a delay in seconds, passed to Invoke.
    /// </summary>
    private const int DELAY_ADVICE = 4;

    private bool observerServerFail = false;
    private bool observerImport = false;

    public void AddObserverServerFail()
    {
        if (!observerServerFail)
        {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnServerFailed");
            observerServerFail = true;
        }
    }

    public void AddObserverImport()
    {
        if (!observerImport)
        {
			NotificationCenter.DefaultCenter.AddObserver(this, "OnServerImportFailed");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnServerImportResponded");
            observerImport = true;
        }
    }

    public void showNewProgressInfo() {
        SaveProgressPopUp saveProgress = ConnectionlessPopupManager.GetWindow<SaveProgressPopUp>();
        // If the window can't be found, nothing is shown or updated.
        if(saveProgress != null) {
            ConnectionlessPopupManager.EnableWindow<SaveProgressPopUp>(ConnectionlessPopupManager.WindowState.Popup, true);
            saveProgress.updateProgressInformation(true);
        }
    }

	public void showSaveProgressAdvice() {
        // Only an exact match on LEVELUP_ADVICE schedules the popup; any other level does nothing.
        if (App.Player.level == LEVELUP_ADVICE)
            Invoke("onInvokeShowSaveProgressPopup", DELAY_ADVICE);
	}

	private void onInvokeShowSaveProgressPopup()
	{
        ConnectionlessPopupManager.EnableWindow<SaveProgressPopUp>(ConnectionlessPopupManager.WindowState.Utility, true);
    }

    private void OnServerFailed(Notification notif)
    {
		ErrorPopup.ShowErrorPopup("error_save_title".Localized(), "error_save_message".Localized());
    }

    private void OnServerImportResponded(Notification notif)
    {
        ConnectionlessPopupManager.EnableWindow<SuccessProgressPopup>(ConnectionlessPopupManager.WindowState.Background, true);
    }

    private void OnServerImportFailed(Notification notif)
    {
		ErrorPopup.ShowErrorPopup("error_restore_title".Localized(), "error_restore_message".Localized());
    }
}
