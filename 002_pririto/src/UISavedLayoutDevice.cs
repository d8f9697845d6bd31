/// <summary>
/// Phone is 0 and the default. Tablet is 1.
/// </summary>
public enum UISavedLayoutDevice
{
    Phone = 0,
    Tablet
}
