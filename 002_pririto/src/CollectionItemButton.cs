/*
 * Shows one collectible item as a shop button. `setup` stores the item's sprite, owned quantity,
 * cost, required location level and click callback, and sets the buy label and background. It then
 * calls `GUIRefresh`, which switches an owned item into its collected state. `OnClicked` checks
 * the player's level and coins, showing a timed tooltip on failure, and otherwise hands the
 * purchase to the callback. The caller later calls `Purchased` to reload the quantity from player
 * data.
 */
using UnityEngine;
using System;

public class CollectionItemButton : MonoBehaviour {
	public UIButton button;
	public UISprite background;
	public UILabel buyLabel;
	public UILabel costLabel;
	public UISprite coinSprite;
	public GameObject collectLabel;
	public UISprite collectionItemSprite;

	public GameObject fadeForeground;
	public GameObject toolTip;
	public UILabel toolTipLabel;
	public UISprite buttonBG;
	public string buttonGreenBG;
	public string buttonBlueBG;
	public Collider buttonCollider;

	private int quantity = 0;
	private int cost = 0;
	private string itemName;
	private bool winOnly = false;
	private int locationLevel = 0;
	private int playerLevel = 0;

	private Action<int, int, string, CollectionItemButton> clickCallback;

	/// <summary>
	/// The GameObject is renamed from the index so each item in a list gets a distinct name.
	/// </summary>
	public void setup(int index, string item, int quantity, Action<int, int, string, CollectionItemButton> clickCallback, int lLevel, int cost)
	{
		name = "CollectionItem_" + index;

		itemName = item;
		collectionItemSprite.spriteName = item;
		collectionItemSprite.MakePixelPerfect();
		this.quantity = quantity;
		this.cost = cost;

		this.clickCallback = clickCallback;

		locationLevel = lLevel;

		if (winOnly && quantity == 0) {
			buttonBG.spriteName = buttonBlueBG;
			buyLabel.text = Localization.Localize("win_only", string.Empty);
			NGUITools.SetActive(buyLabel.gameObject, true);
			costLabel.text = string.Empty;
			NGUITools.SetActive(coinSprite.gameObject, false);
		} else {
			buyLabel.text = "BUY FOR";
			costLabel.text = cost.ToString();
			NGUITools.SetActive(coinSprite.gameObject, true);
			buttonBG.spriteName = buttonGreenBG;
			buttonCollider.enabled = true;
		}

		// Runs after the buy labels are set, so an already-owned item overrides that buy layout.
		GUIRefresh();
	}
		
	public void GUIRefresh()
	{
		// A quantity of 0 means not owned, so the item sprite is tinted solid black as a
		// silhouette and the button stays clickable.
		if (this.quantity == 0) {
			this.collectionItemSprite.color = new Color (0f, 0f, 0f, 1f);
			this.button.isEnabled = true;
		} else {
			this.collectionItemSprite.color = new Color (1f, 1f, 1f, 1f);

			// Because `setup` also calls this method, the purchase sound plays whenever an owned
			// item is set up, not only right after buying.
			if (null != MonoSingleton<SoundManagerLocal>.Instance) {
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.PURCHASE);
			}

			this.button.isEnabled = false;
			this.buttonBG.spriteName = buttonBlueBG;
			this.buttonCollider.enabled = false;

			NGUITools.SetActive (collectLabel, true);
			NGUITools.SetActive(costLabel.gameObject, false);
			NGUITools.SetActive(coinSprite.gameObject, false);

			NGUITools.SetActive (fadeForeground, false);
		}
	}

	public void Purchased() {
		// The owned count comes back from player properties, so the button shows whatever the
		// player data now holds instead of assuming the buy succeeded.
		quantity = App.Player.Properties.HasCollectionItem(itemName);

		GUIRefresh ();
	}

	private void OnClicked()
	{
		// The level check runs first, so a level-locked item shows the level message even when the
		// player is also short of coins.
		if (App.Player.level < locationLevel) {
			showToolTip(string.Format(Localization.Localize("collection_item_level_lock", string.Empty), locationLevel));
			return;
		} 

		if (App.Player.Properties.coins < cost && !winOnly) {
			showToolTip(Localization.Localize("collection_item_not_enough", string.Empty));
			return;
		} 

		if(winOnly){
			showToolTip(Localization.Localize("collection_item_find", string.Empty));
		}

		if (App.Player.Properties.coins >= cost && !winOnly) {
			// The button passes itself so the handler can call `Purchased` on it after charging
			// the player.
			clickCallback.Invoke (cost, quantity, itemName, this);
		}
	}

	public void showToolTip(string newText = "")
	{
		NGUITools.SetActive(toolTip, true);
		toolTipLabel.text = newText;
		// Each call schedules its own close two seconds later through Unity's string-based
		// `Invoke`.
		Invoke("closeToolTip", 2.0f);
	}

	public void closeToolTip()
	{
		NGUITools.SetActive(toolTip, false);
	}
}
