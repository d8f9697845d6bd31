/*
 * Out-of-credits banner that sets its header text, opens the store after timeToShowWindow, and
 * starts its fade-out after timeToDisableSelf. The first Update after reset becomes false
 * schedules both calls. Setup marks the message as out-of-coins, which makes the store open on
 * alternate credits instead of credits.
 */
using UnityEngine;

[RequireComponent(typeof(FadeOutWhenTriggered))]
public class OutOfCreditsMessage : MonoBehaviour
{
	public UILabel header;
	
	private bool reset = false;

	public bool isInStore = false;
	
	public float timeToShowWindow = 4.2f;
	public float timeToDisableSelf = 4.3f;

	private bool isOutOfCoins = false;
	
	private FadeOutWhenTriggered fadeOutWhenTriggered;
	
	public bool showStore = true;
	
	private void Awake()
	{
		this.fadeOutWhenTriggered = this.GetComponent<FadeOutWhenTriggered>();
	}
	
	public void Setup(string messageKey)
	{
		// A null or empty key falls back to the default out_of_credits text.
		if ( string.IsNullOrEmpty(messageKey) ){
			messageKey = "out_of_credits";
		}

		header.text = Localization.Localize(messageKey);
		
		isOutOfCoins = true;
	}
	
	void Update()
	{
		if ( !reset )
			Reset();
	}
	
	void DisableSelf()
	{
		this.fadeOutWhenTriggered.FadeOut();
		// Clearing reset means the next Update schedules both timers again if the object is still
		// active while fading.
		this.reset = false;
	}
	
	void OnEnable()
	{
		if ( !isOutOfCoins )
			header.text = Localization.Localize("out_of_credits");
	}
	
	void OnDisable()
	{
		// Clearing these on disable makes the next enable start a fresh timer cycle with the
		// default header, unless Setup runs again first.
		reset = false;
		
		isOutOfCoins = false;
		
		header.text = Localization.Localize("out_of_credits");
	}
	
	private void Reset()
	{
		// Cancelling first keeps only one pending store opening and one pending fade.
		CancelInvoke();
		
		reset = true;
		
		if ( this.showStore )
			Invoke("showBuyWindow", timeToShowWindow);
		
		Invoke("DisableSelf", timeToDisableSelf);
	}
	
	private void showBuyWindow()
	{
		if ( !isInStore )
		{
			// Open the store
			
			MonoSingleton<StoreClosedContextHandler>.Instance.Context = StoreOpenedContext.OUT_OF_CREDITS;

			// When an OOCFlow exists, the context is overwritten with NONE straight after being
			// set.
			if ( null != OOCFlow.Instance )
			{
				MonoSingleton<StoreClosedContextHandler>.Instance.Context = StoreOpenedContext.NONE;
			}
			
			if ( isOutOfCoins)
			{
				MonoSingleton<StoreController>.Instance.ShowBuyWindow(Consumable.alternate_credits);
			}
			else
			{
				MonoSingleton<StoreController>.Instance.ShowBuyWindow(Consumable.credits);
			}
		}
		else
		{
			MonoSingleton<StoreController>.Instance.ResumeAfterOutOfCredits();
		}
	}
}
