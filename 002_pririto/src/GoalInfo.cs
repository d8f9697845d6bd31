/*
 * Holds one daily goal definition and its state for the current period. The constructor stores the
 * fixed settings and turns the parameter name list into a dictionary of null values. setUp rolls
 * the target value and reward for a new period. getSerializableObject and parseSerializableObject
 * save and restore the rolled values, progress, parameters and completion as a dictionary. The
 * manager uses one instance per definition as the active goal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoalInfo
{
	public const string goal_id_key = "goal_id";
	public const string goal_goalvalue_key = "goal_goalvalue";
	public const string goal_reward_key = "goal_reward";
	public const string goal_currvalue_key = "goal_currvalue";
	public const string goal_parameters_key = "goal_parameters";
	public const string goal_completed_key = "goal_completed";
	/// <summary>
	/// Reward choices; setUp picks one at random as currentReward.
	/// </summary>
	public int[] rewards;
	public GoalInfo(string id, GoalType type, int tier, int weight, int item = 0, int reward = 0, int[] rewards = null, string range = "1", int levelReq = 1, bool firstGoal = false, GoalUIType uiType = GoalUIType.Text, string[] parameters = null, string[] conditions = null, string defaultDescription = "", bool forceTest = false, bool aboveValue = false){
		identifier = id;
		_type = type;
		_item = item;
		_tier = tier;
		_weight = weight;
		this.aboveValue = aboveValue;
		// A null or empty array falls back to a one-element array holding reward, so setUp always
		// has an entry to pick.
		if(rewards != null && rewards.Length > 0)
			this.rewards = rewards;
		else
			this.rewards = new int[1]{reward};

		this.range = range;
		_levelReq = levelReq;
		_firstGoal = firstGoal;
		_uiType = uiType;
		_defaultDescription = defaultDescription;
		_conditions = conditions;

		// Null or empty names are skipped, and a duplicate name throws from Dictionary.Add.
		// _parameterKeys keeps names in insertion order; the manager loops over it while assigning
		// dictionary values.
		if(parameters != null && parameters.Length > 0){
			_parameters = new Dictionary<string, object>();
			_parameterKeys = new List<string>();
			for(int i = 0; i < parameters.Length; i++)
			{
				if(parameters[i] != null && parameters[i].Length > 0){
					_parameters.Add(parameters[i], null);
					_parameterKeys.Add(parameters[i]);
				}
			}
		}
		this.forceTest = forceTest;
	}

	#region private members
	private GoalType _type;
	private int _item;
	private int _tier;
	private int _weight;
	/// <summary>
	/// Target spec: "a-b" for an inclusive integer range, "a,b,c" for a list to pick from, or a
	/// single number.
	/// </summary>
	private string range;
	private GoalUIType _uiType;
	private bool _firstGoal = false;
	private int _levelReq = 1;
	private string[] _conditions;
	private string _description;
	private string _defaultDescription;
	private Dictionary<string, object> _parameters;
	private List<string> _parameterKeys;

	#endregion

	#region public members
	public string identifier { get; set; }
	public bool isAvailable { get; set;}
	public bool completed {get; set;}
	public int weight{
		get{ return _weight;}
	}
	public string description{
		get{
			return _description;
		}
		set{
			_description = value;
		}
	}
	public GoalType type{
		get{ return _type;}
	}
	public int item{
		get{ return _item;}
	}
	public int tier{
		get{ return _tier;}
	}
	public int levelReq{
		get{ return _levelReq;}
	}
	public bool firstGoal{
		get{ return _firstGoal;}
	}
	public GoalUIType uiType{
		get{ return _uiType;}
	}

	public string defaultDescription{
		get{ return _defaultDescription;}
	}

	public string[] conditions{
		get{ return _conditions;}
	}

	public Dictionary<string, object> parameters{
		get{ return _parameters;}
	}
	#endregion

	#region goal values
	private decimal _goalValue = 0;
	private decimal _currentValue = 0;
	private decimal _currentReward = 0;
	public decimal currentReward{
		get{ return _currentReward;}
	}

	public decimal currentGoalValue{
		get{ return _goalValue;}
	}

	public decimal currentValue{
		get{ return _currentValue;}
		set{
			_currentValue = value;
		}
	}

	public List<string> ParameterKeys{
		get{ return _parameterKeys;}
	}

	#endregion



	public bool forceTest{get;set;}
	public bool aboveValue {get;set;}
	//Methods
	public void setUp()
	{
		// IndexOf > 0 needs the separator after the first character. For "5-10", integer
		// Random.Range excludes its maximum, so 10+1 gives a value from 5 to 10.
		if(range.IndexOf('-') > 0){
			string[] rangeArray = range.Split(new char[]{'-'}, 2);
			if(rangeArray.Length == 2){
				_goalValue = UnityEngine.Random.Range(int.Parse(rangeArray[0]), int.Parse(rangeArray[1])+1);
			}
		}else if(range.IndexOf(',') > 0){
			string[] valueArray = range.Split(new char[]{','});
			if(valueArray.Length > 0){
				// Integer Random.Range returns an index from 0 to Length-1, so "3,5,8" picks one
				// of the three values.
				int index = UnityEngine.Random.Range(0, valueArray.Length);
				_goalValue = decimal.Parse(valueArray[index]);
			}
		}else{
			_goalValue = decimal.Parse(range);
		}

		// Clears progress and completion for the new period.
		_currentValue = 0;
		completed = false;
		_currentReward = rewards[UnityEngine.Random.Range(0, rewards.Length)];
	}

	public Dictionary<string, object> getSerializableObject(){
		Dictionary<string, object> baseDict = new Dictionary<string, object>();
		baseDict.Add(GoalInfo.goal_id_key, identifier);
		// Numbers are stored as strings and read back with decimal.Parse in
		// parseSerializableObject.
		baseDict.Add(goal_goalvalue_key, _goalValue.ToString());
		baseDict.Add(goal_currvalue_key, _currentValue.ToString());
		baseDict.Add(goal_reward_key, _currentReward.ToString());
		baseDict.Add(goal_completed_key, completed);
		// The dictionary itself is added and is serialized along with the goal.
		if(_parameters != null)
			baseDict.Add(goal_parameters_key, _parameters);
		return baseDict;
	}

	public void parseSerializableObject(Dictionary<string, object> objectGoalInfo){
		// Data saved under another identifier is ignored; data without an id is applied.
		if(objectGoalInfo.ContainsKey(GoalInfo.goal_id_key) && objectGoalInfo[GoalInfo.goal_id_key].ToString() != identifier){
			return;
		}
		if(objectGoalInfo.ContainsKey(goal_goalvalue_key))
		{
			_goalValue = decimal.Parse(objectGoalInfo[goal_goalvalue_key].ToString());
		}
		if(objectGoalInfo.ContainsKey(goal_currvalue_key))
		{
			_currentValue = decimal.Parse(objectGoalInfo[goal_currvalue_key].ToString());
		}
		if(objectGoalInfo.ContainsKey(goal_reward_key)){
			_currentReward = decimal.Parse(objectGoalInfo[goal_reward_key].ToString());
		}

		if(objectGoalInfo.ContainsKey(goal_parameters_key)){
			Dictionary<string, object> savedParams = objectGoalInfo[goal_parameters_key] as Dictionary<string, object>;
			if(savedParams != null){
				// Replaces the dictionary with the saved pairs; _parameterKeys stays as the
				// constructor built it.
				_parameters = new Dictionary<string, object>();
				foreach (KeyValuePair<string, object> pair in savedParams) {
					_parameters.Add(pair.Key, pair.Value);
				}
			}
		}

		if(objectGoalInfo.ContainsKey(goal_completed_key)){
			completed = (bool) objectGoalInfo[goal_completed_key];
		}
	}
	public override string ToString ()
	{
		return "Id:" + identifier + " type:" + type + " tier:" + tier + " item:" + item;
	}
}
