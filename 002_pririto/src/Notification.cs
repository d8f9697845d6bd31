using System.Collections;

/// <summary>
/// A message posted through NotificationCenter: who sent it, its name (the method called on the
/// observers) and optional data.
/// </summary>
public class Notification
{
	public object sender;
	public string name;
	public Hashtable data;

	public Notification(object sender, string name) : this(sender, name, null)
	{
	}

	public Notification(object sender, string name, Hashtable data)
	{
		this.sender = sender;
		this.name = name;
		this.data = data;
	}
}
