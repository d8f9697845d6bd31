using UnityEngine;

/// <summary>
/// Shows which field types the Compact attribute draws. The summary on each field says when it has
/// no effect.
/// </summary>
public class CompactExample : MonoBehaviour 
{
	#region Vector2_Editor_Class
	/// <summary>
	/// This attribute will work 
	/// </summary>
	[Compact]
	public Vector2 vector2; 
	#endregion
	
	#region Vector3_Editor_Class
	/// <summary>
	/// This attribute will work 
	/// </summary>
	[Compact]
	public Vector3 vector3;
	#endregion
	
	#region Vector4_Editor
	[Compact]
	public Vector4 vector4;
	#endregion
	
	#region Bounds_Editor_Parse
	/// <summary>
	/// The Bounds attribute has no editor and will not work.
	/// </summary>
	[Compact]
	public Bounds bounds;
	#endregion
	
	#region Rect_Editor
	/// <summary>
	/// If editor parsing is disabled in the plugin, this will not work.
	/// </summary>	
	[Compact]
	public Rect rect;
	#endregion
	
	#region Quaternion_Editor
	/// <summary>
	/// If StandardEditor is enabled and both editor options are disabled, this will not work.
	/// </summary>
	[Compact]
	public Quaternion quaternion;
	#endregion
}
