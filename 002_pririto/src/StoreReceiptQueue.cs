/*
 * Shows a list of receipts one at a time through a single StoreReceiptDisplay. ShowStoreReceipts
 * enqueues pairs with a positive value and hands this object to StoreWindowManager. While this
 * object is active, Update shows the next queued pair whenever the display is hidden and
 * deactivates itself once the display stays hidden, posting UpdatePlayerVIPBar if the queue is
 * then empty. Disabling posts UpdatePlayerStats and hides the display.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoreReceiptQueue : MonoBehaviour
{
	#region Public Serialized Fields

	[SerializeField]
	private StoreReceiptDisplay storeReceiptDisplay;

	[SerializeField]
	private List<ConsumableAmountPair> queue;
	#endregion

	// Helper class to expose receipt types.
	[System.Serializable]
	public class StoreReceipt
	{
		public Consumable consumeableType;
		public float amount = 1000;
	}

	#region MonoBehaviour Implementation
	void Awake()
	{
	}
	
	void Update()
	{
		// An inactive display means the previous receipt was collected, so the head of the queue
		// is shown.
		if(queue.Count > 0 && !storeReceiptDisplay.gameObject.activeSelf)
		{
			ShowNextReceipt();
		}
		
		// Once all receipts are shown, the queue will be closed.
		if(this.gameObject.activeSelf && !storeReceiptDisplay.gameObject.activeSelf)
		{
			// Reached only when no receipt became visible this frame; an empty queue then counts
			// as the last receipt closed.
			NGUITools.SetActive(this.gameObject, false);

			if(queue.Count <= 0)
			{
				onLastReceiptClosed();
			}
		}
	}
	#endregion

	public void ShowNextReceipt()
	{
		if(queue.Count > 0)
		{
			ShowStoreReceipt(queue[0].Key, queue[0].Value, queue[0].Scale, queue[0].ReceiptType);
			// The head is removed only after it is shown.
			queue.RemoveAt(0);
		}
	}

	private void onCollectButtonClicked(GameObject sender)
	{

	}

	private void onLastReceiptClosed()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");
	}

	public void ShowStoreReceipt(Consumable consumable, decimal amount, int scale = 6, ReceiptType receiptType = ReceiptType.PURCHASE)
	{
		storeReceiptDisplay.Show(consumable, amount, scale, receiptType);
	}
	
	public void ShowStoreReceipts(List<ConsumableAmountPair> receipts)
	{
		foreach(ConsumableAmountPair pair in receipts)
		{
			// Zero or negative amounts are dropped, so a list of all zeros queues nothing.
			if(pair.Value > 0)
			{
				queue.Add(pair);
			}
		}

		// Queue for display.
		// Doesn't necessarily become active/non-active.
		StoreWindowManager.Instance.Add(this.gameObject);
	}
	
	void OnDisable()
	{
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");

		NGUITools.SetActive(this.storeReceiptDisplay.gameObject, false);
	}
}
