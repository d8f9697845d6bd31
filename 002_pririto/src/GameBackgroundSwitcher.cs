using UnityEngine;

public class GameBackgroundSwitcher : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{ 
		LoadBackground(App.Config.gamePathName);
	}
	
	public void LoadBackground(string gameName)
	{
		// destroy previous children
		if (Application.isPlaying)
		{
			foreach (Transform childTransform in transform)
				NGUITools.Destroy(childTransform.gameObject);
		}
		else
		{
			foreach (Transform childTransform in transform)
				NGUITools.DestroyImmediate(childTransform.gameObject);
		}
		
		// The prefab path is built from the game name, so each game needs
		// Resources/game/<name>/Background_<name>.
		string prefabPath     = "game/" + gameName + "/Background_" + gameName;
        
        // Load external prefab so respective art can be applied
        var prefab = Resources.Load(prefabPath, typeof(GameObject)) as GameObject;

        // With no matching prefab the container is left empty, because the old children are
        // already removed.
        if (prefab == null)
		{
			return;
		}
        
		GameObject result = NGUITools.AddChild(gameObject, prefab, false);
	}
}
