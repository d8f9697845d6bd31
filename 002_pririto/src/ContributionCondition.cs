/// <summary>
/// Contribution conditions numbered from zero, with NONE last at five.
/// </summary>
public enum ContributionCondition
{
    LEVEL_UP,
    PURCHASE_PACKAGE,
    BONUS_COLLECT,
    FLUSH_OR_BETTER,
    BIG_WIN,
    NONE
}
