/// <summary>
/// A native plugin wrapper that reports its state for diagnostics.
/// </summary>
public interface PluginObserver
{
	PluginObserverManager.ObserverType getType();
	string pluginName();
	string errorMessage();
	bool isWorking();
	bool isInitialized();
}
