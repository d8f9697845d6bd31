using UnityEngine;

/// <summary>
/// Viral (share / invite) module: keeps one persistent ViralPopupPopper alive, which offers the
/// Facebook and Pinterest share popups when data is ready.
/// </summary>
public class ViralComponent : AppComponent
{
	public ViralComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public override void initializeOnMainThread()
	{
		if (Object.FindObjectOfType<ViralPopupPopper>() != null) return;
		GameObject go = new GameObject("ViralPopupPopper");
		go.AddComponent<ViralPopupPopper>();
		Object.DontDestroyOnLoad(go);
		Log("ViralPopupPopper created");
	}
}
