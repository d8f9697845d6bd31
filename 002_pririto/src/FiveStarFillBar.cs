using UnityEngine;

/// <summary>
/// Five Star bar that fills with the stars locked as wilds in the running free spins.
/// </summary>
public class FiveStarFillBar : MonoBehaviour
{
	public UISlider slider;
	public UILabel countLabel;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
	}

	public void OnSpinEnded(Notification notification)
	{
		FiveStarSlotMachine machine = SlotsEngine.Instance.machine as FiveStarSlotMachine;
		if (machine == null)
		{
			return;
		}
		int locked = 0;
		foreach (bool[] reel in machine.freespinStarsLocked)
		{
			foreach (bool star in reel)
			{
				if (star)
				{
					locked++;
				}
			}
		}
		if (slider)
		{
			slider.sliderValue = (float)locked / (machine.numberOfReels * machine.numberOfRows);
		}
		if (countLabel)
		{
			countLabel.text = locked.ToString();
		}
	}
}
