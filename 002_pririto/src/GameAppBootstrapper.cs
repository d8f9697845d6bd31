using UnityEngine;

/// <summary>
/// A simple class that allow us the switching game's GameApp/prefab
/// </summary>
[ExecuteInEditMode]
public class GameAppBootstrapper : MonoBehaviour
{
	// The game to inject
	[SerializeField]
	public AllTheGames _GameToBootstrap;

	/// <summary>
	/// Change tracking for the edit-mode Update.
	/// </summary>
	private AllTheGames _LastGameToBootstrap;
	
	// Resource path of the game to load from Resources.load
	[HideInInspector]
	public string GamePathName
	{
		
		get
		{
			// For example, a value named X gives "SlotsApp_X".
			return "SlotsApp_" + _GameToBootstrap.ToString();
		}
	}
	
	void Awake()
	{
		TryToLoadApp();	
	}

	void Update()
	{
		if ( Application.isPlaying )
		{
			return;
		}

		// In the editor, changing the chosen game destroys any App in the scene and loads the new
		// one.
		if ( _LastGameToBootstrap != _GameToBootstrap )
		{
			if ( HasApp() )
			{
				DestroyImmediate(ExistingApp.gameObject);
			}

			TryToLoadApp();
		}
	}
	
	private void TryToLoadApp()
	{		
		// Only loads in edit mode, so the call from Awake does nothing in play mode.
		if ( Application.isPlaying )
		{
			return;
		}
		
		// Check that we don't have an existing app
		if(!HasApp())
		{
			string pathInResources = "game/" + _GameToBootstrap.ToString() + "/" + GamePathName;
			
			GameObject gameToInject = Resources.Load(pathInResources) as GameObject;
			
			// A missing prefab leaves _LastGameToBootstrap unchanged, so the editor retries on
			// every Update.
			if(gameToInject == null)
			{
				return;
			}
			
			GameObject injectedGame = Object.Instantiate(gameToInject) as GameObject;
			
			injectedGame.name = GamePathName + "App (store copy)";
		}

		_LastGameToBootstrap = _GameToBootstrap;
	}
	
	private bool HasApp()
	{
		bool result = false;
		
		if(null != ExistingApp)
		{
			result = true;
		}
		
		return result;
	}

	private App ExistingApp
	{
		get
		{
			return FindObjectOfType(typeof(App)) as App;
		}
	}
}
