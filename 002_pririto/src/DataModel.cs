/// <summary>
/// Base type of the storage models. ModelFactory builds them and StorageManager holds them under
/// their data keys; DefaultModel carries the data, version and update logic.
/// </summary>
public abstract class DataModel
{
}
