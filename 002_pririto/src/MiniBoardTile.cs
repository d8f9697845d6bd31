/*
 * Holds a mini-board cell's label, symbol and background sprites, with no behaviour.
 */
using UnityEngine;

public class MiniBoardTile : MonoBehaviour
{
	public UILabel label;
	public UISprite symbol;
	
	public UISprite bgSprite;
	public UISprite bgCardSprite;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
}
