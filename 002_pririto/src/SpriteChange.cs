/*
 * Swaps a UISprite's sprite by name only when its atlas has that sprite, and can also replace the
 * atlas.
 */
using UnityEngine;

public class SpriteChange : MonoBehaviour {
	public UISprite sprite;
	public bool makePixelPerfect = false;
	
	public void SetSprite(string mName)
	{		
		if(sprite.atlas.GetSprite(mName) != null)
		{
			sprite.name = mName;
			sprite.spriteName = mName;
		}
		
		if(makePixelPerfect)
			sprite.MakePixelPerfect();
	}
	
	public void SetAtlas(UIAtlas mAtlas)
	{
		sprite.atlas = mAtlas;
	}
}
