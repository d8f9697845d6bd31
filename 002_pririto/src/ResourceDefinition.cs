/// <summary>
/// Names of the purchasable resources, as used for package types and purchase rewards.
/// </summary>
public static class ResourceDefinition
{
	public const string CREDITS = "credits";
}
