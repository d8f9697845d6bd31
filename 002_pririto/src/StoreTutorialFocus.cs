/*
 * Runs a one-time store tutorial that spotlights one store item for a player flagged as out of
 * credits. The focus happens on enable when UserIsOOC is set, the tutorial was never shown and the
 * store offers a free item. It records the tutorial as shown, moves the item under the focus panel
 * and fades a background in. A click on the preferred store button, or a later enable while the
 * background is active, reverses this: the background fades out, the item returns to its old
 * parent and position, and the click listener is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreTutorialFocus : MonoBehaviour
{
	private const string OOCTUTORIALKEY = "OOCTUTORIALKEY";
	public GameObject preferredStoreButton;
	public TweenAlpha backgroundAlpha;
	public UIPanel panel;
	public GameObject affectedObject;
	private Transform targetParent;
	private bool hasClicked;
	private Vector3 originalLocalPos = Vector3.zero;

	static public bool UserIsOOC = false;

	private bool AlreadyDisplayed 
	{
		// Any stored value of 1 or more counts as shown. The setter saves PlayerPrefs at once, so
		// the flag survives restarts.
		get { return PlayerPrefs.GetInt(OOCTUTORIALKEY, 0) < 1 ? false : true; }
		set { PlayerPrefs.SetInt(OOCTUTORIALKEY, !value ? 0 : 1); PlayerPrefs.Save(); }
	}

	void Awake()
	{
		if (!AlreadyDisplayed && StoreController.ShouldShowFreeItem)
		{
			// Captured before any focus moves the item, because the unfocus path restores this
			// position.
			originalLocalPos = affectedObject.transform.localPosition;
			RegisterEvent();
		}
	}

	void OnEnable()
	{
		if (isPlayerOutOfCredits() && !AlreadyDisplayed && StoreController.ShouldShowFreeItem)
		{
			AlreadyDisplayed = true;
			FocusPreferredItem(true);
			UserIsOOC = false;
		}
		else if (backgroundAlpha.gameObject.activeSelf)
		{
			FocusPreferredItem(false);
		}
	}
	
	private bool isPlayerOutOfCredits()
	{
		return UserIsOOC;
	}
	
	private void RegisterEvent()
	{
		UIEventListener.Get(preferredStoreButton).onClick += OnStoreButtonClick;
	}

	private void UnRegisterEvent()
	{
		UIEventListener.Get(preferredStoreButton).onClick -= OnStoreButtonClick;
	}
	
	void OnStoreButtonClick(GameObject sender)
	{
		// Within a session AlreadyDisplayed turns true only when the focus runs, so earlier clicks
		// are ignored. hasClicked limits unfocusing to a single click.
		if (!hasClicked && AlreadyDisplayed)
		{
			hasClicked = true;
			FocusPreferredItem(false);
		}
	}
	
	public void FocusPreferredItem(bool isFocused)
	{
		if (isFocused)
		{
			SetFocus(affectedObject);
		}
		else
		{
			StartCoroutine(yieldUnFocus(affectedObject));
		}
	}
	
	private void SetFocus(GameObject go)
	{
		if (go == null)
			return;

		TweenAlphaBG(/*play:*/true);
		// The old parent is kept so the item can be put back; while it is null, yieldUnFocus does
		// nothing.
		targetParent = go.transform.parent.transform;
		go.transform.parent = panel.transform;
		go.transform.localPosition = Vector3.zero;
		RedrawWidget(go);
	
	}
	
	private void UnFocus(GameObject go)
	{
		if (go == null)
			return;

		TweenAlphaBG(false);
		go.transform.parent = targetParent;
		go.transform.localPosition = originalLocalPos;
		targetParent = null;
		RedrawWidget(go);
		UnRegisterEvent();
	}
	
	private IEnumerator yieldUnFocus(GameObject go)
	{
		if (go == null || targetParent == null)
			yield break;
		TweenAlphaBG(false);
		// Waiting the tween's delay plus its duration lets the fade-out finish before the item
		// moves back.
		yield return new WaitForSeconds(backgroundAlpha.delay + backgroundAlpha.duration);
		go.transform.parent = targetParent;
		go.transform.localPosition = originalLocalPos;
		targetParent = null;
		RedrawWidget(go);
		UnRegisterEvent();
		UITutorialManager.canShowStoreCloseTutorial = true;
	}
	
	private void RedrawWidget(GameObject go)
	{
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets)
		{
			widget.ParentHasChanged();
			widget.MarkAsChanged ();
		}
	}

	private void TweenAlphaBG(bool play)
	{
		if (play)
		{
			NGUITools.SetActive(backgroundAlpha.gameObject, true);
			// Clearing the callback means a forward play never calls DisableBG; only the reverse
			// play sets it.
			backgroundAlpha.callWhenFinished = string.Empty;
			backgroundAlpha.eventReceiver = null;
			backgroundAlpha.Play(true);
		}
		else
		{
			backgroundAlpha.callWhenFinished = "DisableBG";
			backgroundAlpha.eventReceiver = gameObject;
			backgroundAlpha.Play(false);
		}
	}
	
	private void DisableBG()
	{
		NGUITools.SetActive(backgroundAlpha.gameObject, false);
	}
}
