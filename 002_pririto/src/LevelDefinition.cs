using System;
#if UNITY_IPHONE
using pririto.plugins;
#endif
using UnityEngine;

[System.Serializable]
public class LevelDefinition : ScriptableObject {
	
	public string levelName = string.Empty;
	[NonSerialized]
	public bool enabled = true;
	
	public bool showInLobby = true;
	
	public string backgroundSetName = string.Empty;
	public string loadScreenSetName = string.Empty;

	[Header ("Machine Type")]
	public SlotMachine.MachineType machineType = SlotMachine.MachineType.ReelsOne;
	public float price = 1.0f;
	public int unlockLevel = 50;
	public bool hasPowerSpins;
	public ReelsManager.SpinStyle spinStyle = ReelsManager.SpinStyle.Staggered;
	
	
	public LevelManager.MiniGame miniGame = LevelManager.MiniGame.Stairway;
	
	public int jackpotSeed = 1234567;
	public bool progressiveJackPot;
	
	[Header ("Content Settings")]
	public string releaseDate = string.Empty;
	[HideInInspector] public bool isTimedRelease = false;
	[HideInInspector] public DateTime releaseDateTime;
	
	[HideInInspector] public bool isLimitedTime = false;
	public string expirationDate;
	[HideInInspector] public DateTime expirationDateTime;
	
	public bool downloadOnly = false;
	public int bundleVersion = 1;
	public int minimumClientVersion = 0;
	
	[HideInInspector] public bool isPlaceHolder = false;

	public bool mustSendNotification = false;
	public bool IsAvailableRightNow
	{
		get
		{
			if( enabled == false )
			{
				return false;
			}

			if( App.Player.level < unlockLevel)
			{
				return false;
			}

			if(isTimedRelease)
			{
				if( (DateTime.UtcNow - this.releaseDateTime).TotalSeconds < 0)
				{
					return false;
				}
			}

			if(isLimitedTime)
			{
				if( (DateTime.UtcNow - this.expirationDateTime).TotalSeconds > 0)
				{
					return false;
				}
			}
			
			if( isVersionOK == false )
			{ return false; }

			if( isPlaceHolder == true )
			{return false; }

			return true;

		}
	}
	
	public bool isVersionOK
	{
		get 
		{
			if(Application.isEditor == true)
			{ return true; }

			int currentVersion = int.Parse( DeviceIdPlugin.GetClientVersion().Split('.')[1] );
	
			if(currentVersion < minimumClientVersion)
			{
				return false;
			}
		
			return true;
		}
	}
	
	public void SetupTimeDate()
	{
		DateTime tempTime;
		if( string.IsNullOrEmpty(releaseDate) == false && DateTime.TryParse(releaseDate, out tempTime) == true)
		{
			isTimedRelease = true;
			releaseDateTime = tempTime;

			if( (releaseDateTime - DateTime.Now).Days >= 21 )
			{
				enabled = false;
			}
			else
			{
				enabled = true;
			}
			mustSendNotification = true;
		}

		DateTime tempTime2;
		if( string.IsNullOrEmpty(expirationDate) == false && DateTime.TryParse(expirationDate, out tempTime2) == true)
		{
			isLimitedTime = true;
			expirationDateTime = tempTime2;
		}
	}

	public void SendNotification()
	{	
		if( releaseDateTime <= DateTime.Now)
		{
			return;
		}
		if( PlayerPrefs.HasKey("mac_re_pn_"+this.levelName))
		{
			return;
		}
				
		PlayerPrefs.SetInt("mac_re_pn_"+this.levelName , (int) 1);
		PlayerPrefs.Save();


		
		DateTime newDateTime = new DateTime(this.releaseDateTime.Year, this.releaseDateTime.Month, this.releaseDateTime.Day, 9, 0, 0, DateTimeKind.Local);
		
#if UNITY_IPHONE
		LocalNotificationsPlugin.PostNotification(NotificationType.NEW_MACHINE, newDateTime.ToUniversalTime() , NotificationInterval.NO_INTERVAL, "NEW Slot Machine released! Give it a Spin!");

#endif
				
	}
      
	public enum ReelColumnBGOptions
	{
		None
	,	box_tint_n_glow
	,	box_tan_n_glow
	}
	[Header ("Color & Theme")]
	public Color reelsBG = new Color(0.5f, 0.5f, 0.5f, 1f);
	public Color background = new Color(0.1f, 0.35f, 1f, 1f);
	public Color buttons = new Color(0.03f,1.0f,0.57f,1.0f);
	
	public Color machineLevelColor = new Color(0.078f, 0.75f, 0.99f, 1f);
	public Color spinButtonColor = new Color(1f, 0.04f, 0.04f, 1f);
	public GameColorTheme.TextColorSetting spinButtonTextSettings;
	[Tooltip("Background sprite to use behind each reel")]
	public ReelColumnBGOptions reelColumnBG;
	
	public MachineSoundSet soundSet;
}
