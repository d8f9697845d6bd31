using UnityEngine;

/// <summary>
/// A slot of the chest-opening screen that shows one kind of won item and how many. Items
/// added are shown once their fly-in animation lands (ShowItem).
/// </summary>
public class CollectionItemNode : MonoBehaviour
{
	public UISprite itemSprite;
	public UILabel countLabel;

	public string itemName = string.Empty;
	public bool isNodeOccupied;

	int count;
	int shownCount;

	public void AddItem(string name, int amount)
	{
		itemName = name;
		isNodeOccupied = true;
		count += amount;
	}

	public void ShowItem(bool show)
	{
		if (show)
			shownCount = count;
		if (itemSprite != null)
		{
			if (isNodeOccupied)
				itemSprite.spriteName = itemName;
			NGUITools.SetActive(itemSprite.gameObject, show && isNodeOccupied);
		}
		if (countLabel != null)
		{
			countLabel.text = shownCount.ToString();
			NGUITools.SetActive(countLabel.gameObject, show && isNodeOccupied);
		}
	}

	public void Reset()
	{
		itemName = string.Empty;
		isNodeOccupied = false;
		count = 0;
		shownCount = 0;
		ShowItem(false);
	}
}
