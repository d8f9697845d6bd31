/*
 * Lists an event's winners under four medal tabs and switches between the tabs. showWinnersPopup
 * rebuilds each tab's grid from the event's rewards, selects the first tab and sets the titles.
 * The tab selectors map bronze, silver, gold and platinum to indexes 0 to 3.
 */
using UnityEngine;

public class EventsWinnersPopup : MonoBehaviour
{
    public GameObject winnerPrefab;
    public UILabel titleLabel;
    public UILabel subTitleLabel;

    /// <summary>
    /// Tab i shows the winners of currEvent.rewards[i], so the event needs at least as many rewards
    /// as there are tabs.
    /// </summary>
    public MedalWinnerTab[] medalWinnerTabs = new MedalWinnerTab[4]; 

    private GameEvent currEvent;

    [System.Serializable]
    public class MedalWinnerTab
    {
        public GameObject activeTab;
        public GameObject nonActiveTab;
        public GameObject winnersGroup;
        public UIGrid winnersGrid;
        public UISprite medalSprite;
        public UILabel medalLabel;
    }

    private void Start()
    {
    }

    public void showWinnersPopup(GameEvent gameEvent)
    {
        currEvent = gameEvent;

        for (int i = 0; i < medalWinnerTabs.Length; ++i)
        {
            // Old rows are destroyed before the grid is refilled, so reopening does not duplicate
            // winners.
            medalWinnerTabs[i].winnersGrid.gameObject.transform.DestroyChildren();
            for (int j = 0; j < currEvent.rewards[i].winners.Count; ++j)
            {
                GameObject newWinner = NGUITools.AddChild(medalWinnerTabs[i].winnersGrid.gameObject, winnerPrefab);
                newWinner.name = j.ToString();
                newWinner.GetComponent<EventsWinner>().numLabel.text = (j + 1).ToString() + ".";
                newWinner.GetComponent<EventsWinner>().nameLabel.text = currEvent.rewards[i].winners[j];
                // The winners and avatars lists are read with the same index, so they are paired
                // by position.
                newWinner.GetComponent<EventsWinner>().setAvatar(currEvent.rewards[i].avatars[j]);
            }
            medalWinnerTabs[i].winnersGrid.repositionNow = true;
        }

        setActiveTab(0);

        updateSprites();

        titleLabel.text = Localization.Localize(MonoSingletonSelfGenerating<LocationsManager>.Instance.GetLocationIdByIndex( BingoApp.Data.GetCurrentGame().LocationIndex), string.Empty) + " " + Localization.Localize("winners", string.Empty);

        // The subtitle always states 50 winners, whatever number of rows was added.
        subTitleLabel.text = string.Format(Localization.Localize("events_winners_shown", "FIRST {0} WINNERS SHOWN"), 50);

        gameObject.SetActive(true);
    }

    private void setActiveTab(int num)
    {
        for (int i = 0; i < medalWinnerTabs.Length; ++i)
        {
            if (i == num)
            {
                medalWinnerTabs[i].winnersGroup.SetActive(true);
                medalWinnerTabs[i].activeTab.SetActive(true);
                medalWinnerTabs[i].nonActiveTab.SetActive(false);
            }
            else
            {
                medalWinnerTabs[i].winnersGroup.SetActive(false);
                medalWinnerTabs[i].activeTab.SetActive(false);
                medalWinnerTabs[i].nonActiveTab.SetActive(true);
            }
            // Every tab's medal label is also refreshed here with the reward name for its index.
            medalWinnerTabs[i].medalLabel.text = EventsController.localizedRewardName(currEvent, i);
        }
    }

    private void setBronzeTab()
    {
        setActiveTab(0);
    }

    private void setSilverTab()
    {
        setActiveTab(1);
    }

    private void setGoldTab()
    {
        setActiveTab(2);
    }

    private void setPlatinumTab()
    {
        setActiveTab(3);
    }

    private void updateSprites()
    {
        for(int i = 0; i < medalWinnerTabs.Length; ++i)
        {
            medalWinnerTabs[i].medalSprite.MakePixelPerfect();
        }
    }
}
