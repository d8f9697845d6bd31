/*
 * Holds a bingo player's saved progress as a subclass of SavedGame. Integer counters, float timers
 * and flags carry SerializeField, so Unity's serializer stores them. The dictionaries and lists
 * lack that attribute, so Unity's serializer skips them. Init only defers to the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BingoSavedGame : SavedGame {
    [SerializeField]
    private int locationIndex;

    [SerializeField]
    private int winnings;

    [SerializeField]
    private int coins;

    [SerializeField]
    private int chests;

    [SerializeField]
    private int experience;

    [SerializeField]
    private int highRoller;

    [SerializeField]
    private int keys;

    [SerializeField]
    private int powerups;

    [SerializeField]
    private int bingos;

    [SerializeField]
    private int losingBoards;

    [SerializeField]
    private int hiddenItems;

    /// <summary>
    /// Starts at 1 rather than zero, as boardCount does, so a new instance has a nonzero value.
    /// </summary>
    [SerializeField]
    private int cardCost = 1;

    [SerializeField]
    private int boardCount = 1;

    [SerializeField]
    private int powerupType = 2;

    [SerializeField]
    private bool doubleXp;

    [SerializeField]
    private bool doublePayout;

    [SerializeField]
    private bool moreBallsPackage;

    /// <summary>
    /// No initializer, so these stay null until other code assigns them.
    /// </summary>
    private IDictionary balls;
    private int numHiddenBoards;
    private List<object> boards;
    private List<object> hiddenBoards;
    private IDictionary LOMBackgrounds;

    [SerializeField]
    private int powerUpsSpent;

    /// <summary>
    /// Not serialized, unlike the powerUpsSpent count above it.
    /// </summary>
    private List<object> powerUpsSpentHistory;

    [SerializeField]
    private float powerUpCharge;

    [SerializeField]
    private int powerUpState;

    [SerializeField]
    private float powerupCooldown;

    [SerializeField]
    private int megaCardsLevel;

    [SerializeField]
    private int jackpotBalls;

    [SerializeField]
    private int jackpotSpins;

    /// <summary>
    /// Adds no setup of its own.
    /// </summary>
    public override void Init() {
        base.Init();
    }
}
