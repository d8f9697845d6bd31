/// <summary>
/// Why the store was opened, read when it closes.
/// </summary>
public enum StoreOpenedContext
{
	NONE,
	OUT_OF_CREDITS
}
