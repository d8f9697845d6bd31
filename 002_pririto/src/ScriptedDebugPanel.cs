using UnityEngine;

/// <summary>
/// The window of the scripted debug panel (its content is built by ScriptedDebugPanelContent).
/// ShowDebugTweakPanel opens or closes it; a closed panel goes back to its resting place. The
/// background shows whether the device counts as a whitelisted (company) device.
/// </summary>
public class ScriptedDebugPanel : MonoBehaviour
{
	static ScriptedDebugPanel _instance;

	public Transform draggableRoot;
	public GameObject panelCamera;
	public UISprite background;
	public ScriptedDebugPanelContent content;
	public Color whiteListedColor = new Color(0.2f, 0.6f, 0.2f, 1f);
	public Color notWhiteListedColor = new Color(0.6f, 0.2f, 0.2f, 1f);

	Vector3 restingPosition;

	public static ScriptedDebugPanel Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(ScriptedDebugPanel)) as ScriptedDebugPanel;
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
		if (draggableRoot != null)
			restingPosition = draggableRoot.localPosition;
		SetWhiteListedColor();
		// The content's labels and buttons exist only once generated, and it reads them when it
		// first wakes (as the panel is first shown), so it is generated here, once.
		if (content != null)
			content.generate();
	}

	public void ShowDebugTweakPanel(bool show)
	{
		if (draggableRoot != null)
		{
			if (!show)
				draggableRoot.localPosition = restingPosition;
			NGUITools.SetActive(draggableRoot.gameObject, show);
		}
		if (panelCamera != null)
			NGUITools.SetActive(panelCamera, show);
	}

	public void SetWhiteListedColor()
	{
		if (background != null)
			background.color = AllowedDevices.CompanyDevice() ? whiteListedColor : notWhiteListedColor;
	}
}
