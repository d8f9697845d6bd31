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
}
