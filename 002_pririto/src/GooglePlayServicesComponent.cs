/// <summary>
/// Runs on the main thread and initializes the game services plugin there; it keeps no state of its
/// own.
/// </summary>
public class GooglePlayServicesComponent : AppComponent
{
	public GooglePlayServicesComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "GooglePlayServicesComponent";
	}

	public override bool RunInMainThread
	{
		get { return true; }
	}

	public override void initializeOnMainThread ()
	{
		pririto.plugins.GameServicesPlugin.Init ();
	}
}
