/*
 * Picks one of six flat-coin sprite names by index and passes it to the inherited SetSprite, so a
 * coin can be recolored.
 */
using UnityEngine;

public class ChangeFlatChipColor : SpriteChange {
	
	public string GetColor(int colorIndex){
		string colorName = string.Empty;
		
		switch(colorIndex){
		case 0:
			colorName = "Sprite_CoinLayingFlat";
			break;
		case 1:
			colorName = "Sprite_CoinLayingFlat_blue";
			break;
		case 2:
			colorName = "Sprite_CoinLayingFlat_red";
			break;
		case 3:
			colorName = "Sprite_CoinLayingFlat_purple";
			break;
		case 4:
			colorName = "Sprite_CoinLayingFlat_black";
			break;
		case 5:
			colorName = "Sprite_CoinLayingFlat_yellow";
			break;
		}
		
		// Indexes outside 0 to 5 match no case and return string.Empty.
		return colorName;
	}
	
	public void ChangeColor(int colorIndex){
		SetSprite(GetColor(colorIndex));
	}
}
