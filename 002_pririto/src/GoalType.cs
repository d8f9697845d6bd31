/// <summary>
/// Kinds of daily goal events sent to DailyGoalsManager.sendEvent.
/// </summary>
public enum GoalType
{
	Action,
	Collect,
	Get,
	Play,
	Purchase,
	Use
}
