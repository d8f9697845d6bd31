/*
 * Draws one HiddenBoard as a small grid of tile objects, with a matching grid of check marks laid
 * over it. generate builds both grids and lays them out for the current room, and after that
 * updateBoard copies the hidden board's daubs, numbers and bonus symbols onto them. OnBoxChecked
 * listens for daubs posted by HiddenBoard and lights single checks without a full redraw. Paging
 * methods move _boardIndex through the hidden boards, and getBoard copies the shown board into a
 * full-size reference board. The label always shows _boardIndex plus boardNumberOffset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class MiniBoard : MonoBehaviour {
    #region Inspector

    public GameObject miniTilePrefab;
    public GameObject miniCheckPrefab;

    public UITable boardGrid;
    public UITable checkedBoardGrid;
    /// <summary>
    /// Index into the game's hidden boards. It must stay below getNumberOfHiddenBoards for
    /// updateBoard to draw anything.
    /// </summary>
    private int _boardIndex = 0;
    public UILabel boardIndexLabel;
    public Board referenceBoard;
    public MiniBoardDisplay miniboardDisplay;

    /// <summary>
    /// Added to the index for the label; index 0 shows as "5".
    /// </summary>
    public static int boardNumberOffset = 5;

    #region LOM

    /// <summary>
    /// The title group for a mini board.
    /// </summary>
    public GameObject titleGroup;

    /// <summary>
    /// The grid position.
    /// </summary>
    public Vector2[] gridPosition;

    /// <summary>
    /// The grid scale.
    /// </summary>
    public Vector3[] gridScale;

    #endregion

    #endregion

    /// <summary>
    ///  The bingo go.
    /// </summary>
    [SerializeField]
    private GameObject bingoGO;
    
    #region Private Variables
    /// <summary>
    /// One tile and one check object per square, in the same row-major order as HiddenBoard; both
    /// are null until generate runs.
    /// </summary>
    private GameObject[] boxes;
    private GameObject[] checkedboxes;
    /// <summary>
    /// Lets updateBoard skip its very first call, which can come from OnEnable before generate has
    /// created the tiles.
    /// </summary>
    private bool init = false;
    #endregion

    #region Public Methods

    /// <summary>
    /// Registers OnBoxChecked with the notification center, which posts a notification on each
    /// daub.
    /// </summary>
    void Awake() {
        NotificationCenter.DefaultCenter.AddObserver (this, "OnBoxChecked");
    }

    /// <summary>
    /// event that gets call whenever a button is selected
    /// </summary>
    void OnClick() {
        // Copies this mini board onto the reference board, then redraws.
        getCurrentBoard(); // refresh the display
        updateBoard();  
    }


    void OnEnable() {
        updateBoard();
    }
    /// <summary>
    ///  Gets the board index.
    /// </summary>
    /// <value>
    ///  The board index.
    /// </value>
    public int BoardIndex {
        get{ 
            return _boardIndex;
        } 
        set {
            _boardIndex = value;
        }
    }
    /// <summary>
    /// Gets the board.
    /// </summary>
    /// <param name='i'>The ith hidden board index to get.</param>
    public void getBoard(int i ){
        // Saves the base data of the reference board and of main boards 2 and 3 before the
        // reference board is overwritten with the hidden board's numbers and checks. Nothing is
        // copied when i is not below the current game's HiddenCards.
        if(referenceBoard != null)
            referenceBoard.saveBaseData();

        Game.getInstance ().getBoardAtIndex (2).saveBaseData();
        Game.getInstance ().getBoardAtIndex (3).saveBaseData();

        if( i < BingoApp.Data.GetCurrentGame().HiddenCards) {
            HiddenBoard hb = Game.getInstance().returnHiddenBoard(i);
            if(referenceBoard != null) {
                referenceBoard.overwriteBoard( hb.getBoxes(), hb.getChecks() );
            }
            boardIndexLabel.text = (_boardIndex + boardNumberOffset).ToString();   
        }
    }
    /// <summary>
    ///  Toggle the mini board size
    /// </summary>
    public void PressBoard(){
        // Flips the display mode shared by every mini board through MiniBoardWindow, then switches
        // the board layout for this index.
        MiniBoardWindow.Instance.displaySmallBoards = !MiniBoardWindow.Instance.displaySmallBoards;
        if(miniboardDisplay != null)
        {
            miniboardDisplay.ToggleBoards(_boardIndex);
        }
        updateBoard();
    }
    
    /// <summary>
    /// Gets the current board.
    /// </summary>
    public void getCurrentBoard() {
        getBoard (_boardIndex);
    }

    /// <summary>
    /// Gets the first boards.
    /// </summary>
    /// <param name='i'>The ith mini-board to display.</param>
    public void getFirstBoards(int i ) {
        _boardIndex = i;                
        updateBoard();    
        boardIndexLabel.text = (_boardIndex+boardNumberOffset).ToString();
        NGUITools.SetActive(gameObject, true);
    }

    /// <summary>
    ///  Gets the previous set of boards.
    /// </summary>
    /// <param name='i'>The ith mini-board to display.</param>
    public void getPreviousBoards( int i ) {
        // Steps back by i only if the index stays at 0 or above; otherwise nothing changes.
        if( _boardIndex-i >= 0 )
		{
            _boardIndex-=i;
            updateBoard();
            boardIndexLabel.text = ( _boardIndex+boardNumberOffset).ToString();
            NGUITools.SetActive(gameObject, true);
        }
					  
    }

    /// <summary>
    /// Gets the next set of boards.
    /// </summary>
    /// <param name='i'>The ith board to display.</param>
    public void getNextBoards(int i) {
        // Past the last hidden board, the index is left alone and this mini board is hidden.
        if( _boardIndex + i < Game.getInstance().getNumberOfHiddenBoards() ) {
            _boardIndex+=i;
            updateBoard();
            boardIndexLabel.text = (_boardIndex+boardNumberOffset).ToString();
            NGUITools.SetActive(gameObject, true);
        }
        else
		{
            NGUITools.SetActive(gameObject, false);
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Overwrites the mini board.
    /// </summary>
    /// <param name='b'>input array of booleans representing board.</param>
    private void overwriteMiniBoard( bool[] b ) {
        // Shows the check on each daubed square and turns its label white; undaubed squares get a
        // black label. b must be no longer than the tile arrays.
        for ( int i = 0; i < b.Length; ++i ) {            
            checkedboxes[i].SetActive(b[i]);
            if( b[i] )
			{
                boxes[i].GetComponent<MiniBoardTile> ().label.color = Color.white;
            }
            else
			{
                boxes[i].GetComponent<MiniBoardTile> ().label.color = Color.black;
            }
        }
    }


    /// <summary>
    /// Updates the mini board label.
    /// </summary>
    private void UpdateMiniBoardLabel( HiddenBoard hb ) {

        // Four display modes: with no MiniBoardWindow, labels are hidden; in small-board mode only
        // the background shows; Loteria shows a card sprite named from the square's number;
        // otherwise the number label shows.
        for ( int i = 0; i < boxes.Length; ++i ) {
            MiniBoardTile tile = boxes[i].GetComponent<MiniBoardTile>();

            if ( MiniBoardWindow.Instance == null ) {
                tile.label.gameObject.SetActive(false);
            }
            else if ( MiniBoardWindow.Instance.displaySmallBoards ) {
                tile.bgSprite.gameObject.SetActive(true);
                tile.label.gameObject.SetActive(false);
                tile.bgCardSprite.gameObject.SetActive(false);
            }
            else if( GameRoom.room == GameRoom.Room.Loteria ) {
                tile.label.gameObject.SetActive(false);
                // A square holding 7 uses the sprite "l_c7".
                tile.bgCardSprite.spriteName = "l_c"+hb.getBoxes()[i];
                tile.bgCardSprite.gameObject.SetActive(true);
                tile.bgSprite.gameObject.SetActive(false);
            }
            else {
                tile.label.gameObject.SetActive(true);
                tile.bgCardSprite.gameObject.SetActive(false);
                tile.bgSprite.gameObject.SetActive(true);
            }

            // The label text is set in every mode, even when the label is hidden.
            tile.label.text = hb.getBoxes()[i].ToString();
            
            string spriteName = GetBonusSprite(hb.getBonuses()[i]);
            if( spriteName != string.Empty ) {
                tile.symbol.spriteName = spriteName;
                // The bonus symbol is drawn at partial opacity, 180 of 255.
                tile.symbol.alpha = 180f/255f;
                tile.symbol.gameObject.SetActive(true);
            } else {
                tile.symbol.gameObject.SetActive(false);
            }
        }
    }
    
    
    /// <summary>
    /// Returns an empty string for NONE and for any other unlisted bonus, which hides the symbol.
    /// </summary>
    private string GetBonusSprite( BoardBox.Bonus bonus ) {
        string spriteName = string.Empty;
        switch(bonus) {
            case BoardBox.Bonus.COIN:
                spriteName = "coin_square";
            break;
            case BoardBox.Bonus.MEGA_CARDS_COIN:
                spriteName = "coin-highRoller";
            break;
            case BoardBox.Bonus.TREASURE:
                spriteName = "chest_square";
            break;
            case BoardBox.Bonus.MEGA_CARDS_TREASURE:
                spriteName = "chest-highRoller";
            break;
            case BoardBox.Bonus.INSTANT_WIN:
                spriteName = "InstantWinSquare";
            break;
        }
        return spriteName;
    }

    /// <summary>
    /// Generates the small boards of each mini board
    /// </summary>
    public void generate( ) {
        // Rebuilds both grids from scratch, destroying earlier tiles, so any references to old
        // tiles are stale afterwards.
        boxes = new GameObject[GameRoom.BOARD_WIDTH*GameRoom.BOARD_HEIGHT];
        checkedboxes = new GameObject[GameRoom.BOARD_WIDTH*GameRoom.BOARD_HEIGHT];
        boardGrid.transform.DestroyChildren();
        checkedBoardGrid.transform.DestroyChildren();
        
        
        if( GameRoom.room == GameRoom.Room.Loteria ){
            boardGrid.columns = 4;
            checkedBoardGrid.columns = 4;
            
            if ( titleGroup ) {
                titleGroup.SetActive(false);
            }
            
            // Loteria uses 4 columns and slot 1 of gridPosition and gridScale, and other rooms use
            // slot 0. Either way both arrays need at least two entries, or the position and scale
            // are left as they are.
            if ( gridPosition != null && gridScale != null && gridPosition.Length > 1 && gridScale.Length > 1 ) {
                boardGrid.gameObject.transform.localPosition = new Vector2( gridPosition[1].x, gridPosition[1].y );
                checkedBoardGrid.gameObject.transform.localPosition = new Vector3( gridPosition[1].x, gridPosition[1].y, checkedBoardGrid.gameObject.transform.localPosition.z );
                
                boardGrid.gameObject.transform.localScale = gridScale[1];
                checkedBoardGrid.gameObject.transform.localScale = gridScale[1];
            }
        }
        else{
            boardGrid.columns = GameRoom.BOARD_WIDTH;
            checkedBoardGrid.columns = GameRoom.BOARD_WIDTH;
            
            if ( titleGroup ) {
                titleGroup.SetActive(true);
            }
            
            if ( gridPosition != null && gridScale != null && gridPosition.Length > 1 && gridScale.Length > 1) {
                boardGrid.gameObject.transform.localPosition = new Vector2( gridPosition[0].x, gridPosition[0].y );
                checkedBoardGrid.gameObject.transform.localPosition = new Vector3( gridPosition[0].x, gridPosition[0].y, checkedBoardGrid.gameObject.transform.localPosition.z );
                
                boardGrid.gameObject.transform.localScale = gridScale[0];
                checkedBoardGrid.gameObject.transform.localScale = gridScale[0];
            }
        }
        
        
        for( int i=0; i<boxes.Length; i++) {
            GameObject     tObject = (GameObject)NGUITools.AddChild( boardGrid.gameObject, miniTilePrefab );

            tObject.transform.localScale = new Vector3(1f, 1f, 1f);
            // Names get a three-digit prefix, e.g. "007 ", so they sort in square order.
            tObject.gameObject.name = i.ToString("D3") + " " + tObject.gameObject.name;
            boxes[i] = tObject;
        }
        

        
        boardGrid.repositionNow = true;
        
        for( int i=0; i<checkedboxes.Length; i++) {
            GameObject     tObject = NGUITools.AddChild( checkedBoardGrid.gameObject, miniCheckPrefab );
            // Check marks are scaled to 30 units, unlike the tiles at 1.
            tObject.transform.localScale = new Vector3(30f, 30f, 1f);

            // Pads the number to three digits: 7 becomes "007" and 12 becomes "012". From 100 up
            // the name gets four digits.
            if(i<10)
            {
                tObject.name = tObject.name + "00" + i;
            }
            else
            {
                tObject.name = tObject.name + "0" + i;
            }
            
            checkedboxes[i] = tObject;
        }
        checkedBoardGrid.repositionNow = true;
        boardIndexLabel.text = (_boardIndex+boardNumberOffset).ToString();
        RepositionBoards();
        
        updateBoard();  
    }
    
    /// <summary>
    /// Repositions the mini-boards so that they are in line.
    /// </summary>
    public void RepositionBoards() {
        // Turns every check on so the check grid places all cells, then turns them all off.
        // updateBoard must run afterwards to show the real daubs again.
        if ( checkedboxes == null ) {
            return;
        }
        boardGrid.Reposition();
        for ( int i = 0; i < checkedboxes.Length; ++i ) {
            NGUITools.SetActive( checkedboxes[i].gameObject, true );
        }
        checkedBoardGrid.Reposition();
        for ( int i = 0; i < checkedboxes.Length; ++i ) {
            NGUITools.SetActive( checkedboxes[i].gameObject, false );
        }
    }
    
    /// <summary>
    ///  updates the mini-boards
    /// </summary>
    public void updateBoard() {
        // The first call only sets the flag and draws nothing.
        if ( !init ) {
            init = true;
            return;
        }
        // An index past the last hidden board leaves the previous drawing in place.
        if( _boardIndex < Game.getInstance().getNumberOfHiddenBoards() ) {
            HiddenBoard hb = Game.getInstance().returnHiddenBoard(_boardIndex);    
            overwriteMiniBoard( hb.getChecks() );
            UpdateMiniBoardLabel(hb);
            if ( hb.isBingoed() ) {
                NGUITools.SetActive( bingoGO, true );
            } else {
                NGUITools.SetActive( bingoGO, false );
            }
        }
                
    }

    /// <summary>
    /// sets the mini-boards to display a given board
    /// </summary>
    /// <param name="index">The hidden board index</param>
    public void SetBoard( int index ) {
       
        // The delays make the layout pass run before the redraw, because the redraw needs the
        // positions it sets.
        _boardIndex = index;
        boardIndexLabel.text = (_boardIndex+boardNumberOffset).ToString();
        Invoke( "RepositionBoards", 0.2f );
        Invoke( "updateBoard", 0.22f );     
    }
    
    #endregion

    #region Notification Handlers
    /// <summary>
    /// Ignores daubs on other hidden boards. For this board it shows the check, copies the checks
    /// to the reference board and turns the tile's label white.
    /// </summary>
    private void OnBoxChecked( Notification n ) {
        int index = (int)n.data["index"];
        int hb = (int)n.data["boardIndex"];	
        if ( hb != _boardIndex ) {
            return;
        }
        NGUITools.SetActive( checkedboxes[index], true );
        HiddenBoard h = Game.getInstance().returnHiddenBoard(_boardIndex);
        if( referenceBoard != null ) {
            referenceBoard.updateBoard( h.getChecks() );
        }
        if ( index < boxes.Length ) {
            boxes[index].GetComponent<MiniBoardTile> ().label.color = Color.white;
        }
    }
    #endregion
    #region Coroutine
    /// <summary>
    /// clears the board of daubing
    /// </summary>
    public IEnumerator clearBoard( )    //coroutine
    {
        // After a short delay it hides every check, then redraws so only the real daubs come back.
        yield return new WaitForSeconds(0.1f);
        foreach(GameObject go in checkedboxes) {
            NGUITools.SetActive( go, false );
        }
        updateBoard();
    }
    #endregion
}
