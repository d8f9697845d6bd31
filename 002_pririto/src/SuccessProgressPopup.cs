/*
 * The OK button after an import reopens the save window showing the new codes.
 */
using UnityEngine;

public class SuccessProgressPopup : MonoBehaviour {

	public void onClickOK()
    {
        SaveGameManager.Instance.showNewProgressInfo();
    }
}
