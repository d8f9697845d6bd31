/*
 * On the first and on every later server update, it initializes UpdatePrompt from the knobs'
 * update-prompt configuration and then tells NewsFlash that data is ready; app start does nothing.
 */
using pririto.storage;

public class UpdatePromptComponent : AppComponent
{
	public UpdatePromptComponent(string gameName, string gameObjectName) : base(gameName, gameObjectName)
	{
		componentName = "UpdatePromptComponent";
	}

	public override void onStartApp()
	{
	}

	public override void onInitialServerUpdate()
	{
		ShowUpdatePrompt();
	}

	public override void onServerUpdate()
	{
		ShowUpdatePrompt();
	}

	private void ShowUpdatePrompt()
	{
		UpdatePrompt.Init(UpdatePromptConfig);
		NewsFlash.DataReady();
	}

	public virtual JsonDictionary UpdatePromptConfig
	{
		get { return App.Storage.getKnobs().getUpdatePromptConfiguration(); }
	}
}
