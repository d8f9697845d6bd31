using UnityEngine;

/// <summary>
/// This will delete the Node, and its children, when exporting through the Root Export system
/// </summary>
public class DeleteOnExport : MonoBehaviour
{
    /// <summary>
    /// The flag is only a marker; the export system reads it.
    /// </summary>
    [SpaceAttribute(20)]
    [HeaderAttribute("Warning: This node & children will be deleted when exporting through the Root Export system")]
	public bool deleteOnExport = true;

}
