/*
 * Decides on enable whether to open the rating prompt or, failing that, the friend-inviter prompt,
 * then runs the windows of that flow. Each prompt is gated by network reachability, a done flag, a
 * cap of three cancels, a FeatureLocker check and at least three days since it last showed. The
 * inviter also waits some levels after the last prompt of any kind. All this state lives in
 * PlayerPrefs, and the prompt methods stamp the time and level that these gates read.
 */
using System;
using UnityEngine;
using pririto.plugins;

public class RatingsFlow : MonoBehaviour
{
	/// <summary>
	/// Used both as the minimum number of days between prompts and as the cancel count that stops a
	/// prompt for good.
	/// </summary>
	public const int DaysBetweenPrompts = 3;
	public const int ThankYouCreditsAmount = 10;
	
	[SerializeField] private GameObject WouldYouRecommendWindow;
	[SerializeField] private GameObject RecommendWindow;
	[SerializeField] private GameObject AreYouEnjoyingWindow;
	[SerializeField] private GameObject ImprovementWindow;
	[SerializeField] private GameObject ImprovementReceipt;
	[SerializeField] private GameObject RateUsPrompt;
	[SerializeField] private GameObject PlusOneBackstop;
	
	[SerializeField] private UILabel ReceiptThankYou;
	[SerializeField] private UILabel ReceiptAmount;
	
	
	/// <summary>
	/// Levels the player must gain after the last prompt of any kind before the inviter may show.
	/// </summary>
	[SerializeField] int levelsBetweenRateAndRecommend = 3; 
	[SerializeField] int levelsBetweenRecommendAndPlusOne = 5;
	
	static RatingsFlow _Instance = null;
	public static RatingsFlow Instance
	{
		get{ 
			if( _Instance == null )
			{
				_Instance = ConnectionlessPopupManager.GetWindow<RatingsFlow>( );
			}
			return _Instance;
		}
	}
	
	static public bool CanShowInviterPrompt
	{
		get
		{
			if( !ContactsPlugin.ContactsExist() )
			{
				return false;
			}
			
			// Both the API requester and the device must report a connection.
			if( !App.ApiRequester.Reachable( ) )
			{
				return false;
			}
			
			if( Application.internetReachability == NetworkReachability.NotReachable )
			{
				return false;
			}
			
			if( HasInvited )
			{
				return false;
			}
			
			// After three cancels the inviter is not offered again, since this class only ever
			// increments the count.
			if( TimesCanceledInviter >= DaysBetweenPrompts )
			{
				return false;
			}
			
			if( !FeatureLocker.IsFeatureUnlocked( "INVITER PROMPT", 6 ) )
			{
				return false;
			}
			
			// With no saved level the stored -1 lets the inviter show from level 2 when the gap is
			// 3.
			if( App.Player.level < ( LastLevelShowedSomething  + Instance.levelsBetweenRateAndRecommend ) )
			{
				return false;
			}
			
			TimeSpan timeSpanSinceLastPrompt = DateTime.UtcNow - LastPromptedInviter;
			// Example: a prompt 2 days ago gives 3 - 2 = 1, so no prompt; 3.5 days ago gives -0.5,
			// so the prompt may show. With nothing saved, the getter reports 15 days ago and this
			// gate passes.
			double timeLeft = ( DaysBetweenPrompts - timeSpanSinceLastPrompt.TotalDays );
			return timeLeft < 0.0;
		}	
	}

	static public bool CanShowRatingPrompt
	{
		get
		{
			if( !App.ApiRequester.Reachable( ) )
			{
				return false;
			}
			
			if( Application.internetReachability == NetworkReachability.NotReachable )
			{
				return false;
			}
			
			if( HasRatedApp )
			{
				return false;
			}
			
			if( TimesCanceledRating >= DaysBetweenPrompts )
			{
				return false;
			}		
			
			
			if( !FeatureLocker.IsFeatureUnlocked( "RATING PROMPT", 3 ) )
			{
				return false;
			}
			
			// Same three-day window as the inviter, but with no level gap.
			TimeSpan timeSpanSinceLastPrompt = DateTime.UtcNow - LastPromptedRating;
			double timeLeft = ( DaysBetweenPrompts - timeSpanSinceLastPrompt.TotalDays );
			return timeLeft < 0.0;
		}	
	}
	
	static public bool CanShowPlusOnePrompt
	{
		get
		{
			return false;
		}	
	}
		
	public static bool HasRatedApp
	{
		// Stored as 1 or 0; any positive saved value reads as true.
		get	{	return PlayerPrefs.GetInt( "ratings_has_rated", 0 ) > 0; }
		set
		{
			int val = value ? 1 : 0;
			PlayerPrefs.SetInt( "ratings_has_rated", val ); 
		} 
	}

	public static bool HasInvited
	{
		get	{	return PlayerPrefs.GetInt( "inviter_has_rated", 0 ) > 0; }
		set
		{
			int val = value ? 1 : 0;
			PlayerPrefs.SetInt( "inviter_has_rated", val ); 
		} 
	}
	
	public static bool HasPlusOned
	{
		get	{	return PlayerPrefs.GetInt( "google_has_plusOned", 0 ) > 0; }
		set
		{
			int val = value ? 1 : 0;
			PlayerPrefs.SetInt( "google_has_plusOned", val ); 
		} 
	}
	

	static DateTime LastPromptedRating
	{
		get 
		{
			string lastTime = PlayerPrefs.GetString( "ratings_last_prompted", string.Empty );
			// A missing stamp reads as 15 days ago, which is past the three-day gap, so a first
			// prompt is allowed.
			if( string.IsNullOrEmpty( lastTime ) ) return DateTime.UtcNow.AddDays( -15 );
			// Parsed with the same current culture that ToString used to save it; one that culture
			// can't read, after a change of culture, counts as missing.
			DateTime returnTime;
			if( !DateTime.TryParse( lastTime, out returnTime ) ) return DateTime.UtcNow.AddDays( -15 );
			return returnTime;
		}
		// ToString keeps whole seconds only. The parsed value comes back without a UTC kind, but
		// subtracting it from UtcNow still gives the right span.
		set { PlayerPrefs.SetString( "ratings_last_prompted", value.ToString() ); }
	}
	
	static DateTime LastPromptedInviter
	{
		get 
		{
			string lastTime = PlayerPrefs.GetString( "inviter_last_prompted", string.Empty );
			if( string.IsNullOrEmpty( lastTime ) ) return DateTime.UtcNow.AddDays( -15 );
			DateTime returnTime;
			if( !DateTime.TryParse( lastTime, out returnTime ) ) return DateTime.UtcNow.AddDays( -15 );
			return returnTime;
		}
		set { PlayerPrefs.SetString( "inviter_last_prompted", value.ToString() ); }
	}
	
	static DateTime LastPromptedPlusOne
	{
		get 
		{
			string lastTime = PlayerPrefs.GetString( "plusOne_last_prompted", string.Empty );
			if( string.IsNullOrEmpty( lastTime ) ) return DateTime.UtcNow.AddDays( -15 );
			DateTime returnTime;
			if( !DateTime.TryParse( lastTime, out returnTime ) ) return DateTime.UtcNow.AddDays( -15 );
			return returnTime;
		}
		set { PlayerPrefs.SetString( "plusOne_last_prompted", value.ToString() ); }
	}
	
	static int TimesCanceledRating
	{
		get { return PlayerPrefs.GetInt( "ratings_times_canceled", 0 ); }
		set { PlayerPrefs.SetInt( "ratings_times_canceled", value ); }
	}	
	static int TimesCanceledInviter
	{
		get { return PlayerPrefs.GetInt( "inviter_times_canceled", 0 ); }
		set { PlayerPrefs.SetInt( "inviter_times_canceled", value ); }
	}
	static int TimesCanceledPlusOne
	{
		get { return PlayerPrefs.GetInt( "plusOne_times_canceled", 0 ); }
		set { PlayerPrefs.SetInt( "plusOne_times_canceled", value ); }
	}
	static int LastLevelShowedSomething
	{
		get { return PlayerPrefs.GetInt( "last_lvl_shown", -1 ); }
		set { PlayerPrefs.SetInt( "last_lvl_shown", value ); }
	}
	
	
	private enum Flow
	{
		RATING = 0,
		INVITE
	};
	
	
	/// <summary>
	/// The rating prompt wins when both are allowed. If neither is allowed, the child windows are
	/// left as they were.
	/// </summary>
	void OnEnable()
	{
		if( CanShowRatingPrompt )
		{		
			PromptRating();
			return;
		}
	
		if( CanShowInviterPrompt )
		{
			PromptInviter();
			return;
		}

	}
		
	/// <summary>
	/// Opens the first rating window and hides every other one, then stamps the time and level that
	/// the gates read.
	/// </summary>
	void PromptRating()
	{
		NGUITools.SetActive( WouldYouRecommendWindow, false );
		NGUITools.SetActive( AreYouEnjoyingWindow, true );
		NGUITools.SetActive( ImprovementWindow, false );
		NGUITools.SetActive( ImprovementReceipt, false );
		NGUITools.SetActive( RateUsPrompt, false );
		NGUITools.SetActive( RecommendWindow, false );
		NGUITools.SetActive( PlusOneBackstop, false );
		LastPromptedRating = DateTime.UtcNow;
		LastLevelShowedSomething = App.Player.level;
		CurrentFlow = Flow.RATING;
	}
	
	/// <summary>
	/// Starts as RATING, the enum's zero value, so a cancel before any prompt counts as a rating
	/// cancel.
	/// </summary>
	Flow CurrentFlow;
	
	void PromptInviter()
	{
		NGUITools.SetActive( WouldYouRecommendWindow, true );
		NGUITools.SetActive( AreYouEnjoyingWindow, false );
		NGUITools.SetActive( ImprovementWindow, false );
		NGUITools.SetActive( ImprovementReceipt, false );
		NGUITools.SetActive( RateUsPrompt, false );
		NGUITools.SetActive( RecommendWindow, false );
		NGUITools.SetActive( PlusOneBackstop, false );
		LastPromptedInviter = DateTime.UtcNow;
		LastLevelShowedSomething = App.Player.level;
		CurrentFlow = Flow.INVITE;
	}	
	
	void PromptPlusOne()
	{
		NGUITools.SetActive( WouldYouRecommendWindow, false );
		NGUITools.SetActive( AreYouEnjoyingWindow, false );
		NGUITools.SetActive( ImprovementWindow, false );
		NGUITools.SetActive( ImprovementReceipt, false );
		NGUITools.SetActive( RateUsPrompt, false );
		NGUITools.SetActive( RecommendWindow, false );
		NGUITools.SetActive( PlusOneBackstop, true );
		LastPromptedPlusOne = DateTime.UtcNow;
		LastLevelShowedSomething = App.Player.level;
	}	
	
	void openStore()
	{
		// Marked as rated before the store opens, so the rating prompt stays off whether or not
		// the player actually rates.
		HasRatedApp = true;
		Application.OpenURL( App.Config.Key("marketUrl") );
	}
	
	/// <summary>
	/// Routes the cancel to the counter of the flow that opened, and only to that one.
	/// </summary>
	void cancel()
	{
		if( CurrentFlow == Flow.RATING )
			CancelRating();
		if( CurrentFlow == Flow.INVITE )
			CancelInviter();
	}
	
	void CancelRating()
	{
		TimesCanceledRating++;
		NGUITools.SetActive( this.gameObject, false );
	}
	
	void CancelInviter()
	{
		TimesCanceledInviter++;
		NGUITools.SetActive( this.gameObject, false );
	}
	
	void submittedFeedback()
	{
		NGUITools.SetActive( AreYouEnjoyingWindow, false );
		NGUITools.SetActive( ImprovementWindow, false );
		NGUITools.SetActive( ImprovementReceipt, true );
		NGUITools.SetActive( RateUsPrompt, false );
		NGUITools.SetActive( RecommendWindow, false );
		NGUITools.SetActive( PlusOneBackstop, false );
		
		// The localized text takes the credit amount as its first format argument.
		ReceiptThankYou.text = string.Format( Localization.Localize( "feedback_thankyou" ), ThankYouCreditsAmount );
		ReceiptAmount.text = ThankYouCreditsAmount.ToString();
	}
	
	void collectedReceipt()
	{
		// Grants the same 10 credits the receipt showed, as a decimal, then posts
		// UpdatePlayerStats before closing.
		App.Player.AddCredits( new decimal( ThankYouCreditsAmount ), true );
		NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats" );		
		NGUITools.SetActive( this.gameObject, false );
	}
	
	void clickedRecommend()
	{
		// Marks the inviter done so CanShowInviterPrompt stays false.
		HasInvited = true;
		NGUITools.SetActive( this.gameObject, false );
	}
	
	public void ClickedGooglePlusOne( string message = "" )
	{
		// Unlike the other handlers, also hides the +1 backstop before closing.
		HasPlusOned = true;
		NGUITools.SetActive( PlusOneBackstop, false );
		NGUITools.SetActive( this.gameObject, false );
	}

	public void CanceledGooglePlusOne( string message = "" )
	{
		TimesCanceledPlusOne++;
		NGUITools.SetActive( PlusOneBackstop, false );
		NGUITools.SetActive( this.gameObject, false );
	}
}
