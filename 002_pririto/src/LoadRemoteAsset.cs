using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[ExecuteInEditMode]
public class LoadLastLevelInEditor : MonoBehaviour {
	
	public void SaveLastLevel(string levelName) {
#if UNITY_EDITOR
		PlayerPrefs.SetString("LastLevelInEditor", levelName);
#endif
	}
	
	public string GetLastLevel() {
		return PlayerPrefs.GetString("LastLevelInEditor", System.String.Empty);
	}
}

public class LoadRemoteAsset : MonoBehaviour {

	[SerializeField] private bool executing = false;

	public enum DownloadStyle {
		BINGO,
		SLOTSLITE,
		NONE
	}
	
	[SerializeField] private string assetToLoad = "AdamEve";
	[SerializeField] private string urlToLoad = "The URL";
	[SerializeField] private int assetVersion = 1;
	[SerializeField] private DownloadStyle downloadStyle = DownloadStyle.SLOTSLITE;
	
	private List<Dictionary<string, string>> RequestsQueue = new List<Dictionary<string, string>>();

	private const string key_clearedCache = "cdlck";
	
	private static LoadRemoteAsset instance;
	
	public static LoadRemoteAsset Instance {
		get {

			if (instance == null) {
				instance = new GameObject() {
					name = "LoadRemoteAsset GameObject"
				}.AddComponent<LoadRemoteAsset>();	
				
				// set the URL here, instead of having it show up in the inspector, where people might accidentally modify it.
				string theUrl = "http://cdn.slots-studio.example/bingo/reels_packages/";
				if (AllowedDevices.CompanyDevice()) {
					theUrl = "http://static-content.slots-studio.example/bingo/reels_packages/";
				} else {
					theUrl = "http://cdn.slots-studio.example/bingo/reels_packages/";					
				}

				instance.urlToLoad = contentServerUrl(theUrl);
			}
			
			return instance;
		}
	}

	// most recently loaded AssetBundle storage
	private Dictionary<string, AssetBundle> loadedMachines = new Dictionary<string, AssetBundle>();

	static string fileExtension = ".unity3d";
	
	void Awake() {

		// Set this object (and everything below it) to persist through level loads
		DontDestroyOnLoad(gameObject);
		
		if (!PlayerPrefs.HasKey(key_clearedCache)) {
			
#if UNITY_BB10 && !UNITY_EDITOR
			Caching.maximumAvailableDiskSpace = 10000000000;	// Should be about 10gb
#endif
			
			Caching.CleanCache();
			PlayerPrefs.SetInt(key_clearedCache, 1);
			PlayerPrefs.Save();
			
		}
	}
	
	IEnumerator Execute() {
	
		int desiredVersion = assetVersion;
		
		if (loadedMachines.ContainsKey(assetToLoad)) {
			NotifyAssetDownloaded();
		} else {
			// Start download
			executing = true;
			WWW loadingClass = WWW.LoadFromCacheOrDownload(urlToLoad + assetToLoad + LoadRemoteAsset.fileExtension, desiredVersion);
			yield return loadingClass;
			
			if (loadingClass.error == null) {
				
				if (!loadedMachines.ContainsKey(assetToLoad)) {
					loadedMachines.Add(assetToLoad, loadingClass.assetBundle);
					string metaInfo = GetMetaInfo(loadedMachines[assetToLoad]);
					PrintMetaInfo(metaInfo);
				}
				NotifyAssetDownloaded();
			}
			
			loadingClass.Dispose();
		}
		
		Cleanup();
		Dequeue();
	}
	
	private void PrintMetaInfo(string info) {
	}

	public string GetMetaInfo(string machineName) {
		if (!loadedMachines.ContainsKey(machineName)) {
			return string.Empty;
		}		
		return GetMetaInfo(loadedMachines[machineName]);
	}

	public string GetMetaInfo(AssetBundle bundle) {
		
		if (bundle == null) {
			return null;
		}

		TextAsset info1 = bundle.Load("DLC_Info", typeof(TextAsset)) as TextAsset;
		if (info1 != null) {
			return info1.text;			
		}
		
		return null;
	}
	
	private void NotifyAssetDownloaded() {
#if UNITY_EDITOR
		switch (downloadStyle) {
		case DownloadStyle.SLOTSLITE:
			if (BLLCreator.Instance) {
				BLLCreator.Instance.NotifyMachineDownloaded(assetToLoad);
			}
			break;
		case DownloadStyle.BINGO:
			LocationAssetManager.NotifyAssetDownloaded(assetToLoad);
			break;
		default:
			break;
		}
#else
#if UNITY_WEBPLAYER
#else
		switch (downloadStyle) {
		case DownloadStyle.SLOTSLITE:
			if (BLLCreator.Instance) {
				BLLCreator.Instance.NotifyMachineDownloaded(assetToLoad);
			}
			break;
		case DownloadStyle.BINGO:
			LocationAssetManager.NotifyAssetDownloaded(assetToLoad);
			break;
		default:
			break;
		}
#endif
#endif
	}
	public void DownloadBundle(string bundleName, int bundleVersion, DownloadStyle game = DownloadStyle.SLOTSLITE) {
		if (executing == true) {
			EnqueueRequest(bundleName, bundleVersion, game);
		} else {
			urlToLoad = getDownloadUrlForGame(game);
			assetToLoad = bundleName;
			assetVersion = bundleVersion;
			downloadStyle = game;
			StartCoroutine(Execute());
		}
	}
	
	public AssetBundle GetBundle(string bundleName) {
		if (loadedMachines.ContainsKey(bundleName)) {
			return loadedMachines[bundleName];
		}	
		return null;
	}
	
	public bool AssetLoaded(string bundleName, int version = -1, DownloadStyle game = DownloadStyle.SLOTSLITE) {
		return loadedMachines.ContainsKey(bundleName);
	}
	
	private void EnqueueRequest(string assetToLoad, int assetVersion, DownloadStyle downloadStyle){
		foreach (Dictionary<string, string> pair in RequestsQueue) {
			if (pair["asset"] == assetToLoad) {
				return;
			}
		}
		RequestsQueue.Add(new Dictionary<string, string>() {
			{"asset", assetToLoad},
			{"assetVersion", assetVersion.ToString()},
			{"downloadStyle", downloadStyle.ToString()},
			{"url", getDownloadUrlForGame(downloadStyle)}
		});
	}
	
	private string getDownloadUrlForGame(DownloadStyle style) {
		switch (style) {
		case DownloadStyle.SLOTSLITE:
			return contentServerUrl("http://cdn.slots-studio.example/bingo/reels_packages/");
		case DownloadStyle.BINGO:
			return contentServerUrl("http://cdn.slots-studio.example/bingo/location_packages/v3/");
		default:
			return "default_url_not_slotslite_or_bingo";
		}
	}
	
	// The content server: the environment variable GAME_CONTENT_URL, when set, stands for the CDN host of the download URLs.
	public static string contentServerUrl(string url) {
		string server = Environment.GetEnvironmentVariable("GAME_CONTENT_URL");
		return string.IsNullOrEmpty(server) ? url : server.TrimEnd('/') + new Uri(url).AbsolutePath;
	}
	
	private void Cleanup() {
		assetVersion = 0;
		assetToLoad = null;
		downloadStyle = DownloadStyle.NONE;
	}
	
	private void Dequeue() {
		if (RequestsQueue.Count > 0) {
			//get the first element in the list
			Dictionary<string, string> requestData = RequestsQueue[0];
			//remove the first element for FIFO
			RequestsQueue.RemoveAt(0);
			
			//configure next request
			assetToLoad = requestData["asset"];
			assetVersion = int.Parse(requestData["assetVersion"]);
			downloadStyle = (DownloadStyle)Enum.Parse(typeof(DownloadStyle), requestData["downloadStyle"]);
			urlToLoad = requestData["url"];
			
			// start next request			
			StartCoroutine(Execute());
		}
		else executing = false;
	}

}
