/*
 * Maps a DefaultDataType to the display string for a UI field: the player support id, the client
 * version, a support email chosen from the player's total purchase, or club points earned for
 * three events. Any other type yields "No Data".
 */
using UnityEngine;
using pririto.storage;

public class UIDataBinding
{
    public static string BindData(DefaultDataType type)
    {
        switch(type)
        {
            case DefaultDataType.SUPPORT_ID:
                return App.Player.support;

            case DefaultDataType.VERSION:
                return DeviceIdPlugin.GetClientVersion();

            case DefaultDataType.EMAIL:
                // The purchase total is passed to GetSupportEmail as an int parsed from its string
                // form.
                return App.Config.GetSupportEmail(int.Parse(App.Player.TotalPurchase.ToString()));
					
            case DefaultDataType.CLUB_BONUS_CREDITS:
					return ClubManager.ClubPointsEarned_CollectBonus.ToString();
				
            case DefaultDataType.CLUB_LEVELUP:
					return ClubManager.ClubPointsEarned_LevelUp.ToString();
				
            case DefaultDataType.CLUB_BIGWIN:
					return ClubManager.ClubPointsEarned_BigWin.ToString();

            default:
                return "No Data";
        }
    }
}
