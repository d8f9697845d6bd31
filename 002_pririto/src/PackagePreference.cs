/// <summary>
/// Which packages the store centres its display on. DEFAULT applies no preference.
/// </summary>
public enum PackagePreference
{
	DEFAULT,
	LAST_PURCHASE,
	NEXT_VIP_LEVEL
}
