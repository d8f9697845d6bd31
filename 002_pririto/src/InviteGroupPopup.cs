/*
 * Activate shows this popup, a SocialReceipt invite-success event hides it, and Close asks
 * ConnectionlessPopupManager to enable the DisplayAdWindow and GeneralBonusCollectWindow windows,
 * both with 128.
 */
using UnityEngine;
using System;

public class InviteGroupPopup : MonoBehaviour {

		public void Activate() {
				NGUITools.SetActive(this.gameObject, true);
		}

		void Awake() {
				SocialReceipt.InviteSucceeded += HandleSocialReceiptInviteSucceeded;
		}

		void HandleSocialReceiptInviteSucceeded(object sender, EventArgs e) {
				NGUITools.SetActive(gameObject, false);
		}

		public void Close() {
		ConnectionlessPopupManager.EnableWindow<DisplayAdWindow>(128, true);
		ConnectionlessPopupManager.EnableWindow<GeneralBonusCollectWindow>(128, true);
		}

		
}
