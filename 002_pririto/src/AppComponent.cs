using UnityEngine;

/// <summary>
/// Base of the App's pluggable modules. App.awakeApp builds one of each GameComponents type with
/// (gameName, callbacks object name). A component that does not RunInMainThread has
/// initAsynchronous run on its own thread, joined before the next component is built; the others
/// get initializeOnMainThread from a coroutine, a few frames apart. The server, start and pause
/// hooks are then called by App in registration order.
/// </summary>
public class AppComponent
{
	// Name of the scene object that receives the native plugins' callbacks.
	public readonly string GAME_OBJECT_NAME;
	protected readonly string gameName;
	protected string componentName;

	public AppComponent(string gameName, string gameObjectName)
	{
		this.gameName = gameName;
		GAME_OBJECT_NAME = gameObjectName;
		componentName = GetType().Name;
		// Registered as it is built, so App's server, start and pause hooks reach it.
		App.AddComponent(this);
	}

	/// <summary>
	/// False: App initialises the component on a background thread, so the work must not touch
	/// main-thread-only engine calls.
	/// </summary>
	public virtual bool RunInMainThread
	{
		get { return false; }
	}

	/// <summary>
	/// Thread entry for background initialisation (no component has background work).
	/// </summary>
	public void initAsynchronous()
	{
		Log("initAsynchronous");
	}

	public virtual void initializeOnMainThread()
	{
		Log("initializeOnMainThread");
	}

	/// <summary>
	/// Called by App.startComponents; hands over to onStartApp, the hook subclasses override.
	/// </summary>
	public virtual void onStartUpdate()
	{
		onStartApp();
	}

	public virtual void onStartApp()
	{
		Log("onStartApp");
	}

	// First server response.
	public virtual void onInitialServerUpdate()
	{
		Log("onInitialServerUpdate");
	}

	// Every later server response.
	public virtual void onServerUpdate()
	{
		Log("onServerUpdate");
	}

	public virtual void onApplicationPause(bool pauseStatus)
	{
		Log("onApplicationPause " + pauseStatus);
	}

	protected void Log(string message)
	{
		Debug.Log("[" + componentName + "] " + message);
	}
}
