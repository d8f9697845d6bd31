/*
 * Switches between the all-mini-boards view and the two mid-size boards view; on entering the
 * two-board view it loads the current board and its neighbour into the two slots.
 */
using UnityEngine;

public class MiniBoardDisplay : MonoBehaviour {

    public GameObject miniboards;
    public GameObject twoMiniBoards;
    
    public void ToggleBoards(int currBoard)
    {
        miniboards.SetActive(!miniboards.activeSelf);
        twoMiniBoards.SetActive(!twoMiniBoards.activeSelf);
        if(!miniboards.activeSelf)
        {
			int offset = 1;
			// If the current board is the last one, the previous board goes in the left slot
			// instead; with 6 boards and current 5, the slots show 4 and 5.
			if (currBoard+offset >= Game.getInstance().getNumberOfHiddenBoards()) {
				offset = -1;
			}
            if(offset == -1)
            {
                MiniBoardWindow.Instance.miniMidSizeBoards[0].SetBoard(currBoard+offset);
                MiniBoardWindow.Instance.miniMidSizeBoards[1].SetBoard(currBoard);
            }
            else
            {
                MiniBoardWindow.Instance.miniMidSizeBoards[0].SetBoard(currBoard);
                MiniBoardWindow.Instance.miniMidSizeBoards[1].SetBoard(currBoard+offset);
            }
        }
    }

    public void DisableTwoBoards( bool val ) {
        twoMiniBoards.SetActive( val );
    }

    public void DisableSmallBoards( bool val ) {
        miniboards.SetActive( val );
    }
}
