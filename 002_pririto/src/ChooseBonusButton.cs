using UnityEngine;

/// <summary>
/// used in the bonus window 'ChooseABonus.cs'
/// </summary>
public class ChooseBonusButton : MonoBehaviour 
{
	public UIButton button;
	
	public UILabel resultLabel;
	
	public Transform resultRoot;
	
	Vector3 resultRootOriginalPos;	// store the original position of the root, when we drop it back down we don't want to see the results again
	
	public Transform fallAnimationTween;
	public Transform fallFrom;
	public Transform fallTo;

	void Awake()
	{
		// Captured in Awake, before OnEnable zeroes the position, so ResetPosition can restore it
		// later.
		resultRootOriginalPos = resultRoot.localPosition;
	}

	void OnEnable()
	{
		NGUITools.SetActive(resultLabel.gameObject, false);
		NGUITools.SetActive(button.gameObject, true);
		// Each enable puts the falling part back at its start pose so the drop tween can replay.
		fallAnimationTween.transform.position = fallFrom.position;
		fallAnimationTween.transform.rotation = fallFrom.rotation;
		
		resultLabel.alpha = 1f;
		
		resultRoot.localPosition = Vector3.zero;
	}
	
	public void ResetPosition()
	{
		resultRoot.localPosition = resultRootOriginalPos;
	}
	
	void Update()
	{
	}
}
