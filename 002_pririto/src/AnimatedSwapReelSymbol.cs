/*
 * Plays a flip animation that swaps a reel symbol's sprite. Play stores the new sprite name and,
 * after 0.25 s, rotates the object 90° about Y. When that tween ends, the sprite is swapped and a
 * second tween returns the object to the rotation captured in Awake. For top symbols, the column
 * and row from SetupReelPos are then used to swap the same symbol on that reel's first 2D symbol
 * strip.
 */
using UnityEngine;

public class AnimatedSwapReelSymbol : MonoBehaviour
{
	//for use with prefabs
	public UISprite symbolSprite;
	private Quaternion originalRotation;
	
	public AnimatedSwapStyle specialSymbolType = AnimatedSwapStyle.AnimatedFlipX;
	public enum AnimatedSwapStyle
	{
		AnimatedFlipX			= 0,
	}
	private int reelPosX;
	private int reelPosY;
	private bool isTopSymbol;
	private string swapSymbolTo = string.Empty;
	
	void OnEnable()
	{
		// Drops any delayed swap start that was still pending when the object was disabled.
		this.CancelInvoke();
	}

	void Awake()
	{
		if (symbolSprite == null)
		{
			symbolSprite = this.GetComponent<UISprite>() as UISprite;
		}
		originalRotation = transform.localRotation;
	}
	
	public void SetupReelPos(int posX, int posY, bool topSymbol)
	{
		reelPosX = posX;
		reelPosY = posY;
		isTopSymbol = topSymbol;
	}
	
	public void Play(string newSymbol)
	{
		transform.localRotation = originalRotation;
		swapSymbolTo = newSymbol;
		
		switch(specialSymbolType)
		{
		case AnimatedSwapStyle.AnimatedFlipX:
			{
				this.CancelInvoke();
				this.Invoke("AnimateSymbolSwapStart", 0.25f);
				break;
			}
		}
	}
	
	void Update()
	{
	}
	
	private void AnimateSymbolSwapStart()
	{
		Quaternion endRotation = Quaternion.Euler(originalRotation.eulerAngles + new Vector3(0, 90, 0));
		TweenRotation tr = TweenRotation.Begin(gameObject, 0.2f , endRotation);
		// The tween calls AnimateSymbolSwapMidPoint on this object when it ends, at the 90° point
		// of the flip.
		tr.callWhenFinished = "AnimateSymbolSwapMidPoint";
		tr.method = UITweener.Method.EaseIn;
		tr.eventReceiver = gameObject;
	}
	
	private void AnimateSymbolSwapMidPoint()
	{
		symbolSprite.spriteName = swapSymbolTo;
		Quaternion endRotation = Quaternion.Euler(originalRotation.eulerAngles + new Vector3(0, 0, 0));
		TweenRotation tr = TweenRotation.Begin(gameObject, 0.35f , endRotation);
		tr.method = UITweener.Method.BounceIn;
		// This runs right away, while the return tween is still playing.
		AnimateSymbolSwapFinished();
	}
	
	private void AnimateSymbolSwapFinished()
	{
		if (isTopSymbol && ReelsManager.Instance.reels[reelPosX].reel2DSymbolStrips[0] != null)
		{
			ReelsManager.Instance.reels[reelPosX].reel2DSymbolStrips[0].SwapSymbol(reelPosY, swapSymbolTo, false);
		}
	}
}
