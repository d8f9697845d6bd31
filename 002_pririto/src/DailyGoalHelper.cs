/*
 * Default goal hooks for DailyGoalsManager. Every condition and parameter check passes and the
 * feature reports unavailable. Descriptions are localized by goal identifier, with the default
 * description as fallback, and rewards are added as player credits.
 */
using System.Collections.Generic;
using UnityEngine;
public abstract class DailyGoalHelper
{
	public virtual bool availableConditions(string goalId, string[] conditions)
	{
		return true;
	}

	public virtual bool availableConditions(string goalId, string[] conditions, Dictionary<string, object> parameters)
	{
		return true;
	}

	public virtual object getParameter(string parameter)
	{
		return null;
	}

	public virtual bool isDailyGoalsAvailable(){
		return false;
	}
	
	public virtual string getTaskLocalization(ref GoalInfo goal){
		return Localization.Localize(goal.identifier, goal.defaultDescription);
	}

	public virtual void dispatchAction(string goalId){
		
	}

	public virtual void UpdateGoal(ref GoalInfo goal){
	}

	public virtual bool compareParameter(string parameterName, ref object goalValue, object eventValue){
		// Both values are cast to string, so this default suits string parameters; a value an
		// override writes to goalValue is stored back into the goal by the manager.
		return (string) goalValue == (string) eventValue;
	}

	public virtual void showDailyGoalWindow(){
	}

	public virtual void collectReward(decimal reward){
		App.Player.AddCredits(reward, true);
	}
}
