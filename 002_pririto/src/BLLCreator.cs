using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the lobby's machine buttons (one ButtonLevelLoader per level, coloured in its machine
/// colour) in the flexible layout, and refreshes a machine's button once its download is done.
/// </summary>
public class BLLCreator : MonoBehaviour
{
	public static BLLCreator Instance { get; private set; }

	public LevelManager levelManager;
	public ButtonLevelLoader prefab;
	public UIGrid grid;

	private List<ButtonLevelLoader> items = new List<ButtonLevelLoader>();
	private bool created;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public void CreateItems()
	{
		if (created)
		{
			return;
		}
		created = true;
		if (levelManager == null)
		{
			levelManager = LevelManager.Instance;
		}
		for (int i = 0; i < levelManager.levels.Length; i++)
		{
			ButtonLevelLoader item = NGUITools.AddChild(gameObject, prefab.gameObject).GetComponent<ButtonLevelLoader>();
			item.gameObject.name = i.ToString("00") + " - " + levelManager.levels[i].levelName;
			item.Setup(levelManager.levels[i], i);
			if (item.machineColor)
			{
				item.machineColor.SetColor(i);
			}
			items.Add(item);
		}
		if (grid)
		{
			grid.Reposition();
		}
	}

	public void NotifyMachineDownloaded(string levelName)
	{
		foreach (ButtonLevelLoader item in items)
		{
			if (item && item.GetLevelName() == levelName)
			{
				item.RefreshFromDownload();
			}
		}
	}
}
