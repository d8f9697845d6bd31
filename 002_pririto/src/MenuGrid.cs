/*
 * Lays out one ButtonLevelLoader per LevelManager level in a UIGrid. CreateItems builds the
 * buttons once, wires each to the shared unlock dialog and the optional logo tween target, and
 * repositions the grid. It then gives an optional DragPanelScrollArrows the first and last items'
 * sprite, or their texture if there is no sprite.
 */
using UnityEngine;

[RequireComponent (typeof (UIGrid))]
public class MenuGrid : MonoBehaviour 
{
	public int itemFocusOnPortrait		 = 3;
	public int itemFocusOnLandscape		 = 1;
	
	private LevelManager levelManager;
	private ButtonLevelLoader[] menuItems;

	public GameObject menuItemPrefab;
	
	public UnlockLocationDialog unlockLocationDialog;
	
	[Tooltip("(Optional) When a machine is chosen, the logo will tween to match this object's position, rotation, and scale")]
	public Transform logoTweenTo;
	
	private bool created = false;

	private UIGrid grid;
	
	private DragPanelScrollArrows dragPanelScrollArrows;
	
	// Use this for initialization
	void Awake()
	{
		levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;
		// The array is sized to the level count here, so CreateItems makes exactly one button per
		// level.
		menuItems = new ButtonLevelLoader[levelManager.levels.Length];
		
		grid = GetComponent<UIGrid>();
		
		dragPanelScrollArrows = FindObjectOfType<DragPanelScrollArrows>();
		if (!dragPanelScrollArrows)
		{
		}
	}
	
	public void CreateItems()
	{
		if (created)
		{
			return;
		}
		
		created = true;
		
		for (int i = 0; i < menuItems.Length; i++) 
		{
			ReplaceItem(i, levelManager.levels[i]);
		}
		
		// Runs after every button exists, so the grid lays out the full set at once.
		grid.Reposition(false);
		
		if (dragPanelScrollArrows)
		{
			// menuItems[0] is read without a length check, so this path assumes at least one
			// level. The sprite is preferred; the texture is used only when the first item has no
			// sprite.
			if (menuItems[0].levelSprite)
			{
				dragPanelScrollArrows.firstItem = menuItems[0].levelSprite;
				dragPanelScrollArrows.lastItem = menuItems[menuItems.Length-1].levelSprite;
			}
			else if (menuItems[0].levelTexture)
			{
				dragPanelScrollArrows.firstItemTexture = menuItems[0].levelTexture;
				dragPanelScrollArrows.lastItemTexture = menuItems[menuItems.Length-1].levelTexture;
			}
		}
	}
	
	void ReplaceItem(int index, LevelDefinition level)
	{         
		if (menuItems[index] != null)
		{
		    NGUITools.Destroy(menuItems[index]);
		}
		
		GameObject newGameObject = (GameObject)NGUITools.AddChild(gameObject, menuItemPrefab);
		// The zero-padded index gives names such as "03 - " followed by the level name, which sort
		// in level order.
		newGameObject.name = index.ToString("00") + " - " + level.levelName;
		
		menuItems[index] = newGameObject.GetComponent(typeof(ButtonLevelLoader)) as ButtonLevelLoader;
		
		// The total level count is passed as the second argument, not the item's index.
		menuItems[index].Setup(level, levelManager.levels.Length);
		if (logoTweenTo)
		{
			menuItems[index].logoTransformTweenTo = logoTweenTo.gameObject;
			
			// The panel that holds the tween target is looked up so the button can work with the
			// logo inside that panel.
			menuItems[index].logoTransformPanel = NGUITools.FindInParents<UIPanel>(logoTweenTo.gameObject);
		}
		menuItems[index].unlockLocationDialog = unlockLocationDialog;
	}
	
	public void HighRollerChange()
	{
		foreach (ButtonLevelLoader loader in menuItems)
		{
			if (loader.gameObject.activeSelf)
			{
				loader.gameObject.SendMessage("OnHighRollerChange");
			}
		}
	}
}
