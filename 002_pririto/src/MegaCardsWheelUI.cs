/*
 * Builds and spins a prize wheel of `count` wedges, where some wedges award mega cards and the
 * rest award credits, coins, keys or powerups. `initWheel` records how many mega-card wedges to
 * use and the lock state. `ConstructWheel` then picks a type for each slot and a slot for each
 * displayed wedge, and `PrepareWheel` creates the wedge objects and fills in their contents and
 * angles. `Spin` rolls a result wedge and tweens the grid in three stages. `DetermineWin` grants
 * and tracks the prize when stage two ends, and `OnSpinComplete` snaps the grid to the exact angle
 * and posts "WheelSpinEnded". The lists `megaCardsWedges` (types by slot), `megaCardsWheel` (slot
 * by displayed wedge) and `wheelWedges` (visuals by displayed wedge) must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MegaCardsWheelUI : MonoBehaviour {
	[SerializeField] UIRadialGrid grid;
	[SerializeField] GameObject wedge;
	[SerializeField] int count = 8;
	[SerializeField] int rotations = 3;
	[SerializeField] Color[] wedgesColors;
	[SerializeField] GoEaseType spinStage1Type = GoEaseType.QuartOut;
	[SerializeField] float startForce = -15f;
	[SerializeField] float stage1Duration = 1f;
	[SerializeField] GoEaseType spinStage2Type = GoEaseType.QuadOut;
	[SerializeField] float stage2Duration = 4f;
	[SerializeField] GoEaseType spinStage3Type = GoEaseType.Punch;
	[SerializeField] float stopForce = 3f;
	[SerializeField] float stage3Duration = 3f;
	[SerializeField] GameObject winGroup;
	[SerializeField] GameObject wedgeHighlight;
	[SerializeField] GameObject lockGroup;
	[SerializeField] UILabel bingoLabel;
	[SerializeField] GameObject rewardGroup;
	[SerializeField] UISprite rewardSprite;
	[SerializeField] UILabel rewardLabel;
	[SerializeField] GameObject megaCardGroup;
	[SerializeField] UISprite megaCardSprite;
	[SerializeField] AudioClip wheelSpinSound;
	[SerializeField] AudioClip wheelStopSound;
	[SerializeField] AudioClip wheelWinSound;

	/// <summary>
	/// The numeric values double as indexes into `resourcesTotal` and
	/// `Economy.megaCardsWheelRewards`.
	/// </summary>
	enum WEDGE_TYPE {
		CREDIT=0,
		COINS,
		KEY,
		POWERUP,
		MEGACARDS
	};

	List<WEDGE_TYPE> megaCardsWedges = new List<WEDGE_TYPE>();

	AudioSource wheelSpinLooping;
	List<string> megaCardsList = new List<string>();

	// mega cards wheel stuff
	bool megaCardsWheelConstructed = false;
	List<int> megaCardsWheel = new List<int>();
	RandomSet megaCardsWheelRoller = new RandomSet();
	int megaCardsWheelResultIndex = 0;

	List<WheelWedgeData> wheelWedges = new List<WheelWedgeData>();

	int itemsCount = 0;
	int[] resourcesTotal = new int[4];
	GoTweenChain tweenChain = null;
	bool isSpinning = false;
	bool isLocked = false;
	bool isFreeSpin = true;
	Dictionary<string, object> trackingProperties = new Dictionary<string, object>();
	string currLocation = string.Empty;

	/// <summary>
	/// This is the exclusive upper bound for random wedge types, so random slots cover `CREDIT` to
	/// `POWERUP` and never `MEGACARDS`.
	/// </summary>
	int maxType = 4;

	public void initWheel(int items, int bingosNeeded, bool locked){
		itemsCount = items;
		isLocked = locked;

		currLocation = LocationsManager.Instance.GetLocationIdByIndex (BingoApp.Data.GetCurrentGame().LocationIndex);

		if (isLocked) {
			NGUITools.SetActive (lockGroup, true);
			// A locked wheel shows how many bingos are needed. The wheel is still built below, so
			// it shows its contents either way.
			bingoLabel.text = string.Format (Localization.Localize ("bingos_won_upper", "{0} BINGOS"), bingosNeeded);
		} else {
			NGUITools.SetActive (lockGroup, false);
		}

		ConstructWheel();
	}

	// mega cards stuff
	private void ConstructWheel()
	{
		constructMegaCardsWheel();
		PrepareWheel();
		NGUITools.SetActive(winGroup, false);
	}

	private void constructMegaCardsWheel()
	{
		megaCardsWheelRoller.clear();
		megaCardsWheelRoller.replacement = true;
		megaCardsWheel.Clear();

		megaCardsWedges.Clear ();
		int idx = 0;
		// The first `itemsCount` slots are mega cards and the remaining slots get random resource
		// types. For example, with 3 items and `count` 8, slots 0 to 2 hold mega cards and slots 3
		// to 7 hold resources.
		for (; idx < itemsCount; idx++) {
			megaCardsWedges.Add (WEDGE_TYPE.MEGACARDS);
		}

		for (; idx < count; idx++) {
			megaCardsWedges.Add ((WEDGE_TYPE)UnityEngine.Random.Range (0, maxType));
		}

		var wedges = new RandomSet();
		// For each displayed wedge, a slot index is rolled from this range and recorded in
		// `megaCardsWheel`, which decides what that wedge holds.
		wedges.addIntRange (0, count - 1);
		for (int i = 0; i < count; i++)
		{
			int current_wedge = wedges.roll();
			megaCardsWheel.Add(current_wedge);
			// The result roller holds displayed wedge positions, each with weight 1. `replacement`
			// is set true, so the same position can win on any spin.
			megaCardsWheelRoller.add(i, 1); // even chance to choose any slot
		}

		megaCardsWheelResultIndex = 0;
		megaCardsWheelConstructed = true;
	}

	void spinMegaCardsWheel()
	{
		if(!megaCardsWheelConstructed)
		{
			constructMegaCardsWheel();
		}

		megaCardsWheelResultIndex = megaCardsWheelRoller.roll ();
	}

	void setupMegaCards()
	{
		List<string> megaCardIDs = LocationsManager.Instance.GetMegaCardsByLocation (currLocation);

		megaCardsList.Clear ();

		foreach (var id in megaCardIDs) {
			string currId = id;
			megaCardsList.Add (currId);
		}
	}

	private void PopulateList()
	{
		// Wedge objects are created only when the list size differs from `count`, so rebuilding
		// the wheel reuses the existing wedges.
		if (wheelWedges.Count != count) {
			for (int i = 0; i < count; i++) {
				WheelWedgeData currWedge = NGUITools.AddChild (grid.gameObject, wedge).GetComponent<WheelWedgeData> ();

				wheelWedges.Add (currWedge);
			}
		} 

		grid.Reposition();
	}

	private void PrepareWheel()
	{
		PopulateList();
		setupMegaCards ();

		int idxWinCoin = 0;
		RandomSet megaCardRand = new RandomSet ();
		megaCardRand.addIntRange (0, megaCardsList.Count - 1);
		for(int i = 0; i < count; i++)
		{
			// Turns the wedge's z rotation into the angle the grid must turn to bring that wedge
			// to the pointer. For example, z 135 gives -45, which wraps to 315.
			float wedgeAngle = 90 - wheelWedges[i].transform.localRotation.eulerAngles.z;
			if(wedgeAngle <= -1.0f)
			{
				wedgeAngle += 360;
			}

			bool isMegaCard = false;
			string megaCardId = string.Empty;

			// Cleared for every wedge so each wedge carries at most one nonzero resource amount.
			for(int j = 0; j < resourcesTotal.Length; j++)
			{
				resourcesTotal[j] = 0;
			}
			switch (megaCardsWedges [megaCardsWheel [i]]) {
			case WEDGE_TYPE.MEGACARDS:
				isMegaCard = true;
				// Each mega-card wedge draws its card id at random from the location's mega cards.
				megaCardId = megaCardsList [megaCardRand.roll ()];
				break;
			case WEDGE_TYPE.CREDIT:
				// Resource wedges show the same reward table that `DetermineWin` pays from, so the
				// shown amount matches the amount granted.
				resourcesTotal[(int)WEDGE_TYPE.CREDIT] = Economy.megaCardsWheelRewards [(int)WEDGE_TYPE.CREDIT];
				break;
			case WEDGE_TYPE.COINS:
				resourcesTotal[(int)WEDGE_TYPE.COINS] = Economy.megaCardsWheelRewards [(int)WEDGE_TYPE.COINS];
				break;
			case WEDGE_TYPE.KEY:
				resourcesTotal[(int)WEDGE_TYPE.KEY] = Economy.megaCardsWheelRewards [(int)WEDGE_TYPE.KEY];
				break;
			case WEDGE_TYPE.POWERUP:
				resourcesTotal[(int)WEDGE_TYPE.POWERUP] = Economy.megaCardsWheelRewards [(int)WEDGE_TYPE.POWERUP];
				break;
			}
			wheelWedges[i].SetWedge(resourcesTotal[(int)WEDGE_TYPE.CREDIT], resourcesTotal[(int)WEDGE_TYPE.COINS], resourcesTotal[(int)WEDGE_TYPE.KEY], 
				resourcesTotal[(int)WEDGE_TYPE.POWERUP], wedgesColors[UnityEngine.Random.Range(0, wedgesColors.Length)], wedgeAngle, isMegaCard, megaCardId);
		}

		int minInc = idxWinCoin;
		int maxInc = idxWinCoin;

		var randIdxWinCoin = new System.Random();
		// Both bounds are 0, so `Next(0, 1)` always returns 0 and the wheel starts turned to wedge
		// 0's angle.
		int randomInc = randIdxWinCoin.Next(minInc, maxInc + 1);
		int rndWedgeIdx = (randomInc >= 0) ? randomInc : wheelWedges.Count - (Math.Abs(randomInc) - idxWinCoin);

		grid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, wheelWedges[rndWedgeIdx].angle));
	}

	public void Spin(bool isFree = true)
	{
		// A second `Spin` during an animation is ignored. `OnSpinComplete` clears the flag.
		if (isSpinning)
			return;

		NGUITools.SetActive(winGroup, false);
		trackingProperties.Clear ();

		isSpinning = true;
		isFreeSpin = isFree;

		spinMegaCardsWheel();

		// The result index is a displayed wedge position, so its stored angle is the stop angle.
		// For example, with 3 rotations and a target of 45, stage two turns to 1125 degrees.
		float targetAngle = wheelWedges[megaCardsWheelResultIndex].angle;

		float newEulerAngle = (360 * rotations) + targetAngle;

		tweenChain = new GoTweenChain();
		// Stage one turns the wheel backwards by `startForce` relative to its current angle as a
		// wind-up. Stage two runs to the absolute full-turn angle. Stage three is a relative punch
		// by `stopForce` that wobbles the wheel at the stop.
		GoTweenConfig spinStage1Config = new GoTweenConfig().localEulerAngles(new Vector3(0, 0, startForce), true).setEaseType(spinStage1Type);
		GoTweenConfig spinStage2Config = new GoTweenConfig().localEulerAngles(new Vector3(0, 0, newEulerAngle), false).setEaseType(spinStage2Type).onComplete(spinStage2Complete => {
			// The prize is granted and shown when stage two lands, before the punch wobble starts.
			DetermineWin();
		});
		GoTweenConfig spinStage3Config = new GoTweenConfig().localEulerAngles(new Vector3(0, 0, stopForce), true).setEaseType(spinStage3Type).onComplete(punchComplete => {
			OnSpinComplete(targetAngle);
		});

		GoTween spinStage1Tween = new GoTween(grid.gameObject.transform, stage1Duration, spinStage1Config);
		GoTween spinStage2Tween = new GoTween(grid.gameObject.transform, stage2Duration, spinStage2Config);
		GoTween spinStage3Tween = new GoTween(grid.gameObject.transform, stage3Duration, spinStage3Config);

		tweenChain.append(spinStage1Tween).append(spinStage2Tween).append(spinStage3Tween).autoRemoveOnComplete = true;
		tweenChain.play();
	}
		
	private void OnSpinComplete(float angle)
	{
		// After the punch, the wheel is set to the exact target angle so no leftover tween offset
		// remains.
		grid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
		isSpinning = false;
		NotificationCenter.DefaultCenter.PostNotification (this, "WheelSpinEnded");
	}

	void StopWheelSound()
	{
		if(wheelSpinLooping) SoundManager.StopSFXObject(wheelSpinLooping);
		SoundManager.PlaySFX(wheelStopSound);
		SoundManager.PlaySFX(wheelWinSound, false, 0.3f);
	}

	void DetermineWin()
	{
		// `Dictionary.Add` throws on a duplicate key, so this depends on `Spin` clearing
		// `trackingProperties` before each spin.
		trackingProperties.Add ("Location", LocationsManager.Instance.GetLocationIdByIndex (Game.getInstance ().getLocationPosition ()));
		trackingProperties.Add ("Cards Played", Game.getInstance ().getBoardCount () + Game.getInstance ().getNumberOfHiddenBoards ());
		trackingProperties.Add ("Bingos Won", Game.getInstance ().BingosWon);
		trackingProperties.Add ("Mega Card Setting", string.Format ("{0}X", Economy.megaCardsMultiplier [ Game.getInstance().getMegaCardsLevel() ]));
		trackingProperties.Add ("Free Spin", isFreeSpin);


		string collectionItemID = string.Empty;
		decimal cwwgRewardAmt = 0;
		decimal cwwgRewardCoin = 0;
		decimal cwwgRewardKey = 0;
		decimal cwwgRewardPowerUp = 0;

		// The won wedge's type is found through its slot in `megaCardsWheel`, the same mapping
		// `PrepareWheel` used to draw it.
		if (megaCardsWedges [megaCardsWheel [megaCardsWheelResultIndex]] == WEDGE_TYPE.MEGACARDS) {
			megaCardSprite.spriteName = wheelWedges [megaCardsWheelResultIndex].jackpotSprite.spriteName;
			megaCardSprite.MakePixelPerfect ();
			NGUITools.SetActive (megaCardGroup, true);
			NGUITools.SetActive (rewardGroup, false);
			// The prize id is the sprite name that `SetWedge` gave the winning wedge's jackpot
			// sprite.
			collectionItemID = megaCardSprite.spriteName;
		} else {
			// The enum value indexes the reward table, which gives the amount for the won resource
			// type.
			decimal reward = (decimal)Economy.megaCardsWheelRewards [(int)megaCardsWedges [megaCardsWheel [megaCardsWheelResultIndex]]];
			if ((int)megaCardsWedges [megaCardsWheel [megaCardsWheelResultIndex]] == (int)WEDGE_TYPE.CREDIT) {
				rewardSprite.spriteName = "credit_fx";
				App.Player.AddCredits (reward, false);
				cwwgRewardAmt = reward;
			} else if (megaCardsWedges [megaCardsWheel [megaCardsWheelResultIndex]] == WEDGE_TYPE.COINS) {
				rewardSprite.spriteName = "coin_fx";
				App.Player.AddCoins (reward, false);
				cwwgRewardCoin = reward;
			} else if (megaCardsWedges [megaCardsWheel [megaCardsWheelResultIndex]] == WEDGE_TYPE.KEY) {
				rewardSprite.spriteName = "key_fx";
				App.Player.AddKeys (reward, false);
				cwwgRewardKey = reward;
			} else {
				rewardSprite.spriteName = "powerup_fx";
				App.Player.AddPowerups (reward, false);
				cwwgRewardPowerUp = reward;
			}
			rewardSprite.MakePixelPerfect ();
			rewardLabel.text = string.Format ("+{0}", reward);
			NGUITools.SetActive (megaCardGroup, false);
			NGUITools.SetActive (rewardGroup, true);
		}
		NGUITools.SetActive(winGroup, true);
		// Player state is saved right after the reward is added, before the tracking event is
		// sent.
		App.Player.SaveState();

		trackingProperties.Add ("Collection Item Won", collectionItemID);
		trackingProperties.Add ("Coins Won", cwwgRewardCoin);
		trackingProperties.Add ("Credits Won", cwwgRewardAmt);
		trackingProperties.Add ("Keys Won", cwwgRewardKey);
		trackingProperties.Add ("Power Ups Won", cwwgRewardPowerUp);
		App.Tracker.track ("Mega Card Collection Spin", trackingProperties, false);
	}

	void getMegaCard()
	{
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.BEEP_28);
		// Reads `megaCardSprite`, which only `DetermineWin` sets, so this must follow a mega-card
		// win.
		App.Player.Properties.PurchasedItem (megaCardSprite.spriteName, currLocation, true, true);
		NotificationCenter.DefaultCenter.PostNotification (this, "updateCollectionsUI");
	}

	public bool checkLocked()
	{
		return isLocked;
	}
}
