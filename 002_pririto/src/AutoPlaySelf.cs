/*
 * Runs automatic play with an on-screen info panel. Init is reached through Play, or from Awake
 * when the static playing flag is already set. It picks a random spin count, subscribes to spin
 * and mini-game notifications, and schedules SpinAgain after 0.5 s. The static counters and flag
 * persist across scene loads, so the panel shows totals for the whole session.
 */
using UnityEngine;

public class AutoPlaySelf : MonoBehaviour
{
	public UIPanel infoPanel;
	public UILabel infoLabel;
	
	public UIButton backButtonForLevelChange;
	
	public int spinsLeft = 500;
	public int spinsMin = 5;
	public int spinsMax = 15;
	
	static public int spinsPlayed = 0;
	static public int stairwaysPlayed = 0;
	static public int levelsPlayed = 0;
	
	public string GameSceneName = "Bible_Game";
	public string MainMenuSceneName = "Bible_MainMenu";

	/// <summary>
	/// This flag is static so that the instance in a newly loaded scene resumes auto play in Awake.
	/// </summary>
	static public bool playing = false;

	
	public void Awake()
	{
		if (infoPanel)
		{
			NGUITools.SetActive(infoPanel.gameObject, false);
		}

		if (playing)
			Init();
	}

	public void Update()
	{
	}
	
	public void Init()
	{
		print ("Auto Play");
		
		playing = true;
		
		// Integer Random.Range excludes the maximum, so the defaults give 5 to 14 spins.
		spinsLeft = Random.Range(spinsMin, spinsMax);
		
		updateInfoLabel();
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMiniGameComplete");
		
		if (infoPanel)
		{
			NGUITools.SetActive(infoPanel.gameObject, true);
		}
		
		this.Invoke("SpinAgain", 0.5f);
	}

	public void Play()
	{
		playing = true;
		Init();
	}

	public void Stop()
	{
		playing = false;
		if (infoPanel)
		{
			NGUITools.SetActive(infoPanel.gameObject, false);
		}
	}

	public void OnMiniGameComplete(Notification notification)
	{
		stairwaysPlayed ++;
		
		updateInfoLabel();
	}
	
	public void updateInfoLabel()
	{
		System.TimeSpan s = System.TimeSpan.FromSeconds(Time.realtimeSinceStartup);
		// Hours come from the truncated total hours, so an uptime past a day reads, for example,
		// 26:03:10 rather than wrapping.
		string current_time = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)System.Math.Truncate(s.TotalHours), s.Minutes, s.Seconds);
		
		string info = "";
		
		if (infoLabel)
		{
			info =	"Total Spins"+ 							spinsPlayed.ToString("#,##0")+
					"\nTotal Stairways: " +					stairwaysPlayed.ToString("#,##0")+ 
					"\nTotal Level Loads: " +				levelsPlayed.ToString("#,##0")+ " (next in "+spinsLeft+" spins)" +
					"\nMem: " +								System.GC.GetTotalMemory(false).ToString("#,##0") +
					"\nUptime: " +							current_time;
			infoLabel.text = info;
		}
	}
}
