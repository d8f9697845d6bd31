/*
 * Spotlights one HUD button together with its tutorial callout. QueWindow stores the tutorial type
 * and, when a callout exists for it, opens the tutorial window; that window's enable calls
 * ShowQueued. For the store and max bet types, Focus moves the button under the tutorial panel at
 * z -15, activates the panel, collider and callout, and ignores clicks for cancelTime seconds. A
 * later panel click plays the close sequence unless the change-bet callout is active. The close
 * sequence returns the button, reverses the callout tweens and plays particles, and timed invokes
 * hide everything and post OnTutorialComplete.
 */
using UnityEngine;

public class UITutorialManager : MonoSingleton<UITutorialManager> 
{
	public GameObject storeButton;
	public TutorialAnimationHandle storeButtonTutorial;
	
	public GameObject changeBetButton;
	public TutorialAnimationHandle changeBetTutorial;
	
	public GameObject maxBetButton;
	public TutorialAnimationHandle maxBetTutorial;
	
	public ParticleSystem phaser;
	public ParticleSystem lightPhaser;
	/// <summary>
	/// Seconds after a focus during which panel clicks are ignored; Update counts mTime down from
	/// this value.
	/// </summary>
	private float cancelTime = 2f;
	
	private float mTime;
	
	public TweenAlpha tweenAlphaBG;

	public UIPanel panel;
	public BoxCollider windowBoxCollider;
	
	private Transform targetParent;
	private bool isAnimated;

	private GameObject objectInFocus;
	private TutorialAnimationHandle activeGroup;

	private Vector3 orignialPosition = Vector3.zero;
	private int spinsWithoutBetChange;
	private int totalSpinsWithoutBetChange = 7;
	private decimal previousBetChange;

	private Vector3 colliderBoundsPos = new Vector3(0f, 0f, 15f);
	private Vector3 colliderBoundsNeg = new Vector3(0f, 0f, -100f);

	private const string CHANGEBETTUTORIAL_KEY = "CHANGEBETTUTORIAL";
	private bool HasShownChangeBetMessage
	{
        // Any stored value of 1 or more counts as shown, and the setter saves at once. Awake
        // copies the value into hasShownChangeBetMessage.
        get { return PlayerPrefs.GetInt(CHANGEBETTUTORIAL_KEY, 0) < 1 ? false : true; }
		set { PlayerPrefs.SetInt(CHANGEBETTUTORIAL_KEY, !value ? 0 : 1); PlayerPrefs.Save(); }
	}
	
	public enum E_TYPE
	{
		NONE,
		CHANGEBET,
		MAXBET,
		STORE
	}

	private E_TYPE queuedTutorial;

	public E_TYPE QueuedTutorial
	{
		get { return queuedTutorial; }
	}
	private bool hasShownChangeBetMessage;

	static public bool canShowStoreCloseTutorial = false; 

	void Awake()
	{
		hasShownChangeBetMessage = this.HasShownChangeBetMessage;
		UIEventListener.Get(panel.gameObject).onClick += OnClick;
		AddNotificationObservers();
	}

	void Update()
	{
		if (isAnimated)
		{
			mTime -= Time.deltaTime;
			
			if (mTime <= 0f)
			{
				isAnimated = false;
			}
		}
	}
	
	void OnClick(GameObject sender)
	{
		if (!isAnimated)
		{
			// While the change-bet callout is active, panel clicks leave it open.
			if (activeGroup != changeBetTutorial)
			{
				PlayCloseAnimation();
			}
		}
	}

	void OnStoreClose ()
	{
	}

	private bool isFocused;
	
	private void OnItemPressed(string item)
	{
		changeBetTutorial.HideUI(true);
		PlayCloseAnimation();
	}
	
	private void AddNotificationObservers()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStoreClose");
	}

	public void QueWindow(E_TYPE tutorialType)
	{
		queuedTutorial = tutorialType;
		// A NONE type yields no callout, so no window is opened.
		if(GetTutorialBasedOnType(queuedTutorial) == null)
			return;
		ConnectionlessPopupManager.EnableWindow<TutorialWindowHandle>(0,true);
	}

	public void ShowQueued()
	{
		switch(queuedTutorial)
		{
			case E_TYPE.STORE:
			FocusStoreButton();
			break;

			case E_TYPE.MAXBET:
			Focus(maxBetButton, maxBetTutorial);
			break;

			// CHANGEBET and NONE land here, so nothing is focused for them.
			default:
			break;
		}
	}

	public TutorialAnimationHandle GetTutorialBasedOnType(E_TYPE type)
	{
		switch(queuedTutorial)
		{
			case E_TYPE.CHANGEBET:
			return changeBetTutorial;
			
			case E_TYPE.MAXBET:
			return maxBetTutorial;
			
			case E_TYPE.STORE:
			return storeButtonTutorial;

			default:
			return null;
		}
	}

	public void FocusStoreButton()
	{
		Focus(storeButton, storeButtonTutorial);
	}
	
	private void Focus(GameObject objectToFocus, TutorialAnimationHandle objectGroup)
	{
		if (!enabled)
			return;
		// Blocks a second focus until UnFocus clears the flag during the close sequence.
		if (isFocused)
			return;
		isFocused = true;
		objectInFocus = objectToFocus;
		SetFocus(objectToFocus);
		activeGroup = objectGroup;
		SetActive(true);
		SetActiveGroup(true);
		mTime = cancelTime;
		isAnimated = true;
	}
	
	private void SetFocus(GameObject go)
	{
		if (go == null)
			return;

		orignialPosition = go.transform.localPosition;
		targetParent = go.transform.parent.transform;
		go.transform.parent = panel.transform;
		// The old local x and y are reused in the panel's space, and z is set to -15.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -15f);
		RedrawWidget(go);
	
	}
	
	private void UnFocus(GameObject go)
	{
		if (go == null)
			return;
		
		if (!isFocused)
			return;
		
		isFocused = false;
		
		go.transform.parent = targetParent;
		go.transform.localPosition = orignialPosition;
		targetParent = null;
		RedrawWidget(go);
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

	private void SetActive(bool isActive)
	{
		NGUITools.SetActive(panel.gameObject, isActive);

		windowBoxCollider.enabled = true;
		if (activeGroup == storeButtonTutorial)
		{
			windowBoxCollider.center = new Vector3(0f, 0f, -200f);
		}
		else
		{
			windowBoxCollider.center = new Vector3(0f, 0f, 15f);
		}
	}

	private void SetActiveGroup(bool isActive)
	{
		NGUITools.SetActive(activeGroup.gameObject, isActive); 
	}
	
	private void HideActive()
	{
		SetActive(false);
		// Posting OnTutorialComplete makes TutorialWindowHandle deactivate its window.
		NotificationCenter.DefaultCenter.PostNotification(this, "OnTutorialComplete");
	}

	private void HideActiveGroup()
	{
		SetActiveGroup(false);
	}

	private void PlayCloseAnimation()
	{
		windowBoxCollider.enabled = false;
		UnFocus(objectInFocus);
		// Drops any hide calls still pending from an earlier close before new ones are scheduled.
		this.CancelInvoke();
		phaser.transform.position = new Vector3(activeGroup.windowCenterNode.position.x, activeGroup.windowCenterNode.position.y, phaser.transform.position.z);
		activeGroup.PlayAll(false);
		phaser.Play();
		tweenAlphaBG.Play(false);
		ParticlePhaseOut();
	}
	
	private void ParticlePhaseOut()
	{
		// These are read after PlayAll(false) has set the star's backward timings. With delay 0.3
		// and duration 0.5, the light particles play at 1.0 seconds and the callout and panel hide
		// at 1.2.
		this.Invoke("yieldLightPhase", activeGroup.starPosition.duration + activeGroup.starPosition.delay + 0.2f);
		this.Invoke("HideActiveGroup", activeGroup.starPosition.duration + activeGroup.starPosition.delay + 0.4f);
		this.Invoke("HideActive", activeGroup.starPosition.duration + activeGroup.starPosition.delay + 0.4f);

	}

	private void yieldLightPhase()
	{
		// Moves the light particles to the star's current world x and y, keeping their own z.
		lightPhaser.transform.position = new Vector3(activeGroup.starPosition.transform.position.x, activeGroup.starPosition.transform.position.y, lightPhaser.transform.position.z);
		lightPhaser.Play();
	}
}
