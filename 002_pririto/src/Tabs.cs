/// <summary>
/// Tab choices: NONE is zero, then COINS through DAUBERS are 1 to 4.
/// </summary>
public enum Tabs
{
    NONE,
    COINS,
    KEYS,
    POWERUPS,
    DAUBERS
}
