/// <summary>
/// Sizes of a currency icon, used as the sprite suffix of receipts (1 is the smallest pile).
/// </summary>
public static class AssetType
{
	public const int Small = 1;
}
