/*
 * Shows one collection item with its owned count. `setup` stores the sprite and quantity, then
 * picks a display mode from `GameRoom.room`. Tower Fall shows owned/needed and dims the item until
 * the target is reached. Water Well shows "owned / needed". Any other room uses a silhouette that
 * fills in once owned. The mega-cards marker is toggled separately, and only if that object is
 * assigned.
 */
using UnityEngine;

public class CollectionItemNew : MonoBehaviour {
	public UISprite collectionItemSprite;
	public UILabel collectionItemNumLabel;
	public GameObject collectionItemNumGroup;
	public GameObject megaCardsGroup;

	int quantity = 0;
	string itemName;

	public void setup(int index, string item, int quantity, bool megaCards)
	{
		name = "CollectionItem_" + index;

		itemName = item;
		collectionItemSprite.spriteName = item;
		collectionItemSprite.MakePixelPerfect();
		this.quantity = quantity;

		// Only one refresh style runs per setup, chosen by the current room.
		if (GameRoom.room == GameRoom.Room.TowerFall)
			GUIRefreshTowerFall();
		else if (GameRoom.room == GameRoom.Room.WaterWell)
			GUIRefreshWaterWell();
		else GUIRefresh();

		if(megaCardsGroup)
		    NGUITools.SetActive(megaCardsGroup, megaCards);
	}

	public void GUIRefresh()
	{
		if (this.quantity == 0) {
			// In Loteria an unowned item is drawn mid-grey instead of black.
			if (GameRoom.room == GameRoom.Room.Loteria)
				this.collectionItemSprite.color = new Color (0.5f, 0.5f, 0.5f, 1f);
			else
				this.collectionItemSprite.color = new Color (0f, 0f, 0f, 1f);
			NGUITools.SetActive(collectionItemNumGroup, false);
		} else {
			this.collectionItemSprite.color = new Color (1f, 1f, 1f, 1f);
			// The count badge appears only for duplicates. A single owned copy shows the sprite in
			// full colour with no number.
			if (this.quantity > 1) {
				NGUITools.SetActive(collectionItemNumGroup, true);
			} else {
				NGUITools.SetActive(collectionItemNumGroup, false);
			}
		}
		// The label is written even while its group is hidden, so it is already correct if the
		// group is switched on later.
		collectionItemNumLabel.text = this.quantity.ToString();
	}

	public void LightUpCollectionItem()
	{
		this.collectionItemSprite.color = new Color (1f, 1f, 1f, 1f);
		NGUITools.SetActive(collectionItemNumGroup, true);
	}

	public void GUIRefreshTowerFall() {
		// The player's Tower Fall rank is clamped to the last table entry. For example, rank 7
		// with a 5-entry table reads index 4.
		int totalCount = Economy.collectionTowerFall [Mathf.Min (App.Player.Properties.GetRankByLocation ("towerFall"), 
			Economy.collectionTowerFall.Length - 1)];

		if (this.quantity < totalCount) {
			// Below the target the sprite is dimmed to a quarter of its brightness. The count
			// stays visible in both cases.
			collectionItemSprite.color = new Color (0.25f, 0.25f, 0.25f, 1f);
			collectionItemNumGroup.SetActive (true);
		} else {
			collectionItemSprite.color = new Color (1f, 1f, 1f, 1f);
			collectionItemNumGroup.SetActive (true);
		}
		collectionItemNumLabel.text = this.quantity + "/" + totalCount;
	}

	public void GUIRefreshWaterWell() {
		int totalCount = Economy.collectionWaterWell [Mathf.Min(App.Player.Properties.GetRankByLocation("waterWell"),
			Economy.collectionWaterWell.Length - 1)];

		collectionItemNumGroup.SetActive (true);		
		collectionItemNumLabel.text = this.quantity + " / " + totalCount;
	}

	public void Purchased() {
		quantity = App.Player.Properties.HasCollectionItem(itemName);
		// `GUIRefresh` is used here whatever the room, so after a purchase the item switches to
		// the silhouette/count style.
		GUIRefresh ();
	}
}
