/// <summary>
/// Game goal definitions; LoadDefinition registers each through AddGoal into DailyGoalsManager.
/// </summary>
public abstract class GoalSet
{
	private DailyGoalsManager dgm;
	public abstract void LoadDefinition();
	
	protected void AddGoal(GoalInfo goalInfo){
		if(dgm == null)
			dgm = DailyGoalsManager.Instance;
		dgm.AddGoal(goalInfo);
	}
}
