/// <summary>
/// DEFAULT keeps the order the store selection returns; PRICE sorts by sale price.
/// </summary>
public enum PackageOrder
{
	DEFAULT,
	PRICE
}
