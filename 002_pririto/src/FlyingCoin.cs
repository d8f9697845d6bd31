/*
 * Animates one coin of a stack. SetupEnter drops the coin from above into its slot, and SetupExit
 * flies it to the stack's cash-out target. When it arrives, the coin triggers the stack's effect
 * and destroys itself. SetupEnter must run first, because it stores the GeneralCoinStack that
 * SetupExit and OnTweenComplete read.
 */
using UnityEngine;

public class FlyingCoin : MonoBehaviour {
	public UISprite sprite;
	public ChangeFlatChipColor chipColorChanger;
	
	GeneralCoinStack mGeneralCoinStack;
	
	public void SetupEnter(UITweener.Method tweenType, GeneralCoinStack generalCoinStack, float fallIntervalTime, bool chipColorChange, int index)
	{
		mGeneralCoinStack = generalCoinStack;
		// A higher index draws over lower coins, so later coins appear on top of the stack.
		sprite.depth = mGeneralCoinStack.baseDepth + index;
		
		if(chipColorChange && chipColorChanger != null){
			chipColorChanger.ChangeColor(Random.Range(0, 6));
		}
			
		float maxRandom = ((float)index/(float)mGeneralCoinStack.numberOfCoins);
		// Horizontal scatter shrinks with height. With randomX 3 and 15 coins, coin 0 gets a range
		// of 3 and coin 10 gets 1.
		float randomRange = mGeneralCoinStack.randomX*(1.0f-maxRandom);
		
		Vector3 startPos = transform.localPosition;
		
		startPos.x =  Random.Range(-randomRange, randomRange+1.0f) + mGeneralCoinStack.fallStartOffset.x;
		startPos.y =  startPos.y + (index*mGeneralCoinStack.coinSpacing) + mGeneralCoinStack.fallStartOffset.y;
		transform.localPosition = startPos;
		
		// The destination keeps the start x but lands at index times coinSpacing, so the coins
		// settle into a column.
		Vector3 destPos = new Vector3(transform.localPosition.x, (index*mGeneralCoinStack.coinSpacing), transform.localPosition.z);
		
		// Each coin starts one interval later than the one below it, plus 0.01 to 0.05 s of
		// jitter.
		float delayTime = ((index+1.0f)*fallIntervalTime) + Random.Range(0.01f, 0.05f);
		TweenPosition tw;
		tw = TweenPosition.Begin(gameObject, mGeneralCoinStack.fallTime, destPos);
			
		tw.method = tweenType;
		tw.delay = delayTime;
		
		tw.ignoreTimeScale = false;
		tw.callWhenFinished = string.Empty;
	}
	
	public void SetupExit(UITweener.Method tweenType, int index)
	{	
		TweenTransform tw = TweenTransform.Begin(gameObject, mGeneralCoinStack.flyTime + Random.Range(-0.1f, 0.1f), mGeneralCoinStack.cashOutTarget);
		
		tw.method = tweenType;
		// Top coins leave first. With 15 coins and CashOutSpeed 5, coin 14 waits 1/75 s and coin 0
		// waits 0.2 s, before cashOutDelay and jitter are added.
		tw.delay = mGeneralCoinStack.cashOutDelay + ((mGeneralCoinStack.numberOfCoins-index)/(mGeneralCoinStack.CashOutSpeed * mGeneralCoinStack.numberOfCoins)) + Random.Range(0.0f, 0.06f);
		
		// The tweener calls OnTweenComplete by name on this object when the coin arrives.
		tw.callWhenFinished = "OnTweenComplete";
		tw.ignoreTimeScale = false;
		tw.eventReceiver = gameObject;
	}
	
	void OnTweenComplete()
	{
		mGeneralCoinStack.PlayEffect();		
		NGUITools.Destroy(gameObject);
	}
	
	void CleanTweens(GameObject coinObject)
	{
		UITweener[] tweens = coinObject.GetComponents<UITweener>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			Destroy(tweens[i]);
		}
	}
}
