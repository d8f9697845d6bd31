// Stand-in for NGUI (UIButtonColor, UIButton, UIButtonScale, UIButtonMessage, UIButtonTween, UIButtonActivate, UIButtonSound, UICheckbox, UISlider, UIInput, UIPopupList): controls driven by Unity messages (OnClick, OnPress, OnHover).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Tints the target widget on hover and press.</summary>
public class UIButtonColor : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color hover = new Color(0.6f, 1f, 0.2f, 1f);
	public Color pressed = new Color(0.5f, 0.5f, 0.5f, 1f);
	public float duration = 0.2f;

	protected Color mColor = Color.white;
	protected bool mStarted;
	protected bool mHighlighted;

	/// <summary>The target's colour when idle (read from its widget on first use).</summary>
	public Color defaultColor { get { if (!mStarted) Init(); return mColor; } set { if (!mStarted) Init(); mColor = value; } }

	protected virtual void Start() { if (!mStarted) Init(); }

	protected void Init()
	{
		mStarted = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = tweenTarget.GetComponent<UIWidget>();
		// Only a widget's colour is read. When the target has no widget, NGUI's UIButtonColor
		// falls back to a renderer's material colour or a light's colour, and disables itself when
		// it finds none of these.
		if (w != null) mColor = w.color;
	}

	protected virtual void OnDisable()
	{
		if (mStarted && tweenTarget != null)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();
			if (tc != null) { tc.color = mColor; tc.enabled = false; }
		}
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isPressed ? pressed : (mHighlighted ? hover : mColor));
	}

	public virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		mHighlighted = isOver;
		if (tweenTarget != null) TweenColor.Begin(tweenTarget, duration, isOver ? hover : mColor);
	}
}

/// <summary>Button colours plus an enabled state.</summary>
public class UIButton : UIButtonColor
{
	public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	bool mEnabled = true;

	/// <summary>Held by the collider's enabled flag (by the button itself when it has no collider); a change re-tints the target.</summary>
	public bool isEnabled
	{
		// Without a collider, this stub keeps its own flag, which starts true, and a set still
		// changes it and re-tints. NGUI's UIButton reports false in that case and ignores the set.
		get { Collider c = GetComponent<Collider>(); return c != null ? c.enabled : mEnabled; }
		set
		{
			if (isEnabled == value) return;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value; else mEnabled = value;
			UpdateColor(value, false);
		}
	}

	protected virtual void OnEnable() { if (mStarted && !isEnabled) UpdateColor(false, true); }

	public override void OnPress(bool isPressed) { if (isEnabled) base.OnPress(isPressed); }
	public override void OnHover(bool isOver) { if (isEnabled) base.OnHover(isOver); }

	/// <summary>Tints the target with the default or the disabled colour, at once or over a short tween.</summary>
	public void UpdateColor(bool shouldBeEnabled, bool immediate)
	{
		if (!mStarted) Init();
		if (tweenTarget == null) return;
		Color c = shouldBeEnabled ? defaultColor : disabledColor;
		TweenColor tc = TweenColor.Begin(tweenTarget, 0.15f, c);
		if (immediate) { tc.color = c; tc.enabled = false; }
	}
}

/// <summary>Scales the target on hover and press.</summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;

	Vector3 mScale;
	bool mStarted, mHighlighted;

	void Init()
	{
		mStarted = true;
		if (tweenTarget == null) tweenTarget = transform;
		mScale = tweenTarget.localScale;
	}

	protected virtual void Start() { if (!mStarted) Init(); }

	protected virtual void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		TweenTo(isPressed ? pressed : (mHighlighted ? hover : Vector3.one));
	}

	protected virtual void OnHover(bool isOver)
	{
		if (!enabled) return;
		if (!mStarted) Init();
		mHighlighted = isOver;
		TweenTo(isOver ? hover : Vector3.one);
	}

	void TweenTo(Vector3 s) { TweenScale.Begin(tweenTarget.gameObject, duration, Vector3.Scale(mScale, s)).method = UITweener.Method.EaseInOut; }
}

/// <summary>Sends functionName to the target (or its whole hierarchy) when the trigger happens.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	protected virtual void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	protected virtual void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	protected virtual void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject go = target != null ? target : gameObject;
		if (includeChildren)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>())
				t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>Plays the tweens of a group on the target when the trigger happens.</summary>
public class UIButtonTween : MonoBehaviour
{
	public enum Trigger { OnClick, OnHover, OnPress, OnActivate }
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public bool includeChildren = false;
	public GameObject eventReceiver;
	public string callWhenFinished;

	List<UITweener> mTweens;
	int mLastDir;

	protected virtual void OnClick() { if (enabled && trigger == Trigger.OnClick) Play(true); }
	protected virtual void OnHover(bool isOver) { if (enabled && trigger == Trigger.OnHover) Play(isOver); }
	protected virtual void OnPress(bool isPressed) { if (enabled && trigger == Trigger.OnPress) Play(isPressed); }
	protected virtual void OnActivate(bool isActive) { if (enabled && trigger == Trigger.OnActivate) Play(isActive); }

	protected virtual void Update()
	{
		if (disableWhenFinished == DisableCondition.DoNotDisable || mTweens == null) return;
		foreach (UITweener tw in mTweens) if (tw != null && tw.enabled) return;
		if (mLastDir == (int)disableWhenFinished) NGUITools.SetActive(tweenTarget != null ? tweenTarget : gameObject, false);
		mTweens = null;
	}

	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		mTweens = new List<UITweener>();
		int dir = forward ? (int)playDirection : -(int)playDirection;
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (playDirection == Direction.Toggle) { if (resetOnPlay) tw.Reset(); tw.Toggle(); dir = tw.amountPerDelta > 0f ? 1 : -1; }
			else
			{
				tw.Play(dir > 0);
				if (resetOnPlay) tw.Reset();
			}
			if (eventReceiver != null) { tw.eventReceiver = eventReceiver; tw.callWhenFinished = callWhenFinished; }
			mTweens.Add(tw);
		}
		mLastDir = dir;
	}
}

/// <summary>Activates or deactivates the target on click.</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	protected virtual void OnClick() { if (target != null) NGUITools.SetActive(target, state); }
}

/// <summary>Plays a clip on click (or on press/release/hover).</summary>
public class UIButtonSound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	public float volume = 1f;

	protected virtual void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) NGUITools.PlaySound(audioClip, volume);
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) NGUITools.PlaySound(audioClip, volume);
	}

	protected virtual void OnClick() { if (enabled && trigger == Trigger.OnClick) NGUITools.PlaySound(audioClip, volume); }
}

/// <summary>A checkbox (or radio button when radioButtonRoot is set) toggled on click.</summary>
public class UICheckbox : MonoBehaviour
{
	public delegate void OnStateChange(bool state);

	public UISprite checkSprite;
	public bool startsChecked = true;
	public Transform radioButtonRoot;
	public bool optionCanBeNone = false;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	public OnStateChange onStateChange;

	bool mChecked = true;
	bool mStarted;

	public bool isChecked
	{
		get { return mChecked; }
		set { if (radioButtonRoot == null || value || optionCanBeNone || !mStarted) Set(value); }
	}

	protected virtual void Awake()
	{
		mChecked = startsChecked;
		if (checkSprite != null) checkSprite.alpha = mChecked ? 1f : 0f;
	}

	protected virtual void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	protected virtual void OnClick() { if (enabled) isChecked = !isChecked; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mChecked == state) return;
		if (radioButtonRoot != null && state)
		{
			// This call skips inactive checkboxes, so an inactive member of the group stays
			// checked. NGUI's UICheckbox also includes inactive ones here.
			foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
				if (cb != this && cb.radioButtonRoot == radioButtonRoot) cb.Set(false);
		}
		mChecked = state;
		if (checkSprite != null) TweenAlpha.Begin(checkSprite.gameObject, 0.15f, state ? 1f : 0f);
		if (onStateChange != null) onStateChange(state);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, state, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A 0-1 slider; the foreground is scaled (or filled) to the value.</summary>
public class UISlider : IgnoreTimeScale
{
	/// <summary>
	/// This stub has no thumb and no OnPress, OnDrag or OnKey handling, so touches and keys never
	/// move it; only sliderValue changes the value. NGUI's UISlider sets the value from those
	/// events.
	/// </summary>
	public enum Direction { Horizontal, Vertical }
	public delegate void OnValueChange(float val);

	public Transform foreground;
	public Direction direction = Direction.Horizontal;
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps = 0;
	public OnValueChange onValueChange;
	public float rawValue = 1f;

	float mStepValue = 1f;
	bool mInit;
	Vector3 mFullSize;

	public float sliderValue { get { return mStepValue; } set { Set(value, false); } }

	void Init()
	{
		mInit = true;
		if (foreground != null) mFullSize = foreground.localScale;
	}

	protected virtual void Start()
	{
		if (!mInit) Init();
		if (eventReceiver == null) eventReceiver = gameObject;
		Set(rawValue, true);
	}

	void Set(float input, bool force)
	{
		if (!mInit) Init();
		float val = Mathf.Clamp01(input);
		if (val < 0.001f) val = 0f;
		rawValue = val;
		if (numberOfSteps > 1) val = (float)Math.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
		if (!force && mStepValue == val) return;
		mStepValue = val;
		if (foreground != null)
		{
			UISprite sp = foreground.GetComponent<UISprite>();
			if (sp != null && sp.type == UISprite.Type.Filled) sp.fillAmount = val;
			else
			{
				Vector3 s = mFullSize;
				if (direction == Direction.Horizontal) s.x *= val; else s.y *= val;
				foreground.localScale = s;
			}
		}
		if (onValueChange != null) onValueChange(val);
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, val, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A text field that keeps its own text and shows it through a label; selected while it is UICamera.selectedObject.</summary>
public class UIInput : MonoBehaviour
{
	public delegate void OnSubmit(string inputString);

	public UILabel label;
	public int maxChars = 0;
	public OnSubmit onSubmit;

	string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			string v = value ?? "";
			if (maxChars > 0 && v.Length > maxChars) v = v.Substring(0, maxChars);
			mText = v;
			if (label != null) label.text = v;
		}
	}

	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	/// <summary>Leaving the field shows its text on the label again and submits it.</summary>
	protected virtual void OnSelect(bool isSelected)
	{
		// No keys are read here, so the text changes only through the text property, and any loss
		// of selection submits. NGUI's UIInput types from the keyboard and submits on Enter or
		// when the on-screen keyboard reports done.
		if (isSelected) return;
		if (label != null) label.text = mText;
		if (onSubmit != null) onSubmit(mText);
	}
}

/// <summary>A list of items with one selection; choosing an item calls onItemPressed and functionName on eventReceiver.</summary>
public class UIPopupList : MonoBehaviour
{
	/// <summary>
	/// Nothing opens a list on click here; an item is chosen only by setting selection. NGUI's
	/// UIPopupList shows its items when clicked.
	/// </summary>
	public delegate void OnItemPressed(string item);

	public List<string> items = new List<string>();
	public UILabel textLabel;
	public Color highlightColor = new Color(0.6f, 1f, 0.2f, 1f);
	public Color backgroundColor = Color.white;
	public GameObject eventReceiver;
	public string functionName = "OnSelectionChange";
	public OnItemPressed onItemPressed;

	string mSelectedItem;

	public string selection
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			SelectWithoutNotifying(value);
			if (onItemPressed != null) onItemPressed(value);
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void SelectWithoutNotifying(string item)
	{
		mSelectedItem = item;
		SetLabelText(item);
	}

	public int GetSelectedIndex() { return items.IndexOf(mSelectedItem); }

	public void SetLabelText(string text) { if (textLabel != null) textLabel.text = text; }

	protected virtual void Start()
	{
		// The first item is chosen without calling onItemPressed or functionName. NGUI's Start
		// sets selection instead, which does notify.
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0) SelectWithoutNotifying(items[0]);
	}
}
