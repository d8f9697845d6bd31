/*
 * Popup that lists the rewards just granted, with one "+N" group per reward type. The static Show
 * fetches the window once from ConnectionlessPopupManager and caches it. DoShow writes the title
 * and details, then assigns each amount through a property. Each setter either hides its group or
 * fills it and moves it to the next free slot in GroupPositions. DisplayWindow records credits and
 * keys as deductions in PlayerStatsUIDeductibles before it activates the window.
 * CollectButtonPressed removes those deductions and posts "UpdatePlayerStats".
 */
using UnityEngine;

public class ItemsGrantedWithDescription : MonoBehaviour
{
    /// <summary>
    /// Slot positions in display order. It needs one entry for each group shown at the same time,
    /// up to five.
    /// </summary>
    [SerializeField]
    private Vector3[] GroupPositions;

    [SerializeField]
    private UILabel _TitleLabel;
    
    [SerializeField]
    private UILabel _DetailsLabel;
    
    [SerializeField]
    private UILabel _CreditsLabel;

    [SerializeField]
    private UILabel _KeysLabel;
    
    [SerializeField]
    private UILabel _EggsLabel;
    
    [SerializeField]
    private UILabel _PowerupsLabel;

    [SerializeField]
    private UILabel _ClubsLabel;
    
    [SerializeField]
    private GameObject _VipNotification;

    [SerializeField]
    private GameObject _FreeEggNotification;
    
    private int _CreditsAmount = 0;
    private int _KeysAmount = 0;
    private int _EggsAmount = 0;
    private int _PowerupsAmount = 0;
    private int _ClubsAmount = 0;
    
    /// <summary>
    /// Holds the window found on the first use of Instance. Every later Show call reuses it.
    /// </summary>
    private static ItemsGrantedWithDescription _Instance = null;
    private static ItemsGrantedWithDescription Instance
    {
        get
        {
            if(null == _Instance)
            {
                _Instance = ConnectionlessPopupManager.GetWindow<ItemsGrantedWithDescription>();
            }
            
            return _Instance;
        }
    }
    
    private GameObject Window
    {
        get
        {
            return this.gameObject;
        }
        
    }

    private int CreditsAmount
    {
        get
        {
            return _CreditsAmount;
        }
        set
        {
            _CreditsAmount = value;
            
            // An amount of zero or less hides the whole group, meaning the label's parent, instead
            // of showing "+0".
            if(_CreditsAmount <= 0)
            {
                NGUITools.SetActive(_CreditsLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_CreditsLabel.transform.parent.gameObject, true);
                _CreditsLabel.text = "+" + _CreditsAmount;
                // Credits come first in the order, so when present they always take slot 0.
                _CreditsLabel.transform.parent.localPosition = GroupPositions[0];
            }
        }
    }

    private int KeysAmount
    {
        get
        {
            return _KeysAmount;
        }
        set
        {
            _KeysAmount = value;
            
            if(_KeysAmount <= 0)
            {
                NGUITools.SetActive(_KeysLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_KeysLabel.transform.parent.gameObject, true);
                _KeysLabel.text = "+" + _KeysAmount;
                // Keys take slot 0 when there are no credits and slot 1 otherwise.
                _KeysLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(1)];
            }
        }
    }
    
    private int EggsAmount
    {
        get
        {
            return _EggsAmount;
        }
        set
        {
            _EggsAmount = value;
            
            if(_EggsAmount <= 0)
            {
                NGUITools.SetActive(_EggsLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_EggsLabel.transform.parent.gameObject, true);
                _EggsLabel.text = "+" + _EggsAmount;
                _EggsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(2)];
            }
        }
    }
    
    private int PowerupsAmount
    {
        get
        {
            return _PowerupsAmount;
        }
        set
        {
            _PowerupsAmount = value;
            
            if(_PowerupsAmount <= 0)
            {
                NGUITools.SetActive(_PowerupsLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_PowerupsLabel.transform.parent.gameObject, true);
                _PowerupsLabel.text = "+" + _PowerupsAmount;
                _PowerupsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(3)];
            }
        }
    }

    private int ClubsAmount
    {
        get
        {
            return _ClubsAmount;
        }
        set
        {
            _ClubsAmount = value;

            if (_ClubsAmount <= 0)
            {
                NGUITools.SetActive(_ClubsLabel.transform.parent.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(_ClubsLabel.transform.parent.gameObject, true);
                _ClubsLabel.text = "+" + _ClubsAmount;
                _ClubsLabel.transform.parent.localPosition = GroupPositions[GetFirstUnoccupiedIndex(4)];
            }
        }
    }
    
    public static void Show(string title = "YOU HAVE EARNED",
                            int creditsAmt = 0,
                            int keysAmt = 0,
                            int eggsAmt = 0,
                            int powerupsAmt = 0,
                            int clubsAmt = 0,
                            bool vipApplied = false,
                            bool freeEgg = false,
                            string details = "")
    {
        Instance.DoShow(title, creditsAmt, keysAmt, eggsAmt, powerupsAmt, clubsAmt, vipApplied, freeEgg, details);
    }

    private void DoShow(string title = "YOU HAVE EARNED",
                        int creditsAmt = 0,
                        int keysAmt = 0,
                        int eggsAmt = 0,
                        int powerupsAmt = 0,
                        int clubsAmt = 0,
                        bool vipApplied = false,
                        bool freeEgg = false,
                        string details = "")
    {
        _TitleLabel.text = title;
        _DetailsLabel.text = details;
        
        // The order of these assignments matters. Each setter's GetFirstUnoccupiedIndex reads the
        // amounts of the types before it. Assigning out of order would make it read values left
        // over from a previous Show.
        CreditsAmount = creditsAmt;
        KeysAmount = keysAmt;
        EggsAmount = eggsAmt;
        PowerupsAmount = powerupsAmt;
        ClubsAmount = clubsAmt;
        
        // Each notice appears only together with its reward, so a VIP notice with no credits stays
        // hidden.
        NGUITools.SetActive(_VipNotification, vipApplied && CreditsAmount > 0);
        NGUITools.SetActive(_FreeEggNotification, freeEgg && EggsAmount > 0);

        DisplayWindow();
    }

    /// <summary>
    /// Counts the shown types that come before defaultIndex (0 credits, 1 keys, 2 eggs, 3
    /// powerups), and that count is the slot for the type at defaultIndex. Example: credits 0, keys
    /// 5, eggs 2 puts keys in slot 0 and eggs in slot 1, since only keys is counted for eggs. Clubs
    /// get slot 4 when all four types before them are positive.
    /// </summary>
    private int GetFirstUnoccupiedIndex(int defaultIndex)
    {
        int ret = 0;

        if(CreditsAmount > 0)
        {
            if(0 < defaultIndex)
            {
                ret++;
            }
        }

        if(KeysAmount > 0)
        {
            if(1 < defaultIndex)
            {
                ret++;
            }
        }

        if(EggsAmount > 0)
        {
            if(2 < defaultIndex)
            {
                ret++;
            }
        }

        if(PowerupsAmount > 0)
        {
            if(3 < defaultIndex)
            {
                ret++;
            }
        }

        return ret;

    }
    
    public void CollectButtonPressed()
    {
        // Removes the current amounts. These match the ones added in DisplayWindow as long as no
        // other Show ran in between.
        PlayerStatsUIDeductibles.RemoveCreditsDeduction(this.CreditsAmount);
        PlayerStatsUIDeductibles.RemoveKeysDeduction(this.KeysAmount);
        
        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
    }

    public void DisplayWindow()
    {
        // The deductions are added before the window activates and stay until CollectButtonPressed
        // removes them.
        PlayerStatsUIDeductibles.AddCreditsDeduction(this.CreditsAmount);
        PlayerStatsUIDeductibles.AddKeysDeduction(this.KeysAmount);
        
        NGUITools.SetActive(Window, true);
    }
    
}
