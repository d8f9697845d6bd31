/// <summary>
/// Holds only None, set to -1, so zero matches no named member.
/// </summary>
public enum SaleWindowType
{
    None = -1,
}
