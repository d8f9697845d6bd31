/*
 * Plays a tutorial callout's three tweens together: the star moving from pointA, the window scale
 * and the star colour. Awake saves the inspector delays and durations so that forward plays can
 * restore them after a backward play has overwritten them. While enabled, the class re-anchors the
 * star's start at pointA on layout changes. Every frame it keeps the window tail horizontally
 * under pointA.
 */
using UnityEngine;

public class TutorialAnimationHandle : MonoBehaviour
{
	public TweenPosition starPosition;
	public TweenScale windowScale;
	public TweenColor starColor;

	public Transform pointA;
	public Transform pointB;
	
	public GameObject windowTail;
	public Transform windowCenterNode;

	private float starPosDelay;
	private float starPosDuration;

	private float windowScaleDelay;
	private float windowScaleDuration;

	private float starColorDelay;
	
	void Awake()
	{
		starPosDelay = starPosition.delay;
		starPosDuration = starPosition.duration;
		windowScaleDelay = windowScale.delay;
		starColorDelay = starColor.delay;
		windowScaleDuration = windowScale.duration;
	}

	void OnDisable()
	{
		gameObject.RemoveEventListener(UISavedLayoutsManager.OnLayoutChangedEvent, UISavedLayoutsManager.Instance.gameObject, new System.Action<Com.EpixCode.Util.Events.EpixEvents.EventObject>(HandleOnLayoutChanged));
	}

	void OnEnable()
	{
		gameObject.AddEventListener(UISavedLayoutsManager.OnLayoutChangedEvent, UISavedLayoutsManager.Instance.gameObject, new System.Action<IEventObject>(HandleOnLayoutChanged), 1);
		HandleOnLayoutChanged(null);
	}

	void Update()
	{
		UpdateWindowTail();
	}

	void HandleOnLayoutChanged(IEventObject obj)
	{
		starPosition.from = pointA.localPosition;
	}

	public void PlayAll(bool forward)
	{
		PlayStarPosition(forward);
		PlayWindowScale(forward);
		PlayStarColor(forward);
	}

	public void HideUI(bool isActive)
	{
		NGUITools.SetActive(gameObject, isActive);
	}
	
	public void PlayStarPosition(bool forward)
	{
		HandleOnLayoutChanged(null);
		// Going backward, the star waits the window scale's current delay divided by 1.4. PlayAll
		// calls this before PlayWindowScale, so that delay is the one left by the previous window
		// play, e.g. 0.7 gives 0.5.
		starPosition.delay = !forward ? windowScale.delay / 1.4f : starPosDelay;
		starPosition.duration = !forward ? starPosDuration : starPosDuration;
		starPosition.Play(forward);
	}

	public void PlayWindowScale(bool forward)
	{
		windowScale.delay = !forward ? 0.2f : windowScaleDelay;
		windowScale.duration = !forward ? 0.01f : windowScaleDuration;
		windowScale.Play(forward);
	}

	public void PlayStarColor(bool forward)
	{
		starColor.delay = !forward ? this.windowScaleDelay : starColorDelay;
		starColor.Play(forward);
	}

	private void UpdateWindowTail()
	{
		windowTail.transform.position = new Vector3(pointA.transform.position.x, windowTail.transform.position.y, windowTail.transform.position.z);
		// The tail's local x is clamped to 41 through 325 and its local y and z are reset to 0, so
		// it cannot follow pointA past that span.
		windowTail.transform.localPosition = new Vector3(Mathf.Clamp(windowTail.transform.localPosition.x, 41f, 325f), 0f, 0f);
	}
}
