/*
 * Builds and drives a store screen that outlives scene loads. When the "OnDataReady" notification
 * arrives, it reads the store catalogue from BingoData once and creates one BingoStoreItemButton
 * per item in four grids: coin, key, powerup and dauber packs. The tab methods switch which groups
 * are visible and record the current tab. showToolTip reads that tab to pick its help text. The
 * item buttons call back into updateDaubersPanel through Instance after a dauber switch, so the
 * owned and in-use labels on every dauber button stay current.
 */
using System.Collections;
using System.Collections.Generic;
using pririto.storage;
using UnityEngine;

public class BingoStoreController : MonoBehaviour
{
	public UIGrid coinPacksTable;
	public UIGrid keyPacksTable;
	public UIGrid powerupPacksTable;
	public UIGrid daubersTable;
	public GameObject storeItemPrefab;

	public const string COINS = "Coin Packs";
	public const string KEYS = "Key Packs";
	public const string POWERUPS = "PowerUp Packs";
	public const string DAUBERS = "Daubers";

	public GameObject powerupPopup;
    public GameObject coinsGroup;
    public GameObject keysGroup;
    public GameObject powerupsGroup;
    public GameObject daubersGroup;
    public UIGrid daubersSet1;
    public UIGrid daubersSet2;
    public GameObject keyStatGroup;
    public GameObject powerupStatGroup;

    public GameObject toolTipButton;
    public GameObject toolTipPopup;

    public UILabel toolTipLabel;

    /// <summary>
    /// Catalogue returned by BingoData.GetStoreItems. createTables expects the keys "coins",
    /// "keys", "powerups" and "daubers", each holding a List&lt;JsonDictionary&gt;.
    /// </summary>
    Dictionary<string, object> packs;

    /// <summary>
    /// Stays NONE until one of the show*Tab methods runs, so a tooltip opened before then keeps
    /// whatever text the label already has.
    /// </summary>
    Tabs currentTab = Tabs.NONE;
	bool initialized;

    static GameObject objectContainer = null;
    static BingoStoreController scManager = null;
    /// <summary>
    /// Falls back to a scene search when Awake has not yet stored an instance. FindObjectOfType
    /// returns null when no controller exists, so callers test the result before use.
    /// </summary>
    public static BingoStoreController Instance
    {
        get
        {
            if (scManager == null)
            {
                scManager = (BingoStoreController)FindObjectOfType(typeof(BingoStoreController));
            }
            return scManager;
        }
    }

    /// <summary>
    /// The first controller becomes the persistent container and the static instance. A later copy
    /// on a different GameObject destroys itself, so only one set of tables is ever built.
    /// </summary>
    void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnDataReady");
        if (objectContainer == null)
        {
            objectContainer = gameObject;
            scManager = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (objectContainer != gameObject)
        {
            Destroy(gameObject);
        }
    }

	public void OnDataReady()
    {
		// OnDataReady can be posted more than once, and this flag keeps each post after the first
		// from adding a second set of buttons to the grids.
		if(!initialized)
        {
            this.packs = BingoData.GetStoreItems();
			createTables();
			initialized=true;
		}
	}

    public void updateDaubersPanel()
    {
        updatePanel(daubersSet1);
        updatePanel(daubersSet2);
    }

	void createTables()
    {
		// The panelId passed here becomes each button's type. The button uses that type to look up
		// its sprite and to decide whether dauber ownership rules apply.
		populatePanel( packs["coins"] as List<JsonDictionary>, coinPacksTable, "coins" );
		populatePanel( packs["keys"] as List<JsonDictionary>, keyPacksTable, "keys" );
		populatePanel( packs["powerups"] as List<JsonDictionary>, powerupPacksTable, "powerups" );
		populatePanel( packs["daubers"] as List<JsonDictionary>, daubersTable, "daubers" );
	}

	/// <summary>
	/// Adds one storeItemPrefab child per item definition to the grid, sets it up, and repositions
	/// the grid. The currency argument is "credits" only for the coin panel, so coin packs are
	/// priced in credits and every other category in coins.
	/// </summary>
	void populatePanel( IList items, UIGrid panel, string panelId ) 
    {
        if (panel == daubersTable)
        {
            int count = 0;
            foreach (JsonDictionary itemDefinition in items)
            {
                // Daubers are split across two pages: the first eight definitions go to
                // daubersSet1 and the rest to daubersSet2. With 10 daubers, items 0 to 7 land in
                // set 1 and items 8 and 9 in set 2.
                if (count < 8)
                {
                    GameObject obj = NGUITools.AddChild(daubersSet1.gameObject, storeItemPrefab);
                    BingoStoreItemButton button = obj.GetComponent("BingoStoreItemButton") as BingoStoreItemButton;
                    button.setup(panelId, itemDefinition, panelId == "coins" ? "credits" : "coins");
                }
                else
                {
                    GameObject obj = NGUITools.AddChild(daubersSet2.gameObject, storeItemPrefab);
                    BingoStoreItemButton button = obj.GetComponent("BingoStoreItemButton") as BingoStoreItemButton;
                    button.setup(panelId, itemDefinition, panelId == "coins" ? "credits" : "coins");
                }
                count++;
            }

            // Only daubersTable is repositioned here, not the two set grids that actually received
            // the children.
            panel.Reposition();
        }
        else
        {
            foreach (JsonDictionary itemDefinition in items)
            {
                GameObject obj = NGUITools.AddChild(panel.gameObject, storeItemPrefab);
                BingoStoreItemButton button = obj.GetComponent("BingoStoreItemButton") as BingoStoreItemButton;
                button.setup(panelId, itemDefinition, panelId == "coins" ? "credits" : "coins");
            }
            panel.Reposition();
        }
	}

    /// <summary>
    /// Walks the grid's direct children and refreshes each button's state. Every child is expected
    /// to carry a BingoStoreItemButton.
    /// </summary>
    public void updatePanel(UIGrid panel)
    {
        for (var i = 0; i < panel.gameObject.transform.childCount; i++)
        {
            var item = panel.transform.GetChild(i).GetComponent<BingoStoreItemButton>();
            item.updateButton();
        }
    }

    public void showToolTip()
    {
        // For coins, keys and daubers it fills the shared tooltip label and shows it for three
        // seconds.
        switch (currentTab)
        {
            case Tabs.COINS:
                toolTipLabel.text = Localization.Localize("COINS_TOOLTIP_HELP");
                break;

            case Tabs.KEYS:
                toolTipLabel.text = Localization.Localize("KEYS_TOOLTIP_HELP");
                break;

            // Powerups use their own popup, so the method returns early and neither the shared
            // tooltip nor its timer is used.
            case Tabs.POWERUPS:

                NGUITools.SetActive(powerupPopup, true);
                return;

            case Tabs.DAUBERS:

                toolTipLabel.text = Localization.Localize("DAUBERS_TOOLTIP_HELP");
                break;

            default:

                break;
        }
        NGUITools.SetActive(toolTipPopup, true);
        // Schedules the automatic close after three seconds, and closeToolTip also runs when that
        // timer fires.
        Invoke("closeToolTip", 3);
    }

    public void closeToolTip()
    {
        // Cancelling first means a manual close also drops any pending timed close, so a tooltip
        // reopened shortly afterwards is not hidden early by the old timer.
        CancelInvoke("closeToolTip");

        NGUITools.SetActive(toolTipPopup, false);
    }

    /// <summary>
    /// Hides every tab group and the tooltip button but leaves currentTab unchanged, so showToolTip
    /// still uses the last tab shown.
    /// </summary>
    public void hideInGameContents()
    {
        NGUITools.SetActive(coinsGroup, false);
        NGUITools.SetActive(keysGroup, false);
        NGUITools.SetActive(powerupsGroup, false);
        NGUITools.SetActive(daubersGroup, false);
        NGUITools.SetActive(daubersSet1.gameObject, false);
        NGUITools.SetActive(daubersSet2.gameObject, false);
        NGUITools.SetActive(keyStatGroup, false);
        NGUITools.SetActive(powerupStatGroup, false);
        NGUITools.SetActive(toolTipButton, false);
    }

    public void showCoinsTab()
    {
        NGUITools.SetActive(coinsGroup, true);
        NGUITools.SetActive(keysGroup, false);
        NGUITools.SetActive(powerupsGroup, false);
        NGUITools.SetActive(daubersGroup, false);
        NGUITools.SetActive(daubersSet1.gameObject, false);
        NGUITools.SetActive(daubersSet2.gameObject, false);
        NGUITools.SetActive(keyStatGroup, false);
        NGUITools.SetActive(powerupStatGroup, false);
        NGUITools.SetActive(toolTipButton, true);
        currentTab = Tabs.COINS;
    }

    public void showKeysTab()
    {
        NGUITools.SetActive(coinsGroup, false);
        NGUITools.SetActive(keysGroup, true);
        NGUITools.SetActive(powerupsGroup, false);
        NGUITools.SetActive(daubersGroup, false);
        NGUITools.SetActive(daubersSet1.gameObject, false);
        NGUITools.SetActive(daubersSet2.gameObject, false);
        // The keys and powerups tabs are the only ones that also show a stat group next to their
        // packs.
        NGUITools.SetActive(keyStatGroup, true);
        NGUITools.SetActive(powerupStatGroup, false);
        NGUITools.SetActive(toolTipButton, true);
        currentTab = Tabs.KEYS;
        
    }

    public void showPowerupsTab()
    {
        NGUITools.SetActive(coinsGroup, false);
        NGUITools.SetActive(keysGroup, false);
        NGUITools.SetActive(powerupsGroup, true);
        NGUITools.SetActive(daubersGroup, false);
        NGUITools.SetActive(daubersSet1.gameObject, false);
        NGUITools.SetActive(daubersSet2.gameObject, false);
        NGUITools.SetActive(keyStatGroup, false);
        NGUITools.SetActive(powerupStatGroup, true);
        NGUITools.SetActive(toolTipButton, true);
        currentTab = Tabs.POWERUPS;
    }

    public void showDaubersTab()
    {
        NGUITools.SetActive(coinsGroup, false);
        NGUITools.SetActive(keysGroup, false);
        NGUITools.SetActive(powerupsGroup, false);
        NGUITools.SetActive(daubersGroup, true);
        // Only the first dauber page is made visible; daubersSet2 stays hidden when the tab opens.
        NGUITools.SetActive(daubersSet1.gameObject, true);
        NGUITools.SetActive(daubersSet2.gameObject, false);
        NGUITools.SetActive(keyStatGroup, false);
        NGUITools.SetActive(powerupStatGroup, false);
        NGUITools.SetActive(toolTipButton, true);
        currentTab = Tabs.DAUBERS;
        // Refreshes both dauber pages on every opening, so purchases or switches made elsewhere
        // show up as purchased or in use.
        updateDaubersPanel();
    }
}
