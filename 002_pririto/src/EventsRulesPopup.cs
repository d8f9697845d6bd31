/*
 * Fills a scrollable grid with numbered, localized rules for a MultiBingo or Blackout event and
 * also handles restarting that event with tickets. showRulesPopup rebuilds the rows every time it
 * runs, and resetEvent uses the event stored by showRulesPopup or setGameEvent.
 */
using UnityEngine;

public class EventsRulesPopup : MonoBehaviour
{
    public UIGrid ruleGroup;
    public GameObject rulePrefab;
    public UILabel ruleTitleLabel;
    public UIDraggablePanel ruleDragPanel;
    
    private GameEvent currEvent;

    public void showRulesPopup(GameEvent gameEvent)
    {
        currEvent = gameEvent;
        // Old rows are destroyed first, so opening the popup again does not stack rows.
        ruleGroup.gameObject.transform.DestroyChildren();

        switch (gameEvent.type)
        {
            case GameEvent.Type.MultiBingo:
                // MultiBingo has five rules, keys "multiBingo_rule_1" to "multiBingo_rule_5". Any
                // other type apart from Blackout adds no rows.
                for (int i = 1; i < 6; ++i)
                {
                    GameObject newRule = NGUITools.AddChild(ruleGroup.gameObject, rulePrefab);
                    newRule.GetComponent<EventsRule>().numLabel.text = i.ToString() + ".";
                    newRule.GetComponent<EventsRule>().textLabel.text = Localization.Localize("multiBingo_rule_" + i.ToString(), string.Empty);
                    newRule.name = "multiBingo_rule_" + i.ToString();
                }
                ruleGroup.cellHeight = 100f;
                break;
            case GameEvent.Type.Blackout:
                // Blackout has four rules, keys "blackout_rule_1" to "blackout_rule_4".
                for (int i = 1; i < 5; ++i)
                {
                    GameObject newRule = NGUITools.AddChild(ruleGroup.gameObject, rulePrefab);
                    newRule.GetComponent<EventsRule>().numLabel.text = i.ToString() + ".";
                    newRule.GetComponent<EventsRule>().textLabel.text = Localization.Localize("blackout_rule_" + i.ToString(), string.Empty);
                    newRule.name = "blackout_rule_" + i.ToString();
                }
                ruleGroup.cellHeight = 100f;
                break;
        }
        // Asks the grid to lay out the new rows.
        ruleGroup.repositionNow = true;

        // The title is the localized id of the current game's location followed by the localized
        // word for rules.
        ruleTitleLabel.text = Localization.Localize(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex( BingoApp.Data.GetCurrentGame().LocationIndex), string.Empty) + " " + Localization.Localize("rules", string.Empty);

        gameObject.SetActive(true);

        // The drag panel is reset 0.25 s later, after the popup is active and the grid has been
        // flagged to reposition.
        Invoke("RepositionDragPanel", 0.25f);
    }

    private void RepositionDragPanel()
    {
        ruleDragPanel.ResetPosition();
    }

    public void resetEvent()
    {
        // The event restarts only when its tickets cover the cost. For example, 3 tickets against
        // a cost of 5 opens the out-of-tickets popup instead. The popup closes in both cases.
        if (currEvent.hardCurrencyAmount >= currEvent.restartCost)
        {
            currEvent.restartEvent();
            MonoSingleton<GameEventsManager>.Instance.storeData();
            NotificationCenter.DefaultCenter.PostNotification(this, "setEvent");
        }
        else
        {
            ConnectionlessPopupManager.GetWindow<OutOfTicketsMessage>().showOutOfTicketsPopup(currEvent);
        }

        gameObject.SetActive(false);
    }

    public void setGameEvent(GameEvent gameEvent)
    {
        currEvent = gameEvent;
    }
}
