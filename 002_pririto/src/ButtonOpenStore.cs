using UnityEngine;

/// <summary>
/// A button that opens the store's buy window for the category set on it.
/// </summary>
[ExecuteInEditMode]
[RequireComponent (typeof(UIButton))]
public class ButtonOpenStore : MonoBehaviour 
{
	public Consumable category;
	public UISavedLayoutType layout;
	
	private UIButton _button;
	public UIButton button
	{
		get
		{
			if(_button == null){
				_button = gameObject.GetComponent<UIButton>();
			}
			return _button;
		}
	}
	
	void OnClick()
	{
		MonoSingleton<StoreController>.Instance.ShowBuyWindow (category);
		App.Tracker.track(Events.BUY_BUTTON);
	} 


	/// <summary>
	/// Disables all the buttons. Should be called when the store is showing so that the back button only triggers one open.
	/// </summary>
	public static void DisableAll () {
		SetActiveAll(false);
	}
	/// <summary>
	/// Enables all the buttons. Should be called when the stores is done to it can be opened again.
	/// </summary>
	public static void EnableAll () {
		SetActiveAll(true);
	}
	/// <summary>
	/// Finds only active buttons, so inactive ones keep their previous enabled state.
	/// </summary>
	static void SetActiveAll (bool state) {
		ButtonOpenStore[] opens = FindObjectsOfType(typeof(ButtonOpenStore)) as ButtonOpenStore[];
		foreach (ButtonOpenStore button in opens) {
			if (button.button != null)
				button.button.isEnabled = state;
		}
	}
}
