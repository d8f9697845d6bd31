/// <summary>
/// Two plain data holders: Commendable pairs a player id and name with a contribution and an avatar
/// index, and Commendation pairs a name and contribution with a group number.
/// </summary>
public class Commendable
{
	public string	id;
	public string	playerName;
	public int		contribution;
	public int      avatarID;

	public Commendable(string id, string playerName, int contribution, int avatarID)
	{
		this.id = id;
		this.playerName = playerName;
		this.contribution = contribution;
		this.avatarID = avatarID;
	}
}

public class Commendation
{
	public string	playerName;
	public int		contribution;
	public int 	    groupNum;

	public Commendation(string playerName, int contribution, int groupNum)
	{
		this.playerName = playerName;
		this.contribution = contribution;
		this.groupNum = groupNum;
	}
}
