/*
 * Supplies the bingo game's daily goal rules to the DailyGoalHelper base: which goals may be
 * offered, what random values they start with, how they are described and what their buttons do.
 * availableConditions gates a goal by checking each of its condition names against player, plugin
 * and package state. getParameter rolls the values named in a goal's parameter list, drawing on
 * LocationsManager and the player's collection items. getTaskLocalization turns an identifier plus
 * those values into display text, and UpdateGoal runs it again for goals whose text depends on
 * live state. The condition and parameter names matched here as literals are the ones listed in
 * BingoGoalSet.LoadDefinition, so both sides must change together.
 */
using System.Collections.Generic;
using UnityEngine;
using pririto.plugins;

public class BingoDailyGoalHelper : DailyGoalHelper
{
	/// <summary>
	/// A goal is available only when every listed condition passes. Each recognised condition that
	/// holds adds one to checkCount, and the total must equal the array length, so a name that
	/// matches no case makes the goal unavailable. For example, {"twitter", "non_purchaser"} with
	/// Twitter installed and TotalPurchase 0 gives 2 == 2 and returns true; after any purchase it
	/// gives 1 and returns false.
	/// </summary>
	public override bool availableConditions (string goalId, string[] conditions, Dictionary<string, object> parameters)
	{
		// A missing or empty condition list places no restriction on the goal.
		if (conditions == null)
			return true;
		
		if (conditions.Length == 0)
			return true;

		int checkCount = 0;
		
		for (int i = 0; i < conditions.Length; ++i)
		{
			string condition = conditions [i];			
			
			switch(condition)
			{
				case "room_item":
					// Passes when at least one available location still lacks three or more
					// collection items; getParameter("room_item") later draws from this same list.
					List<string> locationsWithNeededItems = getLocationsWithNeededItems();
					if(locationsWithNeededItems.Count > 0)
						checkCount++;
					break;
				
				case "email":
					// Passes only while the player has no stored email, which is what lets the
					// email subscription goal be offered.
					if(App.Player.Email == string.Empty)
						checkCount++;
					break;
				
				case "twitter":
					if(IntentPlugin.isAppInstalledInDevice(IntentPlugin.Network.TWITTER))
						checkCount++;
					break;
				
				case "non_purchaser":
					if(App.Player.TotalPurchase == 0)
						checkCount++;
					break;
				
				case "purchaser":
					if(App.Player.TotalPurchase > 0)
						checkCount++;
					break;
				
				case "login_facebook":
					// Both task_none and task_login count as needing a login, while task_invite
					// belongs to the invite_facebook case, so for a given AvailableTask value at
					// most one of the two Facebook goal variants passes.
					if(FacebookPlugin.AvailableTask == "task_none" || FacebookPlugin.AvailableTask == "task_login")
						checkCount++;
					
					break;

				case "invite_facebook":
					if(FacebookPlugin.AvailableTask == "task_invite")
						checkCount++;
					break;
				
				case "less_than_currency":
					// Needs a "currency" entry holding a Consumable name as a string, and passes
					// when the player owns fewer than 5 of that currency; alternate_credits is
					// measured by Properties.coins. Without the entry, or with any other name, the
					// condition fails.
					if(parameters.ContainsKey("currency"))
					{
						string currencyString = (string) parameters["currency"];
						if( (currencyString.Equals(Consumable.credits.ToString()) && App.Player.credits < 5) ||
						    (currencyString.Equals(Consumable.keys.ToString()) && App.Player.Properties.keys < 5) ||
						    (currencyString.Equals(Consumable.powerups.ToString()) && App.Player.Properties.powerups_count < 5) ||
						    (currencyString.Equals(Consumable.alternate_credits.ToString()) && App.Player.Properties.coins < 5)  )
							checkCount++;
					}
					break;

				case "max_price_limit":

					// Passes while the player's largest purchase so far is below the highest
					// package price, so a bigger purchase is still possible.
					if (App.Player.MaxPurchasePrice < PackagesManager.getHighestPurchasePrice())
					{
						checkCount++;
					}
					break;

				case "min_max_price":

					// Passes once the player has a recorded purchase price above zero, which the
					// at-or-above purchase goal uses as its target.
					if (App.Player.MaxPurchasePrice > 0)
					{
						checkCount++;
					}
					break;
			}
		}
		
		bool available = (checkCount == conditions.Length);
		
		return available;
	}
	
	//  Dictionary it has the number of bingos in each location
	private static Dictionary<string, int>  bingoInLocations;
	
	public override bool isDailyGoalsAvailable()
	{
		return FeatureLocker.IsFeatureUnlocked("DAILY_GOALS", 3);
	}
	
	/// <summary>
	/// Resolves one name from a goal's parameter list into a value, rolling at random where the
	/// name asks for a location or currency; names not handled here return null.
	/// </summary>
	public override object getParameter(string parameter)
	{
		if (parameter == "room" )
		{
			string newLocation = rollNewLocation();
			return newLocation; 
		}
		
		if(parameter == "room_item")
		{
			List<string> validLocations = getLocationsWithNeededItems();
			// Random.Range with int bounds excludes the upper bound, so every index can be chosen;
			// the list must be non-empty, which the room_item condition checks for the goal that
			// uses both.
			string location = validLocations[Random.Range(0, validLocations.Count)];
			return location;
		}
		
		if (parameter == "max_purchase")
		{
			// compareParameter later tests events against App.Player.MaxPurchasePrice as read at
			// that time, not against this returned value.
			return App.Player.MaxPurchasePrice;
		}
		
		if (parameter == "room_autodaud") 
		{
			string newLocation = rollAutoDaudLocation();
			return newLocation; 
		}
		
		if (parameter == "FacebookAvailableTask")
		{
			// UpdateGoal keeps this entry in step with the plugin while the goal is still open.
			return FacebookPlugin.AvailableTask;
		}
		
		if (parameter == "currency")
		{
			return rollCurrencyType();
		}
		
		return null;
	}
	
	// Use this function to implement the match of a specific calculus or property which is not based in a type,
	// otherwise, call the base function
	public override bool compareParameter(string parameterName, ref object goalValue, object eventValue)
	{
		// For max_purchase, an event satisfies the goal when its value is at least the player's
		// current MaxPurchasePrice: 9.99 against a maximum of 4.99 passes, while 1.99 fails.
		// goalValue only appears in the log. eventValue must hold a boxed float, because unboxing
		// with (float) fails for any other boxed type. Every other parameter goes to the base
		// class.
		if (parameterName == "max_purchase") 
		{
			Debug.LogError("compareParameter parameter_name:" + parameterName + " goalValue:" + goalValue.ToString() + " eventValue:" + eventValue.ToString());
			// Just compare
			bool isSatisfied = ((float)eventValue >= App.Player.MaxPurchasePrice);
			return isSatisfied;
		}	
		// Nothing Changed
		return base.compareParameter(parameterName, ref goalValue, eventValue);
	}
	
	/// <summary>
	/// Picks the text by testing the identifier in a fixed order: "_room", then the exact Facebook
	/// and at-or-above ids, then "_n_currency", then "_n_", then a plain lookup. The order matters
	/// because later tests also match earlier ids; goal_purchase_at_above_n_credits and
	/// goal_purchase_n_currency both contain "_n_".
	/// </summary>
	public override string getTaskLocalization(ref GoalInfo goal)
	{
		string roomString =  string.Empty;
		// Daud room
		if (goal.identifier.Contains("_room"))
		{
			// When several location keys are present, later checks overwrite roomString, so
			// room_autodaud wins over room_item, which wins over room.
			if (goal.parameters != null)
			{
				if (goal.parameters.ContainsKey("room"))
				{
					roomString = Localization.Localize (goal.parameters ["room"].ToString(), string.Empty);
				}
				
				if (goal.parameters.ContainsKey("room_item"))
				{
					roomString = Localization.Localize (goal.parameters ["room_item"].ToString(), string.Empty);
				}
				
				if (goal.parameters.ContainsKey("room_autodaud"))
				{
					roomString = Localization.Localize (goal.parameters ["room_autodaud"].ToString(), string.Empty);
				}
				
			}
			// {0} is the goal's count and {1} the localized location; for example,
			// goal_play_n_cards_room with a count of 10 in room R gives "Play 10 Cards in R" from
			// the default text.
			string description = string.Format(Localization.Localize(goal.identifier, goal.defaultDescription), goal.currentGoalValue, roomString);
			return description;
		}
		
		
		// Facebook daily goal, it requires a special treatment
		// Cause it may have a variation depending if the task was solved or not
		if (goal.identifier == "goal_facebook_action") 
		{
			if (goal.parameters != null)
			{
				if (goal.parameters.ContainsKey("FacebookAvailableTask"))
				{
					// Each Facebook state selects its own key, and any state other than
					// task_invite or task_login, such as task_none, shows the loading text. With
					// no parameters or no state entry, control falls through to the plain lookup
					// at the end.
					var currentState = goal.parameters["FacebookAvailableTask"].ToString();
					
					if (currentState == "task_invite")
					{
						// Invite Friends
						return Localization.Localize ("goal_facebook_invite", goal.defaultDescription);
					}
					else if (currentState == "task_login")
					{
						// Connect To Facebook 
						return Localization.Localize ("goal_facebook_connect", goal.defaultDescription);
					}
					else
					{
						// Loading
						return Localization.Localize ("goal_facebook_loading", goal.defaultDescription);
					}
				}
			}
		}
		// Special date to put in the string "Make a purchase at or above {0}"
		else if (goal.identifier == BingoGoalSet.GOAL_PURCHASE_AT_ABOVE) 
		{
			// Uses the player's live MaxPurchasePrice rather than a stored parameter, which is why
			// UpdateGoal rebuilds this text on every update.
			string priceTag = string.Format (Localization.Localize (BingoGoalSet.GOAL_PURCHASE_AT_ABOVE, goal.defaultDescription), App.Player.MaxPurchasePrice);
			
			return priceTag;
		}
		
		else if (goal.identifier.Contains("_n_currency")) 
		{
			if (goal.parameters.ContainsKey("currency"))
			{
				// The rolled currency name serves as its own localization key and fills {0} in
				// "Make any {0} purchase".
				roomString = Localization.Localize (goal.parameters ["currency"].ToString(), string.Empty);
			}
			
			string altCurrencyTag = string.Format (Localization.Localize (goal.identifier, goal.defaultDescription), roomString);
			
			return altCurrencyTag;
		} 
		else if (goal.identifier.Contains("_n_")) 
		{
			
			// Counts above 1 use the plural key. A count of 1 or less appends "_one":
			// goal_get_n_bingos with a count of 1 looks up goal_get_n_bingos_one and falls back to
			// the same default text.
			if (goal.currentGoalValue > 1)
			{
				string newDescription = Localization.Localize (goal.identifier, goal.defaultDescription);
				newDescription = string.Format(newDescription, goal.currentGoalValue);
				return newDescription;
			}
			
			string newDescriptionOne = Localization.Localize (goal.identifier+"_one", goal.defaultDescription);
			newDescriptionOne = string.Format(newDescriptionOne, goal.currentGoalValue);
			return newDescriptionOne;
		}
		
		return Localization.Localize(goal.identifier, goal.defaultDescription);
	}
	
	/// <summary>
	/// Runs the action behind an action goal's button, chosen by goal id; ids without a branch here
	/// do nothing.
	/// </summary>
	public override void dispatchAction(string goalId)
	{
		// Twitter Button
		if (goalId == "goal_post_tweet")
		{
			string twitterText = App.Config.twitterViralText ;
			
			string pathToImage = BingoGoalSet.TwitterPathToImage;
			
			// An empty image path becomes null, so IntentPlugin receives null whenever there is no
			// image to attach.
			if (string.IsNullOrEmpty(pathToImage))
				pathToImage = null;
			
			IntentPlugin.showIntent(IntentPlugin.Network.TWITTER, twitterText, pathToImage, null);
			
			// The goal event is sent right after the intent is shown, without waiting for any
			// result from the Twitter app.
			DailyGoalsManager.sendEvent(GoalType.Action, actionName: "goal_post_tweet", showOnCompleted: true);
		}
		
		// SMS invite
		else if (goalId == "goal_sms_invite")
		{	
			string smsBody = "I think you'll like this game: " + App.Config.recommenderUrl ;
			string mailBody = "Here's the link if you'd like to try it: " +  App.Config.Free_Android.appName + " " + App.Config.recommenderUrl;
			
			ContactsPlugin.SelectContacts(true, 0, 0, "Chips", string.Empty, smsBody, "I think you'll like this game.", mailBody);
		}
		
		// Purchase
		else if (goalId == "goal_purchase")
		{
			// Opens the store for credits and records a buy-button event with the tracker.
			MonoSingleton<StoreController>.Instance.ShowBuyWindow(Consumable.credits);
			
			App.Tracker.track(Events.BUY_BUTTON);
		}
		
		// Facebook
		else if (goalId == "goal_facebook_action")
		{			
			// While the task is pending, don't do anything
			// After succeeding, the goal will dispatch a reward
			FacebookPlugin.PerformTask();
		}
		
		// Email subscription
		else if (goalId == BingoGoalSet.GOAL_SUBSCRIBE_BY_EMAIL)
		{
			// A separate popup collects the email address
			ConnectionlessPopupManager.EnableWindow<EmailCollectionPopUp>();
		}
	}
	
	/// <summary>
	/// Refreshes open goals whose text depends on state that can change after the goal was created;
	/// completed goals are left untouched.
	/// </summary>
	public override void UpdateGoal(ref GoalInfo goal)
	{
		if (goal == null)
			return;
		
		if (goal.identifier == "goal_facebook_action" && !goal.completed)
		{
			// Check for the current facebook state
			
			if (goal.ParameterKeys == null || goal.parameters == null)
				return;
			
			foreach (string param in goal.ParameterKeys)
			{
				// When the stored Facebook state differs from the plugin's state, the parameter is
				// replaced and the description rebuilt, so the text follows the login and invite
				// flow.
				if (param == "FacebookAvailableTask" && goal.parameters[param] != FacebookPlugin.AvailableTask)
				{
					goal.parameters[param] = FacebookPlugin.AvailableTask;
					goal.description = getTaskLocalization(ref goal);
				}
			}			
		}
		if (goal.identifier == BingoGoalSet.GOAL_PURCHASE_AT_ABOVE && !goal.completed)
		{
			// Rebuilt on every call because the text embeds the player's live MaxPurchasePrice.
			goal.description = getTaskLocalization(ref goal);
		}
	}
	
	public override void showDailyGoalWindow()
	{
		// Queues the window with priority 131 rather than the manager's default of 128.
		ConnectionlessPopupManager.EnableWindow<DailyGoalsWindow>(131);
	}

	/// <summary>
	/// Picks one of four currencies through RandomSet, adding each index with the same value of 1,
	/// and returns the chosen Consumable's name. less_than_currency later compares that name, and
	/// getTaskLocalization localizes it.
	/// </summary>
	private string rollCurrencyType()
	{
		// Bingo enum: Consumable
		Consumable[] listCurrency = new Consumable[] {Consumable.credits,
														Consumable.keys,
														Consumable.powerups,
														Consumable.alternate_credits};

		int[] candidates = { 1, 1, 1, 1 };
		RandomSet rand = new RandomSet();
		for (int i = 0; i < listCurrency.Length; i++)
		{
		   rand.add(i, candidates[i]);
		}

		string name = listCurrency[rand.roll()].ToString();

		return name;
	}

	private string rollNewLocation()
	{
		// Most quickly way to remove locations marked as special from the dices
		// We can't remove it directly from the definitions because LocationsManager only reads this file one time.
		List<string> temporaryLocationDefinition = new List<string>();

		// Only locations that are both available and not special are collected.
		int locationsCount = LocationsManager.Instance.GetLocationsCount();
		for (int i = 0; i < locationsCount; i++)
		{
			LocationDefinition locationDefinition = LocationsManager.Instance.GetLocationByIndex(i);

			bool isAvailable = LocationsManager.Instance.IsLocationAvailable (i);
			bool isSpecial = locationDefinition.isSpecialRoom;

			if (isAvailable && !isSpecial) 
			{
				temporaryLocationDefinition.Add(LocationsManager.Instance.GetLocationIdByIndex(i)); // added this for locationid not the room name
			}
		}

		// The list must not be empty: Random.Range(0, 0) returns 0, and indexing an empty list
		// throws.
		int rndNum = Random.Range(0, temporaryLocationDefinition.Count);
		string result = temporaryLocationDefinition[rndNum];

		return result;
	}
	
	/// <summary>
	/// Draws from the standard room list instead of all locations and drops florida and any
	/// unavailable room before picking uniformly; the same non-empty requirement applies.
	/// </summary>
	private string rollAutoDaudLocation()
	{
		List<string> temporaryLocationDefinition = new List<string>();

		int locationsCount = LocationsManager.Instance.StandardRoomLocations.Count;
		for (int i = 0; i < locationsCount; i++)
		{
			string key = LocationsManager.Instance.StandardRoomLocations[i];
			int index = LocationsManager.Instance.GetIndexByLocation(key);

			if(key != LocationName.florida.ToString() && LocationsManager.Instance.IsLocationAvailable (index)) 
			{
				temporaryLocationDefinition.Add(key);
			}
		}

		int rndNum = Random.Range(0, temporaryLocationDefinition.Count);
		string result = temporaryLocationDefinition[rndNum];

		return result;
	}
	
	/// <summary>
	/// A location qualifies when it is available and at least three of its items have a count of
	/// zero or less. For example, with 5 items, owning 2 leaves 3 missing and qualifies, while
	/// owning 3 leaves 2 and does not. Both availableConditions and getParameter call this, so the
	/// threshold decides whether the room item goal is offered and which room it names.
	/// </summary>
	private List<string> getLocationsWithNeededItems()
	{
		List<string> availableLocations = new List<string>();	
		
		// Loop each location, looking for the available and with interesting items
		int locationCount = LocationsManager.Instance.GetLocationsCount();
		
		for ( int i = 0; i < locationCount; i++)
		{
			// Get room state. If is locked, invalid
			bool isAvailable = LocationsManager.Instance.IsLocationAvailable (i);
			
			if (isAvailable)
			{
				List<string> locationItems = LocationsManager.Instance.GetItemsByLocation (LocationsManager.Instance.GetLocationIdByIndex (i));
				
				int missingCollectionItemsCount = 0;
				
				foreach (string item in locationItems)
				{
					int itemCount = App.Player.Properties.HasCollectionItem(item);
					
					if (itemCount <= 0)
					{
						// Add to location
						missingCollectionItemsCount ++;
					}
				}
				
				// If there are more than 2 items collected remaining to complete the collection, this location is a valid option
				if (missingCollectionItemsCount >= 3)
				{
					availableLocations.Add(LocationsManager.Instance.GetLocationIdByIndex (i));
				}
				
			}
		}
		
		// towerFall is removed after the scan, so it is never offered even when it qualifies.
		availableLocations = removingBannedLocations(availableLocations);
		return availableLocations;
	}

	/// <summary>
	/// Edits and returns the same list; List.Remove drops only the first occurrence of the id.
	/// </summary>
	private List<string> removingBannedLocations (List<string> locations)
	{
		if (locations.Contains("towerFall"))
		{
			locations.Remove("towerFall");
		}
		return locations;
	}

}
