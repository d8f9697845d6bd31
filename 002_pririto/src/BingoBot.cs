using System;
using System.Collections.Generic;
using UnityEngine;


#if ((UNITY_IPHONE && !UNITY_EDITOR) || (UNITY_ANDROID && !UNITY_EDITOR) || UNITY_EDITOR)
public class BingoBot {

    private static decimal freePlayerAmount = 1000000;
    private static decimal creditLimit;
    
    private static AutoPilotPosition position;

    private static int ScreenWidth;
    private static int ScreenHeight;

    private static RandomSet random;
    private static List<Func<AutoPilotPosition>> actions;
    private static List<int> weights;

    private static void InitVariables()
    {
	    ScreenWidth = Screen.width;
	    ScreenHeight = Screen.height;

	    actions = new List<Func<AutoPilotPosition>>();
	    weights = new List<int>();
	    position = new AutoPilotPosition();
        creditLimit = App.Player.credits;
    }

    private static void Add(Func<AutoPilotPosition> func, int weight = 1)
    {
        actions.Add(func);
        weights.Add(weight);
    }

    private static Action LoadAutoPilotProfile () {
        return setMainMenuBehavior();
    }

    private static Action setPurchasingBehavior () {
        return LoadFreePlayer;
    }

    private static Action setMainMenuBehavior() {
        return LoadMenuBingoPlayer;
    }

    private static Action setGameBehavior() {
        return LoadBingoPlayer;
    }
    
    private static Action setClubBehavior() {
        return LoadClubs;
    }
    
    public static void InitAutoPilot()
    {
	    InitVariables();

	    AutoPilot.LoadAutoPilotBot = LoadAutoPilotProfile();
	    AutoPilot.PerformAutoPilotBotAction = performAction;
        AutoPilot.ReloadAction = ReloadAction();
        AutoPilot.CheckBalance = isBalanceEnough;
    }

    private static AutoPilotPosition performAction () {
        random = new RandomSet();
        for (int i = 0; i < actions.Count; i++)
        {
            random.add(i, weights[i]);
        }

        return actions[random.roll()].Invoke();
    }

    private static bool isBalanceEnough () {
        if (App.Player.credits < (creditLimit * 1.25m)) {
            return false;
        }
        creditLimit = App.Player.credits;
        return true;
    }

    private static Action<int> ReloadAction () {
        return overwriteActions;
    }

    private static void overwriteActions (int level) {
        actions.Clear();
        weights.Clear();
        switch (level) {
            case 0:
                AutoPilot.LoadAutoPilotBot = setMainMenuBehavior();
                break;
            case 1:
                AutoPilot.LoadAutoPilotBot = setGameBehavior();
                break;
            case 2:
                AutoPilot.LoadAutoPilotBot = setClubBehavior();
                break;
            case 3:
                AutoPilot.LoadAutoPilotBot = LoadDumbUser;
                break;
            case 4:
                AutoPilot.LoadAutoPilotBot = LoadDumbUser;
                break;
            case -1:
                AutoPilot.LoadAutoPilotBot = setPurchasingBehavior();
                break;   
        }
    }

    /**
    * Mobile Menu (BINGO)
    **/
    private static void LoadMenuBingoPlayer ()
    {
        Add(ClickBingoRoom, weight: 60);
        Add(ClickLeftArrow, weight: 50);
        Add(ClickRightArrow, weight: 100);
        Add(ClickSwitchRoomSet, weight: 15);
    }

    private static void LoadMenuSlotsPLayer ()
    {
        Add(ClickMachine, weight: 10);
        Add(ClickSlotsLite, weight: 100);
    }

    private static void LoadDumbUser ()
    {
        Add(ClickSpin, weight: 20);
        Add(ClickMachine, weight: 20);
        Add(ClickCollect, weight: 10);
        Add(CloseWindow, weight: 20);
        Add(ClickBottomMenu, weight: 10);
        Add(ClickHome, weight: 10);
    }

    private static AutoPilotPosition ClickBingoRoom ()
    {
        float xMin = ScreenWidth * 0.3f;
        float xMax = ScreenWidth * 0.6f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.45f;
        float yMax = ScreenHeight * 0.55f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickLeftArrow ()
    {
        float xMin = ScreenWidth * 0.0f;
        float xMax = ScreenWidth * 0.1f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.30f;
        float yMax = ScreenHeight * 0.60f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickRightArrow ()
    {
        float xMin = ScreenWidth * 0.90f;
        float xMax = ScreenWidth * 1.0f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.30f;
        float yMax = ScreenHeight * 0.60f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickSwitchRoomSet ()
    {
        float xMin = ScreenWidth * 0.45f;
        float xMax = ScreenWidth * 0.60f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.0f;
        float yMax = ScreenHeight * 0.2f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickSlotsLite ()
    {
        float xMin = ScreenWidth * 0.65f;
        float xMax = ScreenWidth * 0.90f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.1f;
        float yMax = ScreenHeight * 0.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickQuitApp ()
    {
        return position;
    }

     /**
     * Mobile Bingo Actions
     */
    private static void LoadBingoPlayer()
    {
	    Add(ClickCardButtons, weight: 100);
	    Add(ClickPowerUpButton, weight: 5);
	    Add(ClickSwitchCardsButton, weight: 50);
	    Add(ClickBingoHome, weight: 10);
    }

    private static void LoadSlotsPlayer ()
    {
        Add(ClickSpin, weight: 20);
        Add(ClickMachine, weight: 20);
        Add(ClickStoreCollect, weight: 10);
        Add(CloseWindow, weight: 20);
        Add(ClickBottomMenu, weight: 10);
        Add(ClickHome, weight: 10);
    }

    private static AutoPilotPosition ClickCardButtons()
    {
	    float xMin = ScreenWidth * 0.0f;
	    float xMax = ScreenWidth * 0.7f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.2f;
	    float yMax = ScreenHeight * 0.8f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);
	    return position;
    }

    private static AutoPilotPosition ClickSwitchCardsButton()
    {
	    float xMin = ScreenWidth * 0.45f;
	    float xMax = ScreenWidth * 0.55f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.0f;
	    float yMax = ScreenHeight * 0.2f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);
	    return position;
    }

    private static AutoPilotPosition ClickPowerUpButton()
    {
	    float xMin = ScreenWidth * 0.55f;
	    float xMax = ScreenWidth * 0.7f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.8f;
	    float yMax = ScreenHeight * 1.0f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);
	    return position;
    }

    private static AutoPilotPosition ClickCollect()
    {
	    float xMin = ScreenWidth * 0.45f;
	    float xMax = ScreenWidth * 0.55f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.2f;
	    float yMax = ScreenHeight * 0.4f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);
	    return position;
    }

    private static AutoPilotPosition ClickClose()
    {
        float xMin = ScreenWidth * 0.65f;
        float xMax = ScreenWidth * 0.85f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.6f;
        float yMax = ScreenHeight * 0.9f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }


    private static AutoPilotPosition ClickBingoHome()
    {
	    float xMin = ScreenWidth * 0.1f;
	    float xMax = ScreenWidth * 0.2f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.9f;
	    float yMax = ScreenHeight * 1.0f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);
	    return position;
    }

    private static AutoPilotPosition ClickMachine()
    {
        position.X = UnityEngine.Random.Range(0, ScreenWidth);
        float yMin = (ScreenHeight / 2) * 0.75f;
        float yMax = (ScreenHeight / 2) * 1.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickBottomMenu()
    {
        position.X = UnityEngine.Random.Range(0, ScreenWidth);
        float yMin = (ScreenHeight / 2) * 0.25f;
        float yMax = (ScreenHeight / 2) * 1;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickHome()
    {
        float xMin = ScreenWidth * 0;
        float xMax = ScreenWidth * 0.25f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = (ScreenHeight / 2) * 0;
        float yMax = (ScreenHeight / 2) * 0.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickSpin()
    {
        float xMin = ScreenWidth * 0.85f;
        float xMax = ScreenWidth * 1;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0;
        float yMax = ScreenHeight * 0.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition EmptyClick ()
    {
        position.X = ScreenWidth * 0.10f;
        position.Y = ScreenHeight * 0.10f;

        return position;
    }

    private static AutoPilotPosition ClickStoreCollect()
    {
        float xMin = ScreenWidth * 0.5f;
        float xMax = ScreenWidth * 0.75f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0;
        float yMax = ScreenHeight * 0.25f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition CloseWindow()
    {
        float xMin = ScreenWidth * 0.5f;
        float xMax = ScreenWidth * 1;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.75f;
        float yMax = ScreenHeight * 0.90f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    /**
     * CLUB ACTIONS
     */
    private static void LoadClubs () {
        Add(ClickCollectClubsBonus, weight: 100);
        Add(CloseClubs, weight: 10);
    }

    private static AutoPilotPosition ClickCollectClubsBonus () {
        float xMin = ScreenWidth * 0.75f;
        float xMax = ScreenWidth * 0.90f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.30f;
        float yMax = ScreenHeight * 0.50f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition CloseClubs () {
        float xMin = ScreenWidth * 0;
        float xMax = ScreenWidth * 0.15f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.90f;
        float yMax = ScreenHeight * 1;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    /**
     * PURCHASE ACTIONS
     */
    private static void LoadWhalePlayer()
    {
	    Add(ClickBigPackage, weight: 80);
	    Add(ClickStoreCollect, weight: 30);
    }

    private static void LoadPurchaserPlayer()
    {
        Add(ClickSmallPackage, weight: 80);
        Add(ClickStoreCollect, weight: 30);
    }

    private static void LoadFreePlayer()
    {
        if (AutoPilot.CheckedFreePlayer && AutoPilot.ClubsChecked) {
            LoadEmptyAction();
            return;
        }

        if (Application.loadedLevel == 0 && CanCollectBonus()) {
            App.Player.last_daily_credits = System.DateTime.UtcNow;
            App.Player.AddCredits((Decimal) BingoApp.Data.getTotalCollectAmount(App.Player.bonuses_collected == 0), true);
            App.Player.SaveState();
        }
        LoadEmptyAction();
    }

    private static void LoadEmptyAction () {
        Add(EmptyClick, weight: 100);
    }

    private static bool CanCollectBonus () {
        bool answer = false;
        if ((System.DateTime.UtcNow - App.Player.last_daily_credits).TotalSeconds > Economy.periodicIntervalSeconds)
            answer = true;
        return answer;
    }

    private static AutoPilotPosition CloseStore()
    {
        float xMin = ScreenWidth * 0.0f;
        float xMax = ScreenWidth * 0.1f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.9f;
        float yMax = ScreenHeight * 1.0f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickBigPackage()
    {
	    float xMin = ScreenWidth * 0.6f;
	    float xMax = ScreenWidth * 0.8f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.4f;
	    float yMax = ScreenHeight * 0.5f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);
	    return position;
    }

    private static AutoPilotPosition ClickSmallPackage()
    {
	    float xMin = ScreenWidth * 0.2f;
	    float xMax = ScreenWidth * 0.4f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.4f;
	    float yMax = ScreenHeight * 0.5f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);
	    return position;
    }

    private static AutoPilotPosition ClickStoreReceipt()
    {
	    float xMin = ScreenWidth * 0.35f;
	    float xMax = ScreenWidth * 0.65f;
	    position.X = UnityEngine.Random.Range(xMin, xMax);

	    float yMin = ScreenHeight * 0.3f;
	    float yMax = ScreenHeight * 0.4f;
	    position.Y = UnityEngine.Random.Range(yMin, yMax);

	    return position;
    }

    private static AutoPilotPosition OpenBonusCollect()
    {
        float xMin = ScreenWidth * 0.65f;
        float xMax = ScreenWidth * 0.7f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.9f;
        float yMax = ScreenHeight * 1.0f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);

        return position;
    }

    private static AutoPilotPosition ClickBonusCollect()
    {
        float xMin = ScreenWidth * 0.4f;
        float xMax = ScreenWidth * 0.60f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.2f;
        float yMax = ScreenHeight * 0.30f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickScratchCardPackage()
    {
        float xMin = ScreenWidth * 0.7f;
        float xMax = ScreenWidth * 1.0f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.0f;
        float yMax = ScreenHeight * 0.2f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickScratchCardCollect()
    {
        float xMin = ScreenWidth * 0.0f;
        float xMax = ScreenWidth * 0.3f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.0f;
        float yMax = ScreenHeight * 0.20f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }

    private static AutoPilotPosition ClickDifferentTab()
    {
        float xMin = ScreenWidth * 0.0f;
        float xMax = ScreenWidth * 0.50f;
        position.X = UnityEngine.Random.Range(xMin, xMax);

        float yMin = ScreenHeight * 0.7f;
        float yMax = ScreenHeight * 0.8f;
        position.Y = UnityEngine.Random.Range(yMin, yMax);
        return position;
    }
}
#endif
