/*
 * Sets the background sprite of each bingo board and tracks the item each board stands for.
 * initBoards rolls names, pictures in PetsRock and tournament items in TowerFall, and sets the
 * sprites from them. callBingo records the name of a board that scored a bingo, and gainBackground
 * or gainBackgrounds grant names to the player. suspendGame and resumeGame flatten both lists into
 * numbered keys and read them back. initBoards, resumeGame and offBackgrounds call
 * initBoardBackgrounds first, which builds the sprite array from Game's boards.
 */
using System.Collections;
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

public class BingoCardBackgroundController : MonoBehaviour
{
	private static BingoCardBackgroundController _instance;

	/// <summary>
	/// Indexes match Game's board indexes.
	/// </summary>
	private UISprite[] boardBackgrounds;

	/// <summary>
	/// Parallel to the boards; TowerFall sprite names add "_card" to these names.
	/// </summary>
	private List<string> backGroundNames = new List<string>();

	/// <summary>
	/// One entry for each callBingo call, so repeats are kept.
	/// </summary>
	private List<string> bingoItems = new List<string>();

	public static BingoCardBackgroundController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Object.FindObjectOfType<BingoCardBackgroundController>();
			}
			return _instance;
		}
	}

	public void initBoards(int numOfBoards)
	{
		initBoardBackgrounds();
		bingoItems.Clear();
		backGroundNames.Clear();
		if (GameRoom.room == GameRoom.Room.PetsRock)
		{
			backGroundNames = GameRoom.PetsRock.rollPictures(numOfBoards);
		}
		else if (GameRoom.room == GameRoom.Room.TowerFall)
		{
			backGroundNames = GameRoom.rollTournamentItems(numOfBoards);
		}
		// Boards at or beyond numOfBoards are left as they are, not hidden.
		for (int i = 0; i < boardBackgrounds.Length; i++)
		{
			if (i < numOfBoards)
			{
				if (GameRoom.room == GameRoom.Room.TowerFall)
				{
					boardBackgrounds[i].spriteName = backGroundNames[i] + "_card";
				}
				else
				{
					boardBackgrounds[i].spriteName = backGroundNames[i];
				}
				boardBackgrounds[i].gameObject.SetActive(true);
			}
		}
	}

	public void callBingo(int boardIndex)
	{
		bingoItems.Add(backGroundNames[boardIndex]);
	}

	public string gainBackground(int boardIndex)
	{
		if (GameRoom.room == GameRoom.Room.PetsRock)
		{
			GameRoom.PetsRock.gainPicture(backGroundNames[boardIndex]);
		}
		else if (GameRoom.room == GameRoom.Room.TowerFall)
		{
			App.Player.Properties.PurchasedItem(backGroundNames[boardIndex], "towerFall");
		}
		// Returns the name in every room, but only PetsRock and TowerFall grant anything.
		return backGroundNames[boardIndex];
	}

	public void gainBackgrounds()
	{
		foreach (string bingoItem in bingoItems)
		{
			if (GameRoom.room == GameRoom.Room.PetsRock)
			{
				GameRoom.PetsRock.gainPicture(bingoItem);
			}
			else if (GameRoom.room == GameRoom.Room.TowerFall)
			{
				App.Player.Properties.PurchasedItem(bingoItem, "towerFall");
			}
		}
	}

	public IDictionary suspendGame()
	{
		IDictionary dictionary = new Dictionary<string, object>();
		// The counts are stored first so that resumeGame knows how many numbered keys to read,
		// e.g. BG0 to BG3 for four boards.
		dictionary.Add("BG_Count", backGroundNames.Count);
		dictionary.Add("Items_Count", bingoItems.Count);
		for (int i = 0; i < backGroundNames.Count; i++)
		{
			dictionary.Add("BG" + i, backGroundNames[i]);
		}
		for (int j = 0; j < bingoItems.Count; j++)
		{
			dictionary.Add("BingoItems" + j, bingoItems[j]);
		}
		return dictionary;
	}

	public void resumeGame(JsonDictionary suspendedObject)
	{
		initBoardBackgrounds();
		backGroundNames.Clear();
		bingoItems.Clear();
		for (int i = 0; i < suspendedObject.getInt("BG_Count", 0); i++)
		{
			backGroundNames.Add(suspendedObject.getString("BG" + i));
		}
		for (int j = 0; j < suspendedObject.getInt("Items_Count", 0); j++)
		{
			bingoItems.Add(suspendedObject.getString("BingoItems" + j));
		}
		for (int k = 0; k < boardBackgrounds.Length; k++)
		{
			if (k < suspendedObject.getInt("BG_Count", 0))
			{
				// Unlike initBoards, a resume does not activate the sprites.
				if (GameRoom.room == GameRoom.Room.TowerFall)
				{
					boardBackgrounds[k].spriteName = backGroundNames[k] + "_card";
				}
				else
				{
					boardBackgrounds[k].spriteName = backGroundNames[k];
				}
			}
		}
	}

	public void swapBackground(int bgIndex, int namesIndex)
	{
		// Uses the name without the TowerFall "_card" suffix.
		boardBackgrounds[bgIndex].spriteName = backGroundNames[namesIndex];
	}

	public void offBackgrounds()
	{
		initBoardBackgrounds();
		for (int i = 0; i < boardBackgrounds.Length; i++)
		{
			boardBackgrounds[i].gameObject.SetActive(false);
		}
	}

	private void initBoardBackgrounds()
	{
		// Built once; later calls keep the first set of boards.
		if (boardBackgrounds != null)
		{
			return;
		}
		Game game = Game.getInstance();
		boardBackgrounds = new UISprite[game.boardsLength];
		for (int i = 0; i < game.boardsLength; i++)
		{
			boardBackgrounds[i] = game.getBoardAtIndex(i).boardBackground;
		}
	}
}
