/*
 * Shows one player currency as a sprite and a ticking number, and hides itself when no available
 * store purchase uses that currency. Awake sizes the trough, sets the sprite and subscribes to the
 * "UpdatePlayerStats" and "OnServerDataReceived" notifications, whose handlers tick the label up
 * unless HoldDisplayValue has frozen it. Because it also runs in edit mode, Update re-applies the
 * sprite whenever currency changes, and outside play mode a fixed placeholder string replaces the
 * live value.
 */
using UnityEngine;
[ExecuteInEditMode]
public class CurrencyStatView : MonoBehaviour 
{
		[System.Serializable]
		public class UISetup
		{
				public ButtonOpenStore moreButton;
				public UISprite trough;
				public TickUpLabel tickLabel;
				public UILabel label;
				public VariableGameBasedSprite currencySprite;
		}

		private float MORE_BUTTON_WIDTH
		{
			get
			{
				return moreIsPlus ? 45f : 108f;
			}
		}

		public VariableGameBasedSprite.VariableSpriteType currency;
		private VariableGameBasedSprite.VariableSpriteType lastCurrency;

		/// <summary>
		/// While true, notifications leave the label as it is; releasing the hold refreshes it at
		/// once with a tick-up.
		/// </summary>
		private bool holdDisplayValue;

		[SerializeField] private bool	moreIsPlus = false;
		[SerializeField] private UISetup		UI;
		[SerializeField] private float			width = 100;
		[SerializeField] private float			height = 49;
		public bool										showMoreButton = true;

		public float GetTickTimeLeft()
		{
			return UI.tickLabel.GetCountUpTimeLeft();
		}

		void Awake()
		{
				if (null != UI.trough)
						UI.trough.transform.localScale = new Vector3 (width, height, 1f);

				UpdateCurrency ();

				// Observers are added only in play mode, so edit-mode instances never receive
				// notifications.
				if (Application.isPlaying)
				{
					NotificationCenter.DefaultCenter.AddObserver (this, "UpdatePlayerStats");
					NotificationCenter.DefaultCenter.AddObserver(this, "OnServerDataReceived");
			}

				RefreshLabel (TickUpLabel.TickOptions.Instant);
				UpdateMoreButton ();
				UpdateTrough ();
	}

		void OnEnable ()
		{
				if(!holdDisplayValue)
				{
						RefreshLabel (TickUpLabel.TickOptions.Instant);
				}
		}
	
		/// <summary>
		/// Comparing with lastCurrency lets an inspector change in edit mode swap the sprite
		/// without any explicit call.
		/// </summary>
		void Update ()
		{
				if (currency != lastCurrency) 
				{
						UpdateCurrency ();
				}
		}

		private void UpdateCurrency ()
		{
				UI.currencySprite.ChangeSprite (currency);
				lastCurrency = currency;
				UI.tickLabel.useMetricDisplay = false;
		
				if (Application.isEditor && !Application.isPlaying) 
				{
						UpdateLabelPreview ();
				}
		}

		public void HoldDisplayValue (bool held)
		{		
				holdDisplayValue = held;
				if (!held)
				{
					// UpdatePlayerStats does not read its argument, so null is passed.
					UpdatePlayerStats (null);
				}
		}

		private void OnServerDataReceived(Notification notification)
		{
			UpdatePlayerStats(notification);
		}

		private void UpdatePlayerStats(Notification notification)
		{
			if (!holdDisplayValue)
			{
					RefreshLabel(TickUpLabel.TickOptions.TickUpOnly);
			}
		}
	
		/// <summary>
		/// RefreshLabel may re-activate the object when the currency is in use, so the deactivation
		/// comes after it; with show true the refresh alone decides visibility.
		/// </summary>
		public void UpdateData(bool show = false)
		{				
				RefreshLabel (TickUpLabel.TickOptions.Instant);
				if(!show)
				{
					NGUITools.SetActive(gameObject, false);
				}
		}

		private void RefreshLabel (TickUpLabel.TickOptions tickOptions)
		{
				// Outside play mode App data is not read; UpdateLabelPreview supplies the text
				// instead.
				if (!Application.isPlaying) {
						return;
				}
		
				// The object stays visible only if some purchase in availablePurchases converts to
				// this sprite type; with an empty list it is hidden.
				bool isCurrencyInUse = false;
				foreach (var purchase in App.StoreConfig.availablePurchases) 
				{
						if (currency == VariableGameBasedSprite.ConvertConsumableToSpriteType (purchase)) 
						{ 
								isCurrencyInUse = true;
						}
				}
		
		
				NGUITools.SetActive (gameObject, isCurrencyInUse);
				Player player = App.Player;
		
				// Credits use the theme's number format and the other counts use "n0"; any other
				// type, such as eggs, leaves the label unchanged.
				switch (currency) {
				case VariableGameBasedSprite.VariableSpriteType.credits:
						UI.tickLabel.TickTo (player.credits, App.StoreConfig.CurrencyTheme.GetNumberFormat(), tickOptions);
						break;

				case VariableGameBasedSprite.VariableSpriteType.keys:
						UI.tickLabel.TickTo (player.Properties.keys, "n0", tickOptions);
						break;

				case VariableGameBasedSprite.VariableSpriteType.powerups:
						UI.tickLabel.TickTo (player.Properties.powerups_count, "n0", tickOptions);
						break;

				case VariableGameBasedSprite.VariableSpriteType.coins:
						UI.tickLabel.TickTo (player.Properties.coins, "n0", tickOptions);
						break;

				default:
						break;
				}
		}

	private void UpdateTrough ()
	{
			if (null != UI.trough)
					UI.trough.transform.localScale = new Vector3 (width, height, 1f);
	}

		private void UpdateMoreButton ()
		{
				float PADDING = 8f;
				if(UI.moreButton == null) 
				{
						return;
				}

				if(UI.moreButton.button == null)
				{
						return;
				}

				// Only the y scale is changed, to the trough height, keeping the button's own
				// width.
				UI.moreButton.button.tweenTarget.transform.localScale = new Vector3(UI.moreButton.button.tweenTarget.transform.localScale.x, height, 1);
		
				// Each branch acts only when the button's active state differs from
				// showMoreButton, so repeated calls do nothing; both set the label x to minus the
				// padding and refresh its panel.
				if (!showMoreButton && UI.moreButton.gameObject.activeSelf == true) 
				{
						NGUITools.SetActive (UI.moreButton.gameObject, false);
						UI.label.transform.localPosition = new Vector3(-PADDING, UI.label.transform.localPosition.y, 1);
						UI.label.panel.Refresh();
						
				} else if (showMoreButton && UI.moreButton.gameObject.activeSelf == false) 
				{
						NGUITools.SetActive (UI.moreButton.gameObject, true);
						UI.label.transform.localPosition = new Vector3(-PADDING, UI.label.transform.localPosition.y, 1);
						UI.label.panel.Refresh();
				}
		}


		private void UpdateLabelPreview ()
		{
				// These strings only preview the label's layout; currencies not listed show "0".
				string currencyValue = "0";
				
				switch (currency) 
				{
				case VariableGameBasedSprite.VariableSpriteType.credits:
						currencyValue = "0,000,000.00";
						break;
				case VariableGameBasedSprite.VariableSpriteType.keys:
						currencyValue = "00";
						break;
				case VariableGameBasedSprite.VariableSpriteType.eggs:
						currencyValue = "00";
						break;
				case VariableGameBasedSprite.VariableSpriteType.powerups:
						currencyValue = "00";
						break;
				}
		
				UI.label.text = currencyValue;
		}

}
