/// <summary>
/// Locations numbered from none at zero, so florida is 1 and capeTown 30; these values differ from
/// LocationName, where florida is 0.
/// </summary>
public enum Location
{
    none = 0,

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
    egypt,
    rome,
    colorado,
    tokyo,
    shanghai,
    germany,
    canada,
    india,
    venice,
    nyNight,
    acNight,
    newOrleans,
    galap,
    moscow,
    dubaiN,
    belize,
    finland,
    capeTown,
}
