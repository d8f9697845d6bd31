/*
 * Switches a grid, its drag panel and its clip area between portrait and landscape settings set in
 * the inspector. Start subscribes to UISavedLayoutsManager's OnLayoutChanged event and applies the
 * current layout at once, each later event reapplies it, and OnDestroy unsubscribes. OnEnable can
 * defer a drag-panel reset to the end of the frame.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIGridOrientation : MonoBehaviour {
		public float widthPortrait;
		public float heightPortrait;
		public float widthLandscape;
		public float heightLandscape;
		public UIGrid.Arrangement portraitView = UIGrid.Arrangement.Vertical;
		public UIGrid.Arrangement landscapeView;
		public Vector3 dragScalePortrait = Vector3.up;
		public Vector3 dragScaleLandscape = Vector3.right;
		public UIGrid grid;
		public UIDraggablePanel dragPanel;
		public UIPanel panel;
		public Vector4 panelClipPosLandscape = Vector4.zero; // clip range for Landscape mode
		public Vector4 panelClipPosPortait = Vector4.zero; // clip range for Portrait mode
		public bool autoResetPositionOnDragPanel = true; // drag panel will be reset on every activation (OnEnable)

		void Start() {
				UISavedLayoutsManager.Instance.OnLayoutChanged += HandleOnLayoutChanged;
				OnLayoutChange();
		}

		void OnDestroy() {
				// The manager may already be gone during teardown, so the null check avoids
				// dereferencing a missing instance.
				if (null != UISavedLayoutsManager.Instance) {
						UISavedLayoutsManager.Instance.OnLayoutChanged -= this.HandleOnLayoutChanged;
				}
		}

		void HandleOnLayoutChanged(object sender, EventArgs e) {
				OnLayoutChange();
		}

		void OnEnable() {
				if (autoResetPositionOnDragPanel) {
						this.StartCoroutine(this.WaitAndReset());
				}
		}

		IEnumerator WaitAndReset() {
				// Waits until the frame has finished rendering, after every Update has run, before
				// resetting the drag panel.
				yield return new WaitForEndOfFrame();
				dragPanel.ResetPosition();
		}

		void OnLayoutChange() {
				if (dragPanel != null) {
						dragPanel.scale = UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait ? dragScalePortrait : dragScaleLandscape;
				}
				// Every value here is picked by the same test: Portrait takes the portrait field,
				// and any other layout type takes the landscape field.
				grid.arrangement = UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait ?  portraitView : landscapeView;
				grid.cellWidth = UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait ? widthPortrait : widthLandscape;
				grid.cellHeight = UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait ? heightPortrait : heightLandscape;
				panel.clipRange = UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait ? panelClipPosPortait : panelClipPosLandscape;
				// Repositions the grid immediately and also flags it to reposition again on its
				// next update.
				grid.Reposition(false);
				grid.repositionNow = true;
				dragPanel.ResetPosition();
		}
}
