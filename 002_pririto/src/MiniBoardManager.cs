/*
 * Shows small preview boards for the current game's hidden cards, pages them in sets, and raises
 * popups when a hidden card gets a bingo. "OnHiddenBoardBingo" notifications raise a shared count
 * and show the card number in the popup for the active layout, which hides again three seconds
 * after the last bingo. initShow has to run before paging: it assigns indices, generates the
 * boards, resets the count and shows groups to match the hidden-card total. showBoardGroup and
 * restoreBoards switch the main game boards off and on and set the flag that holds popups back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniBoardManager : MonoBehaviour
{
	public GameObject miniboardLandscapeGroup;
	public GameObject miniboardPortraitGroup;
	public int numberOfBoards;
	public List<MiniBoard> miniboards;
	
	public MiniBoardNotification landscapeBingoNotificationPopup;
	public MiniBoardNotification portraitBingoNotificationPopup;

	public GameObject returnToBoardsPopup;

	/// <summary>
	/// Bingos counted since the last initShow; checkBingos shows this total in the popup.
	/// </summary>
	private int hiddenBoardBingos = 0;
	private bool init = false;
	private int boardCoupleIndex;
	/// <summary>
	/// True from showBoardGroup until restoreBoards; while it is set, neither popup method shows
	/// anything.
	/// </summary>
	private bool isShowingBoardGroup = false;
	
	void Awake()
	{
		// Registering in Awake lets notifications that arrive before Start still be counted.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHiddenBoardBingo");
	}

	void Start()
	{
		ClearBoards();	
	}

	void ClearBoards()
	{
		foreach( MiniBoard miniboard in miniboards )
		{
			// Unity cannot run a coroutine on an inactive object, so hidden boards are skipped.
			if( miniboard.gameObject.activeInHierarchy )
				miniboard.StartCoroutine( "clearBoard" );
		}
	}

	void OnHiddenBoardBingo(Notification n)
	{
		hiddenBoardBingos++;
		// The notification data must hold an int under "index", and it is shifted by
		// MiniBoard.boardNumberOffset to give the card number shown.
		int boardIndex = (int) n.data[ "index" ];
		HiddenBoardBingoShow( boardIndex + MiniBoard.boardNumberOffset );
	}

	public void increaseHiddenBoardBingos( int value )
	{
		hiddenBoardBingos += value;
	}

	public void checkBingos()
	{
		HiddenBoardBingoCheck();
	}

	void HiddenBoardBingoCheck()
	{
		if( hiddenBoardBingos > 0 && !isShowingBoardGroup ) 
		{
			if( UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Landscape ) // Landscape
				landscapeBingoNotificationPopup.ShowPopup( hiddenBoardBingos );
			else
				portraitBingoNotificationPopup.ShowPopup( hiddenBoardBingos );
		}
	}

	void HiddenBoardBingoShow(int index)
	{
		// Cancelling first restarts the three-second timer, so a quick run of bingos keeps the
		// popup up until three seconds after the last one.
		CancelInvoke( "closeHiddenBoardBingoPopup" );

		if( hiddenBoardBingos > 0 && !isShowingBoardGroup )
		{
			if( UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Landscape ) // Landscape
				landscapeBingoNotificationPopup.ShowPopupIndex( index );
			else
				portraitBingoNotificationPopup.ShowPopupIndex( index );
		}
		Invoke( "closeHiddenBoardBingoPopup", 3f );
	}

	IEnumerator UpdateBoards()
	{
		// Runs half a second after initShow starts it, so this refresh follows the clearing
		// coroutines that ClearBoards started.
		yield return new WaitForSeconds( 0.5f );
		foreach( MiniBoard mb in miniboards )
		{
			mb.RepositionBoards();
			mb.updateBoard();
		}
	}

	public void showBoardGroup()
	{
		boardCoupleIndex = CardSelector.Instance.CurrentBoardPair;
		Game.getInstance().boardGroupShowing = true;

		for( var i = 0; i < numberOfBoards; i++ )
		{
			// Assumes both miniboards and the game hold at least numberOfBoards boards. Main
			// boards whose preview slot is inactive are hidden, and active previews load their
			// current board.
			if( !miniboards[i].gameObject.activeSelf )
				NGUITools.SetActive( Game.getInstance().getBoardAtIndex( i ).gameObject, false );
			else 
				miniboards[i].getCurrentBoard();
		}
		
		isShowingBoardGroup = true;

		if( returnToBoardsPopup != null )
			NGUITools.SetActive( returnToBoardsPopup, true );

		// Closing automatically the notification popup
		closeHiddenBoardBingoPopup();
	}

	void closeHiddenBoardBingoPopup()
	{
		if( UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Landscape ) // Landscape
			landscapeBingoNotificationPopup.HidePopup();
		else
			portraitBingoNotificationPopup.HidePopup();
	}

	public void restoreBoards()
	{
		// Every main board is switched back on, not only those that showBoardGroup hid.
		for( var i = 0; i < Game.getInstance().boardsLength; i++ )
		{
			NGUITools.SetActive( Game.getInstance().getBoardAtIndex( i ).gameObject, true );
			Game.getInstance().getBoardAtIndex( i ).returnToBoard();
		}

		Game.getInstance().boardGroupShowing = false;
		isShowingBoardGroup = false;

		if( returnToBoardsPopup != null )
			NGUITools.SetActive( returnToBoardsPopup, false );
	}

	public void getFirstBoards()
	{
		for( int i = 0; i < miniboards.Count; i++ ) 
		{
			// An inactive board is only switched on in this pass and loads nothing until the next
			// call.
			if( !miniboards[i].gameObject.activeSelf )
				NGUITools.SetActive( miniboards[i].gameObject, true );
			else 
				miniboards[i].getFirstBoards(i);
		}
	}

	public void getPreviousBoards()
	{
		for( int i = 0; i < miniboards.Count; i++ ) 
		{
			if( !miniboards[i].gameObject.activeSelf )
				NGUITools.SetActive( miniboards[i].gameObject, true );
			else 
				miniboards[i].getPreviousBoards( numberOfBoards );
		}
	}

	public void getNextBoards()
	{
		// Stops at the last set. For example, with a first index of 4, two boards per set and 6
		// hidden boards, 6 >= 6 returns; with 7 it moves on.
		if( (miniboards[0].BoardIndex + numberOfBoards) >= Game.getInstance().getNumberOfHiddenBoards() )
			return;
		
		foreach( MiniBoard mini in miniboards )
		{
			// If any board is inactive the set is partly empty, so nothing is paged.
			if( !mini.gameObject.activeSelf )
				return;
		}
		foreach( MiniBoard mini in miniboards )
			mini.getNextBoards( numberOfBoards );
	}
	
	public void initShow()
	{
		for( var i = 0; i < numberOfBoards; i++ )
		{
			// Slots get indices 0 to numberOfBoards-1 before anything else reads them.
			miniboards[i].BoardIndex = i;
			miniboards[i].generate();
		}

		// Close all notification popups
		closeHiddenBoardBingoPopup();

		hiddenBoardBingos = 0;
		
		// If the group was left showing, the main boards come back and the deck button shows
		// again.
		if( Game.getInstance().boardGroupShowing )
		{
			restoreBoards();
			CardSelector.Instance.buttonDeckLandscape.SetActive( true );
		}

		getFirstBoards();

		if( BingoApp.Data.GetCurrentGame().HiddenCards > 0 )
		{
			NGUITools.SetActive( miniboardLandscapeGroup, true );
			NGUITools.SetActive( miniboardPortraitGroup, true );

			// With more than one hidden card, slots up to the card count are switched on and the
			// rest keep their state. With exactly one, slot 1 is hidden, so the list needs at
			// least two boards.
			if( BingoApp.Data.GetCurrentGame().HiddenCards > 1 )
			{
				for( var i = 0; i < numberOfBoards; i++ )
				{
					if( i < BingoApp.Data.GetCurrentGame().HiddenCards )
						NGUITools.SetActive( miniboards[i].gameObject, true );
				}
			}
			else 
			{
				miniboards[0].BoardIndex = 0;
				NGUITools.SetActive( miniboards[1].gameObject, false );
			}
		} 
		else
		{
			NGUITools.SetActive( miniboardLandscapeGroup, false );
			NGUITools.SetActive( miniboardPortraitGroup, false );
		}
		
		// Positions are set now and again after the delayed refresh.
		ClearBoards();
		StartCoroutine( "UpdateBoards" );
		foreach( MiniBoard miniboard in miniboards )
			miniboard.RepositionBoards();
	}
}
