/// <summary>
/// NONE is the field default; receipts of any type not handled show the purchase title.
/// </summary>
public enum ReceiptType
{
	NONE,
	PURCHASE,
	AWARD,
	GIFT
}
