using UnityEngine;

/// <summary>
/// The win boxes over the reels: one WinBoxHighlighter per cell, made with the reels at the cell's
/// position, lit for each winning line through it; also darkens the reels behind them.
/// </summary>
public class WinBoxes : MonoSingleton<WinBoxes>
{
	public WinBoxHighlighter winBoxPrefab;
	public Transform winBoxesRoot;
	public ReelSymbol topSymbolPrefab;
	public Transform topSymbolRoot;
	public UISprite darkenSprite;
	public float darkenAlpha = 0.6f;

	private WinBoxHighlighter[,] boxes;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnReelsInitialized");
	}

	/// <summary>Makes every cell's box with the reels, so each box has started before its first win.</summary>
	public void OnReelsInitialized(Notification notification)
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		for (int reel = 0; reel < machine.numberOfReels; reel++)
		{
			for (int row = 0; row < machine.numberOfRows; row++)
			{
				GetBox(reel, row);
			}
		}
	}

	WinBoxHighlighter GetBox(int reel, int row)
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		if (boxes == null || boxes.GetLength(0) != machine.numberOfReels || boxes.GetLength(1) != machine.numberOfRows)
		{
			boxes = new WinBoxHighlighter[machine.numberOfReels, machine.numberOfRows];
		}
		if (boxes[reel, row] == null)
		{
			GameObject go = NGUITools.AddChild(winBoxesRoot.gameObject, winBoxPrefab.gameObject);
			go.name = "winbox" + reel + row;
			go.transform.position = ReelsManager.Instance.GetSymbolPosition(reel, row, 0f);
			boxes[reel, row] = go.GetComponent<WinBoxHighlighter>();
			boxes[reel, row].CreateTopSymbol(reel, row);
		}
		return boxes[reel, row];
	}

	public void AddWinBox(int reel, int row, int lineNumber, bool playEffect)
	{
		WinBoxHighlighter box = GetBox(reel, row);
		box.ConnectLineToWinBox(lineNumber);
		box.ActivateTopSymbol(SlotsEngine.Instance.machine.GetSymbol(reel, row), playEffect, reel, row, playEffect);
	}

	public void HideAll()
	{
		if (boxes != null)
		{
			foreach (WinBoxHighlighter box in boxes)
			{
				if (box != null)
				{
					box.Hide();
					box.DisableTopSymbol();
				}
			}
		}
		UndarkenReels();
	}

	public void DarkenReels()
	{
		if (darkenSprite)
		{
			TweenAlpha.Begin(darkenSprite.gameObject, 0.25f, darkenAlpha);
		}
	}

	public void DarkenReelsTimed(float seconds)
	{
		DarkenReels();
		CancelInvoke("UndarkenReels");
		Invoke("UndarkenReels", seconds);
	}

	void UndarkenReels()
	{
		if (darkenSprite)
		{
			TweenAlpha.Begin(darkenSprite.gameObject, 0.25f, 0f);
		}
	}
}
