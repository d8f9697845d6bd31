/*
 * Shows how long until the periodic bonus can be collected again, from the player's last
 * collection time and Economy.periodicIntervalSeconds. Once that interval has passed, it shows the
 * collect button and the out-of-time text instead. OnEnable draws the label once and arms Update,
 * which redraws it every twentieth frame.
 */
using System;
using UnityEngine;

public class BonusCollectCountdown : MonoBehaviour
{
	[SerializeField] private GameObject BonusCollectButton;
	[SerializeField] private string timePrefix = "more_in";
	[SerializeField] private UILabel timerLabel;
	[SerializeField] private string OutOfTimeText = "OUT OF TIME";
	
	DateTime lastCollected;
	private int frameSkipper = 20;
	private int currentFrame;
	
	bool initialized = false;
	
	public void OnEnable()
	{
		lastCollected = App.Player.last_daily_credits;
		UpdateTimer();
		initialized = true;
	}
	
	void Update()
	{		
		if( !initialized )
			return;
		
		currentFrame++;
		
		if( currentFrame % frameSkipper == 0 )
		{
			UpdateTimer();
			currentFrame = 0;
		}
	}
	
	void UpdateTimer()
	{
		lastCollected = App.Player.last_daily_credits;
		TimeSpan diff = DateTime.UtcNow - lastCollected;
		// A positive value means the interval has passed. With an interval of 3600 and 5000
		// seconds since collecting, this is 1400, so the button shows.
		double timeLeft = diff.TotalSeconds - Economy.periodicIntervalSeconds;
		if( timeLeft > 0f )
		{
			NGUITools.SetActive( BonusCollectButton, true );
			timerLabel.text = OutOfTimeText;
		}
		else
		{
			NGUITools.SetActive( BonusCollectButton, false );
			
			DateTime collectionEnds = lastCollected.AddSeconds( Economy.periodicIntervalSeconds );
			TimeSpan span = collectionEnds - DateTime.UtcNow;
			// Truncating TotalHours keeps hours beyond a day, so 30.5 hours left prints as
			// 30:30:00.
			timerLabel.text = Localization.Localize( timePrefix ) + " " + Math.Truncate( span.TotalHours ).ToString( "#00" ) +
				":" + span.Minutes.ToString( "00" ) +
				":" + span.Seconds.ToString( "00" );				
		}
	}
}
