/// <summary>
/// Every number is explicit and unique, 0 to 19, so a new entry takes 20 and reordering lines
/// changes nothing.
/// </summary>
public enum TrackerPurchasePoints
{
    Resumed = 0,
    Store_Lobby_Button_Credits = 1,
    Store_Lobby_Button_Coins = 2,
    LTO_Lobby_Button = 3,
    Shopping_Cart_Lobby = 4,
    Powerups_Game_Button = 5,
    Plus_5_Balls_Game_Button = 6,
    Buy_1_Key_Treasure_Chest = 7,

	Plus_Button_Card_Screen_Credits = 8,
	Plus_Button_Card_Screen_Powerups = 9,
	Plus_Button_Treasure_Screen_Keys = 10,
	Low_Powerups_Warning_Card_Screen = 11,

	Plus_Button_Slots_Lite = 12,
	More_Lobby_Button_Slots_Lite = 13,
	Store_Game_Button_Slots_Lite = 14,

	Scratch_Card_Upsell_Button = 15,

	Mega_Card_Rebuy_Button = 16,
    Low_Credits_Warning_Card_Screen = 17,

    Event_Tickets_Buy_Button = 18,

    UNKNOWN = 19
}
