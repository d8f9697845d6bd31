/*
 * One store tab: wraps a UICheckbox grouped with its siblings as radio buttons, shows the currency
 * sprite for its consumable and toggles the tab contents Transform it is given.
 */
using UnityEngine;

[RequireComponent(typeof(UICheckbox))]
public class StoreTabButton : MonoBehaviour 
{
	public StoreItemButton[] storeItems;
	public StoreItemButton preferedPackage;

	public Consumable tabCurrency;

	[SerializeField]
	private VariableGameBasedSprite sprite;

	private Transform tab;
	private UICheckbox checkbox;

	public bool IsSelectedTab
	{
		get { return this.checkbox.isChecked; }
	}

	/// <summary>
	/// Must run before IsSelectedTab or ActivateTab, which both read the checkbox.
	/// </summary>
	public void Awake() 
	{
		checkbox = GetComponent<UICheckbox>();
		// Otherwise we would enable multiple checkbox elements at a time.
		checkbox.radioButtonRoot = this.transform.parent;
	}

	public void SetSprite(Consumable consumable) 
	{
		tabCurrency = consumable;

		// Any unlisted consumable keeps the credits sprite.
		VariableGameBasedSprite.VariableSpriteType spriteType = VariableGameBasedSprite.VariableSpriteType.credits;

		switch(tabCurrency)
		{
		case Consumable.credits:
			spriteType = VariableGameBasedSprite.VariableSpriteType.credits;
			break;
		case Consumable.keys:
			spriteType = VariableGameBasedSprite.VariableSpriteType.keys;
			break;
		case Consumable.powerups:
			spriteType = VariableGameBasedSprite.VariableSpriteType.powerups;
			break;
		case Consumable.eggs:
			spriteType = VariableGameBasedSprite.VariableSpriteType.eggs;
			break;
		case Consumable.alternate_credits:
			spriteType = VariableGameBasedSprite.VariableSpriteType.coins;
			break;
		}
		
		sprite.ChangeSprite(spriteType, 1);
	}

	public void SetTabContents(Transform tabRoot) 
	{
		this.tab = tabRoot;
	}

	/// <summary>
	/// SetTabContents must be called first; the contents object follows the checked state.
	/// </summary>
	public void ActivateTab(bool state) 
	{
		checkbox.isChecked = state;

		NGUITools.SetActive(tab.gameObject, state);
	}
}
