/*
 * Keeps three daily goals, one per tier, chosen at weighted random from definitions that a GoalSet
 * registers through AddGoal, and saves them as JSON under one PlayerPrefs key. InitDailyGoals
 * stores the GoalSet and helper; once the helper reports the feature available, it loads the
 * definitions and then restores saved goals or rolls new ones. Game code reports progress through
 * sendEvent or ProcessPurchase, and sEvent matches each event against unfinished goals, marks
 * completions and saves. When goalRefreshTimer seconds have passed since creation, the next load,
 * event or refresh records turnover data and rolls a new set; that data is sent at the next level
 * load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyGoalsManager : MonoSingletonSelfGenerating<DailyGoalsManager>
{
	/// <summary>
	/// PlayerPrefs key that holds the whole serialized state; the other keys name fields inside
	/// that JSON object.
	/// </summary>
	private const string dg_dailyGoals_data_key = "dg_dailyGoals_data";
	private const string dg_currentgoals_key = "dg_currentgoals";
	private const string dg_firstSetCompleted_key = "dg_firstsetcompleted";
	private const string dg_timecreated_key = "dg_timecreated";
	private const string dg_rewardcollected_key = "dg_rewardcollected";

	/// <summary>
	/// Lifetime of one goal set in seconds: 60*60*24 = 86400, counted from timeCreated.
	/// </summary>
	private static int goalRefreshTimer = 60*60*24;
	public const int NUM_OF_TIERS = 3;
	/// <summary>
	/// Static, so a later instance created by a scene load sees it in Awake and destroys itself.
	/// </summary>
	public static bool created;
	 
	#region private members

	/// <summary>
	/// Goal definitions per tier at index tier minus one, filled by AddGoal.
	/// </summary>
	private List<GoalInfo>[] goalInfoList;
	/// <summary>
	/// Active goal per tier, filled by setUpTasks or LoadGoals; a null entry means that tier has no
	/// goal.
	/// </summary>
	private GoalInfo[] currentGoals;
	private GoalSet gameGoalSet = null;
	private DailyGoalHelper dailyGoalHelper = null;
	/// <summary>
	/// Sum of currentReward over the current goals, rebuilt by setUpTasks and LoadGoals.
	/// </summary>
	private decimal _totalReward = 0;
	private bool loadedGoalSet = false;
	/// <summary>
	/// Saved with the goals; while false, getRandomGoalForTier returns goals flagged firstGoal.
	/// </summary>
	private bool firstSetCompleted = false;
	private DateTime timeCreated;
	private bool _rewardCollected = false;
	/// <summary>
	/// Set when a goal completes without showOnCompleted; cleared by setUpTasks and
	/// RefreshDailyGoals.
	/// </summary>
	private bool _pendingCompleted = false;
	/// <summary>
	/// Together with _counter, lets QAHACKResetDailyGoals step through the available goals in order
	/// instead of rolling.
	/// </summary>
	private bool _resetGoalsHack = false;
	private int _counter = 0;

	public decimal TotalReward{
		get { return _totalReward;}
	}

	public bool RewardCollected{
		get { return _rewardCollected;}
	}

	public bool PendingShowCompleted{
		get { return _pendingCompleted;}
	}

	/// <summary>
	/// True only when all three tiers hold a goal; SaveGoals and sEvent do nothing otherwise.
	/// </summary>
	public bool isInitialized{
		get{
			if(currentGoals == null)
				return false;
			for(int i = 0; i < NUM_OF_TIERS; i++){
				if(currentGoals[i] == null)
					return false;
			}
			return true;
		}
	}
	#endregion

	#region mono behaviours
	
	
	/// <summary>
	/// The first instance survives scene loads and builds the empty tier lists; any later instance
	/// is destroyed.
	/// </summary>
	private void Awake()
	{
		if(!created) {
			DontDestroyOnLoad(gameObject);
			transform.parent = null;
			Init();
			created = true;
		}
		else{
			Destroy(gameObject);
		}
	}

	
	/// <summary>
	/// Built by TrackLapsedGoals, sent at the next level load, then cleared so it is sent once.
	/// </summary>
	private Dictionary<string, object> goalPeriodFinishedParams = null;

	public void OnLevelWasLoaded(){
		if(goalPeriodFinishedParams != null) {
			App.Tracker.track("DailyGoalsTurnover", goalPeriodFinishedParams, false);
			goalPeriodFinishedParams = null;
		}
	}
	#endregion


	private void Init(){
		goalInfoList = new List<GoalInfo>[NUM_OF_TIERS];
		for(int i = 0; i < NUM_OF_TIERS; i++)
		{
			goalInfoList[i] = new List<GoalInfo>();
		}
		currentGoals = new GoalInfo[NUM_OF_TIERS];
	}

	/// <summary>
	/// If the helper reports the feature unavailable, loading waits; sEvent and RefreshDailyGoals
	/// try again through LoadOnFeatureAvailable.
	/// </summary>
	public void InitDailyGoals(GoalSet gameGoalSet, DailyGoalHelper dailyGoalHelper){
		this.gameGoalSet = gameGoalSet;
		this.dailyGoalHelper= dailyGoalHelper;
		LoadOnFeatureAvailable();
	}

	private void LoadOnFeatureAvailable(){
		if(dailyGoalHelper == null || gameGoalSet == null)
			return;
		// Skipped once every tier has a goal, so repeated calls do not reload.
		if(!isInitialized && dailyGoalHelper.isDailyGoalsAvailable())
		{
			LoadGoalSet();
			LoadGoals();
		}
	}

	private void LoadGoalSet(){
		// The flag makes LoadDefinition run only once for this manager.
		if(loadedGoalSet)
			return;

		if(dailyGoalHelper == null)
			return;

		if(gameGoalSet == null)
			return;

		gameGoalSet.LoadDefinition();
		loadedGoalSet = true;
	}

	private void setUpTasks()
	{
		if(!loadedGoalSet)
			return;
		
		if(dailyGoalHelper == null)
			return;

		// Starts a new period: the reward sum and flags are cleared, and the refresh timer
		// restarts from now.
		_totalReward = 0;
		_rewardCollected = false;
		_pendingCompleted = false;
		timeCreated = DateTimeCheat.UtcNow;

		for(int tierIndex = 0; tierIndex < NUM_OF_TIERS; tierIndex++){
			// A tier with no definitions stays null, so isInitialized stays false and SaveGoals
			// writes nothing.
			currentGoals[tierIndex] = getRandomGoalForTier(goalInfoList[tierIndex]);
			if(currentGoals[tierIndex] == null)
				continue;
			currentGoals[tierIndex].setUp();
			// Each declared parameter that is still null is filled with the helper's value for
			// that key; values already set are kept.
			if(currentGoals[tierIndex].parameters != null){
				foreach (string paramKey in currentGoals[tierIndex].ParameterKeys) {
					if(currentGoals[tierIndex].parameters[paramKey] == null){
						object paramValue = dailyGoalHelper.getParameter(paramKey);
						currentGoals[tierIndex].parameters[paramKey] = paramValue;
					}
				}
			}
			currentGoals[tierIndex].description = dailyGoalHelper.getTaskLocalization(ref currentGoals[tierIndex]);
			_totalReward += currentGoals[tierIndex].currentReward;
		}
		SaveGoals();
	}

	private void SaveGoals()
	{
		if(!isInitialized)
			return;
		
		var baseDict = new Dictionary<string, object>();
		// Each tier becomes a dictionary from getSerializableObject; the array is written as a
		// JSON list, which LoadGoals reads back as List<object>.
		var goalsDilist = new Dictionary<string, object>[NUM_OF_TIERS];
		for(int i = 0; i < NUM_OF_TIERS; i++){
			goalsDilist[i] = currentGoals[i].getSerializableObject();
		}

		baseDict.Add(dg_currentgoals_key, goalsDilist);
		baseDict.Add(dg_firstSetCompleted_key, firstSetCompleted);
		// Written with DateTime.ToString and read back with DateTime.Parse in LoadGoals.
		baseDict.Add(dg_timecreated_key, timeCreated.ToString());
		baseDict.Add(dg_rewardcollected_key, _rewardCollected);
		string serializedGoals = MiniJSON.Json.Serialize(baseDict);
		PlayerPrefs.SetString(dg_dailyGoals_data_key, serializedGoals);
		PlayerPrefs.Save();
	}

	private void LoadGoals()
	{
		if(!loadedGoalSet)
			return;
		
		// With no saved state, a new set is rolled and saved.
		if(!PlayerPrefs.HasKey(dg_dailyGoals_data_key)){
			setUpTasks();
			return;
		}
		
		string serializedGoals = PlayerPrefs.GetString(dg_dailyGoals_data_key);
		// Any exception while reading saved data, such as a failed cast or parse, is logged and a
		// new set is rolled.
		try
		{
		var baseDict = MiniJSON.Json.Deserialize(serializedGoals) as Dictionary<string, object>;
		List<object> goalsDilist = null;
		if(baseDict.ContainsKey(dg_timecreated_key))
		{
			timeCreated = DateTime.Parse(baseDict[dg_timecreated_key].ToString());
		}
		if(baseDict.ContainsKey(dg_currentgoals_key)){
			goalsDilist = baseDict[dg_currentgoals_key] as List<object>;
		}
		if(baseDict.ContainsKey(dg_firstSetCompleted_key)){
			// The direct cast expects a JSON boolean; any other value throws and ends in the
			// catch.
			firstSetCompleted = (bool) baseDict[dg_firstSetCompleted_key];
		}
		if(baseDict.ContainsKey(dg_rewardcollected_key))
		{
			_rewardCollected = (bool) baseDict[dg_rewardcollected_key];
		}
		
			if(goalsDilist == null){
				setUpTasks();
				return;
			}
			// The saved values are parsed into the shared definition object from goalInfoList, and
			// that same object becomes the current goal.
			_totalReward = 0;
			for(int tierIndex = 0; tierIndex < NUM_OF_TIERS; tierIndex++)
			{
				Dictionary<string, object> dictObjectGoalInfo = goalsDilist[tierIndex] as Dictionary<string, object>;
				if(dictObjectGoalInfo != null && dictObjectGoalInfo.ContainsKey(GoalInfo.goal_id_key))
				{
					string goalId = dictObjectGoalInfo[GoalInfo.goal_id_key].ToString();
					GoalInfo goalInDefinition = getGoalInfoDefinition(goalId);
					if(goalInDefinition != null){
						goalInDefinition.parseSerializableObject(dictObjectGoalInfo);
						currentGoals[tierIndex] = goalInDefinition;
						currentGoals[tierIndex].description = dailyGoalHelper.getTaskLocalization(ref currentGoals[tierIndex]);
						_totalReward += currentGoals[tierIndex].currentReward;
					}
				}
				
				// If a tier's saved goal is missing or no longer defined, the whole set is rolled
				// again rather than mixing restored and new goals.
				if(currentGoals[tierIndex] == null){
					setUpTasks();
					return;
				}
			}

			// Restored goals older than goalRefreshTimer are tracked as lapsed and replaced.
			if(RefreshTasks()){
				TrackLapsedGoals();
				setUpTasks();
			}
		} catch (Exception x) {
			Debug.LogError("EV Error trying to load the daily goal info saved in PlayerPrefs: " + x.Message);
			setUpTasks();
		}
	}
	
	private bool RefreshTasks()
	{
		// Strictly greater: 86400 seconds after creation still returns false, and 86401 returns
		// true.
		if((DateTimeCheat.UtcNow - timeCreated).TotalSeconds > goalRefreshTimer){
			return true;
		}
		return false;
	}


	/// <summary>
	/// Sends a purchase as a Purchase event with item 0 and the sale price as amount, plus currency
	/// and max_purchase parameters for compareParameters.
	/// </summary>
	public static void ProcessPurchase(ref PurchaseModel currentPurchase, bool showOnCompleted = false)
	{
		if(_Instance == null)
			return;

		var parameters = new Dictionary<string, object>();
		parameters.Add("currency", currentPurchase.PurchaseType.ToString());
		parameters.Add("max_purchase", currentPurchase.SalePrice);
		Instance.sEvent(GoalType.Purchase, 0, (decimal) currentPurchase.SalePrice, null, showOnCompleted, parameters);
	}

	/// <summary>
	/// Does nothing before an instance exists, and logs any exception instead of passing it on.
	/// </summary>
	public static void sendEvent(GoalType type, int item = 0, decimal amount = 0, string actionName = null, bool showOnCompleted = false, Dictionary<string, object> parameters = null)
	{
		try{
			if(_Instance == null)
				return;
			Instance.sEvent(type, item, amount, actionName, showOnCompleted, parameters);
		}catch(Exception ex){
			Debug.LogError("Daily Goal SendEvent Error: " + ex.Message);
		}
	}

	/// <summary>
	/// An expired set is replaced before matching, so the event counts toward the new goals; state
	/// is saved at the end.
	/// </summary>
	public void sEvent(GoalType type, int item = 0, decimal amount = 0, string actionName = null, bool showOnCompleted = false, Dictionary<string, object> parameters = null)
	{
		LoadOnFeatureAvailable();
		if(!isInitialized)
			return;

		if(RefreshTasks()){
			TrackLapsedGoals();
			setUpTasks();
		}
		
		// Three is the value of NUM_OF_TIERS.
		for(int i = 0; i < 3; i++)
		{
			GoalInfo currentGoal = currentGoals[i];
			// Only unfinished goals of the event's type are checked; completed goals ignore
			// further events.
			if(currentGoal != null && currentGoal.type == type && !currentGoal.completed)
			{
				switch(type)
				{
				case	GoalType.Action:
					// Action goals match on the identifier against actionName, not on item.
					if(currentGoal.identifier == actionName){
						if(compareParameters(ref currentGoal, parameters)){
							currentGoal.completed = true;
						}
					}
					break;
				case	GoalType.Collect:
				case	GoalType.Play:
				case	GoalType.Use:
					// These types add up amount across events; with goal value 5 and events of 2,
					// the third event brings currentValue to 6 and completes the goal.
					if(item == currentGoal.item)
					{
						if(compareParameters(ref currentGoal, parameters)){
							currentGoal.currentValue += amount;
							if(currentGoal.currentValue >= currentGoal.currentGoalValue){
								currentGoal.completed = true;
							}
						}
					}
					break;
				case GoalType.Get:
					// Get needs a single event whose amount reaches the goal value; amounts do not
					// add up.
					if(item == currentGoal.item && amount >= currentGoal.currentGoalValue)
					{
						if(compareParameters(ref currentGoal, parameters)){
							currentGoal.completed = true;
						}
					}
					break;
				case GoalType.Purchase:
					// Goal item 0 accepts any item. aboveValue makes the threshold strict: with
					// goal value 10, an amount of 10 completes the goal only when aboveValue is
					// false.
					if(item == currentGoal.item || currentGoal.item == 0){//Any item
						if((!currentGoal.aboveValue && amount >= currentGoal.currentGoalValue) || 
							(currentGoal.aboveValue && amount > currentGoal.currentGoalValue)){
							if(compareParameters(ref currentGoal, parameters)){
								currentGoal.completed = true;
							}
						}
					}
					break;
				}
				// Reached only for goals that were unfinished before this event, so each
				// completion shows the window or sets the pending flag once.
				if(currentGoal.completed){
					if(showOnCompleted)
						dailyGoalHelper.showDailyGoalWindow();
					else
						_pendingCompleted = true;
				}
			}
		}
		SaveGoals();
	}

	/// <summary>
	/// Progress means a nonzero currentValue; Action goals have no partial state and always count
	/// as not in progress.
	/// </summary>
	private bool GoalIsInProgress(GoalInfo goalInfo){
		if(goalInfo.completed)
			return false;
		switch(goalInfo.type){
			case GoalType.Action:
				return false;
			case GoalType.Collect:
			case GoalType.Get:
			case GoalType.Play:
			case GoalType.Use:
			case GoalType.Purchase:
				if(goalInfo.currentValue > 0)
					return true;
				break;
		}
		return false;
	}

	/// <summary>
	/// For each tier, records the identifier and a status of completed, some progress or unstarted,
	/// plus the period's total prize.
	/// </summary>
	private void TrackLapsedGoals(){
		goalPeriodFinishedParams = new Dictionary<string, object>();
		for(int i = 0; i < NUM_OF_TIERS; i++){
			if(currentGoals[i] == null)
				continue;
			goalPeriodFinishedParams.Add("Task "+ (i+1) + " Type", currentGoals[i].identifier.ToString());
			string status = "completed";
			if(GoalIsInProgress(currentGoals[i]))
				status = "some progress";
			else if(!currentGoals[i].completed)
				status = "unstarted";
			goalPeriodFinishedParams.Add("Task "+ (i+1) +" Status", status);
		}
		goalPeriodFinishedParams.Add("Total Prize", _totalReward);
	}

	public void DispatchAction(string goalId){
		if(dailyGoalHelper == null)
			return;
		dailyGoalHelper.dispatchAction(goalId);
	}
	/// <summary>
	/// A goal with no parameter dictionary matches any event. Otherwise every declared key must be
	/// present in the event and pass the helper's comparison.
	/// </summary>
	private bool compareParameters(ref GoalInfo goal, Dictionary<string, object> eventParameters){
		if(goal.parameters == null)
			return true;
		if(goal.parameters.Count > 0 && eventParameters == null)
			return false;
		foreach (string key in goal.ParameterKeys) {
			if(eventParameters.ContainsKey(key))
			{
				object goalValue = goal.parameters[key];
				object eventValue = eventParameters[key];
				bool result = dailyGoalHelper.compareParameter(key, ref goalValue, eventValue);
				// Writes back any value the helper changed through ref.
				goal.parameters[key] = goalValue;
				if(!result)
				{
					return false;
				}
			}
			else {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Refreshes each definition's availability from player level and helper conditions. Before a
	/// first set is collected, a firstGoal definition is returned as soon as it is reached, and a
	/// forceTest goal is returned when AllowedDevices.CompanyDevice is true; otherwise available
	/// non-first goals are rolled by weight.
	/// </summary>
	private GoalInfo getRandomGoalForTier(List<GoalInfo> tierList){
		if(tierList == null || tierList.Count == 0)
			return null;
		List<GoalInfo> hackGoals = null;
		if(_resetGoalsHack)
			hackGoals = new List<GoalInfo>();
		RandomSet rand = new RandomSet();
		for (int i =0; i<tierList.Count; i++)
		{
			GoalInfo goal = tierList[i];
			// The currency parameter is refreshed from the helper before the condition check, so
			// availability uses the current currency.
			if(goal.parameters != null && goal.parameters.ContainsKey("currency"))
			{
				goal.parameters["currency"] = dailyGoalHelper.getParameter("currency");
			}
			var conditionsAvail = dailyGoalHelper.availableConditions(goal.identifier, goal.conditions, goal.parameters);
			var playerLevel = App.Player.level >= goal.levelReq;
			goal.isAvailable = playerLevel && conditionsAvail;
			if(!firstSetCompleted && goal.firstGoal)
				return goal;
			if(goal.forceTest && AllowedDevices.CompanyDevice())
				return goal;
			if(goal.isAvailable && !goal.firstGoal){
				rand.add(i, goal.weight);
				if(_resetGoalsHack)
					hackGoals.Add(goal);
			}
		}
		// Stepping mode picks by _counter and wraps: with 3 available goals, counter 4 picks the
		// second.
		if(_resetGoalsHack && hackGoals.Count > 0)
			return hackGoals[_counter % hackGoals.Count];
		return tierList[rand.roll()];
	}
	
	/// <summary>
	/// If the tier is empty, the whole set is rolled again; the helper may update the goal before
	/// it is returned.
	/// </summary>
	public GoalInfo getCurrentGoalInfo(int tierIndex)
	{
		if(tierIndex >= NUM_OF_TIERS)
			return null;

		if(currentGoals[tierIndex] == null){
			setUpTasks();
		}
		dailyGoalHelper.UpdateGoal(ref currentGoals[tierIndex]);
		return currentGoals[tierIndex];
	}

	/// <summary>
	/// Searches every tier by identifier and returns the shared definition object.
	/// </summary>
	private GoalInfo getGoalInfoDefinition(string id){
		for(int i = 0; i < NUM_OF_TIERS; i++)
		{
			List<GoalInfo> tierList = goalInfoList[i];
			foreach (GoalInfo goalInfo in tierList) {
				if(goalInfo.identifier == id)
					return goalInfo;
			}
		}
		return null;
	}

	/// <summary>
	/// Time left until timeCreated plus goalRefreshTimer, clamped to zero once that time has
	/// passed.
	/// </summary>
	public TimeSpan remainTime()
	{
		DateTime expireDate = timeCreated.AddSeconds(goalRefreshTimer);
		if((expireDate - DateTimeCheat.UtcNow).TotalSeconds < 0)
			return new TimeSpan(0);
		return (expireDate - DateTimeCheat.UtcNow);
	}

	/// <summary>
	/// Pays _totalReward only when all three goals are done and not yet paid. If tier 0 is a first
	/// goal, later rolls switch to weighted picks.
	/// </summary>
	public void collectReward(){
		if(completedGoals != NUM_OF_TIERS || _rewardCollected)
			return;
		if(currentGoals[0].firstGoal)
			firstSetCompleted = true;

		dailyGoalHelper.collectReward(_totalReward);
		_rewardCollected = true;
		SaveGoals();
	}

	/// <summary>
	/// Returns 0 if any tier is empty, even when other tiers are completed.
	/// </summary>
	public int completedGoals{
		get{
			int completedCounter = 0;
			for(int i = 0; i < NUM_OF_TIERS; i++)
			{
				if(currentGoals[i] == null)
					return 0;
				if(currentGoals[i].completed)
					completedCounter++;
			}
			return completedCounter;
		}
	}

	/// <summary>
	/// Tiers in definitions start at 1; tiers outside 1 to 3 are dropped.
	/// </summary>
	public void AddGoal(GoalInfo goal){
		int tierIndex = goal.tier -1;
		if(tierIndex < 0 || tierIndex >= NUM_OF_TIERS)
			return;
		goalInfoList[tierIndex].Add(goal);
	}

	/// <summary>
	/// Replaces an expired set and clears the pending-completed flag.
	/// </summary>
	public void RefreshDailyGoals(){
		LoadOnFeatureAvailable();
		if(RefreshTasks()){
			TrackLapsedGoals();
			setUpTasks();
		}
		_pendingCompleted = false;
	}

	/// <summary>
	/// Rolls all tiers in stepping mode, then advances _counter so the next call picks the next
	/// goal in each tier.
	/// </summary>
	public void QAHACKResetDailyGoals(){
		_resetGoalsHack = true;
		LoadOnFeatureAvailable();
		setUpTasks();
		_counter++;
		_resetGoalsHack = false;
	}

	/// <summary>
	/// Rolls all tiers with the normal weighted pick.
	/// </summary>
	public void QAHACKResetRandomDailyGoals(){
		_resetGoalsHack = false;
		LoadOnFeatureAvailable();
		setUpTasks();
	}

	/// <summary>
	/// Marks goals complete in memory only; the change is saved at the next SaveGoals.
	/// </summary>
	public void QAHACKCompleteAllGoals(){
		for(int i = 0; i < NUM_OF_TIERS; i++){
			if(currentGoals[i] != null)
				currentGoals[i].completed = true;
		}
	}

}
