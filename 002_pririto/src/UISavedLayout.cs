/*
 * Base component for objects that follow the screen layout. While playing, Awake registers
 * HandleOnLayoutChanged for the manager's RaiseLayoutChanged event on the manager's game object,
 * and OnDestroy removes it. Enabling and each event call OnLayoutChanged, which passes the
 * manager's layout type and device to the two-argument Reposition; that one chains to the
 * one-argument form and then stores the device, so subclasses override whichever form they need.
 */
using UnityEngine;

using Com.EpixCode.Util.Events;

[AddComponentMenu("UISavedLayouts/Internal/UI Saved Layout (Base Class)")]
[ExecuteInEditMode]
public class UISavedLayout : MonoBehaviour {
	protected UISavedLayoutType currentLayoutType;
	protected UISavedLayoutDevice currentLayoutDevice;
	bool firstEnable = true;
	
	protected virtual void Awake() {
		// Without a manager, the component destroys itself outside the editor; in the editor it
		// stays but does not subscribe.
		if(UISavedLayoutsManager.Instance == null) {
			if(!Application.isEditor) {
				Destroy(this);
			}
			return;
		}
		//register for layout change event
		if(Application.isPlaying)
			this.AddEventListener(UISavedLayoutsManager.OnLayoutChangedEvent, UISavedLayoutsManager.Instance.gameObject, this.HandleOnLayoutChanged);
	}
	
	//sometimes we need to wait for chnages in the ennable to trigger the layout
	protected virtual void OnEnable() {
		if(firstEnable) {
			if(UISavedLayoutsManager.Instance == null && !Application.isEditor) {
				DestroyImmediate(this);
				return;
			}
			OnLayoutChanged();
			firstEnable = false;
		}
		else {
			OnLayoutChanged();
		}
	}
		
	private void HandleOnLayoutChanged(IEventObject obj) {
		OnLayoutChanged();	
	}
	
	public virtual void OnLayoutChanged() {
		Reposition(UISavedLayoutsManager.Instance.currentLayoutType, UISavedLayoutsManager.currentLayoutDevice);
	}
	
	protected virtual void Reposition(UISavedLayoutType layout) {
		currentLayoutType = layout;
	}
	
	protected virtual void Reposition(UISavedLayoutType layout, UISavedLayoutDevice device) {
		Reposition(layout);
		currentLayoutDevice = device;
	}
	
	void OnDestroy() {
		if(Application.isPlaying && null != UISavedLayoutsManager.Instance) {
			this.RemoveEventListener(UISavedLayoutsManager.OnLayoutChangedEvent, UISavedLayoutsManager.Instance.gameObject, this.HandleOnLayoutChanged);
		}
	}
}
