/// <summary>
/// How a daily goal row is shown: a text goal, a plain row or with an action button.
/// </summary>
public enum GoalUIType
{
	Text,
	Plain,
	DefaultButton,
	FacebookButton,
	TwitterButton
}
