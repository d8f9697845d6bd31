/// <summary>
/// A screen position (pixels) the autopilot bot picks for AutoPilot to tap.
/// </summary>
public class AutoPilotPosition
{
	public float X;
	public float Y;
}
