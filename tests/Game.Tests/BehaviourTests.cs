// The game's small behaviours run their Unity messages in the frame loop.
using UnityEngine;
using Xunit;

[Collection("game")]
public class BehaviourTests
{
	public BehaviourTests(BootedGame game) { }

	[Fact]
	public void RotateTurnsByItsSpeedPerSecondAndDestroySelfRemovesTheObject()
	{
		GameObject spinner = new GameObject("spinner");
		spinner.AddComponent<rotate>().rotateSpeed = 90f;
		for (int i = 0; i < 30; i++) Engine.Step();  // one second of simulated time
		Assert.Equal(90f, spinner.transform.localEulerAngles.z, 1);

		spinner.AddComponent<DestorySelf>().destorySelf();
		Assert.True(spinner != null);
		Engine.Step();
		Assert.True(spinner == null);
	}

	[Fact]
	public void AWindowWithFadeInOnActivateFadesInFromClearWhenShown()
	{
		GameObject window = new GameObject("window");
		window.SetActive(false);
		UISprite sprite = window.AddComponent<UISprite>();
		window.AddComponent<FadeInOnActivate>();

		window.SetActive(true);
		for (int i = 0; i < 15; i++) Engine.Step();  // half of the one-second fade
		Assert.InRange(sprite.alpha, 0.3f, 0.7f);
		Object.DestroyImmediate(window);
	}
}
