/// <summary>
/// Names itself NativeLeaderboardsComponent; its start hook checks ShouldInitializeLeaderboards,
/// which subclasses may override and which is true by default.
/// </summary>
public class NativeLeaderboardsComponent : AppComponent
{
	public NativeLeaderboardsComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "NativeLeaderboardsComponent";
	}
	
	public override void onStartApp ()
	{
		if (!ShouldInitializeLeaderboards) { return; }
	}
	
	public virtual bool ShouldInitializeLeaderboards
	{
		get { return true; }
	}
}
