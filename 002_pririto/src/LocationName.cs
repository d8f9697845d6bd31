/// <summary>
/// Numbered from florida at zero; egypt is 15 because petsRock through tournament come before it.
/// </summary>
public enum LocationName
{
    florida,
    california,
    mexico,
    hawaii,
    costa_rica,
    greece,
    brazil,
    australia,
    jamaica,
    indonesia,
    france,
    london,
    petsRock,
    highStakes,
    tournament,
    egypt,
    rome,
    colorado,
    towerFall,
    waterWell,
}
