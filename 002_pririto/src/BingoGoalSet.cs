/*
 * Declares the goal identifiers and registers the bingo game's daily goal templates with the
 * GoalSet base. LoadDefinition adds GoalInfo entries through AddGoal. Each entry's parameter-name
 * array holds names that BingoDailyGoalHelper.getParameter resolves, and its condition-name array
 * holds names that availableConditions checks. Its default text carries the {0} and {1}
 * placeholders that getTaskLocalization fills. The identifiers double as localization keys, and
 * the helper matches several of them by the substrings "_room", "_n_currency" and "_n_", so
 * renaming an id can change which text branch it takes.
 */
using UnityEngine;


public class BingoGoalSet : GoalSet
{
	// Goals in use [BINGO]
	public const string GOAL_COLLECT_BONUS_CREDITS = "goal_collect_bonus_credits";
	public const string GOAL_GET_N_BINGOS = "goal_get_n_bingos";
	public const string GOAL_USE_N_POWERUPS = "goal_use_n_powerups";
	public const string GOAL_COLLECT_N_ITEMS = "goal_collect_n_items";
	public const string GOAL_GET_N_BINGOAUTODAUB = "goal_get_n_bingoautodaub";
	public const string GOAL_PLAY_N_CARDS = "goal_play_n_cards";
	public const string GOAL_PLAY_N_AUTODAUB = "goal_play_n_autodaub";
	public const string GOAL_OPEN_N_CHEST = "goal_open_n_chest";
	/// <summary>
	/// The helper compares goal_sms_invite, goal_purchase, goal_post_tweet and goal_facebook_action
	/// as string literals, so changing these values here alone does not change the helper's
	/// behaviour.
	/// </summary>
	public const string GOAL_SMS_INVITE = "goal_sms_invite";
	public const string GOAL_GET_N_CSQUARES = "goal_get_n_csquares";
	public const string GOAL_GET_ITEM = "goal_get_item";
	public const string GOAL_PURCHASE = "goal_purchase";
	
	// Goals in use [ROOM]
	public const string GOAL_BINGO_N_TIMES_ROOM = "goal_bingo_n_times_room";
	public const string GOAL_PLAY_N_CARDS_ROOM = "goal_play_n_cards_room";
	public const string GOAL_PLAY_N_AUTODAUB_ROOM = "goal_play_n_autodaub_room";
	
	public const string GOAL_SUBSCRIBE_BY_EMAIL = "goal_subscribe_by_email";

	// Goals in use [ITEM]
	public const string GOAL_COLLECT_N_ITEMS_ROOM = "goal_collect_n_items_room";

	// Goals in use [ACTION]
	public const string GOAL_PURCHASE_ABOVE = "goal_purchase_above_n_credits";

	// Goals in use [purchase above]
	public const string GOAL_PURCHASE_AT_ABOVE = "goal_purchase_at_above_n_credits";

	// Goals in use [buy a non credit product]
	public const string GOAL_PURCHASE_N_CURRENCY = "goal_purchase_n_currency";
	
	// Goals in use [ACTION]
	// Twitter
	public const string GOAL_POST_A_TWEET = "goal_post_tweet";
	public const string GOAL_FACEBOOK_ACTION = "goal_facebook_action";

	// Body param in use
    //  ****** CAREFULL : THIS VALUES ARE BEING USED IN THE LOCALIZATION FILE ************
	public const string KEY_FACEBOOK_LOADING = "goal_facebook_loading";
	/// <summary>
	/// getTaskLocalization looks up these three keys as string literals, not through these
	/// constants.
	/// </summary>
	public const string KEY_FACEBOOK_CONNECT = "goal_facebook_connect";
	public const string KEY_FACEBOOK_INVITE = "goal_facebook_invite";
	
	/// <summary>
	/// Read by dispatchAction when posting a tweet; left null or empty, no image path is passed to
	/// the intent.
	/// </summary>
	public static string TwitterPathToImage = null;
	
	
	public override void LoadDefinition()
	{
		// The same id can be registered more than once with different arguments:
		// GOAL_COLLECT_BONUS_CREDITS, GOAL_GET_N_BINGOS, GOAL_USE_N_POWERUPS and
		// GOAL_FACEBOOK_ACTION each have two entries.
		AddGoal(new GoalInfo(GOAL_COLLECT_BONUS_CREDITS, GoalType.Collect, 1, 40, 1, 1, null, "1", 1, true, GoalUIType.Text, null, null, string.Empty, false, false));  
		AddGoal(new GoalInfo(GOAL_COLLECT_BONUS_CREDITS, GoalType.Collect, 1, 40, 1, 1, null, "1", 1, false, GoalUIType.Text, null, null, string.Empty, false, false));

		// The {0} in these default texts is filled with the goal's count by the "_n_" branch of
		// getTaskLocalization.
		AddGoal(new GoalInfo(GOAL_GET_N_BINGOS, GoalType.Collect, 1, 40, 3, 1, null, "1-5", 1, false, GoalUIType.Text, null, null, "Get {0} Bingos", false, false));
		AddGoal(new GoalInfo(GOAL_GET_N_BINGOS, GoalType.Collect, 2, 40, 3, 1, null, "1", 1, true, GoalUIType.Text, null, null, "Get {0} Bingos", false, false));

		AddGoal(new GoalInfo(GOAL_COLLECT_N_ITEMS, GoalType.Collect, 2, 10, 2, 4, null, "2-3", 3, false, GoalUIType.Text, null, null, "Get {0} Collection Items", false, false));
		AddGoal(new GoalInfo(GOAL_GET_N_BINGOAUTODAUB, GoalType.Collect, 2, 10, 4, 7, null, "10", 9, false, GoalUIType.Text, null, null, "Get {0} Bingos on AutoDaub Cards", false, false));

		AddGoal(new GoalInfo(GOAL_PLAY_N_CARDS, GoalType.Play, 2, 10, 5, 5, null, "10,15", 9, false, GoalUIType.Text, null, null, "Play {0} Cards", false, false));
		AddGoal(new GoalInfo(GOAL_PLAY_N_AUTODAUB, GoalType.Play, 2, 10, 7, 9, null, "20", 9, false, GoalUIType.Text, null, null, "Play {0} AutoDaub Cards", false, false));

		AddGoal(new GoalInfo(GOAL_USE_N_POWERUPS, GoalType.Use, 2, 10, 6, 2, null, "3-5", 2, false, GoalUIType.Text, null, null, "Use {0} PowerUps", false, false));
		AddGoal(new GoalInfo(GOAL_GET_ITEM, GoalType.Purchase, 2, 10, 2, 4, null, "1", 5, false, GoalUIType.Text, null, null, "Use coins to get a Collection Item", false, false));

		AddGoal(new GoalInfo(GOAL_OPEN_N_CHEST, GoalType.Collect, 2, 10, 8, 3, null, "3-5", 2, false, GoalUIType.Text, null, null, "Open {0} Chest", false, false));
		AddGoal(new GoalInfo(GOAL_GET_N_CSQUARES, GoalType.Collect, 2, 10, 9, 3, null, "5-10", 4, false, GoalUIType.Text, null, null, "Get {0} Coin Squares", false, false));

		// Offered only while the player has no stored email; dispatchAction opens the email
		// collection popup for this id.
		string [] goalSubscribeConditions = new string[] {"email"};
		AddGoal(new GoalInfo(GOAL_SUBSCRIBE_BY_EMAIL, GoalType.Action, 2, 30, 0, 15, null, "1", 3, false, GoalUIType.DefaultButton, null, goalSubscribeConditions, string.Empty, false, false));

		AddGoal(new GoalInfo(GOAL_USE_N_POWERUPS, GoalType.Use, 3, 40, 6, 1, null, "1", 1, true, GoalUIType.Text, null, null, string.Empty, false, false));
		// The "room" parameter rolls an available, non-special location, which fills {1} in the
		// text.
		AddGoal(new GoalInfo(GOAL_BINGO_N_TIMES_ROOM, GoalType.Collect, 3, 10, 3, 5, null, "5-10", 1, false, GoalUIType.Text, new string[]{"room"}, null, "Get {0} Bingos in {1}", false, false));
		
		string [] goalCollectItemRoomConditions = new string[] {"room_item"};
		// Uses room_item as both parameter and condition: the condition requires at least one
		// qualifying location before the parameter draws from that list.
		AddGoal(new GoalInfo(GOAL_COLLECT_N_ITEMS_ROOM, GoalType.Collect, 3, 10, 2, 8, null, "2-3", 5, false, GoalUIType.Text, new string[]{"room_item"}, goalCollectItemRoomConditions, "Get {0} Collection Items in {1}", false, false));
		

		AddGoal(new GoalInfo(GOAL_PLAY_N_CARDS_ROOM, GoalType.Play, 3, 10, 5, 7, null, "10,15", 5, false, GoalUIType.Text, new string[]{"room"}, null, "Play {0} Cards in {1}", false, false));
		// Spelled room_autodaud to match the helper's parameter case; the room comes from the
		// standard rooms, excluding florida.
		AddGoal(new GoalInfo(GOAL_PLAY_N_AUTODAUB_ROOM, GoalType.Play, 3, 10, 7, 9, null, "15,20", 9, false, GoalUIType.Text, new string[]{"room_autodaud"}, null, "Play {0} AutoDaub Cards in {1}", false, false));

		string [] goalPurchase = new string[] {"purchaser"};
		AddGoal(new GoalInfo(GOAL_PURCHASE, GoalType.Purchase, 3, 10, 0, 15, null, "0.1", 7, false, GoalUIType.Text, null, goalPurchase, string.Empty, false, false));
		
		string[] goalPurchaseAtAndAboveParams = new string[] {"max_purchase"};
		string[] goalPurchaseAboveParams = new string[] {"purchaser", "min_max_price"};
		// Requires a prior purchase with a price above zero. The max_purchase parameter is judged
		// by compareParameter against the player's live maximum, and {0} in the text is filled
		// from that same live value.
		AddGoal (new GoalInfo (GOAL_PURCHASE_AT_ABOVE, GoalType.Purchase, 3, 10, 0, 18, null, "1", 7, false, GoalUIType.Text, goalPurchaseAtAndAboveParams, goalPurchaseAboveParams, "Make a purchase at\nor above {0}", false, false));

		string[] goalPurchaseNCurrencyParams = new string[] {"currency"};
		string[] goalPurchaseCurrencyConditions = new string[] { "less_than_currency", "purchaser"};
		// less_than_currency reads a "currency" entry from the parameters handed to
		// availableConditions; the rolled currency also fills {0} in the text.
		AddGoal (new GoalInfo (GOAL_PURCHASE_N_CURRENCY, GoalType.Purchase, 3, 10, 0, 13, null, "0.1", 7, false, GoalUIType.Text, goalPurchaseNCurrencyParams, goalPurchaseCurrencyConditions, "Make any {0} purchase", false, false));

		string [] postTweetCond = new string [] {"twitter", "non_purchaser"};
		// Offered only when the Twitter app is installed and the player has never made a purchase.
		AddGoal(new GoalInfo(GOAL_POST_A_TWEET, GoalType.Action, 2, 25, 0, 5, null, "1", 1, false, GoalUIType.TwitterButton, null, postTweetCond, string.Empty, false, false));

		string [] goalFacebookAction1 = new string[] {"FacebookAvailableTask"};
		string [] goalFacebookConditions1 = new string [] {"login_facebook", "non_purchaser"};
		// The two GOAL_FACEBOOK_ACTION entries differ in their first condition, login versus
		// invite, so for a given FacebookPlugin.AvailableTask at most one passes. Both keep the
		// task state as a parameter so their text can follow it.
		AddGoal (new GoalInfo (GOAL_FACEBOOK_ACTION, GoalType.Action, 2, 70, 0, 20, null, "1", 1, false, GoalUIType.FacebookButton, goalFacebookAction1, goalFacebookConditions1, string.Empty, false, false));
		
		string [] goalFacebookAction2 = new string[] {"FacebookAvailableTask"};
		string [] goalFacebookConditions2 = new string [] {"invite_facebook", "non_purchaser"};
		AddGoal (new GoalInfo (GOAL_FACEBOOK_ACTION, GoalType.Action, 2, 70, 0, 5, null, "1", 1, false, GoalUIType.FacebookButton, goalFacebookAction2, goalFacebookConditions2, string.Empty, false, false));
	}
}
