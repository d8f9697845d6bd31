/*
 * Tracks whether the screen is portrait or landscape and tells the layout components when that
 * changes. While playing, CheckAspect runs from Start and each Update and, when the screen size
 * differs from the last applied size or a device-mode update is pending, sets the layout from the
 * aspect and raises the change both as a RaiseLayoutChanged dispatch and as the OnLayoutChanged
 * event. In the editor it calls OnLayoutChanged directly on every UISavedLayout when the layout
 * type differs from the last one applied.
 */
using System;
using UnityEngine;

using Com.EpixCode.Util.Events;

[AddComponentMenu("UISavedLayouts/UI Saved Layouts Manager")]
[ExecuteInEditMode]
public class UISavedLayoutsManager : MonoBehaviour{
	public const string OnLayoutChangedEvent = "RaiseLayoutChanged";
	
	public UISavedLayoutType currentLayoutType;
	public static UISavedLayoutDevice currentLayoutDevice = UISavedLayoutDevice.Phone;
	
	public event EventHandler OnLayoutChanged;
	
	private UISavedLayoutType lastLayoutType;
	private UISavedLayoutDevice lastLayoutDevice;
	
	private bool updateDeviceMode = false;
	/// <summary>
	/// Setting it, even to the same value, makes CheckAspect reapply the aspect and raise a change
	/// while playing.
	/// </summary>
	public bool allowTabletMode {
		get{ return _allowTabletMode;} 
		set { 
			_allowTabletMode = value; 
			updateDeviceMode = true;
			CheckAspect();}
	}
	
	private int numberOfLayouts;
	
	private int lastScreenSizeX;
	private int lastScreenSizeY;
	
	static private bool warnedOnce = false;
	
	static private UISavedLayoutsManager instance;
	
	private UISavedLayoutsManager() {
	}
	
	/// <summary>
	/// Finds a manager in the scene on first access and caches it; returns null when none exists.
	/// </summary>
	public static UISavedLayoutsManager Instance {
		get {
			if(instance == null) 
			{
				instance = (UISavedLayoutsManager)FindObjectOfType(typeof(UISavedLayoutsManager));
			}
			
			if(instance == null && !warnedOnce) {
				warnedOnce = true;	
			}
			
			
			return instance;
		}
		
	}
	
	void Awake(){
		if(Application.isPlaying){
			DontDestroyOnLoad(this.gameObject);
			   
			// A manager that is not the one Instance resolves to destroys its own game object.
			if(Instance != this){
				NGUITools.Destroy(this.gameObject);
			}
			transform.parent = null;
			name = name + " Instance";
		}
		
		numberOfLayouts = Enum.GetNames(typeof(UISavedLayoutType)).Length;

		// Sets lastLayoutType to the enum value after the current one, or to Landscape when that
		// would run past the last value; the editor check reapplies layouts whenever the two
		// differ.
		lastLayoutType = (UISavedLayoutType)((int)currentLayoutType + 1);
		
		if((int)lastLayoutType >= numberOfLayouts)
		{
			lastLayoutType = UISavedLayoutType.Landscape;
		}
	}

	void Start() {
		CheckAspect();
	}
	
	private void ApplyAspect() {
		lastScreenSizeX = Screen.width;
		lastScreenSizeY = Screen.height;

		// Width greater than height is Landscape; a square screen, such as 1024x1024, counts as
		// Portrait.
		if(Screen.width > Screen.height) 
		{
			currentLayoutType = UISavedLayoutType.Landscape;
		}
		else 
			if(Screen.height >= Screen.width) 
		{
			currentLayoutType = UISavedLayoutType.Portrait;
		}
		updateDeviceMode = false;
	}
		
	bool _allowTabletMode = false;
	private void CheckAspect()
	{
		
		if(Application.isPlaying) {
			if(lastScreenSizeX != Screen.width || lastScreenSizeY != Screen.height || updateDeviceMode) {
				ApplyAspect();
				RaiseOnLayoutChanged();
			}
		}
		else if(lastLayoutType != currentLayoutType)
		{
			UpdateLayoutInEditor();
		}
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.G)) {
			allowTabletMode = true;
			ToggleLayouts(UISavedLayoutType.Landscape);
		}
		CheckAspect();
	}
	
	private void UpdateLayoutInEditor()
	{
		lastLayoutType = currentLayoutType;
		
		UISavedLayout[] tempSavedLayouts = FindObjectsOfType(typeof(UISavedLayout)) as UISavedLayout[];
		
		foreach(UISavedLayout savedLayout in tempSavedLayouts)
		{
			savedLayout.OnLayoutChanged();
		}
		
	}
	
	void RaiseOnLayoutChanged()
	{
		this.gameObject.DispatchEvent(UISavedLayoutsManager.OnLayoutChangedEvent);
		if (OnLayoutChanged != null)
			OnLayoutChanged(this, EventArgs.Empty);
	}
	
	/// <summary>
	/// Steps to the next layout type in enum order, wrapping to Landscape past the last one, then
	/// raises the change.
	/// </summary>
	public void ToggleLayouts()
	{
		currentLayoutType = (UISavedLayoutType)((int)currentLayoutType + 1);
		
		if((int)currentLayoutType >= numberOfLayouts)
		{
			currentLayoutType = UISavedLayoutType.Landscape;
		}
		RaiseOnLayoutChanged();
	}
	
	
	public void ToggleLayouts(UISavedLayoutType layout)
	{
		currentLayoutType = layout;
		RaiseOnLayoutChanged();
	}
	
	public void SetLayout(UISavedLayoutType currentLayoutType)
	{
		this.currentLayoutType = currentLayoutType;
		RaiseOnLayoutChanged();
	}
	
	void OnApplicationQuit()
	{
		if(Application.isEditor) {
			instance = null;		
			UpdateLayoutInEditor();
		}
	}
	

}
