using Newtonsoft.Json;

/// <summary>
/// Debug JSON text of any value.
/// </summary>
public static class PrettyPrint
{
	public static string printJSON(object value, bool singleLine)
	{
		return JsonConvert.SerializeObject(value, singleLine ? Formatting.None : Formatting.Indented);
	}
}
