using UnityEngine;

/// <summary>
/// Marks a vector, rect or bounds field to be drawn on one line in the inspector.
/// </summary>
public class CompactAttribute : PropertyAttribute
{
}
