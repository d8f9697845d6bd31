/*
 * Shows one called bingo ball and steps through its tweens. init picks a regular, jackpot or card
 * look and sets maxStep. Each later performNextAnimation call plays the next tween in anims and
 * advances animStep until the ball destroys itself. checkBallHide and changeBall read the same
 * animStep to show the child and to scale and place it. init must run first, since it resets the
 * step count and sets the step limit.
 */
using pririto.bingo;
using UnityEngine;

public class Ball : MonoBehaviour
{
	[SerializeField]
	private UISprite ballSprite;

	[SerializeField]
	private UILabel ballLetter;

	[SerializeField]
	private UILabel ballNumber;

	[SerializeField]
	private UILabel spinNumber;

	[SerializeField]
	private GameObject ballChild;

	[SerializeField]
	private GameObject ballGroup;

	[SerializeField]
	private GameObject jackpotBallGroup;

	[SerializeField]
	private UILabel jackpotBallLabel;

	/// <summary>
	/// performNextAnimation plays these in index order, and only the first maxStep entries are
	/// reached.
	/// </summary>
	[SerializeField]
	private UITweener[] anims = new UITweener[6];

	private int animStep;

	private int maxStep = 5;

	public void init(int number, bool card, bool isJackpotBall = false, bool isFreeJackpotBall = false, bool isAfterJackpotBall = false, int spinsAdded = 0)
	{
		// An after-jackpot ball keeps its current animStep, so its sequence carries on instead of
		// restarting.
		if (!isAfterJackpotBall)
		{
			animStep = 0;
		}
		if (spinNumber != null)
		{
			NGUITools.SetActive(spinNumber.gameObject, false);
		}
		if (!card)
		{
			if (!isJackpotBall)
			{
				NGUITools.SetActive(ballGroup, true);
				NGUITools.SetActive(jackpotBallGroup, false);
				if (ballSprite != null && ballLetter != null && ballNumber != null)
				{
					ballSprite.spriteName = GameRoom.ballColorFor(number);
					ballNumber.text = number.ToString();
					ballLetter.text = GameRoom.letterFor(number);
					if (BingoApp.Data.GetCurrentGame().CurrentMode != BingoGame.GameModes.AutoBingo)
					{
						AudioManager.Instance.PlayBallCall(number);
					}
					if (isAfterJackpotBall)
					{
						NGUITools.SetActive(spinNumber.gameObject, true);
						// For spinsAdded 3 this shows "+3" followed by the localized plural word;
						// 1 or less uses the singular.
						spinNumber.text = string.Format("+{0}" + ((spinsAdded > 1) ? Localization.Localize("spins", "SPINS") : Localization.Localize("spin", "SPIN")), spinsAdded);
					}
				}
			}
			else
			{
				NGUITools.SetActive(ballGroup, false);
				NGUITools.SetActive(jackpotBallGroup, true);
				if (isFreeJackpotBall)
				{
					jackpotBallLabel.text = Localization.Localize("free", "FREE");
				}
				else
				{
					// The price comes from the jackpot package at the index the game currently
					// holds.
					jackpotBallLabel.text = string.Format("${0}", PackagesManager.GetJackpotBallPackages()[Game.getInstance().getJackpotBallAmountIndex()]["regular_price"].ToString());
				}
			}
			maxStep = 5;
			return;
		}
		if (ballSprite != null)
		{
			ballSprite.spriteName = "l_c" + number;
		}
		MonoSingleton<SoundManagerLocal>.Instance.PlaySound(SoundType.EVENTS_BONK);
		// Card balls stop one tween earlier than regular or jackpot balls.
		maxStep = 4;
	}

	public void performNextAnimation()
	{
		// Once all allowed tweens have played, the next call removes the ball.
		if (animStep >= maxStep)
		{
			Object.Destroy(base.gameObject);
			return;
		}
		anims[animStep].Play(true);
		animStep++;
	}

	public void checkBallHide()
	{
		if (animStep < maxStep + 1)
		{
			ballChild.SetActive(true);
		}
	}

	public void changeBall(float sizeX, float sizeY, float sizeZ, float x, float y)
	{
		if (animStep > 1)
		{
			ballChild.transform.localScale = new Vector3(sizeX, sizeY, sizeZ);
		}
		if (animStep > 2)
		{
			// The offset grows by 2x per step: step 3 gives 2x and step 4 gives 4x.
			ballChild.transform.localPosition = new Vector2(x * (float)(animStep - 1 + (animStep - 3)), y);
		}
		else if (animStep == 2)
		{
			ballChild.transform.localPosition = new Vector2(ballChild.transform.localPosition.x, y);
		}
	}

	private void add5Balls()
	{
		if (Game.getInstance().isPlaying())
		{
			Balls.getInstance().pauseAniOnce = true;
			ConnectionlessPopupManager.GetWindow<EndGameCountdown>().BuyBalls();
			Object.Destroy(base.gameObject);
		}
	}

	private void buyJackpotBall()
	{
		Balls.getInstance().purchaseJackpotBall();
	}

	private void buyJackpotBallCheat()
	{
		if (AllowedDevices.CompanyDevice())
		{
			Balls.getInstance().jackpotBallClicked();
		}
	}
}
