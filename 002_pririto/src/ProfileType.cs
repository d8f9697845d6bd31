/// <summary>
/// Profile kinds numbered 0 to 4, with Purchase set apart at -1.
/// </summary>
public enum ProfileType
{
    MainMenu,
    Game,
    Clubs,
    SlotsLiteGame,
    SlotsLiteMenu,

    Purchase = -1
}
