/// <summary>
/// Goal sub types sent with GoalType.Collect; 2 is the "get N collection items" goal.
/// </summary>
public enum GoalSubType
{
	ANY_NORMAL_ITEMS = 2
}
