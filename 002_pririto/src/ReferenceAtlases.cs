using UnityEngine;
using System;

[Serializable]
public class ReferenceAtlases : ScriptableObject 
{
    static ReferenceAtlases instance
    {
        get
        {
            // Unity objects compare false once destroyed, so a missing or unloaded asset triggers
            // a reload attempt.
            if (!_instance)
            {
                string ResourcedFilePath = "Assets/Game/ReferenceAtlases.asset";
                // The asset is loaded by its project path, so moving or renaming the file leaves
                // the instance null.
                _instance = (ReferenceAtlases)Resources.LoadAssetAtPath(ResourcedFilePath, typeof(ReferenceAtlases));

                if (!_instance)
                {
                    Debug.LogError("Could not load " + ResourcedFilePath);
                }
            }
            return _instance;
        }
    }

    static ReferenceAtlases _instance;

    // Make sure we don't get this at run-time
	[SerializeField]
    private UIAtlas emptyAtlas;
	
    // All atlases that have reference to other atlases are included in this array.
	//  This includes any font textures using other atlases.
    [HeaderAttribute("All Reference Atlases")]
    [SerializeField]
    private UIAtlas[] referenceAtlases;
	
	public static void ClearAllReferenceAtlases()
	{
        if (!Application.isEditor)
            return;
	}
	
    /// <summary>
    /// Returns an empty array rather than null when the asset could not be loaded, so callers can
    /// loop without a check.
    /// </summary>
    public static UIAtlas[] GetAllReferenceAtlases()
    {
        if (instance)
            return instance.referenceAtlases;

        return new UIAtlas[0];
    }
}
