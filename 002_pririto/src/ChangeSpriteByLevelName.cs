using UnityEngine;


/// <summary>
/// Use this on a GameObject with a sprite that needs a different image depending on the current Level Name
/// </summary>
[RequireComponent(typeof(UISprite))]
public class ChangeSpriteByLevelName : MonoBehaviour
{
	public SpriteNameOverrideDef[] spriteNameOverrides;
	
	UISprite sprite;

    /// <summary>
    /// [Serializable] makes a class show up in the inspector, then can be editable with [SerializeField] if it isn't public
    /// </summary>
	[System.Serializable]
	public class SpriteNameOverrideDef
	{
		public string levelName = "LevelName";

		public string spriteName = "sprite_alternate";
	}
	
	public void Awake()
	{
		sprite = gameObject.GetComponent<UISprite>();
		
		// Every matching entry is applied in order, so with duplicate level names the last one
		// wins.
		foreach(SpriteNameOverrideDef overrideDef in spriteNameOverrides)
		{
			// Case-insensitive match against the current level name; an entry with a null
			// levelName throws here.
			if(overrideDef.levelName.ToLower() == LevelManager.currentLevelName.ToLower())
			{
				sprite.spriteName = overrideDef.spriteName;
			}
		}
	}
}
