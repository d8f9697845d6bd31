/*
 * Settings of the current round are kept here and persisted as a JSON object in PlayerPrefs under
 * "current_bingo_game". They cover visible and hidden card counts, location index, card cost,
 * auto-bingo prices and tiers, event type and mode. The constructor restores them, and every
 * property setter writes the whole object back through Save, so setting several properties saves
 * several times. TotalCost multiplies card cost by card count and an optional mega card
 * multiplier.
 */
using System;
using System.Collections.Generic;

namespace pririto.bingo
{
	public class BingoGame
	{
		// The number of cards displayed in the game
		private int numCards = 1;
		// Num of cards hided in the game
		private int numHiddenCards;
		// Index of the location
		private int locationIndex;
		// Cost per card (based on items bought)
		private int cardCost = 1;
		// AutoBingo cost for Coin Squares
		private int coinSquareLow = 25;
		private int coinSquareHigh = 35;
		// AutoBingo cost for Credits Chest
		private int creditChest = 1;
		// AutoBingo price for Items
		private int collectionItemPrice = 100;
		// AutoBingo max tier for Items
		private int collectionMaxTier = 1;
		// GameEvent - type in case in event room
		private GameEvent.Type gameEventType = GameEvent.Type.MultiBingo;

		//Token Collection
		private int megaCardsMaxTier = 1;

		public enum GameModes
		{
			Bingo,
			AutoBingo
		}

		// The mode of the game - Bingo / AutoBingo
		private GameModes currentMode;

		public BingoGame ()
		{
			// A missing entry reads as "{}", giving an empty dictionary and the field defaults
			// with mode Bingo.
			Dictionary<string, object> currentValues = MiniJSON.Json.Deserialize (UnityEngine.PlayerPrefs.GetString ("current_bingo_game", "{}")) as Dictionary<string, object>;
			if(currentValues.Keys.Count > 0)
			{
				setCurrentValues (currentValues);
			}
			else
			{
				currentMode = GameModes.Bingo;
			}

		}

		private void setCurrentValues (Dictionary<string, object> currentValues)
		{
			// "cards", "hidden_cards", "location", "cost" and "mode" must be present; the other
			// keys are optional, so saves without them keep the field defaults.
			numCards = Int32.Parse (currentValues ["cards"].ToString());
			numHiddenCards = Int32.Parse (currentValues ["hidden_cards"].ToString());
			locationIndex = Int32.Parse (currentValues ["location"].ToString());
			cardCost = Int32.Parse (currentValues ["cost"].ToString());
			if (currentValues.ContainsKey("coinsquarelow"))
			{
				coinSquareLow = Int32.Parse (currentValues["coinsquarelow"].ToString());
			}
			if (currentValues.ContainsKey("coinsquarehigh"))
			{
				coinSquareHigh = Int32.Parse (currentValues["coinsquarehigh"].ToString());
			}
			if (currentValues.ContainsKey("creditchest"))
			{
				creditChest = Int32.Parse (currentValues["creditchest"].ToString());
			}
			if (currentValues.ContainsKey("collectionitemprice"))
			{
				collectionItemPrice = Int32.Parse (currentValues["collectionitemprice"].ToString());
			}
			if (currentValues.ContainsKey("collectionmaxtier"))
			{
				collectionMaxTier = Int32.Parse (currentValues["collectionmaxtier"].ToString());
			}
			if (currentValues.ContainsKey("mcmaxtier"))
			{
				// Only this value is parsed with NumberStyles.Any.
				megaCardsMaxTier = Int32.Parse (currentValues["mcmaxtier"].ToString(), System.Globalization.NumberStyles.Any);
			}
			if (currentValues.ContainsKey("gameEventType"))
			{
				// The event type is stored as its integer value and cast back.
				gameEventType = (GameEvent.Type) Int32.Parse (currentValues["gameEventType"].ToString());
			}

			// Any stored mode other than "Bingo" becomes AutoBingo.
			if (currentValues ["mode"].ToString() == GameModes.Bingo.ToString())
			{
				currentMode = GameModes.Bingo;
			}
			else
			{
				currentMode = GameModes.AutoBingo;
			}

		}

		public void Save ()
		{
			// Every key is written, so a later restore finds the optional ones too.
			Dictionary<string, object> currentValues = new Dictionary<string, object> ();
			currentValues.Add ("cards", PlayingCards);
			currentValues.Add ("hidden_cards", HiddenCards);
			currentValues.Add ("location", LocationIndex);
			currentValues.Add ("cost", CardCost);
			currentValues.Add ("coinsquarelow", CoinSquareLow);
			currentValues.Add ("coinsquarehigh", CoinSquareHigh);
			currentValues.Add ("creditchest", CreditChest);
			currentValues.Add ("collectionitemprice", collectionItemPrice);
			currentValues.Add ("collectionmaxtier", collectionMaxTier);
			currentValues.Add ("mcmaxtier", megaCardsMaxTier);
			currentValues.Add ("gameEventType", (int)gameEventType);
			currentValues.Add ("mode", CurrentMode.ToString());
			// PlayerPrefs.Save writes the preferences to disk right away.
			UnityEngine.PlayerPrefs.SetString ("current_bingo_game", MiniJSON.Json.Serialize (currentValues));
			UnityEngine.PlayerPrefs.Save ();
		}

		public int TotalCost (int totalCards, int? megaCardMulIndex = null)
		{
			// A null index means a multiplier of 1. Otherwise the index selects an entry of
			// Economy.megaCardsMultiplier: with card cost 2, 10 cards and an entry of 3, the
			// result is 60.
			int multiplier = megaCardMulIndex == null ? 1 : Economy.megaCardsMultiplier[megaCardMulIndex.GetValueOrDefault()];
			int totalCost = CardCost * totalCards * multiplier;
			return totalCost;
		}

		#region getters and setters

		// The number of cards displayed in the game (same as num of cards bought by the player)
		public int PlayingCards
		{
			get
			{ 
				return numCards;
			}
			set
			{
				// Each setter persists the whole game at once.
				numCards = value;
				Save ();
			}
		}

		public int HiddenCards
		{
			get
			{ 
				return numHiddenCards;
			}
			set
			{
				numHiddenCards = value;
				Save ();
			}
		}

		public int LocationIndex
		{
			get
			{ 
				return locationIndex;
			}
			set
			{
				locationIndex = value;
				Save ();
			}
		}

		public int CardCost
		{
			get
			{ 
				return cardCost;
			}
			set
			{
				cardCost = value;
				Save ();
			}
		}

		public int CoinSquareLow
		{
			get
			{ 
				return coinSquareLow;
			}
			set
			{
				coinSquareLow = value;
				Save ();
			}
		}
		
		public int CoinSquareHigh
		{
			get
			{ 
				return coinSquareHigh;
			}
			set
			{
				coinSquareHigh = value;
				Save ();
			}
		}
		public int CreditChest
		{
			get
			{ 
				return creditChest;
			}
			set
			{
				creditChest = value;
				Save ();
			}
		}

		public int CollectionItemPrice
		{
			get
			{ 
				return collectionItemPrice;
			}
			set
			{
				collectionItemPrice = value;
				Save ();
			}
		}

		public int CollectionMaxTier
		{
			get
			{ 
				return collectionMaxTier;
			}
			set
			{
				collectionMaxTier = value;
				Save ();
			}
		}

		public int MegaCardsMaxTier
		{
			get
			{ 
				return megaCardsMaxTier;
			}
			set
			{
				megaCardsMaxTier = value;
				Save ();
			}
		}

		public GameEvent.Type GameEventType
		{
			get
			{ 
				return gameEventType;
			}
			set
			{
				gameEventType = value;
				Save ();
			}
		}

		public GameModes CurrentMode
		{
			get
			{ 
				return currentMode;
			}
			set
			{
				currentMode = value;
				Save ();
			}
		}

		public override string ToString()
		{
			// Debug summary of card counts, location, the credit and coin values and the mode.
			return "NumCards: " + numCards + ", NumHiddenCards: " + numHiddenCards + ", LocIndex: " + locationIndex
				+ ", CardCost: " + cardCost + ", CoinSquareLow: " + coinSquareLow + ", CoinSquareHigh: " + coinSquareHigh + ", CreditChest: " + creditChest
					+ ", CurrentMode" + currentMode.ToString();
		}
		#endregion
	}

}
