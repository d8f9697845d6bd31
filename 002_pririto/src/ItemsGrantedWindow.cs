/*
 * Fills and shows a reward popup. Show passes the title and five amounts to the cached window,
 * whose setters hide each group with an amount of zero or less. Each shown group goes to the next
 * free slot of GroupPositions, so visible groups pack together in the fixed order credits, coins,
 * keys, powerups, clubs. The window is then queued with AbstractWindowsManager or activated at
 * once, and its collect button posts an UpdatePlayerStats notification.
 */
using UnityEngine;

public class ItemsGrantedWindow : MonoBehaviour
{
	[SerializeField] private GameObject Window;
	/// <summary>
	/// Needs one slot per group that can show at once; with all five amounts positive, clubs reads
	/// index 4.
	/// </summary>
	[SerializeField] private Vector3[] GroupPositions;
    bool[] occupiedPositions = new bool[4];
	
	[SerializeField] private UILabel _MessageLabel;
	[SerializeField] private UILabel _CreditsLabel;
	[SerializeField] private UILabel _CoinsLabel;
	[SerializeField] private UILabel _KeysLabel;
	[SerializeField] private UILabel _PowerupsLabel;
	[SerializeField] private UILabel _ClubsLabel;
	[SerializeField] private GameObject _VipNotification;
	
	static ItemsGrantedWindow _Instance = null;
	private static ItemsGrantedWindow Instance 
	{
		get 
		{
			if( null == _Instance )
			{
				// Fetched once through ConnectionlessPopupManager and cached for later Show calls.
				_Instance = ConnectionlessPopupManager.GetWindow<ItemsGrantedWindow>();
			}
			return _Instance;
		}
	}
	
	private int _CreditsAmount = 0;
	private int CreditsAmount
	{
		get {	return _CreditsAmount; }
		set
		{
			_CreditsAmount = value;
			// Zero and negative amounts both hide the group, so a label never shows a sign
			// followed by a negative number.
			if( _CreditsAmount <= 0 )
			{
				NGUITools.SetActive( _CreditsLabel.transform.parent.gameObject, false );
			}
			else
			{
				NGUITools.SetActive( _CreditsLabel.transform.parent.gameObject, true );
				_CreditsLabel.text = "+"+ _CreditsAmount.ToString();		
				// Credits always take slot 0 because they come first in the order.
				_CreditsLabel.transform.parent.localPosition = GroupPositions[ 0 ];
			}
		}
	}
	
	private int _CoinsAmount = 0;
	private int CoinsAmount
	{
		get {	return _CoinsAmount; }
		set
		{
			_CoinsAmount = value;
			if( _CoinsAmount <= 0 )
			{
				NGUITools.SetActive( _CoinsLabel.transform.parent.gameObject, false );
			}
			else
			{
				NGUITools.SetActive( _CoinsLabel.transform.parent.gameObject, true );
				_CoinsLabel.text = "+"+ _CoinsAmount.ToString();			
				_CoinsLabel.transform.parent.localPosition = GroupPositions[ GetFirstUnoccupiedIndex( 1 ) ];				
			}
		}
	}
	
	private int _KeysAmount = 0;
	private int KeysAmount
	{
		get {	return _KeysAmount; }
		set
		{
			_KeysAmount = value;
			if( _KeysAmount <= 0 )
			{
				NGUITools.SetActive( _KeysLabel.transform.parent.gameObject, false );
			}
			else
			{
				NGUITools.SetActive( _KeysLabel.transform.parent.gameObject, true );
				_KeysLabel.text = "+"+ _KeysAmount.ToString();				
				_KeysLabel.transform.parent.localPosition = GroupPositions[ GetFirstUnoccupiedIndex( 2 ) ];				
			}
		}
	}
	
	private int _PowerupsAmount = 0;
	private int PowerupsAmount
	{
		get {	return _PowerupsAmount; }
		set
		{
			_PowerupsAmount = value;
			if( _PowerupsAmount <= 0 )
			{
				NGUITools.SetActive( _PowerupsLabel.transform.parent.gameObject, false );
			}
			else
			{
				NGUITools.SetActive( _PowerupsLabel.transform.parent.gameObject, true );
				_PowerupsLabel.text = "+"+ _PowerupsAmount.ToString();				
				_PowerupsLabel.transform.parent.localPosition = GroupPositions[ GetFirstUnoccupiedIndex( 3 ) ];				
			}
		}
	}
	
	private int _ClubsAmount = 0;
	private int ClubsAmount
	{
		get {	return _ClubsAmount; }
		set
		{
			_ClubsAmount = value;
			if( _ClubsAmount <= 0 )
			{
				NGUITools.SetActive( _ClubsLabel.transform.parent.gameObject, false );
			}
			else
			{
				NGUITools.SetActive( _ClubsLabel.transform.parent.gameObject, true );
				_ClubsLabel.text = "+"+ _ClubsAmount.ToString();				
				_ClubsLabel.transform.parent.localPosition = GroupPositions[ GetFirstUnoccupiedIndex( 4 ) ];				
			}
		}
	}
	
	public static void Show(  string title = "YOU HAVE EARNED", int creditsAmt = 0, int coinsAmt = 0, int keysAmt = 0, int powerupsAmt = 0, int clubsAmt = 0, bool vipApplied = false, bool freeEgg = false, bool addToQueue = true  )
	{
		Instance.DoShow( title, creditsAmt, coinsAmt, keysAmt, powerupsAmt, clubsAmt, vipApplied, freeEgg, addToQueue );
	}
	
	private void DoShow(  string title = "YOU HAVE EARNED", int creditsAmt = 0, int coinsAmt = 0, int keysAmt = 0, int powerupsAmt = 0, int clubsAmt = 0, bool vipApplied = false, bool freeEgg = false, bool addToQueue = true  )
	{
		_MessageLabel.text = title;
		
		// Order matters here: each setter asks GetFirstUnoccupiedIndex about the groups before it,
		// so those groups must already hold this call's amounts and not the previous show's.
		CreditsAmount = creditsAmt;
		CoinsAmount = coinsAmt;
		KeysAmount = keysAmt;
		PowerupsAmount = powerupsAmt;
		ClubsAmount = clubsAmt;
		
		// Shown only when VIP was applied and some credits were granted; otherwise hidden.
		NGUITools.SetActive( _VipNotification, vipApplied && CreditsAmount > 0 );
		
		EnableWindow( addToQueue );
	}
	
	/// <summary>
	/// Counts the shown groups that come before the given one in the fixed order, which gives that
	/// group's slot. Example: with credits 0, coins 5, keys 2, powerups 0 and clubs 1, coins get
	/// slot 0, keys slot 1 (coins counted) and clubs slot 2 (coins and keys counted).
	/// </summary>
	int GetFirstUnoccupiedIndex( int defaultIndex )
	{
		int fillIndex = 0;
		if( CreditsAmount > 0 && 0 < defaultIndex )
			fillIndex++;
		
		if( CoinsAmount > 0 && 1 < defaultIndex )
			fillIndex++;
		
		if( KeysAmount > 0 && 2 < defaultIndex )
			fillIndex++;
		
		if( PowerupsAmount > 0 && 3 < defaultIndex )
			fillIndex++;
		
		return fillIndex;
	}
	
	void EnableWindow( bool addToQueue )
	{
		if( addToQueue )
		{
			AbstractWindowsManager.Instance.AddToQueue( Window, 128 );
		}
		else
		{
			NGUITools.SetActive( Window, true );
		}
	}
	
	public void CollectButtonPressed()
	{
		NotificationCenter.DefaultCenter.PostNotification( this, "UpdatePlayerStats" );
	}
}
