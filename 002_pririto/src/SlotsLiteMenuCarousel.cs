using UnityEngine;

/// <summary>
/// The slots lobby carousel: it is spinning while its hinge turns faster than the spring cut-off,
/// holds the panel and target the chosen machine's logo flies to, and the total winnings label.
/// </summary>
public class SlotsLiteMenuCarousel : MonoBehaviour
{
	private static SlotsLiteMenuCarousel instance;

	public UICarousel carousel;
	public Transform logoTweenTo;
	public UIPanel fullScreenFadePanel;
	public UILabel totalWinningsLabel;

	public bool spinning
	{
		get { return carousel && Mathf.Abs(carousel.HingeVelocity) > carousel.springCutOffVelocity; }
	}

	void Awake()
	{
		instance = this;
	}

	public static void HideTotalWinnings()
	{
		if (instance && instance.totalWinningsLabel)
		{
			TweenAlpha.Begin(instance.totalWinningsLabel.gameObject, 0.25f, 0f);
		}
	}
}
