using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using pririto.storage;

/// <summary>
/// One square of a bingo card: its number, daub state, the bonus hidden under it and the tile
/// art some rooms draw on it. A tap daubs the square when its ball has been called; a tap on a
/// number not yet called is an early daub, shown but not counted for patterns until the square
/// is tapped again after its ball.
/// </summary>
public class BoardBox : MonoBehaviour
{
	public enum Bonus
	{
		NONE,
		EMPTY,
		COIN,
		TREASURE,
		INSTANT_WIN,
		MEGA_CARDS_COIN,
		MEGA_CARDS_TREASURE,
		GIFT_1,
		GIFT_2,
		GIFT_3,
		GIFT_4
	}

	/// <summary>Cell values of the tourney boards (TourneyBoard.boxes): a daubed cell is 0.</summary>
	public static class State
	{
		public const int COMPLETED = 0;
	}

	// How far a Tower Fall row drops when a row below it is cleared.
	public const float Y_POSITION_DROP = -100f;

	public GameObject BG;
	public UILabel numberLabel;
	public UISprite daubSprite;
	public UISprite bonusSprite;
	public UISprite winBoxSprite;
	public UISprite jackpotDaubSprite;
	public UISprite[] tileBackSprites;
	public GameObject daubEffect;
	public GameObject freeDaubEffect;
	public Color uncheckedNumberColor = Color.black;
	public Color checkedNumberColor = Color.white;

	// Set while the box shows another card (dauber card); taps are ignored then.
	public bool autoDaubCard;
	public bool Checked;

	Board parent;
	int number;
	int index;
	string dauber = string.Empty;
	Bonus bonus = Bonus.EMPTY;
	bool free;
	bool early;
	bool jackpotDaub;
	bool winBox;
	bool bonusShown = true;
	int tileState = -1;
	string tileSprite = string.Empty;
	bool tileMirror;
	bool giftWrapped;
	bool bonusPaid;

	public void setParent(Board board)
	{
		parent = board;
	}

	public void init(int number, int index, string dauber)
	{
		this.number = number;
		this.index = index;
		this.dauber = dauber;
		Checked = false;
		free = false;
		early = false;
		jackpotDaub = false;
		bonusPaid = false;
		bonus = Bonus.EMPTY;
		clearTile();
		setWinBox(false, Color.white);
		closeEffects();
		refreshBoardBox(false);
	}

	/// <summary>A free square: daubed from the start, with no number and no bonus.</summary>
	public void makeFree(int index, string dauber)
	{
		init(0, index, dauber);
		free = true;
		Checked = true;
		bonus = Bonus.NONE;
		refreshBoardBox(false);
	}

	public void setNumber(int number)
	{
		this.number = number;
	}

	public int getNumber()
	{
		return number;
	}

	public bool isFree()
	{
		return free;
	}

	public bool isEarly()
	{
		return early;
	}

	public Bonus getBonus()
	{
		return bonus;
	}

	/// <summary>Puts a bonus under the square. Without force only an empty, undaubed square takes it.</summary>
	public void setBonus(Bonus b, bool force)
	{
		if (!force && (Checked || bonus != Bonus.EMPTY))
			return;
		bonus = b;
		refreshBoardBox(false);
	}

	public void toggleBonus(bool show)
	{
		bonusShown = show;
		refreshBoardBox(false);
	}

	public void setWinBox(bool on, Color color)
	{
		winBox = on;
		if (winBoxSprite != null)
		{
			winBoxSprite.color = color;
			NGUITools.SetActive(winBoxSprite.gameObject, on);
		}
	}

	public bool getWinBox()
	{
		return winBox;
	}

	/// <summary>
	/// Daubs the square (a power-up daub, an auto daub or a forced bingo) and pays its bonus.
	/// With notify the board is told of the mark, as for a tap.
	/// </summary>
	public void setCheck(bool notify)
	{
		bool wasCounted = Checked && !early;
		Checked = true;
		early = false;
		refreshBoardBox(true);
		if (wasCounted)
			return;
		collectBonus();
		if (notify && parent != null && !free)
			parent.boxMarked(number, index, true);
	}

	/// <summary>Marks the square as daubed by a jackpot ball.</summary>
	public void setJackpotDaub()
	{
		jackpotDaub = true;
		Checked = true;
		early = false;
		refreshBoardBox(true);
	}

	public void doFreeDaubAnim()
	{
		if (freeDaubEffect != null)
		{
			NGUITools.SetActive(freeDaubEffect, false);
			NGUITools.SetActive(freeDaubEffect, true);
		}
		if (daubSprite != null)
		{
			daubSprite.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
			TweenScale.Begin(daubSprite.gameObject, 0.3f, Vector3.one);
		}
	}

	public void closeEffects()
	{
		if (daubEffect != null)
			NGUITools.SetActive(daubEffect, false);
		if (freeDaubEffect != null)
			NGUITools.SetActive(freeDaubEffect, false);
	}

	public void refreshBoardBox(bool animate)
	{
		if (numberLabel != null)
		{
			numberLabel.text = free ? string.Empty : number.ToString();
			numberLabel.color = Checked && !early ? checkedNumberColor : uncheckedNumberColor;
		}
		if (daubSprite != null)
		{
			if (!string.IsNullOrEmpty(dauber))
				daubSprite.spriteName = dauber;
			NGUITools.SetActive(daubSprite.gameObject, Checked);
			daubSprite.alpha = early ? 0.5f : 1f;
		}
		if (jackpotDaubSprite != null)
			NGUITools.SetActive(jackpotDaubSprite.gameObject, jackpotDaub && Checked);
		if (bonusSprite != null)
		{
			bool show = bonusShown && !Checked && bonus != Bonus.EMPTY && bonus != Bonus.NONE && bonusSpriteName(bonus) != null;
			if (show)
				bonusSprite.spriteName = bonusSpriteName(bonus);
			NGUITools.SetActive(bonusSprite.gameObject, show);
		}
		if (animate && Checked && daubEffect != null)
		{
			NGUITools.SetActive(daubEffect, false);
			NGUITools.SetActive(daubEffect, true);
		}
	}

	static string bonusSpriteName(Bonus b)
	{
		switch (b)
		{
			case Bonus.COIN: return "coin";
			case Bonus.MEGA_CARDS_COIN: return "coin_mega";
			case Bonus.TREASURE: return "chest";
			case Bonus.MEGA_CARDS_TREASURE: return "chest_mega";
			case Bonus.INSTANT_WIN: return "instant_win";
		}
		return null;
	}

	/// <summary>A tap: daubs a called number, or marks an early daub on a number not yet called.</summary>
	public void OnClick()
	{
		if (parent == null || autoDaubCard || free || parent.isLocked())
			return;
		if (Checked && !early)
			return;

		if (Balls.getInstance().checkIfBallCalled(number))
		{
			Checked = true;
			early = false;
			refreshBoardBox(true);
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.DAUB_SUCCESS);
			collectBonus();
			Powerup.getInstance().charge();
			parent.boxMarked(number, index, false);
			parent.checkAnyOtherValidBox();
			NotificationCenter.DefaultCenter.PostNotification(this, clickEventName());
		}
		else if (!Checked)
		{
			Checked = true;
			early = true;
			refreshBoardBox(false);
			MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.DAUB_FAIL);
		}
	}

	// The click event each room's boards listen to (see Board.Awake).
	static string clickEventName()
	{
		if (GameRoom.room == GameRoom.Room.PetsRock)
			return Board.EVENT_LOM_BOARDBOX_CLICKED;
		if (GameRoom.room == GameRoom.Room.HighStakes || GameRoom.room == GameRoom.Room.BlackoutEvent || GameRoom.room == GameRoom.Room.TurkeyEvent)
			return Board.EVENT_BOARDBOX_CLICKED;
		return Board.EVENT_BOARDBOX_CLICKED_BINGO_BUTTON;
	}

	// Pays the bonus under the square once, as the hidden boards do.
	void collectBonus()
	{
		if (bonusPaid)
			return;
		bonusPaid = true;
		Game game = Game.getInstance();
		if (!free)
			game.gainExperience(game.getCardCost());
		switch (bonus)
		{
			case Bonus.COIN:
				game.gainCoins(RandomSet.singleInRange(BingoApp.Data.GetCurrentGame().CoinSquareLow, BingoApp.Data.GetCurrentGame().CoinSquareHigh));
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.DAUB_COIN);
				break;
			case Bonus.MEGA_CARDS_COIN:
				game.gainMegaCardsCoins(RandomSet.singleInRange(BingoApp.Data.GetCurrentGame().CoinSquareLow, BingoApp.Data.GetCurrentGame().CoinSquareHigh));
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.DAUB_COIN);
				break;
			case Bonus.TREASURE:
				game.gainChests(1);
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.DAUB_CHEST);
				break;
			case Bonus.MEGA_CARDS_TREASURE:
				game.gainMegaCardsChests(1);
				MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.DAUB_CHEST);
				break;
			case Bonus.INSTANT_WIN:
				if (parent != null)
					parent.setInstantWin();
				break;
		}
	}

	/// <summary>Tower Fall: drops the square one row.</summary>
	public void tweenBoxPosAnim()
	{
		Vector3 p = transform.localPosition;
		TweenPosition.Begin(gameObject, 0.5f, new Vector3(p.x, p.y + Y_POSITION_DROP, p.z));
	}

	void clearTile()
	{
		tileState = -1;
		tileSprite = string.Empty;
		tileMirror = false;
		giftWrapped = false;
		if (tileBackSprites != null)
		{
			foreach (UISprite s in tileBackSprites)
			{
				if (s != null)
					s.enabled = false;
			}
		}
	}

	/// <summary>
	/// Draws the room's tile art over the square after a daub: Water Well water (state 1 full,
	/// 0 surface), Turkey fences (spriteName, mirrored left/right) or a Birthday Party wrapped
	/// gift. Returns true when the square's art changed.
	/// </summary>
	public bool updateAfterTile(bool show, int state, bool mirror, string spriteName, bool wrapGift)
	{
		string sprite = spriteName;
		if (wrapGift)
			sprite = "gift_wrap";
		else if (string.IsNullOrEmpty(sprite) && state >= 0)
			sprite = "water_" + state;
		bool changed = tileState != state || tileSprite != sprite || tileMirror != mirror || giftWrapped != wrapGift;
		tileState = state;
		tileSprite = sprite;
		tileMirror = mirror;
		giftWrapped = wrapGift;
		if (tileBackSprites != null && tileBackSprites.Length > 0 && tileBackSprites[0] != null)
		{
			UISprite s = tileBackSprites[0];
			s.spriteName = sprite;
			s.enabled = show && !string.IsNullOrEmpty(sprite);
			Vector3 scale = s.transform.localScale;
			s.transform.localScale = new Vector3(mirror ? -Math.Abs(scale.x) : Math.Abs(scale.x), scale.y, scale.z);
		}
		return changed;
	}

	public IDictionary suspendGame()
	{
		IDictionary d = new Dictionary<string, object>();
		d.Add("number", number);
		d.Add("index", index);
		d.Add("checked", Checked);
		d.Add("early", early);
		d.Add("free", free);
		d.Add("jackpot", jackpotDaub);
		d.Add("bonus", bonus.ToString());
		d.Add("paid", bonusPaid);
		d.Add("dauber", dauber);
		return d;
	}

	public void resumeGame(JsonDictionary data)
	{
		if (data == null)
			return;
		number = data.getInt("number", number);
		index = data.getInt("index", index);
		Checked = data.getBool("checked");
		early = data.getBool("early");
		free = data.getBool("free");
		jackpotDaub = data.getBool("jackpot");
		bonus = (Bonus)Enum.Parse(typeof(Bonus), data.getString("bonus", "EMPTY"));
		dauber = data.getString("dauber", dauber);
		bonusPaid = data.getBool("paid");
		refreshBoardBox(false);
	}
}
