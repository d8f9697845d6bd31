/*
 * Builds the carousel's level buttons once at Start, one per level, or two per level when
 * doubleItems is set. Each button is set up with its level and a colour index. The carousel is
 * then repositioned if any children exist.
 */
using UnityEngine;

public class MenuCreator : MonoBehaviour 
{ 
	public LevelManager levelManager;
	public Camera carouselCam;
	public UICarousel carousel;
	public ButtonLevelLoader prefab;
	public bool doubleItems;
	 
	bool isCreated;
	
	// Use this for initialization
	void Start () 
	{
		CreateItems();
	}
	
	void CreateItems()
	{
		if (!isCreated)
		{
			isCreated = true;
			
			int numberOfItems = levelManager.levels.Length;
			int index = 0;
			
			if (doubleItems)
			{
				numberOfItems *= 2;
			}
			
			for (int i = 0; i < numberOfItems; i++) 
			{
				ButtonLevelLoader level = (ButtonLevelLoader)NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<ButtonLevelLoader>();
				
				index = i;
				if (doubleItems)
				{
					index = i % levelManager.levels.Length;
				}
				
				// i modulo the level count wraps the second half of a doubled list back to the
				// start. With 5 levels there are 10 buttons, and i = 7 uses level 2 and colour 2.
				level.Setup(levelManager.levels[i % levelManager.levels.Length], (i % levelManager.levels.Length));
				level.machineColor.SetColor(i % levelManager.levels.Length);
			}
			
			if (transform.GetChildCount() > 0)
			{
				RepositionCarousel();
			}
		}
	}
	
	void RepositionCarousel()
	{
		carousel.Reposition();
	}
}
