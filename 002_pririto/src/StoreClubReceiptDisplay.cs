/*
 * Receipt panel that ticks a label up to the club points gained and is queued with
 * StoreWindowManager; its collect button deactivates the panel.
 */
using UnityEngine;

public class StoreClubReceiptDisplay : MonoBehaviour 
{

	#region Public Serialized Fields
	[SerializeField]
	private TickUpLabel clubPointsAmount;

	[SerializeField]
	private UIButton collectButton;

	[SerializeField]
	private float countUpDelay = 1f;

	#endregion
	#region MonoBehaviour
	void Awake()
	{
		UIEventListener.Get(collectButton.gameObject).onClick += onCollectButtonClicked;
	}
	#endregion
	private void onCollectButtonClicked(GameObject sender)
	{
		NGUITools.SetActive(this.gameObject, false);
	}

	public void ShowPointsGained(int clubPoints)
	{
		// The count is formatted with thousands separators, so 12345 shows as "12,345".
		clubPointsAmount.TickTo(clubPoints, 0, "#,##0", countUpDelay, TickUpLabel.TickOptions.TickUpOnly);

		StoreWindowManager.Instance.Add(this.gameObject);
	}
}
