using UnityEngine;
using System.Collections.Generic;

public class MultiBingoUI : MonoBehaviour {	
	private static float TIME_SHOW_BINGO = 3f;
	
	public Color[] winBorderColors;
	
	/// <summary>
	/// Per-board cursor into bingosList used by the rotating display; it assumes no more than 4
	/// boards.
	/// </summary>
	private int[] bingoNums = new int[4];
	
	private int currColor;
	private bool showBingoTime;
	
	private List<List<int>> bingosList = new List<List<int>>();
	
	// Bingos in previous update.
	private List<int> bingosPrev = new List<int>();
	
	public void reset(){		
		for(int i = 0; i < this.bingoNums.Length; i++){
			this.bingoNums[i] = 0;
		}
		this.currColor = 0;
		this.showBingoTime = true;
		for(int i = 0; i < Game.getInstance().getBoardCount(); i++) {
			for(int j = 0; j < Game.getInstance().getBoardAtIndex(i).boxes.Length; j++) {
				// Every board is cleared before the bingo lists are rebuilt, so highlights from
				// the previous game do not stay on.
				Game.getInstance().getBoardAtIndex(i).boxes[j].setWinBox(false, this.winBorderColors[0]);
			}
		}
		if (this.bingosList.Count > 0) {
			this.bingosList.Clear();
		}
		
		this.bingosPrev.Clear();
		for(int i = 0; i < Game.getInstance().getBoardCount(); i++) {
			this.bingosPrev.Add(0);
		}
		
		// Set the bingos.
		this.setBoardBingos();
		this.showBingoWinsInstant();
	}
	
	public void updateMultiBingoUI(){
		this.showBingoWinsInstant();
	}
	
	/**
	 * Put all the bingos in a list so that we can show them one at a time.
	 */
	private void setBoardBingos() {
		// Only tournament and multi-bingo event rooms fill bingosList; in other rooms the list
		// stays empty, and the indexing in the show methods assumes one entry per board.
		switch(GameRoom.room) {
			case GameRoom.Room.Tournament:
				for (int i = 0; i < Game.getInstance().getBoardCount(); i++) {
					this.bingosList.Add(GameRoom.getTourneyBoardBingoIndexes(i));
				}
				break;
			case GameRoom.Room.MultiBingoEvent:
				for (int i = 0; i < Game.getInstance().getBoardCount(); i++) {
					this.bingosList.Add(GameRoom.getEventBoardBingoIndexes(i));
				}
				break;
		}
	}
	
	private void showBingoWins() {
		for (int i = 0; i < Game.getInstance().getBoardCount(); i++) {
			int bingoListSize = bingosList[i].Count;
			
			// Check if the board has at least one win.
			if (bingoListSize > 0) {
				// Check if we have reached the end of the list.
				if (this.bingoNums[i] >= bingoListSize) {
					// Restart from the beginning.
					this.bingoNums[i] = 0;
				}
				
				// Check if this win is already on.
				bool bingoIsOn = true;
				for (int j = 0; j < BoardPatterns.WINS[bingosList[i][this.bingoNums[i]]].Length; j++) {
					// Pattern cells are 1-based, so 1 is subtracted to get the box index.
					if (!Game.getInstance().getBoardAtIndex(i).boxes[BoardPatterns.WINS[bingosList[i][this.bingoNums[i]]][j] - 1].getWinBox()) {
						bingoIsOn = false;
						break;
					}
				}
				
				// If the bingo is not ON, show the next win.
				if (!bingoIsOn) {
					// Turn off borders for this board.
					for(int j = 0; j < Game.getInstance().getBoardAtIndex(i).boxes.Length; j++) {
						Game.getInstance().getBoardAtIndex(i).boxes[j].setWinBox(false, this.winBorderColors[this.bingoNums[i]%this.winBorderColors.Length]);
					}
					
					// Turn on the win borders.
					for (int j = 0; j < BoardPatterns.WINS[bingosList[i][this.bingoNums[i]]].Length; j++) {
						Game.getInstance().getBoardAtIndex(i).boxes[BoardPatterns.WINS[bingosList[i][this.bingoNums[i]]][j] - 1].setWinBox(true, this.winBorderColors[this.bingoNums[i]%this.winBorderColors.Length]);
					}
					// Patterns with 4 or fewer cells pass through the centre, and box 12 is lit as
					// well.
					if (BoardPatterns.WINS[bingosList[i][this.bingoNums[i]]].Length <= 4) {
						Game.getInstance().getBoardAtIndex(i).boxes[12].setWinBox(true, this.winBorderColors[this.bingoNums[i]%this.winBorderColors.Length]);
					}
					
					// Increase the win count for the board.
					this.bingoNums[i]++;
				}
			}
		}
		
		this.showBingoTime = true;
	}
	
	private void Update() {
	}
	
	/**
	 * Show all bingos at once with different border colors for each board.
	 */
	private void showBingoWinsInstant() {
		for(int i = 0; i < Game.getInstance().getBoardCount(); i++) {
			int bingosCount = bingosList[i].Count;

			// Check if the board has at least one win.
			if(bingosCount > 0) {
				for(int j = 0; j < bingosList[i].Count; j++) {
					for(int k = 0; k < BoardPatterns.WINS[bingosList[i][j]].Length; k++) {
						// Here each board uses its own colour, indexed by board, so
						// winBorderColors needs at least as many entries as there are boards.
						Game.getInstance().getBoardAtIndex(i).boxes[BoardPatterns.WINS[bingosList[i][j]][k] - 1].setWinBox(true, this.winBorderColors[i]);
					}
					if (BoardPatterns.WINS[bingosList[i][j]].Length <= 4) {
						Game.getInstance().getBoardAtIndex(i).boxes[12].setWinBox(true, this.winBorderColors[i]);
					}
				}
				
				if (bingosCount > this.bingosPrev[i]) {
					if (GameRoom.room == GameRoom.Room.Tournament) {
						MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.TOURNAMENT_BINGO_WIN);
					}
					else {
						MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.WIN_BINGO);
					}
				}
				this.bingosPrev[i] = bingosCount;
			}
		}
	}
}
