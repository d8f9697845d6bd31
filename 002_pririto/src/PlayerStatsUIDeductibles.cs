/*
 * Static pending deductions that are added and removed as counts change. When either getter sees
 * the player's real credits or keys fall below the pending amount, it zeroes both deductions and
 * posts UpdatePlayerStats.
 */
using System;

public static class PlayerStatsUIDeductibles 
{
    private static decimal _credits = 0;
    private static int _keys = 0;

    public static decimal credits
    {
        get
        {
            // For example, 500 player credits against a 600 deduction gives a negative difference,
            // so both deductions reset to zero.
            if (App.DataHandler != null && App.Player != null && App.Player.credits - _credits < 0)
            {
                DoEmergencyZeroOut();
            }

            return _credits; 
        }
    }

    public static int keys
    {
        get 
        {
            if (App.DataHandler != null && App.Player != null && App.Player.Properties.keys - _keys < 0)
            {
                DoEmergencyZeroOut();
            }
            
            return _keys;
        }
    }

    private static void DoEmergencyZeroOut()
    {
        _credits = 0;
        _keys = 0;

        NotificationCenter.DefaultCenter.PostNotification(null, "UpdatePlayerStats");
    }

    public static void AddCreditsDeduction(int amt)
    {
        AddCreditsDeduction((decimal)amt);
    }

    public static void AddCreditsDeduction(decimal amt)
    {
        // Negative amounts are ignored rather than treated as removals.
        if (amt < 0) { return; }

        _credits += amt;
    }

    public static void RemoveCreditsDeduction(int amt)
    {
        RemoveCreditsDeduction((decimal)amt);
    }

    public static void RemoveCreditsDeduction(decimal amt)
    {
        if (amt < 0) return;

        _credits -= amt;
        // Removal is clamped at zero: removing 80 from a 50 deduction leaves 0.
        _credits = Math.Max(0, _credits);
    }

    public static void AddKeysDeduction(int amt)
    {
        if (amt < 0) { return; }

        _keys += amt; 
    }

    public static void RemoveKeysDeduction(int amt)
    {
        if (amt < 0) return;

        _keys -= amt;
        _keys = Math.Max(0, _keys);
    }
}
