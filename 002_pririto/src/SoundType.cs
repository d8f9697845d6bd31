/// <summary>
/// Sound identifiers count up from LOBBY_MUSIC at zero with no gaps, so BEEP_28 is 38; blank lines
/// only group entries, and inserting a member shifts every later value.
/// </summary>
public enum SoundType
{
    LOBBY_MUSIC = 0,
    GAME_MUSIC,
    PURCHASE,
    LEVEL_UP,

    BUY_KEY,    
    OPEN_CHEST,
    EARN_WINNINGS,
    ADD_UP_WINNINGS,

    DAUB_SUCCESS,
    DAUB_FAIL,
    DAUB_CHEST,
    DAUB_COIN,
    BINGO_WIN,
    BINGO_LOSE,

    POWERUP_CHARGE_1,
    POWERUP_CHARGE_2,
    POWERUP_CHARGE_3,
    POWERUP_CHARGING,

    TOWERFALL_BOOM,
    TOWERFALL_HOORAY,
    EVENTS_BONK,
    TOURNAMENT_BINGO_WIN,
    WATERWELL_DROP,
    WATERWELL_SPLASH,
    TURKEY_DAUB,
    TURKEY_BINGO,
    ENTER_ROOM,
    FAILED_PURCHASE,

    WIN_STAIRWAY,
    BIG_WIN,
    WIN_BINGO,
    BEEP,

    BEEP_2,
    BUTTON_CUTE,
    SELECT03,
    SELECT60,
    WIN_TINY03,

    BEEP_1,
    BEEP_28,
}
