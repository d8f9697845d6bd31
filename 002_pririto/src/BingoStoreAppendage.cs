/*
 * Fills the store's coin, key and power-up tabs with conversion buttons built from fixed pack
 * tables. It also drives the tab tooltips and the conversion animation objects. The static
 * constructor builds the tables. Start then finds each tab's grid and hands each table to
 * PopulateGrid, which creates one button per chosen pack and passes it that pack's fields.
 * GetPackages exposes the same tables to other code, and a conversion button calls
 * AnimateConversion after a successful purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using pririto.plugins;

[Serializable]
public class ConsumableToObject : SerializableKeyValuePair<Consumable, GameObject>
{
}

public class BingoStoreAppendage : MonoSingleton<BingoStoreAppendage>
{
	[SerializeField]
	private GameObject CurrencyConversionButtonPrefab;

	[SerializeField]
	private Transform tabContentsRoot;

	[SerializeField]
	private GameObject toolTipPopup;
	[SerializeField]
	private UILabel toolTipLabel;

    [SerializeField]
    private GameObject powerupPopup;

    [SerializeField]
    private GameObject toolTipButton;

    private UIGrid coinGrid;

	private UIGrid keyGrid;

	private UIGrid powerupGrid;

    /// <summary>
    /// Each pack is read by the string keys PopulateGrid uses. AMOUNT and PRICE must stay boxed
    /// ints because they are unboxed with an (int) cast.
    /// </summary>
    private static List<Dictionary<string, object>> _coinPacks;

    private static List<Dictionary<string, object>> _keyPacks;

    private static List<Dictionary<string, object>> _powerupPacks;

    /// <summary>
    /// AnimateConversion looks these up by Consumable key. Subtract holds the object shown for the
    /// currency spent, and Add holds the one for the currency gained.
    /// </summary>
    [SerializeField]
    private List<ConsumableToObject> ConversionUIObjectsAdd;

    [SerializeField]
    private List<ConsumableToObject> ConversionUIObjectsSubtract;

    [SerializeField]
    private GameObject[] AllConversionAnims;

    /// <summary>
    /// Runs once before the type is first used, so the three tables are shared by every instance
    /// and by GetPackages.
    /// </summary>
    static BingoStoreAppendage()
    {
        _coinPacks = new List<Dictionary<string, object>> {
            new Dictionary<string, object> {
                {"TYPE", "coins"},
                {"ID", "nonsense"},
                {"AMOUNT", 100},
                {"PRICE", 10},
                {"CURRENCY", "credits"}
            }
        };

        _keyPacks = new List<Dictionary<string, object>> {
            new Dictionary<string, object> {
                {"TYPE", "keys"},
                {"ID", "nonsense"},
                {"AMOUNT", 1},
                {"PRICE", 100},
                {"CURRENCY", "coins"}
            },
            new Dictionary<string, object> {
                {"TYPE", "keys"},
                {"ID", "nonsense"},
                {"AMOUNT", 25},
                {"PRICE", 2200},
                {"CURRENCY", "coins"}
            },
            new Dictionary<string, object> {
                {"TYPE", "keys"},
                {"ID", "nonsense"},
                {"AMOUNT", 50},
                {"PRICE", 4300},
                {"CURRENCY", "coins"}
            }
        };

        _powerupPacks = new List<Dictionary<string, object>> {
            new Dictionary<string, object> {
                {"TYPE", "powerups"},
                {"ID", "nonsense"},
                {"AMOUNT", 16},
                {"PRICE", 4500},
                {"CURRENCY", "coins"}
            },
            new Dictionary<string, object> {
                {"TYPE", "powerups"},
                {"ID", "nonsense"},
                {"AMOUNT", 44},
                {"PRICE", 12000},
                {"CURRENCY", "coins"}
            },
            new Dictionary<string, object> {
                {"TYPE", "powerups"},
                {"ID", "nonsense"},
                {"AMOUNT", 88},
                {"PRICE", 22000},
                {"CURRENCY", "coins"}
            }
        };
    }

	private void Start()
	{
		Initialize();
	}

	private void Initialize()
	{
		// Passing true includes inactive children, so tabs that are currently hidden are found
		// too.
		StoreTabContents[] c = tabContentsRoot.GetComponentsInChildren<StoreTabContents>(true);
		
		// Each grid is the parent of its tab's first button. A tab of each of the three types,
		// with at least one button, must exist, or this lookup throws.
		coinGrid = c.FirstOrDefault(p => p.tabType == Consumable.alternate_credits).buttons[0].transform.parent.GetComponent<UIGrid>();
		keyGrid = c.FirstOrDefault(p => p.tabType == Consumable.keys).buttons[0].transform.parent.GetComponent<UIGrid>();
		powerupGrid = c.FirstOrDefault(p => p.tabType ==  Consumable.powerups).buttons[0].transform.parent.GetComponent<UIGrid>();

		// The max per grid is one coin pack, two key packs and two power-up packs.
		PopulateGrid(coinGrid, _coinPacks, 1);
		PopulateGrid(keyGrid, _keyPacks, 2);
        PopulateGrid(powerupGrid, _powerupPacks, 2);
	}

    private void PopulateGrid(UIGrid grid, List<Dictionary<string, object>> packs, int max)
    {
        var containerPacks = new Dictionary<string, object>[packs.Count];
        packs.CopyTo(containerPacks);

        // Players with no purchases see the first max packs; players with any purchase see the
        // last max packs, still in table order. For the key table with max 2, a new player gets
        // the 1 and 25 packs and a paying player gets the 25 and 50 packs. The single coin pack
        // appears either way.
        var take = containerPacks.Take(max);
        if (App.Player.TotalPurchase > 0)
        {
            take = packs.AsEnumerable().Reverse().Take(max).Reverse();
        }

        foreach (var pack in take)
        {
            GameObject pack_button = NGUITools.AddChild(grid.gameObject, CurrencyConversionButtonPrefab);
            var currency_button = pack_button.GetComponent<BingoStoreConversionButton>();
            // The casts require TYPE, ID and CURRENCY to be strings and AMOUNT and PRICE to be
            // ints; any other type throws InvalidCastException.
            currency_button.Setup((string)pack["TYPE"], (string)pack["ID"], (int)pack["AMOUNT"], (int)pack["PRICE"], (string)pack["CURRENCY"]);
        }
    }

    /// <summary>
    /// Credits, coins and keys share one popup whose localized text depends on the tab, and it
    /// closes itself after three seconds. Power-ups open their own popup with no timer. Any other
    /// tab shows the shared popup with whatever text it last had.
    /// </summary>
    public void showToolTip()
    {
        switch (StoreViewUI.CurrentTab)
        {
            case Consumable.credits:
                toolTipLabel.text = Localization.Localize("CREDITS_TOOLTIP_HELP");
                break;
            case Consumable.alternate_credits:
                toolTipLabel.text = Localization.Localize("COINS_TOOLTIP_HELP");
                break;
            case Consumable.keys:
                toolTipLabel.text = Localization.Localize("KEYS_TOOLTIP_HELP");
                break;
            case Consumable.powerups:
                NGUITools.SetActive(powerupPopup, true);
                return;
            default:
                break;
        }

        NGUITools.SetActive(toolTipPopup, true);
        Invoke("closeToolTip", 3);
    }

    public void closeToolTip()
    {
        // Cancelling the pending timer stops an earlier call from closing a tooltip that was
        // opened later.
        CancelInvoke("closeToolTip");
        NGUITools.SetActive(toolTipPopup, false);
    }

    public void TabContentsChanged(Consumable displayed) {
        // Closing the tooltip first keeps one tab's popup from staying over another. The help
        // button stays visible only on the four tabs that have tooltip content.
        closeToolTip();
        NGUITools.SetActive(toolTipButton, false);
        if (displayed == Consumable.credits || displayed == Consumable.alternate_credits || displayed == Consumable.keys || displayed == Consumable.powerups) {
            NGUITools.SetActive(toolTipButton, true);
        } else { 
            NGUITools.SetActive(toolTipButton, false);
        }
    }

    public void AnimateConversion(Consumable from, Consumable to)
    {
        // Find returns null when a key is missing, and then nothing changes, so both currencies
        // need an entry for the animation to run.
        var fromUIElement = ConversionUIObjectsSubtract.Find(p => p.Key == from);
        if(fromUIElement == null) return;

        var fromUIObject = fromUIElement.Value;

        var toUIElement = ConversionUIObjectsAdd.Find(p => p.Key == to);
        if(toUIElement == null) return;

        var toUIObject = toUIElement.Value;

        foreach (var x in AllConversionAnims) NGUITools.SetActive(x, false);

        NGUITools.SetActive(fromUIObject, true);
        NGUITools.SetActive(toUIObject, true);
    }

    /// <summary>
    /// Returns the shared static lists, so any change a caller makes shows up in every grid built
    /// afterwards. Credits and any other type give null.
    /// </summary>
    public static List<Dictionary<string, object>> GetPackages(Consumable c)
    {
        switch (c)
        {
            case Consumable.keys:
                return _keyPacks;
            case Consumable.powerups:
                return _powerupPacks;
            case Consumable.alternate_credits:
                return _coinPacks;
            default:
                break;
        }

        return null;
    }
}
