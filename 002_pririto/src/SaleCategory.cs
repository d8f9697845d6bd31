/// <summary>
/// Sale takes SaleType.normal_sale's value, 1, and TimedSale is fixed at 2.
/// </summary>
public enum SaleCategory
{
    Sale = SaleType.normal_sale,
    TimedSale = 2
}
