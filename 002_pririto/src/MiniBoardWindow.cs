/*
 * Window of auto-daub hidden cards in two sizes, a small list and a mid-size list, where
 * displaySmallBoards picks which one MiniBoardDisplay shows. The first enable assigns indices,
 * generates the boards and switches on only as many as there are hidden cards. Every enable
 * refreshes the stats labels and repositions the boards, and at the end of that frame it updates
 * the small boards. Each "OnBallCalled" notification refreshes the small boards and the stats.
 * NextSet and PreviousSet page the shown list in steps of its own length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class MiniBoardWindow : MonoSingleton<MiniBoardWindow>
{
	public UILabel titleLabel;
	public UILabel BingoLabel;
	public UILabel CoinLabel;
	public UILabel CardsLabel;
	public UILabel ChestLabel;
	public List<MiniBoard> miniboards;
	public List<MiniBoard> miniMidSizeBoards;
	public MiniBoardDisplay miniBoardDisplay;
	
	/// <summary>
	/// Set once Initialize has run, so later enables skip generation.
	/// </summary>
	[HideInInspector] public bool init = false;
	public bool displaySmallBoards = true;

	int bingos = 0;
	
	void Awake()
	{
		// Registered in Awake, which comes before the first OnEnable.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnBallCalled");
	}

	void OnBallCalled()
	{
		UpdateBoards();
		UpdateWindowData();
	}
	
	void OnEnable()
	{
		// Boards must exist before CleanUpBoards and the label refresh use them.
		if( !init )
			Initialize();

		StartCoroutine( "CleanUpBoards" );

		UpdateWindowData();

		// With displaySmallBoards set, only the mid-size list is repositioned here, and the calls
		// pass false to DisableTwoBoards and true to DisableSmallBoards; the other branch swaps
		// both values.
		if( displaySmallBoards )
		{
			foreach( MiniBoard miniboard in miniMidSizeBoards )
				miniboard.RepositionBoards();

			miniBoardDisplay.DisableTwoBoards( false );
			miniBoardDisplay.DisableSmallBoards( true );
		}
		else
		{
			miniBoardDisplay.DisableTwoBoards( true );
			miniBoardDisplay.DisableSmallBoards( false );
		}
		
	}
	
	IEnumerator CleanUpBoards()
	{
		// Waiting for the end of the frame puts repositioning after everything enabled this frame
		// has run.
		yield return new WaitForEndOfFrame();
		foreach( MiniBoard miniboard in miniboards )
			miniboard.RepositionBoards();
		
		UpdateBoards();
	}

	void Initialize()
	{
		if( !init )
		{
			// With one hidden card or fewer, only slot 0 of each list is generated and slot 1 is
			// hidden, so each list needs at least two boards.
			if( BingoApp.Data.GetCurrentGame().HiddenCards > 1 )
			{
				for( int i = 0; i < miniboards.Count; i++ ) 
				{
					miniboards[i].BoardIndex = i;
					miniboards[i].generate();
				}

				for( int i = 0; i < miniMidSizeBoards.Count; i++ ) 
				{
					miniMidSizeBoards[i].BoardIndex = i;
					miniMidSizeBoards[i].generate();
				}
			}
			else 
			{
				miniboards[0].BoardIndex = 0;
				miniboards[0].generate();

				miniMidSizeBoards[0].BoardIndex = 0;
				miniMidSizeBoards[0].generate();

				NGUITools.SetActive( miniboards[1].gameObject, false );
				NGUITools.SetActive( miniMidSizeBoards[1].gameObject, false );
			}

			InitCardCountCheck();

			init = true;
		}
	}

	void InitCardCountCheck()
	{
		// Everything is switched on first, then slots from HiddenCards onward are switched off.
		// For example, 3 hidden cards with 4 slots hides slot 3.
		for( int i = 0; i < miniboards.Count; i++ ) 
		{
			NGUITools.SetActive( miniboards[i].gameObject, true );
		}

		for( int i = 0; i < miniMidSizeBoards.Count; i++ ) 
		{
			NGUITools.SetActive( miniMidSizeBoards[i].gameObject, true );
		}

		if( BingoApp.Data.GetCurrentGame().HiddenCards < miniboards.Count )
		{
			for( int i = BingoApp.Data.GetCurrentGame().HiddenCards; i < miniboards.Count; i++ )
				NGUITools.SetActive( miniboards[i].gameObject, false );

			for( int i = BingoApp.Data.GetCurrentGame().HiddenCards; i < miniMidSizeBoards.Count; i++ )
				NGUITools.SetActive( miniMidSizeBoards[i].gameObject, false );
		}
	}
	

	void UpdateBoards()
	{
		// Only the small list is refreshed here; the mid-size boards are not.
		foreach( MiniBoard miniboard in miniboards )
			miniboard.updateBoard();
	}
	
	void UpdateWindowData()
	{
		// getBoardInfo must hold all four keys, or the dictionary lookup throws.
		Dictionary<string, int> boardInfo = Game.getInstance().getBoardInfo();
		BingoLabel.text = boardInfo["bingos"].ToString();
		ChestLabel.text = boardInfo["chests"].ToString();
		CoinLabel.text = boardInfo["coins"].ToString();
		CardsLabel.text = boardInfo["daubs"].ToString();
		titleLabel.text = string.Format( Localization.Localize("auto_daub_cards", "{0} AUTO-DAUB CARDS"), Game.getInstance().getNumberOfHiddenBoards());
	}
	
	public void NextSet()
	{
		if( MiniBoardWindow.Instance.displaySmallBoards )
		{
			// Stops at the last set. For example, 4 boards starting at index 8 with 12 hidden
			// boards gives 12 >= 12, so it returns.
			if( (miniboards[0].BoardIndex + miniboards.Count) >= Game.getInstance().getNumberOfHiddenBoards() )
				return;
			
			foreach( MiniBoard mini in miniboards )
			{
				// A partly empty set is never paged forward.
				if( !mini.gameObject.activeSelf )
					return;
			}
			foreach( MiniBoard mini in miniboards )
				mini.getNextBoards( miniboards.Count );
		} 
		else
		{
			if( (miniMidSizeBoards[0].BoardIndex + miniMidSizeBoards.Count) >= Game.getInstance().getNumberOfHiddenBoards() )
				return;
			
			foreach( MiniBoard mini in miniMidSizeBoards )
			{
				if( !mini.gameObject.activeSelf )
					return;
			}

			foreach( MiniBoard mini in miniMidSizeBoards )
				mini.getNextBoards( miniMidSizeBoards.Count );
		}
	}
	
	public void PreviousSet()
	{
		if( MiniBoardWindow.Instance.displaySmallBoards )
		{
			// When every hidden board fits in one set, there is nothing earlier to page to.
			if( miniboards.Count >= Game.getInstance().getNumberOfHiddenBoards() )
				return;
		
			for( int i = 0; i < miniboards.Count; i++ ) 
			{
				if( !miniboards[i].gameObject.activeSelf )
					NGUITools.SetActive( miniboards[i].gameObject, true );
				else 
					miniboards[i].getPreviousBoards( miniboards.Count );
			}
		}
		else
		{
			if( miniMidSizeBoards.Count >= Game.getInstance().getNumberOfHiddenBoards() )
				return;

			for( int i = 0; i < miniMidSizeBoards.Count; i++ ) 
			{
				if( !miniMidSizeBoards[i].gameObject.activeSelf )
				{
					NGUITools.SetActive( miniMidSizeBoards[i].gameObject, true );
				} 
				else 
				{
					// With 2 mid-size boards, a board at index 3 passes 2. At index 2, slot 1
					// passes 1 and slot 0 keeps its own index, 2. At index 1, slot 1 passes 0.
					if( (miniMidSizeBoards[i].BoardIndex - miniMidSizeBoards.Count) > 0 )
					{
						miniMidSizeBoards[i].getPreviousBoards( miniMidSizeBoards.Count );
					} 
					else 
					{
						int n = miniMidSizeBoards[i].BoardIndex;

						if( (miniMidSizeBoards[i].BoardIndex - miniMidSizeBoards.Count) == 0 )
						{
							if( i % miniMidSizeBoards.Count == 1 )
								n = 1;
						} 
						else 
						{
							if( i % miniMidSizeBoards.Count == 1 )
								n = 0;
						}
						
						miniMidSizeBoards[i].getPreviousBoards( n );
					}
				}
			}
		}
	}

	public void OffHighlightAutoDaub()
	{
		// Turns the auto-daub highlight effect off.
		VFX_Manager.Instance.highlightAutoDaub.Play( false );
	}
}
