/// <summary>
/// Values a DefaultDataBind label can show, resolved by UIDataBinding.BindData.
/// </summary>
public enum DefaultDataType
{
	SUPPORT_ID,
	VERSION,
	EMAIL,
	CLUB_BONUS_CREDITS,
	CLUB_LEVELUP,
	CLUB_BIGWIN
}
