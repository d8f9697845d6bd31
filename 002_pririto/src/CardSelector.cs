/*
 * Places the game's board containers, the called board and the power-up panel for the current
 * layout, and tracks which single board (portrait) or pair of boards (landscape) is in front.
 * Awake caches the board count, and Start runs firstStart, which is skipped on tablets. Update
 * then polls each frame until the game controller reports playing, and at that point runs
 * RefreshAll once. In portrait, ShowBoardSingle and ShowCalledBoard move boards between card
 * points, driven by the shared callboardToggle and currentBoard. In landscape, ShowBoardCouple
 * tweens four containers between cardPosFrom and cardPosTo and flips swapPos after each call, so
 * pair changes alternate direction.
 */
using UnityEngine;

public class CardSelector : MonoBehaviour
{
	/// <summary>
	/// Portrait has one button per board; FixCardDeckDisplay activates only the first getBoardCount
	/// of them.
	/// </summary>
	public GameObject[] cardButtonsPortrait = new GameObject[4];
	public Transform cardPoint1;
	public Transform cardPoint2;
	public Transform cardPoint3;
	/// <summary>
	/// Indexed by container index 0 to 3. ResetBoardPos snaps containers to cardPosFrom, and
	/// ShowBoardCouple tweens between cardPosFrom and cardPosTo.
	/// </summary>
	public Vector3[] cardPosFrom;
	public Vector3[] cardPosTo;
	/// <summary>
	/// When false, the next ShowBoardCouple tweens containers from cardPosFrom to cardPosTo and
	/// marks boards 2 and 3 as showing. Each call flips it, and ResetBoardPos sets it back to
	/// false.
	/// </summary>
	public bool swapPos;

	public Transform cardPoint4;
	public Transform cardPoint5;
	public Transform landscapeCalledBoardPos;

	public Transform powerUpLandscapePosTo;
	public Transform powerUpLandscapePosFrom;

	public Vector3 portraitScale = Vector3.one;
	public Vector3 landscapeScale = Vector3.one;
	public Vector3 calledBoardScale = Vector3.one;
	public Game gameController;
	public GameObject calledBoard;
	public System.Collections.Generic.List<GameObject> calledSprite;
	public GameObject[] cardButtonsLandscape;
	public GameObject[] cardSpritesLandscape;
	public GameObject buttonDeckLandscape;
	public GameObject powerUpUI;
	public GameObject LOMHelpButton;

	public TweenAlpha arrowTweenAlpha;

	/// <summary>
	/// Set once by Init; after that Update does nothing.
	/// </summary>
	private bool isReady  = false;
	/// <summary>
	/// Cached board count. ShowBoardCouple uses it to fall back to placing a single board when the
	/// count is 1 or less.
	/// </summary>
	private int gameCount = 0;
	/// <summary>
	/// In portrait this holds the single board shown (0 to 3); in landscape it holds the pair (0 or
	/// 1). ToggleBoards and FlashDaubIndicator branch on it.
	/// </summary>
	private int currentIndex = 0;
	/// <summary>
	/// True while the called board is brought forward. ShowCalledBoard flips it, and
	/// ShowBoardSingle reads it to choose positions.
	/// </summary>
	private bool callboardToggle;
	/// <summary>
	/// The board that ShowCalledBoard moves between cardPoint1 and cardPoint3. It is set by Init
	/// and by the ShowSingle methods.
	/// </summary>
	private GameObject currentBoard;
	private int currentBoardPair = 0;
	private UICheckbox[] checkBoxPortrait = new UICheckbox[6];
	
	private static CardSelector csm;
	public static CardSelector Instance
	{
		get
		{
			if (csm == null)
				csm = (CardSelector)FindObjectOfType(typeof(CardSelector));
			return csm;
		}
	}

	public int CurrentBoardPair
	{
		get { return currentBoardPair; }
	}

	void Awake()
	{
		// Needs gameController assigned in the inspector before Awake runs.
		gameCount = gameController.getBoardCount();
	}

	void Start ()
	{
		firstStart();
	}

	public void firstStart()
	{
		if (UISavedLayoutsManager.currentLayoutDevice == UISavedLayoutDevice.Tablet)
			 return; //tablet has no whole card deck nor buttons bellow
		RefreshAll();
		currentIndex = 0;

		ResetBoardPos();

		for(int i = 0; i < cardButtonsLandscape.Length; i++)
			NGUITools.SetActive(cardButtonsLandscape[i], i < Mathf.CeilToInt((float)Game.getInstance().getBoardCount() / 2));

		for(int i = 0; i < cardSpritesLandscape.Length; i++)
			NGUITools.SetActive(cardSpritesLandscape[i], i < Game.getInstance().getBoardCount());

		// The first button is checked to match ResetBoardPos, which leaves pair one in front.
		cardButtonsLandscape[0].GetComponent<UICheckbox>().isChecked = true;

        if (arrowTweenAlpha.gameObject.GetComponentInChildren<TweenRotation>())
            arrowTweenAlpha.gameObject.GetComponentInChildren<TweenRotation>().Reset();
	}

	// Update is called once per frame
	void Update ()
	{
		// This polls every frame until Init succeeds, so the layout is refreshed only after play
		// has started.
		if (!isReady ) {
			Init();
			return;
		}
	}

	void Init()
	{
		// Until the controller reports playing, nothing changes and the next frame tries again.
		if ( gameController.isPlaying() && !isReady ) {
			RefreshAll();
			isReady = true;
			// Defaults the movable board to container 0 until a ShowSingle method picks another.
			currentBoard = gameController.boardContainers[0];
		}
	}

	/// <summary>
	/// In portrait, RefreshOrientation first shows currentIndex. FixCardDeckDisplay then calls
	/// ShowSingleOne, so board 0 ends up in front and currentIndex is reset to 0.
	/// </summary>
	public void RefreshAll()
	{
		gameCount = gameController.getBoardCount();
		
		RefreshOrientation();

		FixCardDeckDisplay();
	}

	/// <summary>
	/// The chosen board goes to cardPoint1, and every other board goes to cardPoint2. While the
	/// called board is open, the chosen board goes to cardPoint3 instead, all boards take
	/// calledBoardScale, and the called board sits at landscapeCalledBoardPos.
	/// </summary>
	void ShowBoardSingle(int boardIndex)
	{
		if (!callboardToggle) {
			powerUpUI.transform.localPosition = powerUpLandscapePosFrom.localPosition;
			for(int i = 0; i < gameController.boardContainers.Length; i++) 
			{
				gameController.boardContainers[i].transform.localPosition = i != boardIndex ? cardPoint2.localPosition : cardPoint1.localPosition;

				calledBoard.transform.localPosition = cardPoint2.transform.localPosition;
			}
		} else {
			powerUpUI.transform.localPosition = powerUpLandscapePosTo.localPosition;
			for(int i = 0; i < gameController.boardContainers.Length; i++) 
			{
				gameController.boardContainers[i].transform.localPosition = i != boardIndex ? cardPoint2.localPosition : cardPoint3.localPosition;
				gameController.boardContainers[i].transform.localScale = calledBoardScale;

				calledBoard.transform.localPosition = landscapeCalledBoardPos.localPosition;
			}
		}
	}

	/// <summary>
	/// Finds which container holds the board's parent and hides the called sprite at the same
	/// index. Only the first match is hidden, and nothing happens if no container matches.
	/// calledSprite needs at least as many entries as there are containers.
	/// </summary>
	public void hideCalledSprite( Board parent )
	{
		for (int i = 0; i < gameController.boardContainers.Length; i++) {
			if ( parent.transform.parent.gameObject == gameController.boardContainers[i] ) {
				NGUITools.SetActive ( calledSprite[i], false );
				return;
			}
		}
	}

	void ShowCalledBoard()
	{
		// Closing: all containers and the called board return to cardPoint2 at portraitScale, and
		// only currentBoard is brought back to cardPoint1.
		if (callboardToggle) {
			for ( int i = 0; i < gameController.boardContainers.Length; i++ ) 
			{
				gameController.boardContainers[i].transform.localPosition = cardPoint2.localPosition;
				gameController.boardContainers[i].transform.localScale    = portraitScale;
			}
			calledBoard.transform.localPosition = cardPoint2.transform.localPosition;
			// The help button moves only in portrait and only when the target card point is
			// assigned.
			if (LOMHelpButton != null && UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait
				&& cardPoint4 != null) {
				LOMHelpButton.transform.localPosition = cardPoint4.localPosition;
				LOMHelpButton.transform.localScale = cardPoint4.localScale;
			}
			// This runs after the loop so that currentBoard overrides the cardPoint2 placement
			// given to every container.
			currentBoard.transform.localScale  = portraitScale;
			currentBoard.transform.localPosition = cardPoint1.localPosition;
		    powerUpUI.transform.localPosition = powerUpLandscapePosFrom.localPosition;
			callboardToggle = false;
		} else {
			// Opening: all boards shrink to calledBoardScale, the called board moves to its
			// landscape spot, and currentBoard moves to cardPoint3.
			for ( int i = 0; i < gameController.boardContainers.Length; i++ ) 
			{
				gameController.boardContainers[i].transform.localPosition = cardPoint2.localPosition;
				gameController.boardContainers[i].transform.localScale    = calledBoardScale;
			}
			calledBoard.transform.localPosition = landscapeCalledBoardPos.localPosition;
			if (LOMHelpButton != null && UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait
				&& cardPoint5 != null) {
				LOMHelpButton.transform.localPosition = cardPoint5.localPosition;
				LOMHelpButton.transform.localScale = cardPoint5.localScale;
			}

			currentBoard.transform.localScale  = calledBoardScale;
			currentBoard.transform.localPosition = cardPoint3.localPosition;
			powerUpUI.transform.localPosition = powerUpLandscapePosTo.localPosition;
			callboardToggle = true;
		}
	}

	/// <summary>
	/// Works on containers 0 to 3 directly, so boardContainers needs at least four entries and
	/// getBoardAtIndex needs to return a board for each non-null container. The direction of each
	/// tween comes from swapPos, not from the argument. Example: right after ResetBoardPos (swapPos
	/// false), every container tweens from cardPosFrom to cardPosTo, boards 0 and 1 are marked not
	/// showing and boards 2 and 3 showing; the next call reverses all four.
	/// </summary>
	void ShowBoardCouple( int couple )
	{
		powerUpUI.transform.localPosition = powerUpLandscapePosFrom.localPosition;
		// With a single board there is no pair to swap, so only board 0 is placed, at cardPoint1.
		if (gameCount <= 1) {
			gameController.boardContainers[0].transform.localPosition = cardPoint1.localPosition;
			return;
		}
		
		if ( gameController.boardContainers[0] != null )
		{
			if(!swapPos)
			{
				gameController.boardContainers[0].GetComponent<TweenPosition>().from = cardPosFrom[0];
				gameController.boardContainers[0].GetComponent<TweenPosition>().to = cardPosTo[0];
				gameController.getBoardAtIndex(0).isShowing = false;
			}
			else
			{
				gameController.boardContainers[0].GetComponent<TweenPosition>().from = cardPosTo[0];
				gameController.boardContainers[0].GetComponent<TweenPosition>().to = cardPosFrom[0];
				gameController.getBoardAtIndex(0).isShowing = true;
			}
			// Reset rewinds the tween so it plays from the newly assigned from value before it is
			// enabled.
			gameController.boardContainers[0].GetComponent<TweenPosition>().Reset();
			gameController.boardContainers[0].GetComponent<TweenPosition>().enabled = true;
		}
		if ( gameController.boardContainers[1] != null )
		{
				couple = 0;
			if(!swapPos)
			{
				gameController.boardContainers[1].GetComponent<TweenPosition>().from = cardPosFrom[1];
				gameController.boardContainers[1].GetComponent<TweenPosition>().to = cardPosTo[1];
				gameController.getBoardAtIndex(1).isShowing = false;
			}
			else
			{
				gameController.boardContainers[1].GetComponent<TweenPosition>().from = cardPosTo[1];
				gameController.boardContainers[1].GetComponent<TweenPosition>().to = cardPosFrom[1];
				gameController.getBoardAtIndex(1).isShowing = true;
			}
			gameController.boardContainers[1].GetComponent<TweenPosition>().Reset();
			gameController.boardContainers[1].GetComponent<TweenPosition>().enabled = true;
		}
		if ( gameController.boardContainers[2] != null )
		{
			if(!swapPos)
			{
				gameController.boardContainers[2].GetComponent<TweenPosition>().from = cardPosFrom[2];
				gameController.boardContainers[2].GetComponent<TweenPosition>().to = cardPosTo[2];
				gameController.getBoardAtIndex(2).isShowing = true;
			}
			else
			{
				gameController.boardContainers[2].GetComponent<TweenPosition>().from = cardPosTo[2];
				gameController.boardContainers[2].GetComponent<TweenPosition>().to = cardPosFrom[2];
				gameController.getBoardAtIndex(2).isShowing = false;
			}
			gameController.boardContainers[2].GetComponent<TweenPosition>().Reset();
			gameController.boardContainers[2].GetComponent<TweenPosition>().enabled = true;
		}
		if ( gameController.boardContainers[3] != null )
		{
			if(!swapPos)
			{
				gameController.boardContainers[3].GetComponent<TweenPosition>().from = cardPosFrom[3];
				gameController.boardContainers[3].GetComponent<TweenPosition>().to = cardPosTo[3];
				gameController.getBoardAtIndex(3).isShowing = true;
			}
			else
			{
				gameController.boardContainers[3].GetComponent<TweenPosition>().from = cardPosTo[3];
				gameController.boardContainers[3].GetComponent<TweenPosition>().to = cardPosFrom[3];
				gameController.getBoardAtIndex(3).isShowing = false;
			}
			gameController.boardContainers[3].GetComponent<TweenPosition>().Reset();
			gameController.boardContainers[3].GetComponent<TweenPosition>().enabled = true;
		}
	      
		// Flipping here makes the next call tween the other way.
		swapPos = !swapPos;
	}
	
	/// <summary>
	/// Runs only when all four containers exist. It snaps each one to cardPosFrom without a tween,
	/// marks pair one (boards 0 and 1) as showing, and clears swapPos so the next couple call
	/// brings pair two forward.
	/// </summary>
	void ResetBoardPos()
	{
		if( gameController.boardContainers[0] != null
			&& gameController.boardContainers[1] != null
			&& gameController.boardContainers[2] != null
		    && gameController.boardContainers[3] != null)
		{
			for( int i = 0; i < gameController.boardContainers.Length; i++ )
			{
				gameController.boardContainers[i].transform.localPosition = cardPosFrom[i];
			}
			if(gameController.getBoardAtIndex(0) != null
				&& gameController.getBoardAtIndex(1) != null
				&& gameController.getBoardAtIndex(2) != null
			    && gameController.getBoardAtIndex(3) != null)
			{
				gameController.getBoardAtIndex(0).isShowing = true;
				gameController.getBoardAtIndex(1).isShowing = true;
				gameController.getBoardAtIndex(2).isShowing = false;
				gameController.getBoardAtIndex(3).isShowing = false;
			}
			swapPos = false;
		}
	}
	
	void FixCardDeckDisplay()
	{
		// Portrait shows one button per board, and landscape shows one per pair of boards. In both
		// cases the first button is checked.
		if (UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait)
			ShowSingleOne ();
		if (UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait) {
			for(int i = 0; i < cardButtonsPortrait.Length; i++)
			{
                NGUITools.SetActive(cardButtonsPortrait[i], i < Game.getInstance().getBoardCount());
			}
			cardButtonsPortrait[0].GetComponent<UICheckbox>().isChecked = true;
		} else {
			for(int i = 0; i < cardButtonsLandscape.Length; i++)
			{
				NGUITools.SetActive(cardButtonsLandscape[i], i < Mathf.CeilToInt((float)Game.getInstance().getBoardCount() / 2));
			}
			 cardButtonsLandscape[0].GetComponent<UICheckbox>().isChecked = true;
		}
			
	}

	
	/// <summary>
	/// Applies portraitScale or landscapeScale to every non-null container, according to the
	/// current layout.
	/// </summary>
	void RefreshScale() 
	{
		for (int i = 0 ; i < gameController.boardContainers.Length ; i++)
		{
			if (gameController.boardContainers[i] != null) {
				gameController.boardContainers[i].gameObject.transform.localScale = UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait ? portraitScale : landscapeScale;
			}
		}
	}
	
	void RefreshOrientation()
	{
		// Only portrait is repositioned here; landscape keeps its tweened positions.
		if (UISavedLayoutsManager.Instance.currentLayoutType == UISavedLayoutType.Portrait)
			ShowBoardSingle(currentIndex);
	}
	
	/// <summary>
	/// Moves between pairs: 0 shows pair two and 1 shows pair one. Any other currentIndex, such as
	/// 2 left over from a portrait single view, changes no boards but still updates the indicator.
	/// </summary>
	public void ToggleBoards()
	{
		if ( currentIndex == 0 )
			ShowCoupleTwo();
		else if ( currentIndex == 1 )
			ShowCoupleOne();

		FlashDaubIndicator ();

	}
	
	/// <summary>
	/// Which pair actually appears is set by swapPos inside ShowBoardCouple. The index assignments
	/// here only record the pair the caller asked for.
	/// </summary>
	public void ShowCoupleOne()
	{
		ShowBoardCouple(0);
		currentIndex = 0;
		currentBoardPair = 0;
	}

	public void ShowCoupleTwo()
	{
		ShowBoardCouple(1);
		currentIndex = 1;
		currentBoardPair = 1;
	}

	/// <summary>
	/// Each ShowSingle method also sets currentBoard, so a later ShowCalledBoard moves the board
	/// that was just shown.
	/// </summary>
	void ShowSingleOne()
	{
		ShowBoardSingle(0);
		currentIndex = 0;
		currentBoard = gameController.boardContainers[currentIndex];
	}

	void ShowSingleTwo()
	{
		ShowBoardSingle(1);
		currentIndex = 1;
		currentBoard = gameController.boardContainers[currentIndex];
	}

	void ShowSingleThree()
	{
		ShowBoardSingle(2);
		currentIndex = 2;
		currentBoard = gameController.boardContainers[currentIndex];
	}

	void ShowSingleFour()
	{
		ShowBoardSingle(3);
		currentIndex = 3;
		currentBoard = gameController.boardContainers[currentIndex];
	}


    /// <summary>
    /// Acts only with more than two boards and an active arrow. The arrow flashes when a board in
    /// the hidden pair has its called tile showing: boards 0 or 1 while pair two is shown
    /// (currentIndex 1), or boards 2 or 3 while pair one is shown (currentIndex 0). Example:
    /// currentIndex 0 and board 3's tile is active, so the arrow flashes.
    /// </summary>
    public void FlashDaubIndicator()
    {
        if (gameController.getBoardCount() > 2 && arrowTweenAlpha.gameObject.activeInHierarchy)
        {
            if (((gameController.getBoardAtIndex(0) != null && gameController.getBoardAtIndex(0).numberCalledTileLandscape.activeInHierarchy)
                || (gameController.getBoardAtIndex(1) != null && gameController.getBoardAtIndex(1).numberCalledTileLandscape.activeInHierarchy)) && currentIndex == 1
                || ((gameController.getBoardAtIndex(2) != null && gameController.getBoardAtIndex(2).numberCalledTileLandscape.activeInHierarchy)
                    || (gameController.getBoardAtIndex(3) != null && gameController.getBoardAtIndex(3).numberCalledTileLandscape.activeInHierarchy)) && currentIndex == 0)
            {
                // The tween restarts only if it is stopped, so repeated calls do not rewind a fade
                // that is already running.
                if (!arrowTweenAlpha.enabled)
                {
                    arrowTweenAlpha.Reset();
                    arrowTweenAlpha.enabled = true;
                }
            }
            else
            {
                // Alpha is set back to full because disabling the tween leaves the sprite at
                // whatever value it had reached.
                arrowTweenAlpha.gameObject.GetComponentInChildren<UISprite>().alpha = 1;
                arrowTweenAlpha.enabled = false;
            }
        }
    }

}
