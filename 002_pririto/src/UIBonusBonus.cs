/*
 * Runs a bonus window that lists game title entries in a grid, totals a reward for them, counts
 * the reward label up with iTween and pays it as credits on Collect. Refresh matches the number of
 * entries to displayAmount by creating or destroying entries and calling itself again. It computes
 * the reward only once the counts match. Enabling the window or returning from pause repeats that
 * pass. A second Collect after paying closes the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBonusBonus : MonoSingleton<UIBonusBonus> {

    public UIGrid grid;
    public GameObject collectGroup;
    public Vector3[] collectPositions;
    public GameObject prefab;
    public GameObject collectButton;
    public UILabel collectButtonLabel;
    public UILabel RewardLabel;
    public UILabel DetailLabel;
    public UILabel displayRewardPerInstall;
    public GameObject Window;
    public int displayAmount = 12;
    public float progressMaxDelta = 2;
    public int rewardPerInstall = 50;
    private List<UIGameTitle> GameList = new List<UIGameTitle>();
    private Dictionary<string, bool> installedPackages = new Dictionary<string, bool>();
    private bool canShow;
    private bool hasCollected = false;
    private int rewardAmount = 0;
    private int previousAmount = 0;

    /// <summary>
    /// The getter always rereads PlayerPrefs and gives false when the key is absent; the setter
    /// stores 1 or 0.
    /// </summary>
    public bool CanShow {
        set { 
            canShow = value;
            PlayerPrefs.SetInt("CanShowBonusBonus", value == false ? 0 : 1);
        }
        get { 
            canShow = PlayerPrefs.GetInt("CanShowBonusBonus", 0) > 0 ? true : false;
            return canShow;
        }
    }

    /// <summary>
    /// Maps a store package id to a display title. Paired ids share one title, .hd ids get the HD
    /// title, and unknown ids give an empty string.
    /// </summary>
    private string GetUniqueNameFromPackage(string package) {
        string name = string.Empty;

        switch (package) {
        case "com.pririto.heaven.bingo":
        case "com.pririto.heaven.bingo.kindle":
            name = "Bingo";
            break;
        case "com.pririto.heaven.bingo.hd":
        case "com.pririto.heaven.bingo.kindle.hd":
            name = "Bingo HD";
            break;
        case "com.pririto.heaven.slots":
        case "com.pririto.heaven.slots.kindle":
            name = "Slots Heaven";
            break;
        case "com.pririto.heaven.slots.hd":
        case "com.pririto.heaven.slots.kindle.hd":
            name = "Slots Heaven HD";
            break;
        case "com.pririto.heaven.vpoker":
        case "com.pririto.heaven.vpoker.kindle":
            name = "Video Poker";
            break;
        case "com.pririto.heaven.vpoker.hd":
        case "com.pririto.heaven.vpoker.kindle.hd":
            name = "Video Poker HD";
            break;
        case "com.fenvitia.topbibleslots":
            name = "Bible Slots";
            break;
        case "com.fenvitia.topbibleslots.hd":
            name = "Bible Slots HD";
            break;
        case "com.pririto.heaven.baccarat":
            name = "Baccarat";
            break;
        case "com.pririto.heaven.baccarat.hd":
            name = "Baccarat HD";
            break;
        case "com.ralrevio.android.blackjack.view":
            name = "Black Jack 21";
            break;
        case "com.ralrevio.android.blackjack.view.premium":
            name = "Black Jack 21 HD";
            break;
        case "com.pririto.heaven.lotto":
        case "com.pririto.heaven.lotto.kindle":
            name = "Lotto Scratchers";
            break;
        case "com.pririto.heaven.lotto.hd":
            name = "Lotto Scratchers HD";
            break;
        case "com.fenvitia.solitaire":
            name = "Solitaire";
            break;
        case "com.fenvitia.solitaire.hd":
            name = "Solitaire HD";
            break;
        case "com.welteren.videopoker":
            name = "Video Poker Blue";
            break;
        default:
            break;
        }

        return name;
    }

    void Start() {
        DetailLabel.text = string.Format(Localization.Localize("get_bonus_bonus"), rewardPerInstall);
    }

    void OnEnable() {
        // A fresh enable allows collecting again and restarts the reward count.
        hasCollected = false;
        CheckDisplayAmount();
        Refresh();
        DetailLabel.text = string.Format(Localization.Localize("get_bonus_bonus"), rewardPerInstall);
    }

    void OnApplicationPause(bool pauseState) {
        // Runs only on resume, not on pause, so the titles and reward reflect the current state.
        if (!pauseState) {
            CheckDisplayAmount();
            Refresh();
        }
    }
    
    public void ShowBonusBonus() {
        // Queued with the window manager rather than shown directly.
        AbstractWindowsManager.Instance.AddToQueue(Window, 2);
    }

    private void CheckDisplayAmount() {
        // Replaces displayAmount with the count of installedPackages, overriding the inspector
        // value.
        displayAmount = installedPackages.Count;
    }

    private void CreateGameTitles(int num) {
        for (int i = 0 ; i < num ; ++i) {
            // New entries start inactive and are shown only by the matching-count pass in Refresh.
            GameObject temp = NGUITools.AddChild(grid.gameObject , prefab);
            temp.transform.localScale = prefab.transform.localScale;
            UIGameTitle gameTitle = temp.GetComponent<UIGameTitle>();
            GameList.Add(gameTitle);
            NGUITools.SetActive(gameTitle.gameObject , false);
        }

        // Calls back into Refresh, which now finds the counts equal and computes the reward.
        Refresh();
    }

    private void Refresh() {
        //calculate rewards
        if (GameList.Count > 0) {
            // For example, 3 entries with displayAmount 5 creates 2, and the nested Refresh
            // finishes the work. Returning here keeps the rest from running twice.
            if (GameList.Count < displayAmount) {
                int add = displayAmount - GameList.Count;
                CreateGameTitles(add);
                return;
            }
            else if (GameList.Count > displayAmount) {
                int clean = GameList.Count - displayAmount;
                CleanItems(clean);
                return;
            }
            else {
                rewardAmount = 0;

                // Every entry is activated; each one counted as installed adds rewardPerInstall.
                for (int i = 0 ; i < GameList.Count ; ++i) {
                    UIGameTitle temp = GameList[i];
                    bool installed = false;
                    NGUITools.SetActive(temp.gameObject, true);
                    
                    if (installed) {
                        rewardAmount += rewardPerInstall;
                    }
                }

                // After collecting, the count is not restarted, so the label stays as Collect left
                // it.
                if (!hasCollected)
                    CountUp(rewardAmount);
            }
        }
        else {
            // With no entries yet, all displayAmount entries are created. The nested Refresh does
            // its own pass, and this call then also runs the grid, button and label updates.
            if (GameList.Count != displayAmount)
                CreateGameTitles(displayAmount);
        }

        grid.Reposition();

        // The collect button is hidden when there is nothing to collect, and its label reads
        // continue rather than collect.
        if (rewardAmount == 0)
            NGUITools.SetActive(collectButton, false);
        else
            NGUITools.SetActive(collectButton, true);

        collectButtonLabel.text = rewardAmount <= 0 ? Localization.Localize("continue") : Localization.Localize("collect");
    }

    private void CleanItems(int num) {
        for (int i = 0 ; i < num ; ++i) {
            // Removes from the front, so the oldest entries go first.
            UIGameTitle temp = GameList[0];
            GameList.Remove(temp);
            NGUITools.Destroy(temp.gameObject);
        }

        Refresh();
    }

    private void SetRewardLabel(int amount) {
        // Remembering the last shown value lets the next count start from there instead of from 0.
        previousAmount = amount;
        RewardLabel.text = "+" + amount.ToString();
        collectButtonLabel.text = amount <= 0 ? Localization.Localize("continue") : Localization.Localize("collect");
    }

    private void FixRewardLabel(int amount) {
        // After collecting, the label is cleared at the end of the count.
        if (!hasCollected)
            RewardLabel.text = "+" + amount.ToString();
        else
            RewardLabel.text = string.Empty;
    }

    public void CountUp(int currentAmount) {
        int _temp = 0;
        // Runs for progressMaxDelta seconds regardless of timescale, and the final target is
        // passed to FixRewardLabel.
        Hashtable itValue = new Hashtable {
            { "name", "BonusBonusCountUp" },
			{ "from", previousAmount }, 
			{ "to", currentAmount },
			{ "time", progressMaxDelta },
			{ "eastype", iTween.EaseType.linear },
            { "ignoretimescale", true },
			{ "onupdate", "SetRewardLabel" },
			{ "onupdateparams", _temp },
            { "oncomplete", "FixRewardLabel" },
            { "oncompleteparams", currentAmount },
		};
        iTween.ValueTo(gameObject, itValue);
    }


    public void Collect() {
        // The first call pays: it clears CanShow, counts the label down to 0 and adds rewardAmount
        // as credits. Any later call closes the window.
        if (!hasCollected) {
            CanShow = false;
            hasCollected = true;
            CountUp(0);
            App.Player.AddCredits(rewardAmount, true);
            App.Tracker.track(BingoEvents.BONUS_BONUS_CREDITS, "Amount", rewardAmount);
            NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
        }
        else {
            NGUITools.SetActive(Window, false);
        }
    }
}
