/// <summary>
/// A leaderboard period ("hourly", "daily" or "weekly"): its length in minutes and the range of
/// credits a simulated rival wins over the whole period.
/// </summary>
public class LeaderboardData
{
	public string name;
	public int minutes;
	public int lowThreshold;
	public int highThreshold;

	public LeaderboardData(string name, int minutes, int lowThreshold, int highThreshold)
	{
		this.name = name;
		this.minutes = minutes;
		this.lowThreshold = lowThreshold;
		this.highThreshold = highThreshold;
	}
}
