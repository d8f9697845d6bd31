using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This class is for keeping references to location assets and DLC.
/// Will load the assets and assign them at the start of scenes for keeping memory
/// down.
/// Developers must mark the location asset which should be loaded for certain scenes
/// </summary>
[Serializable]
public class LocationAsset : ScriptableObject
{
	/// <summary>
	/// The assets bundle name.  Wil be same as location name
	/// unless the location asset is a support asset
	/// </summary>
	public string LocationName;
	
	/// <summary>
	/// The atlas associated with this location.
	/// </summary>
	[Tooltip("Atlas reference for non-downloaded Location Assets")]
	public UIAtlas Atlas;
	
	/// <summary>
	/// If True, this Location is not required in Resources as a referenced atlas,
	/// because it is DOWNLOAD based, and will be loaded when it is downloaded.
	/// When Download Location Assets are set to Download-Only, they are not pre-loaded with
	/// the bundle as they normally are.
	/// </summary>
	public bool IsDownloadOnly;
	
	/// <summary>
	/// If True, this location is game-event specific, and should be set as loaded differently in the
	/// the location manager
	/// </summary>
	public bool IsGameEvent;
	
	/// <summary>
	/// If True, this is not a location asset, but an asset in support of a location.
	/// </summary>
	[Tooltip("Is this a location asset, or an asset in support of a location?")]
	public bool IsSupportAsset;
	
	/// <summary>
	/// The bundle version.
	/// </summary>
	public int BundleVersion = 1;
	
	/// <summary>
	/// Support assets that this asset needs to be considered fully downloaded and ready
	/// </summary>
	[Tooltip("Support assets that this asset needs to be considered fully downloaded and ready")]
	public LocationAsset[] Dependencies = new LocationAsset[0];
	
	
	public string BundleName
	{
		get
		{
			return LocationName;
		}
	}
	
}

public class LocationAssetManager : MonoBehaviour
{
	public const string resourceLocationAssetPath = "LocationAssets/";
	private const string editorLocationBundlePath = "LocationBundles_Server_EDITOR/";
	private const bool pointStraightToAtlases = false;
	
	/// <summary>
	/// Returns the current location atlas
	/// </summary>
	/// <value>
	/// The current location atlas
	/// </value>
	private static UIAtlas _CurrentLocationAtlas = null;
	public static UIAtlas CurrentLocationAtlas
	{
		get
		{
			return _CurrentLocationAtlas;
		}
	}
	
	/// <summary>
	/// Returns the support atlases array for adding to
	/// panel.
	/// </summary>
	/// <value>
	/// The support atlases.
	/// </value>
	private static UIAtlas[] _SupportAtlases;
	public static UIAtlas[] SupportAtlases
	{
		get
		{
			return _SupportAtlases;
		}
	}
	
	/// <summary>
	/// Our singleton reference
	/// </summary>
	private static LocationAssetManager _Instance;
	
	/// <summary>
	/// We need to load all of the Location Asset ScriptableObjects to get the atlases
	/// and download references
	/// </summary>
	private static LocationAsset[] locationAssets = null;
	public static LocationAsset[] LocationAssets
	{
		get
		{
			// An empty result is retried on every access instead of being cached.
			if (locationAssets == null || locationAssets.Length <= 0)
			{
				locationAssets = Resources.LoadAll<LocationAsset>(resourceLocationAssetPath);
			}
			return locationAssets;
		}
	}
	
	/// <summary>
	/// List of downloaded bundle names
	/// </summary>
	private static List<string> DownloadedAssets;	// Assets are downloaded by locationName
	
	/// <summary>
	/// Set CurrentLocationAtlas
	/// </summary>
	/// <param name="atlas">Atlas.</param>
	public static void SetCurrentLocationAtlas(UIAtlas atlas)
	{
		// Redirects the reference atlas via its replacement rather than swapping the reference, so
		// widgets using it pick up the new atlas; needs a reference atlas set in Awake.
		_CurrentLocationAtlas.replacement = atlas;
	}
	
	public static void SetCurrentLocationAtlas(string locationName)
	{
		LocationAsset loc = GetLocationAsset(locationName);
		
		if(null == loc)
		{
			D.LogClientError("Couldn't set current location atlas because " + locationName + " asset was not found.");
			return;
		}
		
		if(!IsDownloaded(loc))
		{
			D.LogClientError("Failure to set current location atlas: " + locationName + " is not fully downloaded!");
			return;
		}
		
		if(loc.IsDownloadOnly)
		{
			// Download-only locations take their atlas from a bundle prefab named after the
			// location with the _location_atlas suffix.
			GameObject bundlePrefab = _Instance.LoadAsset(loc.BundleName, loc.LocationName + "_location_atlas");
			UIAtlas bundleAtlas = bundlePrefab.GetComponent<UIAtlas>();
			SetCurrentLocationAtlas(bundleAtlas);
		}
		else
		{
			SetCurrentLocationAtlas(loc.Atlas);
		}
	}
	
	/// <summary>
	/// Return the location asset for a location.
	/// </summary>
	/// <param name="locationName">Name of location</param>
	/// <returns>LocationAsset</returns>
	private static LocationAsset GetLocationAsset(string locationName)
	{
		for(int i=0; i<LocationAssets.Length; i++)
		{
			if(LocationAssets[i].LocationName == locationName)
			{
				return LocationAssets[i];
			}
		}
		return null;
	}
	
	public static bool IsDownloaded(string locationName)
	{
		LocationAsset assetInfo = GetLocationAsset(locationName);
		return null != assetInfo && IsDownloaded(assetInfo);
	}
	
	/// <summary>
	/// Indicates whether or not the given asset has been fully downloaded.
	/// </summary>
	public static bool IsDownloaded(LocationAsset asset)
	{
		
		if(asset.IsDownloadOnly)
		{
			for(int i=0; i<asset.Dependencies.Length; i++)
			{
				if(!IsDownloaded(asset.Dependencies[i]))
					return false;
			}
		}
		
		// Bundled locations count as downloaded at once; download-only ones count once their
		// dependencies are downloaded and they are notified or already loaded by LoadRemoteAsset.
		return !asset.IsDownloadOnly || DownloadedAssets.Contains(asset.LocationName) || 
			LoadRemoteAsset.Instance.AssetLoaded(asset.BundleName, asset.BundleVersion, LoadRemoteAsset.DownloadStyle.BINGO);
	}
	
	public static void Download(string locationName)
	{
		// Known locations that are already downloaded are skipped; an unknown name is stopped by
		// the null check below.
		if(IsDownloaded(locationName))
			return;
		
		LocationAsset locationAsset = GetLocationAsset(locationName);
		
		if(null == locationAsset)
			return;
		
		LoadRemoteAsset.Instance.DownloadBundle(locationAsset.BundleName, locationAsset.BundleVersion, LoadRemoteAsset.DownloadStyle.BINGO);
	}
	
	/// <summary>
	/// Called as a delegate from LoadRemoteAsset when a load is complete
	/// </summary>
	/// <param name="locationName"></param>
	/// <param name="supportAssetCall"></param>
	public static void NotifyAssetDownloaded(string locationName, bool supportAssetCall = false)
	{
		// Records the name before the check, so a location whose dependencies arrive later still
		// counts when re-notified.
		if(!DownloadedAssets.Contains(locationName))
		{
			DownloadedAssets.Add(locationName);
		}
		
		// Exit if asset is not downloaded
		LocationAsset loc = GetLocationAsset(locationName);
		if(null == loc || !IsDownloaded(loc))
			return;
		
		if(null != LocationsController.Instance)
		{
			LocationsController.Instance.HandleLocationDownloaded(locationName);
		}
		
		if(GetLocationAsset(locationName).IsGameEvent)	//if its an event asset... this is for specific things like treasure drop music event
		{
			NotificationCenter.DefaultCenter.PostNotification(null, "OnEventsAssetLoaded");
		}
	}
	
	private GameObject LoadAsset(string bundleName, string assetName, bool errorOnNull = true)
	{
		// Cached by asset name only, so same-named assets in different bundles would share one
		// entry.
		if(PreviouslyLoadedAssets.ContainsKey(assetName)){
			return PreviouslyLoadedAssets[assetName];
		}

		AssetBundle bundle = null;
		
		bundle = LoadRemoteAsset.Instance.GetBundle(bundleName);
		
		if (bundle == null)
		{
			if(errorOnNull){
				D.LogClientError("Loading " + assetName + " stopped because is null.");
			}

			if(errorOnNull){
				D.LogClientError("Was Loading " + assetName + " from null bundle: " + bundleName);
			}  
			
			return null;
		}
		
		// A missing asset is cached as null and returned from then on.
		GameObject newObj = bundle.Load( assetName, typeof(GameObject) ) as GameObject;
		PreviouslyLoadedAssets.Add(assetName, newObj);
		
		return newObj;
	}
	
	/// <summary>
	/// Referenced in inspector - will be used in case we aren't pulling any assets
	/// </summary>
	[SerializeField]
	private UIAtlas referenceAtlas;
	
	/// <summary>
	/// Array of UIAtlases always used, and always in the Resources folder
	/// </summary>
	[SerializeField]
	private UIAtlas[] supportReferenceAtlases;
	
	private Dictionary<string, GameObject> PreviouslyLoadedAssets = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Knock of duplicate... new changes were loaded before we can destroy duplicates, causing many errors
	/// </summary>
	void Awake()
	{
		// Keeps the first manager; later copies destroy themselves before touching shared static
		// state.
		if (null != _Instance)
		{
			Destroy(gameObject);
			return;
		}

		// Forces LocationAssets to reload from Resources and forgets downloaded names for this
		// instance.
		locationAssets = null;
		DownloadedAssets = new List<string>();

		
		#region Getting atlases
		// Set the reference atlas for the current location
		_CurrentLocationAtlas = referenceAtlas;
		_SupportAtlases = supportReferenceAtlases;
		#endregion
		
		_Instance = this;
	}
	
	public void OnApplicationQuit()
	{
		ReferenceAtlases.ClearAllReferenceAtlases();
	}
}
