/*
 * Fetches image files from a content server one at a time through a lazily created singleton that
 * persists across scenes. ExecuteRequest starts work at once when idle, or queues the request
 * while another is in flight. Each completion pulls the next queued entry, and executing only
 * returns to false once the queue is empty.
 */
using UnityEngine;
using pririto.net;

public class LoadRemoteResource : MonoBehaviour
{
	// Server info
	string assetToLoad = string.Empty;
	string assetPath = string.Empty;
	string assetVersion = "1";
	string serverURL = string.Empty;


	bool executing = false;

	System.Collections.Generic.List< System.Collections.Generic.Dictionary<string, string> > RequestsQueue = new System.Collections.Generic.List< System.Collections.Generic.Dictionary<string, string> >();

	static LoadRemoteResource instance;
	public static LoadRemoteResource Instance
	{
        get {
			if (instance == null) {
				// The server URL is resolved once, when the singleton is created, and is prefixed
				// to every asset name.
				instance = new GameObject("LoadRemoteResources GameObject").AddComponent<LoadRemoteResource> ();
				instance.serverURL = LoadRemoteAsset.contentServerUrl("http://cdn.example/bingo/backgrounds/");
            }

            return instance;
        }
    }
	
	void Awake()
	{
		GameObject.DontDestroyOnLoad(this.gameObject);
	}


	public void ExecuteRequest(string filename, string path, string version="1")
	{


		// A new request arriving during a download waits in the queue rather than replacing the
		// current asset fields.
		if(executing){
			EnqueueRequest(filename, path, version);
		} else {

			assetToLoad = filename;
			assetPath = path;
			assetVersion = version;

			Execute();
		}

	}


	void Execute(){

		string fileExtension = System.IO.Path.GetExtension(assetToLoad);

		// GetExtension keeps the name's case, so only lowercase .jpg and .png match. Other files,
		// and images already held locally, skip the download and go straight to Dequeue.
		if (fileExtension == ".jpg" || fileExtension == ".png") {

			if(!ImageRequest.ImageInLocal(assetToLoad)){
				executing = true;
				// The version becomes a query parameter: version 3 of a.png requests serverURL +
				// "a.png?v=3".
				ImageRequest OBJetoImageRequest = new ImageRequest(serverURL + assetToLoad + "?v=" + assetVersion, assetToLoad, OnCompleteImageRequest,false,false,false);
				return;
			}

		}

		Dequeue();

	}


	void OnCompleteImageRequest(Texture2D texture)
	{
		Cleanup();
		Dequeue();
	}
	
	
	void EnqueueRequest(string assetToLoad, string assetPath, string version)
	{
		RequestsQueue.Add(new System.Collections.Generic.Dictionary<string, string>{ {"asset", assetToLoad}, {"path", assetPath}, {"version", version} });
	}
	
	
	void Cleanup()
	{
		assetToLoad = null;
		assetPath = null;
	}
	
	
	void Dequeue()
	{
		
		if (RequestsQueue.Count > 0) {
			
			System.Collections.Generic.Dictionary<string, string> item = RequestsQueue[0];
			// Entries are taken from the front, so queued requests run in the order they arrived.
			RequestsQueue.RemoveAt(0);
			
			assetToLoad = item["asset"];
			assetPath = item["path"];
			assetVersion = item["version"];

			Resources.UnloadUnusedAssets();
			
			Execute();
			
		} else {
			
			executing = false;
			
		}
		
	}
	
	
}
