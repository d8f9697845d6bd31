/// <summary>
/// Root view-model of a ViewModel's view; it has no data of its own yet.
/// </summary>
public class Ui
{
}
