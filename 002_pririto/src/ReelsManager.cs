using System.Collections;
using UnityEngine;

/// <summary>
/// The reels view: a strip of numberOfRows ReelSymbols per reel, laid out symbolSpacing apart. When
/// SlotsEngine starts a spin it stops the reels one after another on the machine's symbols and
/// reports SlotsEngine.ReelsStopped; after the post-spin it shows the winning lines and boxes,
/// hands back with SlotsEngine.PostspinFinished and opens what the spin triggered.
/// </summary>
public class ReelsManager : MonoSingleton<ReelsManager>
{
	public enum SpinStyle
	{
		Staggered,
		Simultaneous
	}

	[System.Serializable]
	public class Reel
	{
		public Reel2DSymbolStrip[] reel2DSymbolStrips;
	}

	[System.Serializable]
	public class Reel2DSymbolStrip
	{
		public ReelSymbol[] symbols;

		public void ShowSymbol(int row)
		{
			NGUITools.SetActive(symbols[row].gameObject, true);
		}

		public void HideSymbol(int row)
		{
			NGUITools.SetActive(symbols[row].gameObject, false);
		}

		public void SwapSymbol(int row, string symbol, bool blink)
		{
			symbols[row].SetSprite(symbol);
			if (blink)
			{
				symbols[row].Blink();
			}
		}
	}

	public ReelDisplayConfig reelDisplayConfig;
	public SpinStyle spinStyle = SpinStyle.Staggered;
	public Reel[] reels;
	public float spinTime = 0.8f;
	public float winShowTime = 1.2f;
	public UIBattleArena battleArena;
	public ChooseABonus chooseABonus;

	private SlotMachine machine
	{
		get { return SlotsEngine.Instance.machine; }
	}

	void Awake()
	{
		if (reelDisplayConfig == null)
		{
			reelDisplayConfig = ReelDisplayConfig.GetReelDisplayConfig();
		}
		if (reelDisplayConfig == null)
		{
			reelDisplayConfig = ScriptableObject.CreateInstance<ReelDisplayConfig>();
		}
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSlotsEngine_Postspin");
	}

	void Start()
	{
		if (FindObjectOfType<LevelManager>())
		{
			spinStyle = LevelManager.CurrentLevel.spinStyle;
		}
		BuildReels();
		if (LinesManager.Instance)
		{
			LinesManager.Instance.Init();
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnReelsInitialized");
	}

	void BuildReels()
	{
		reels = new Reel[machine.numberOfReels];
		for (int r = 0; r < reels.Length; r++)
		{
			Reel2DSymbolStrip strip = new Reel2DSymbolStrip();
			strip.symbols = new ReelSymbol[machine.numberOfRows];
			for (int row = 0; row < strip.symbols.Length; row++)
			{
				GameObject go = NGUITools.AddChild(gameObject);
				go.name = "symbol" + r + row;
				go.transform.localPosition = LocalSymbolPosition(r, row);
				go.transform.localScale = Vector3.one * reelDisplayConfig.symbolScale;
				strip.symbols[row] = go.AddComponent<ReelSymbol>();
			}
			reels[r] = new Reel();
			reels[r].reel2DSymbolStrips = new Reel2DSymbolStrip[] { strip };
			ShowReel(r);
		}
	}

	Vector3 LocalSymbolPosition(int reel, int row)
	{
		float spacing = reelDisplayConfig.symbolSpacing;
		return new Vector3((reel - (machine.numberOfReels - 1) / 2f) * spacing, ((machine.numberOfRows - 1) / 2f - row) * spacing, 0f);
	}

	/// <summary>
	/// World position of a symbol; reel -1 and reel numberOfReels are points extendDistance beyond
	/// the edge of the first and last reel, where the paylines start and end.
	/// </summary>
	public Vector3 GetSymbolPosition(int reel, int row, float extendDistance)
	{
		int last = machine.numberOfReels - 1;
		Vector3 pos = LocalSymbolPosition(Mathf.Clamp(reel, 0, last), row);
		float edge = reelDisplayConfig.symbolSpacing / 2f + extendDistance;
		if (reel < 0)
		{
			pos.x -= edge;
		}
		else if (reel > last)
		{
			pos.x += edge;
		}
		return transform.TransformPoint(pos);
	}

	void ShowReel(int reel)
	{
		ReelSymbol[] symbols = reels[reel].reel2DSymbolStrips[0].symbols;
		for (int row = 0; row < symbols.Length; row++)
		{
			symbols[row].SetSprite(machine.GetSymbol(reel, row));
			NGUITools.SetActive(symbols[row].gameObject, true);
		}
	}

	public void StopAllBlinks()
	{
		foreach (Reel reel in reels)
		{
			foreach (ReelSymbol symbol in reel.reel2DSymbolStrips[0].symbols)
			{
				symbol.StopBlink();
			}
		}
	}

	public void OnSpinStarted(Notification notification)
	{
		if (LinesManager.Instance)
		{
			LinesManager.Instance.HideWinningLines();
		}
		StopAllBlinks();
		StopAllCoroutines();
		StartCoroutine(StopReels());
	}

	/// <summary>
	/// Staggered reels (the level's spin style) stop stopDelay apart (Simultaneous ones together); with two or more free
	/// spin symbols already shown the rest spin spinLongerTime more.
	/// </summary>
	IEnumerator StopReels()
	{
		yield return new WaitForSeconds(spinTime);
		bool staggered = spinStyle == SpinStyle.Staggered;
		int features = 0;
		for (int r = 0; r < reels.Length; r++)
		{
			if (staggered && r > 0)
			{
				yield return new WaitForSeconds(features >= 2 ? reelDisplayConfig.spinLongerTime : reelDisplayConfig.stopDelay);
			}
			ShowReel(r);
			for (int row = 0; row < machine.numberOfRows; row++)
			{
				if (machine.GetSymbol(r, row) == SlotMachine.SYMBOL_FREESPIN)
				{
					features++;
				}
			}
		}
		SlotsEngine.Instance.ReelsStopped();
	}

	public void OnSlotsEngine_Postspin(Notification notification)
	{
		if (SlotsEngine.Instance.power_up_charge_hit)
		{
			NotificationCenter.DefaultCenter.PostNotification(this, "OnPowerUpCharge");
		}
		// The hand-back is scheduled first, so the spin ends even if showing the wins fails.
		bool won = System.Array.Exists(machine.lineWinCounts, count => count > 0);
		CancelInvoke("FinishPostspin");
		Invoke("FinishPostspin", won ? winShowTime : 0.1f);
		if (!won)
		{
			return;
		}
		for (int line = 0; line < machine.numberOfLines; line++)
		{
			for (int r = 0; r < machine.lineWinCounts[line]; r++)
			{
				int row = machine.lineStrings[line][r];
				reels[r].reel2DSymbolStrips[0].symbols[row].Blink();
				if (WinBoxes.Instance)
				{
					WinBoxes.Instance.AddWinBox(r, row, line + 1, true);
				}
			}
		}
		if (LinesManager.Instance)
		{
			LinesManager.Instance.ShowWinningLines();
		}
	}

	void FinishPostspin()
	{
		SlotsEngine.Instance.PostspinFinished();
		if (machine.finalCreditPayout > 0 && GameControlUI.Instance.lastWinLabel)
		{
			GameControlUI.Instance.UpdateLastWin(machine.finalCreditPayout);
		}
		if (machine.minigameFeatureTriggered)
		{
			GameControlUI.Instance.OnMiniGameWasTriggered();
		}
		if (battleArena && machine.featureCreditValue > 0)
		{
			NGUITools.SetActive(battleArena.gameObject, true);
		}
		if (chooseABonus && machine.type == SlotMachine.MachineType.FiveStar && machine.spinType == SlotMachine.SpinType.FREESPIN && machine.NextToken() != SlotMachine.SpinType.FREESPIN)
		{
			NGUITools.SetActive(chooseABonus.gameObject, true);
		}
	}
}
