using UnityEngine;

/// <summary>
/// Free spin HUD: the status bar (spins left, what the run has won, its payout multiplier), the 2x
/// and 3x labels of the running free spins, and the results at the end of a run. A result above
/// what the free spins already paid (e.g. a Five Star bonus multiplier) is paid here.
/// </summary>
public class FreeSpinUI : MonoSingleton<FreeSpinUI>
{
	[System.Serializable]
	public class FreeSpinStatusBar
	{
		public GameObject root;
		public UILabel spinsLabel;
		public UILabel winningsLabel;
		public UILabel oddsLabel;
	}

	public FreeSpinStatusBar freeSpinStatusBar = new FreeSpinStatusBar();
	public GameObject spin2xLabel;
	public GameObject spin3xLabel;
	public GameObject resultsRoot;
	public UILabel resultsLabel;

	private decimal freeSpinWinnings;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}

	public void OnSpinStarted(Notification notification)
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		bool free = machine.spinType == SlotMachine.SpinType.FREESPIN;
		Spin2xLabelSetActive(free && machine.creditWinningsMult == 2);
		Spin3xLabelSetActive(free && machine.creditWinningsMult == 3);
		UpdateStatusBar();
	}

	public void OnSpinEnded(Notification notification)
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		if (machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			freeSpinWinnings += machine.finalCreditPayout;
		}
		UpdateStatusBar();
	}

	void UpdateStatusBar()
	{
		SlotMachine machine = SlotsEngine.Instance.machine;
		int spinsLeft = machine.GetTokenCount(SlotMachine.SpinType.FREESPIN);
		if (freeSpinStatusBar.root)
		{
			NGUITools.SetActive(freeSpinStatusBar.root, spinsLeft > 0 || machine.spinType == SlotMachine.SpinType.FREESPIN);
		}
		if (freeSpinStatusBar.spinsLabel)
		{
			freeSpinStatusBar.spinsLabel.text = spinsLeft.ToString();
		}
		if (freeSpinStatusBar.winningsLabel)
		{
			freeSpinStatusBar.winningsLabel.text = freeSpinWinnings.ToString(SlotsLiteGame.numberFormat);
		}
	}

	public void Spin2xLabelSetActive(bool active)
	{
		if (spin2xLabel)
		{
			NGUITools.SetActive(spin2xLabel, active);
		}
	}

	public void Spin3xLabelSetActive(bool active)
	{
		if (spin3xLabel)
		{
			NGUITools.SetActive(spin3xLabel, active);
		}
	}

	/// <summary>Shows the run's total and pays what it adds to the free spin wins already paid.</summary>
	public void SpinResults(decimal total)
	{
		decimal extra = total - freeSpinWinnings;
		if (extra > 0)
		{
			PlayerScore.Instance.AddCredits(extra, 0.5f);
		}
		if (resultsLabel)
		{
			resultsLabel.text = total.ToString(SlotsLiteGame.numberFormat);
		}
		if (resultsRoot)
		{
			NGUITools.SetActive(resultsRoot, true);
		}
		freeSpinWinnings = 0;
		UpdateStatusBar();
		if (GameControlUI.Instance)
		{
			GameControlUI.Instance.FinishSpinResults();
		}
	}

	/// <summary>The battle arena picks are made: the status bar comes up for the free games and the controls return.</summary>
	public void SubmitBattleArena()
	{
		freeSpinWinnings = 0;
		UpdateStatusBar();
		if (GameControlUI.Instance)
		{
			GameControlUI.Instance.ShowSpinControls();
		}
	}
}
