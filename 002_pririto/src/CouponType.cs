/// <summary>
/// Coupon kinds. The names are the server's type strings (parsed with Enum.Parse) and the
/// values the weight keys CouponsHandler rolls: bogo 0, bonus 1, discount 2, special 3.
/// </summary>
public enum CouponType
{
	bogo = 0,
	bonus = 1,
	discount = 2,
	special = 3,
	first_time = 4
}
