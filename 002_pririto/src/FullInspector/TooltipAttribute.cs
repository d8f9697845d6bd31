/*
 * Attribute holding tooltip text for a field or property, as on Beacon.onlyBeckonOnce.
 */
namespace FullInspector
{
	[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
	public class TooltipAttribute : System.Attribute
	{
		public string Tooltip;

		public TooltipAttribute(string tooltip)
		{
			Tooltip = tooltip;
		}
	}
}
