/*
 * Keeps an NGUI popup list of bet levels in step with the bet selected in SlotsEngine. An item
 * press maps the selected index back to a bet through SlotsLiteConstants.getBet, sets it on the
 * engine and tracks the change. OnClick rebuilds the choices, while SetText and UpdateBetSelection
 * push the engine's bet back into the label and the selection. With displayMultipliedBets, bets
 * are shown as the machine's play price for each level instead of the raw level.
 */
using UnityEngine;

public class BetPopupList : MonoBehaviour
{
    public static bool debugLog = false;
    private static BetPopupList _instance = null;
    public UILabel betPopupLabel;
    public bool displayMultipliedBets = false;

    private UIPopupList _betPopupList;
    public UIPopupList betPopupList
    {
        get
        {
            // Fetched from the same object on first access and cached.
            if (_betPopupList == null)
                _betPopupList = gameObject.GetComponent<UIPopupList>();
            return _betPopupList;
        }
    }

    public static BetPopupList Instance
    {
        get
        {
            if (_instance == null)
            {
                // Found by a scene search on first use and cached. If no instance exists it stays
                // null, and the next call searches again.
                _instance = FindObjectOfType(typeof(BetPopupList)) as BetPopupList;
            }
            return _instance;
        }
    }

    private string minBetString = "0.10";

    private bool firstBetChangeEver = true;

    public void Awake()
    {
        // Adds OnItemPressed to any handlers already set instead of replacing them; OnDestroy
        // removes it again.
        betPopupList.onItemPressed = (UIPopupList.OnItemPressed)System.Delegate.Combine(betPopupList.onItemPressed, new UIPopupList.OnItemPressed(OnItemPressed));
    }

    public void Start()
    {
        betPopupList.highlightColor = LevelManager.CurrentLevel.buttons;

        // Alpha is raised to at least 0.8, so a background alpha of 0.3 becomes 0.8 while 0.9
        // stays 0.9.
        betPopupList.backgroundColor = new Color(
            LevelManager.CurrentLevel.background.r,
            LevelManager.CurrentLevel.background.g,
            LevelManager.CurrentLevel.background.b,
            Mathf.Max(LevelManager.CurrentLevel.background.a, 0.8f)
        );

        SetText();
    }

    public void OnItemPressed(string item)
    {
        int betIndex = betPopupList.GetSelectedIndex();
        // A negative index means nothing is selected, so no bet is set and nothing is tracked.
        if (betIndex < 0)
            return;

        decimal betLevel = SlotsLiteConstants.getBet(betIndex);

		// The effect plays only when the bet differs, but SetBetLevel and tracking still run when
		// it matches.
		if ( betLevel != SlotsEngine.Instance.betLevelSelection )
		{
			GameControlUI.Instance.PlayBetChangedEffect();
		}

        SlotsEngine.Instance.SetBetLevel(betLevel);

		PlayerScore.Instance.ClearNewBetAvailable();
			
		TrackBetChange();
    }

    public void OnClick()
    {
        UpdateBetPopupChoices(false);
    }

    public void OnDestroy()
    {
        if (betPopupList)
        {
            betPopupList.onItemPressed = (UIPopupList.OnItemPressed)System.Delegate.Remove(betPopupList.onItemPressed, new UIPopupList.OnItemPressed(OnItemPressed));
        }
    }

    public void UpdateBetPopupChoices(bool selectMin = true)
    {
        if (betPopupList)
        {
            betPopupList.items = MakeBetList();

            //always select minumum bet, default every time a new denomination is selected
            if (selectMin && betPopupList.items.Count > 0)
            {
                betPopupList.selection = betPopupList.items[0];
            }
            else
            {
                // Otherwise the engine's current bet is selected again in the new list.
                UpdateBetSelection();
            }
        }
    }

    public void UpdateBetSelection(bool softChange = true)
    {
        // Formatted with the same numberFormat as MakeBetList so that the string can match a list
        // item.
        string SelectionBetLevel = (displayMultipliedBets ? SlotsEngine.Instance.machine.PlayPriceForBetLevel(SlotsEngine.Instance.betLevelSelection) : SlotsEngine.Instance.betLevelSelection).ToString(SlotsLiteGame.numberFormat);

        if (betPopupList.items.Contains(SelectionBetLevel))
        {
            if (softChange)
            {
                betPopupList.SelectWithoutNotifying(SelectionBetLevel);
            }
            else
            {
                betPopupList.selection = SelectionBetLevel;
            }
        }
        else
        {
            // A bet missing from the list falls back to the last item, which is the highest index
            // from MakeBetList.
            if (softChange)
            {
                betPopupList.SelectWithoutNotifying(betPopupList.items[betPopupList.items.Count - 1]);
            }
            else
            {
                betPopupList.selection = betPopupList.items[betPopupList.items.Count - 1];
            }
        }

        if (betPopupLabel)
        {
            // Lets an attached LimitIntLabelTextSize re-check the label's digits after the
            // selection changed.
            LimitIntLabelTextSize x = betPopupLabel.GetComponent<LimitIntLabelTextSize>();
            if (x)
            {
                x.checkLabelDigits();
            }
        }
    }

    public void SetText()
    {
        decimal betLevel = (displayMultipliedBets ? SlotsEngine.Instance.machine.PlayPriceForBetLevel(SlotsEngine.Instance.betLevelSelection) : SlotsEngine.Instance.betLevelSelection);

        string betText;

        if(!SlotsLiteGame.useMetricDisplay)
        {
            betText = betLevel.ToString(SlotsLiteGame.numberFormat);
        }
        else
        {
            // With useMetricDisplay on, the amount goes through
            // MetricSystem.ConvertCurrencyToMetric instead of numberFormat.
            betText = MetricSystem.ConvertCurrencyToMetric(betLevel, 2, 0, 2, 10);
        }

        // The comparison is made before the new text is set, so the effect plays only when the
        // shown bet changes. With no label it never plays.
        if (betPopupLabel && betPopupLabel.text != betText)
        {
			GameControlUI.Instance.PlayBetChangedEffect();
        }

        betPopupList.SetLabelText(betText);

        if (betPopupLabel)
        {
            LimitIntLabelTextSize x = betPopupLabel.GetComponent<LimitIntLabelTextSize>();
            if (x)
            {
                x.checkLabelDigits();
            }
        }
    }

    public System.Collections.Generic.List<string> MakeBetList()
    {
        // Runs first so that getBetCount and getBet below see the recalculated values.
        SlotsLiteConstants.recalcPercentageBets();

        System.Collections.Generic.List<string> x = new System.Collections.Generic.List<string>();
        // Item i stands for bet index i, which OnItemPressed relies on when it maps the selected
        // index back through getBet.
        for (int i = 0; i < SlotsLiteConstants.getBetCount(); i++)
        {
            if (!displayMultipliedBets)
                x.Add(SlotsLiteConstants.getBet(i).ToString(SlotsLiteGame.numberFormat));
            else
                x.Add(SlotsEngine.Instance.machine.PlayPriceForBetLevel(SlotsLiteConstants.getBet(i)).ToString(SlotsLiteGame.numberFormat));
        }
        return x;
    }

    private void TrackBetChange()
    {
        // Returning players never send the first-time event. Only a new player's first change
        // during this instance's lifetime is tracked as CHANGE_BET_FTUX.
        if (!App.Player.isNew)
        {
            // Don't bother tracking this event if it ends up being too far away in the future, to prevent clutter
            firstBetChangeEver = false;
        }

        if (firstBetChangeEver)
        {
            System.Collections.Generic.Dictionary<string, object> keyVals = new System.Collections.Generic.Dictionary<string, object>();
            keyVals.Add("Count", "1");

            // The event name has the selected bet appended after a space.
            App.Tracker.track(Events.CHANGE_BET_FTUX+ " " + SlotsEngine.Instance.betLevelSelection, keyVals, false);
            firstBetChangeEver = false;
        }
        else
        {
            System.Collections.Generic.Dictionary<string, object> p = new System.Collections.Generic.Dictionary<string, object>();
            p.Add("Bet Selected", SlotsEngine.Instance.betLevelSelection);
			
			App.Tracker.track(Events.GAMEPLAY_CHANGE_BET, p, false);
        }
    }
}
