/// <summary>
/// Named window queue priorities; UNQUEUED windows go ahead of every queued one.
/// </summary>
public enum QueueName
{
	UNQUEUED = 0
}
