/*
 * Shows an end-of-game countdown popup that, once enabled, offers the ball package and then runs
 * one of two displays. In the free-jackpot case, where not every board has bingo, it shows only
 * the jackpot group and starts no timer. In every other case it starts a self-rescheduling tick
 * that counts down and then calls Game.endGame. Skip ends the game at once; CloseWindow, Reset,
 * scene loads and BuyBalls only stop the tick. The remaining count is kept in a field that only
 * Reset restores to 10.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class EndGameCountdown : MonoBehaviour
{
    [SerializeField]
    private UILabel countdownTimeLabel;
    [SerializeField]
    private GameObject countdownGroup;
    [SerializeField]
    private UILabel jpCountdownTimeLabel;
    [SerializeField]
    private GameObject jackpotGroup;
    [SerializeField]
    private GameObject skipButton;

    //stuff for the purchase more balls button;
    [SerializeField]
    private UIButton buyMoreBallsButton;
    [SerializeField]
    private string moreBallsPackage;
    [SerializeField]
    private string moreBalls3Package;
    
    private static EndGameCountdown _instance;

    /// <summary>
    /// Ticks show 10 down to 0, then one more tick ends the game.
    /// </summary>
    private int time = 10;

    /// <summary>
    /// Fetched lazily from ConnectionlessPopupManager the first time it is read, then cached.
    /// </summary>
    public static EndGameCountdown Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ConnectionlessPopupManager.GetWindow<EndGameCountdown>();
            }
            return _instance;
        }
    }

    private void OnEnable()
    {
        //display the more balls package
        Balls.getInstance().presentBallsPackage();

        //set up display for countdown based on what's happening
        SetCountdownDisplay();
    }

    private void OnDisable()
    {
        // Invoke and CancelInvoke find the method by its string name, so renaming CountdownTimer
        // silently breaks every one of these calls.
        CancelInvoke("CountdownTimer");
    }

    /// <summary>
    /// Called once directly, then re-queues itself every 1.2 s. With time = 10 it shows 11 values,
    /// 10 through 0, and ends the game on the 12th tick, about 13.2 s after starting.
    /// </summary>
    private void CountdownTimer()
    {
        // Returning without re-queuing stops the countdown while a free jackpot ball is pending.
        if (Balls.getInstance().isCurrentBallFreeJackpot() && !Game.getInstance().checkAllBoardsBingo())
        {
            return;
        }

        if (time > -1)
        {
            // The next tick is queued before the labels change, so a later CancelInvoke halts the
            // chain.
            Invoke("CountdownTimer", 1.2f);
            countdownTimeLabel.text = string.Format(Localization.Localize("game_ending", string.Empty), time.ToString());
            jpCountdownTimeLabel.text = time.ToString();
            time--;
        }
        else
        {
            //countdown is done, so end game
            CancelInvoke("CountdownTimer");
            Game.getInstance().endGame();
        }
    }

    private void SetCountdownDisplay()
    {
        if (Balls.getInstance().isCurrentBallFreeJackpot() && !Game.getInstance().checkAllBoardsBingo())
        {
            NGUITools.SetActive(countdownGroup, false);
            NGUITools.SetActive(jackpotGroup, true);
            NGUITools.SetActive(jpCountdownTimeLabel.gameObject, false);
            NGUITools.SetActive(skipButton, false);
        }
        else
        {
            // The first tick runs at once, so the labels show the current count before the groups
            // are toggled.
            CountdownTimer();
            
            NGUITools.SetActive(skipButton, true);

            // A jackpot ball with numbers still to call shows the jackpot group with its numeric
            // countdown. Otherwise the plain countdown group is shown.
            if (Balls.getInstance().isCurrentBallJackpot() && !Balls.getInstance().getAllGeneratedNumbersCalled() && !Game.getInstance().checkAllBoardsBingo())
            {
                NGUITools.SetActive(countdownGroup, false);
                NGUITools.SetActive(jackpotGroup, true);
                
                NGUITools.SetActive(jpCountdownTimeLabel.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(countdownGroup, true);
                NGUITools.SetActive(jackpotGroup, false);
            }
        }
    }

    public void Reset()
    {
        //clean up anywhere else we need
        CancelInvoke("CountdownTimer");
        time = 10;
        NGUITools.SetActive(this.gameObject, false);
    }

    public void ResetBuyMoreBalls()
    {
        Game.inPurchase = false;
        VFX_Manager.Instance.ballPackageBought = false;
    }


    public void BuyBalls()
    {
        // The countdown is paused for the purchase and is not restarted here.
        CancelInvoke("CountdownTimer");
        Game.inPurchase = true;
        NGUITools.SetActive(buyMoreBallsButton.gameObject, false);
        StartCoroutine(PurchaseMoreBalls(.1f));
    }

    private IEnumerator PurchaseMoreBalls(float waitTime = .1f)
    {

        yield return new WaitForSeconds(waitTime);

        // A package size of 3 selects the three-ball product. Any other size selects the default
        // product.
        if (GameRoom.BALLS_PACKAGE_SIZE == 3)
        {
            PurchaseProxy.Purchase(moreBalls3Package);
        }
        else
        {
            PurchaseProxy.Purchase(moreBallsPackage);
        }
    }

    public void Skip()
    {
        CancelInvoke("CountdownTimer");
        Game.getInstance().endGame();
        NGUITools.SetActive(this.gameObject, false);
    }

    public void CloseWindow()
    {
        CancelInvoke("CountdownTimer");
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Unity sends this message after a scene loads, so the tick stops and the popup closes on
    /// scene changes.
    /// </summary>
    void OnLevelWasLoaded()
    {
        CancelInvoke("CountdownTimer");
        NGUITools.SetActive(this.gameObject, false);
    }

    void OpenJackpotBallInfo()
    {
        ConnectionlessPopupManager.EnableWindow<JackpotBallInfoPopup>(128, true);
    }

    /// <summary>
    /// Has no effect while the popup is inactive. Resuming ticks at once, continuing from the
    /// remaining count rather than from 10.
    /// </summary>
    public void toggleCountdown(bool pause)
    {
        if (gameObject.activeSelf == true)
        {
            if (pause == true)
            {
                CancelInvoke("CountdownTimer");
            }
            else
            {
                CountdownTimer();
            }
        }
    }
}
