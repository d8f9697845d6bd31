/*
 * Swaps level-specific art into the shared symbol and background NGUI atlases, and loads
 * downloadable level definitions and textures. LoadAtlases picks a level, either the one passed in
 * or LevelManager.CurrentLevel, and builds the asset names. It fetches each atlas prefab through
 * LoadAsset and points the reference atlas's replacement at it, so widgets bound to the reference
 * atlas draw the level's art. ClearReplacementAtlases undoes those swaps. Downloadable content
 * comes from Resources under "download/<game>/" in the editor and from LoadRemoteAsset bundles on
 * devices.
 */
using UnityEngine;

public class LevelAtlasLoader : MonoBehaviour
{
	public static bool loadedFromMenu;
	private static LevelAtlasLoader _instance = null;
	/// <summary>
	/// Finds the scene's loader on first access and caches it; it never creates one, so it is null
	/// when none is in the scene.
	/// </summary>
	public static LevelAtlasLoader Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(LevelAtlasLoader)) as LevelAtlasLoader;
			}
			
			return _instance;
		}
	}

	public UIAtlas symbolsReferenceAtlas;
	private GameObject symbolsReplacementAtlas;
	
	private GameObject BGReplacementAtlas;
	public UIAtlas BGReferenceAtlas;

	public SlotGameDefaultLevelSettings defaultLevelInEditor;

	public static bool portraitScreen = false;
	ScreenOrientation lastScreenOrientation;
	int lastScreenHeight = Screen.height, lastScreenWidth = Screen.width;

	[System.Serializable]
	public class SlotGameDefaultLevelSettings
	{
		public bool disableSymbolSwapInEditor;
	}

	
	public void Awake()
	{		
		Init();
	}
	
	public void Init()
	{
		lastScreenOrientation = Screen.orientation;
	}

	public void LoadAtlases(LevelDefinition levelDefinitionToLoad = null)
	{	
		string postFix = "_symbols";
		string levelName = string.Empty;
		string BGName = string.Empty;
		bool isDownloadOnly = false;

		// With no argument the current level supplies the background set name; with an argument
		// the name is derived instead, e.g. level "Gold" loads "Gold_symbols" and "Gold_BG", both
		// from the bundle named "Gold".
		if(levelDefinitionToLoad == null)
		{
			if(levelName == string.Empty && LevelManager.Instance == null)
			{ return; }

			levelName = LevelManager.CurrentLevel.levelName;
			BGName = LevelManager.CurrentLevel.backgroundSetName;
			isDownloadOnly = LevelManager.CurrentLevel.downloadOnly;
		}
		else
		{
			levelName = levelDefinitionToLoad.levelName;
			BGName = levelName+"_BG";

			isDownloadOnly = levelDefinitionToLoad.downloadOnly;
		}

		// The bundle is looked up by level name, so a downloadable level's atlases must live in a
		// bundle named after the level.
		symbolsReplacementAtlas = LoadAsset(levelName, levelName+postFix, isDownloadOnly);
		
		if(symbolsReplacementAtlas != null)
		{
			UIAtlas atlas = symbolsReplacementAtlas.GetComponent(typeof(UIAtlas)) as UIAtlas;
			symbolsReferenceAtlas.replacement = atlas;
		}
				
		// The background swap only happens when a background reference atlas is assigned in the
		// scene; otherwise only symbols change.
		if(BGReferenceAtlas != null)
		{
			BGReplacementAtlas = LoadAsset(levelName, BGName, isDownloadOnly, false);

			if(BGReplacementAtlas != null)
			{
				BGReferenceAtlas.replacement = BGReplacementAtlas.GetComponent(typeof(UIAtlas)) as UIAtlas;
			}
		}
	}
	
	/// <summary>
	/// Only resets a reference atlas if this loader loaded a replacement for it; clearing
	/// spriteMaterial as well drops the material the replacement supplied.
	/// </summary>
	public void ClearReplacementAtlases()
	{
		if(symbolsReplacementAtlas != null)
		{
			symbolsReferenceAtlas.replacement = null;
			symbolsReferenceAtlas.spriteMaterial = null;
		}
		
		if(BGReplacementAtlas != null)
		{
			BGReferenceAtlas.replacement = null;
			BGReferenceAtlas.spriteMaterial = null;
		}
	}
	
	/// <summary>
	/// Returns null whenever the asset is missing. Download-only assets come from Resources
	/// "download/&lt;game&gt;/" in the editor and from the named bundle on devices; built-in assets
	/// come from Resources "atlas/&lt;game&gt;/".
	/// </summary>
	GameObject LoadAsset(string bundleName, string assetName, bool downloadOnly, bool errorOnNull = true)
	{
		GameObject tempLoad = null;
		
		if(downloadOnly)
		{
			//Load atlas' from bundle download
			if(Application.isEditor)
			{
				tempLoad = Resources.Load("download/"+SlotsLiteConstants.getGame().ToString()+"/"+assetName, typeof(GameObject)) as GameObject;
				return tempLoad;
			}

			AssetBundle bundle = LoadRemoteAsset.Instance.GetBundle(bundleName);

			if(bundle == null)
			{
				return null;
			}
			
			return bundle.Load(assetName, typeof(GameObject)) as GameObject;

		}
		else
		{
			string assetPath = "atlas/"+SlotsLiteConstants.getGame().ToString()+"/"+assetName;
			tempLoad = Resources.Load( assetPath, typeof(GameObject)) as GameObject;

			if(tempLoad != null)
			{
				return tempLoad;
			}
		}

		return null;
	}
	
	/// <summary>
	/// The definition asset inside a bundle shares the bundle's name, so one name serves as both
	/// the bundle key and the asset key.
	/// </summary>
	public LevelDefinition GetLevelDefinitionFromBundle(string bundleName)
	{
		//Don't download the levelDefinition, just load from bundle

		if(Application.isEditor)
		{
			string path = "download/"+SlotsLiteConstants.getGame().ToString()+"/"+bundleName;
			LevelDefinition levelDefinition = Resources.Load(path, typeof(LevelDefinition)) as LevelDefinition;

			return levelDefinition;
		}

		AssetBundle bundle = LoadRemoteAsset.Instance.GetBundle(bundleName);

		if(bundle == null)
		{
			return null;
		}
		
		return bundle.Load(bundleName, typeof(LevelDefinition)) as LevelDefinition;
	}

	/// <summary>
	/// Built-in Resources are checked first with the full, possibly nested name. Downloadable
	/// lookups then use only the last path segment, e.g. "logos/Gold_logo" becomes "Gold_logo".
	/// Returns null when nothing is found.
	/// </summary>
	public Texture LoadTextureFromBundle(string bundleName, string textureName, bool isDownloadable)
	{
		string assetPath = "atlas/"+SlotsLiteConstants.getGame().ToString()+"/"+textureName;
		
		Texture tempTex = Resources.Load(assetPath) as Texture;
		
		//CHECK BUILT-IN ASSETS FIRST
		if(tempTex != null)
		{
			return tempTex;
		}

		if(tempTex == null && isDownloadable)
		{
			string[] seperateAtlasName = textureName.Split('/');
			if(seperateAtlasName.Length > 1)
			{
				textureName = seperateAtlasName[seperateAtlasName.Length-1];
			}
			
			if(Application.isEditor)
			{
				assetPath = "download/"+SlotsLiteConstants.getGame().ToString()+"/"+textureName;
				tempTex = Resources.Load(assetPath) as Texture;
				
				if(tempTex != null)
				{
					return tempTex;
				}
			}
			else
			{
				AssetBundle bundle = LoadRemoteAsset.Instance.GetBundle(bundleName);	//remote atlases get bundle named same as atlas
				if(bundle == null)
				{
					return tempTex;
				}
				
				Texture tempTexture = bundle.Load(textureName, typeof(Texture)) as Texture;
				
				if(tempTexture != null)
				{	
					return tempTexture;
				}
				
			}//end else is not editor
			
		} //end if texture not in resources and isDownloadable
		
		return tempTex;
	}

}
