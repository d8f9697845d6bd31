/*
 * Scales its transform uniformly to the root's manualHeight divided by height, so 720 / 1080 gives
 * about 0.667, and reapplies it in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MonolithScalar : MonoBehaviour 
{
	float cachedManualHeight;

	UIRoot root;

	public bool refreshNow;

	public float height = 1080f;
	public float scale = 1f;//scale factor

	void Start()
	{
		root = NGUITools.GetRoot(gameObject).GetComponent<UIRoot>();
		HandleOnLayoutChanged(null);
	}

	void OnDestroy()
	{
	}
	
	/// <summary>
	/// cachedManualHeight starts at 0, so the first Update recomputes once more; after that only a
	/// height change or ticking refreshNow does.
	/// </summary>
	void Update()
	{
		if(cachedManualHeight != root.manualHeight)
		{
			HandleOnLayoutChanged(null);
			cachedManualHeight = root.manualHeight;
		}

		if(refreshNow)
		{
			refreshNow = false;
			HandleOnLayoutChanged(null);
		}
	}

	public void HandleOnLayoutChanged(IEventObject obj)
	{
		float newScale = (root.manualHeight / height);
		this.transform.localScale = new Vector3(newScale, newScale, newScale);
	}
}
